// The engine's part of a stage: it lays out the objects that the scripts expect to find, with the
// values an editor would give them, as no scene files are written. Art and sound are blank.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one of two scenes in code. Each stage method clears the HUD list, then creates the
/// camera, floor, prefabs, weapons, panels and scripts, and wires each script's public fields to
/// the objects it has just made. Objects made with prefab set stay out of the scene for the scripts
/// to copy. Listed records panels and weapons in Shown, so that Hud can report which of them are
/// visible. A stage must be built before the first frame, because the engine calls Awake and Start
/// on the next Frame. Hud can then be called at any time to print the scene as one line.
/// </summary>
public static class Stages
{
    /// <summary>The panels and weapons whose visibility the HUD reports.</summary>
    public static readonly List<GameObject> Shown = new List<GameObject>();

    /// <summary>
    /// The parent is set before localPosition is written, so x, y and z end up relative to the
    /// parent. The parent setter keeps the new object's world origin, and the following line then
    /// overwrites it.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool prefab = false)
    {
        var g = prefab ? Engine.Prefab(name) : new GameObject(name);
        if (parent) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// The size is given through localScale. A tag is what lets Hud list the collider as a target,
    /// because Hud skips colliders tagged Untagged or Floor.
    /// </summary>
    static GameObject Box(GameObject g, float x, float y, float z, string tag = null)
    {
        g.transform.localScale = new Vector3(x, y, z);
        g.AddComponent<Collider>();
        if (tag != null) g.tag = tag;
        return g;
    }

    /// <summary>A panel or weapon, shown or hidden at first, whose visibility the HUD reports.</summary>
    static GameObject Listed(string name, bool on, GameObject parent = null)
    {
        var g = Obj(name, parent);
        g.SetActive(on);
        // Shown keeps creation order, so the HUD's shown list follows it. ArmasJugador below also
        // looks weapons up here by name.
        Shown.Add(g);
        return g;
    }

    static Text Txt(string name, string text, GameObject parent = null)
    {
        // Hud prints every Text in the scene as name: text, so the starting text shows from the
        // first HUD line.
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static AudioClip Clip(string name) => new AudioClip(name);

    /// <summary>
    /// Only a non-looping effect gets AutoDestroy. Fogonazo (loop false, 0.1 s) gets one, while
    /// Sangre (loop true) gets stopLeak added by its caller instead.
    /// </summary>
    static GameObject Effect(string name, bool loop, float duration)
    {
        var g = Obj(name, prefab: true);
        var p = g.AddComponent<ParticleSystem>();
        p.loop = loop;
        p.duration = duration;
        if (!loop) g.AddComponent<AutoDestroy>();
        return g;
    }

    /// <summary>
    /// Sets a uniform size: size 0.05 gives a scale of (0.05, 0.05, 0.05). Body adds no collider of
    /// its own.
    /// </summary>
    static GameObject Body(string name, bool gravity, float size)
    {
        var g = Obj(name, prefab: true);
        g.transform.localScale = Vector3.one * size;
        g.AddComponent<Rigidbody>().useGravity = gravity;
        g.AddComponent<AudioSource>();
        return g;
    }

    /// <summary>A weapon held before the camera, with its sound.</summary>
    static GameObject Held(string name, GameObject camera, bool on)
    {
        var w = Listed(name, on, camera);
        // The weapon is a child of the camera, so this offset is in camera space: 0.3 right, 0.3
        // down and 0.6 ahead, whichever way the camera is turned.
        w.transform.localPosition = new Vector3(0.3f, -0.3f, 0.6f);
        w.AddComponent<AudioSource>();
        return w;
    }

    // Its spawn point faces the target once the weapon is aimed, as OrientaArma turns it away.
    static rifleasalto Weapon(string name, GameObject camera, bool on, GameObject bullet, GameObject flash)
    {
        var w = Held(name, camera, on);
        var r = w.AddComponent<rifleasalto>();
        r.Bala = bullet;
        r.Fuego = flash;
        r.SonidoDisp = Clip("disparo");
        r.SonidoDispSil = Clip("disparo silenciado");
        r.spawnPoint = Obj("SpawnPoint", w).transform;
        r.spawnPoint.localRotation = Quaternion.Euler(0, 180, 0);
        return r;
    }

    static void Rifle(string name, string animName, GameObject camera, bool on, GameObject bullet, GameObject flash, GameObject shell)
    {
        // The animation child hangs under the weapon. While the weapon is hidden, the child is not
        // activeInHierarchy, so its scripts get no Update and GameObject.Find cannot reach it.
        var a = Obj(animName, Weapon(name, camera, on, bullet, flash).gameObject);
        a.AddComponent<Animation>();
        a.AddComponent<AudioSource>();
        var d = a.AddComponent<AnimaDisparo>();
        d.Bullet = shell;
        d.VentanaBullet = Obj("Ventana", a, 0.05f, 0.05f, 0).transform;
        d.sndRecarga = Clip("recarga");
    }

    static GameObject Bullet(GameObject decal)
    {
        // Unlike other bodies, the bullet carries a collider. It is left untagged, so Hud never
        // lists it as a target.
        var b = Body("Bala", false, 0.05f);
        b.AddComponent<Collider>();
        var ball = b.AddComponent<Ball>();
        ball.DecalHit = decal;
        return b;
    }

    static Camera MainCamera(float y, float z, float turn)
    {
        // The MainCamera tag is what Camera.main finds, and Hud projects targets through it. turn
        // is a yaw in degrees.
        var cam = Obj("Main Camera", null, 0, y, z);
        cam.transform.localRotation = Quaternion.Euler(0, turn, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<AudioSource>();
        return cam.AddComponent<Camera>();
    }

    static void Ads() => Obj("publicidadadmob").AddComponent<Menu>();

    public static void Zombies()
    {
        // Clearing Shown keeps panels from a stage built earlier out of this stage's shown list.
        Shown.Clear();
        // The camera stands 1.6 high and 2 behind the origin, looking along positive z toward the
        // spawn points at z 12 to 14.
        var cam = MainCamera(1.6f, -2, 0).gameObject;
        var ray = cam.AddComponent<RayCast>();
        var canvas = Obj("Canvas").AddComponent<Canvas>();
        // The floor is 40 wide and 60 deep, centred at z 20, so it spans z -10 to 50 and its top
        // lies at y 0. The wall at z 45 is untagged, so it never counts as a target.
        Box(Obj("Floor", null, 0, -0.5f, 20), 40, 1, 60, "Floor");
        Box(Obj("Muro", null, 0, 5, 45), 60, 12, 1);
        Obj("Destino", null, 0, 0.9f, 0);

        var decal = Obj("Decal", prefab: true);
        var flash = Effect("Fogonazo", false, 0.1f);
        var bullet = Bullet(decal);
        var shell = Body("Casquillo", true, 0.02f);
        shell.AddComponent<Casquillo>().Click = Clip("click");
        var blood = Effect("Sangre", true, 1);
        blood.AddComponent<stopLeak>();
        blood.GetComponent<ParticleSystem>().startSpeed = 1;
        var vomit = Effect("Vomito", false, 1.5f);
        var fuel = Body("Gasolina", false, 0.3f);
        fuel.AddComponent<experience>().Beep = Clip("beep");

        // The zombie is a prefab, so at the start no zombie is in the scene and the enemies count
        // reads 0. Its centre height of 0.9 and height of 1.8 put its base on the floor top at y
        // 0.
        var zombie = Obj("Zombie", null, 0, 0.9f, 0, true);
        zombie.transform.localScale = new Vector3(0.6f, 1.8f, 0.6f);
        zombie.tag = "Enemigo";
        zombie.AddComponent<CapsuleCollider>();
        zombie.AddComponent<Animator>();
        zombie.AddComponent<NavMeshAgent>();
        zombie.AddComponent<AudioSource>();
        zombie.AddComponent<Rigidbody>().isKinematic = true;
        var ia = zombie.AddComponent<IAZombie>();
        ia.Sangre = blood;
        ia.Vomito = vomit;
        ia.Gasolina = fuel;
        // These parts are children of the prefab, so they are copied with every zombie.
        // Instantiate remaps the array, so each copy's Trozos points at that copy's own parts.
        ia.Trozos = new[] { Obj("Brazo", zombie), Obj("Pierna", zombie), Obj("Cabeza", zombie) };
        // Child offsets are scaled by the zombie's size. Nariz at (0, 0.4, 0.5) therefore lies
        // 0.72 up and 0.3 ahead of the zombie's centre in world units.
        ia.Nariz = Obj("Nariz", zombie, 0, 0.4f, 0.5f);
        ia.Fuego = Obj("Fuego", zombie);
        // Fuego starts hidden, so its particle system stays out of every copy's active hierarchy
        // until a script shows it.
        ia.Fuego.AddComponent<ParticleSystem>().reach = 0;
        ia.Fuego.SetActive(false);
        ia.Boca = Obj("Boca", zombie, 0, 0.35f, 0.5f).transform;
        ia.sndImpacto = Clip("impacto");
        ia.sndMuerte = Clip("muerte");
        ia.sndAtaca = Clip("ataca");
        ia.sndRuidoPota = Clip("pota");

        // The spider is also a prefab. Its Spider tag makes Hud list its copies as targets, but
        // never the prefab itself.
        var spider = Obj("Spider", null, -1.5f, 5, 6, true);
        Box(spider, 0.5f, 0.5f, 0.5f, "Spider");
        spider.AddComponent<animaspider>();
        var wings = Obj("Alas", spider);
        wings.AddComponent<FlyWings>().wings = wings.transform;

        // Only M4A1 starts shown. All the rifles share the same bullet, flash and shell prefabs.
        Rifle("M4A1", "M4_Anim", cam, true, bullet, flash, shell);
        Rifle("Ak-47", "AK47_Anim", cam, false, bullet, flash, shell);
        var arrow = Body("Flecha", false, 0.05f);
        var fl = arrow.AddComponent<flecha>();
        fl.Golpe = Clip("golpe");
        // The bow takes the arrow body as Bala and null as its flash, so its Fuego is null.
        var bow = Weapon("Arco", cam, false, arrow, null);
        bow.SoloFlecha = Obj("SoloFlecha", prefab: true);
        // The flamethrower is made with Held, not Weapon, so it has no rifleasalto and no spawn
        // point.
        var thrower = Held("LanzaLLamas", cam, false);
        var flames = Obj("Llamas", thrower).AddComponent<ParticleSystem>();
        flames.gameObject.AddComponent<fuegolanza>();
        flames.enableEmission = false;
        flames.reach = 8;
        thrower.AddComponent<lanzallamas>().LLamas = flames;

        // The one PanelFinal object is given to RayCast, to Animation_S as PanelInfo and to the
        // spawner, so all three hold the same object.
        var fin = Listed("PanelFinal", false);
        var loading = Listed("PanelLoading", false);
        var objects = Listed("PanelObjetos", false);
        ray.Vomito = vomit;
        // This Boca hangs off the camera, 0.2 below and 0.3 ahead of it, and is separate from the
        // zombie's Boca.
        ray.Boca = Obj("Boca", cam, 0, -0.2f, 0.3f);
        ray.Ruido = Clip("vomito");
        ray.PanelMuerto = fin;
        ray.CanvasObj = canvas;
        ray.Menu = objects;
        ray.infoGasolina = Txt("infoGasolina", "0");
        ray.infoBalas = Txt("infoBalas", "30");

        var life = Obj("gestionvida");
        life.AddComponent<AudioSource>();
        var player = life.AddComponent<Animation_S>();
        player.BarraEnergia = Obj("BarraEnergia").AddComponent<Scrollbar>();
        player.Puntos = Txt("Puntos", "0");
        player.CanvasObj = canvas;
        player.PanelToca = Listed("PanelToca", false);
        player.PanelInfo = fin;
        // TextoInfo is a child of PanelFinal, so Hud reports it only while that panel is shown.
        player.TextoInfo = Txt("TextoInfo", "", fin);
        player.PanelLoading = loading;
        player.Spider = spider;
        // Looks up the four weapons in Shown by name, in this order. First throws when a name is
        // missing, so these names must match the ones given to Rifle, Weapon and Held above.
        player.ArmasJugador = new[] { "M4A1", "Ak-47", "Arco", "LanzaLLamas" }.Select(n => Shown.First(g => g.name == n)).ToArray();
        player.RuidoImpacto = Clip("impacto");
        player.RuidoAleatorio = Clip("arana");
        player.RuidoCaida = Clip("caida");

        var mo = Obj("menuobjetos");
        mo.AddComponent<AudioSource>();
        var menu = mo.AddComponent<menuobjetos>();
        menu.Rifle = player.ArmasJugador[0];
        menu.AK47 = player.ArmasJugador[1];
        menu.Arco = player.ArmasJugador[2];
        menu.LanzaLLamas = player.ArmasJugador[3];
        menu.Panel = objects;
        menu.PanelLoading = loading;
        menu.SonidoBtn = Clip("boton");
        // Five named sprites, in this order. IconoSup starts with no sprite, so Hud prints it as
        // "IconoSup: " with an empty value.
        menu.Iconos = new[] { "Rayo", "LanzaLLamas", "M4A1", "AK47", "Arco" }.Select(n => new Sprite(n)).ToArray();
        menu.IconoSup = Obj("IconoSup").AddComponent<Image>();
        menu.MenuObj = Obj("MenuObj").AddComponent<Toggle>();
        menu.MenuTienda = Obj("MenuTienda").AddComponent<Toggle>();
        // Both toggles call OcultaArmas on any change and ignore the new value.
        menu.MenuObj.onValueChanged.AddListener(on => menu.OcultaArmas());
        menu.MenuTienda.onValueChanged.AddListener(on => menu.OcultaArmas());

        var spawner = Obj("IASpawnerzomb").AddComponent<IASpawnerzomb>();
        spawner.Zombies = new[] { zombie };
        // Three points across the floor at x -3, 0 and 3, 12 to 14 ahead, at the zombie's centre
        // height of 0.9.
        spawner.ZombiesToSpan = new[] { Obj("Spawn1", null, -3, 0.9f, 12), Obj("Spawn2", null, 0, 0.9f, 14), Obj("Spawn3", null, 3, 0.9f, 12) };
        spawner.PanelMuerto = fin;

        var music = Obj("musicajuego");
        music.AddComponent<AudioSource>();
        music.AddComponent<musicajuego>();
        Ads();
    }

    /// <summary>
    /// Builds a skeleton prefab tagged Enemigo. Its skull sits at the end of a five-bone chain, and
    /// its Craneo and Cuerpo colliders carry tags that let Hud list them on copies.
    /// </summary>
    static GameObject Skeleton(string name, bool second, GameObject explosion)
    {
        var k = Obj(name, null, 0, second ? -1.5f : -2.6f, 0, true);
        k.tag = "Enemigo";
        k.AddComponent<AudioSource>();
        var head = k;
        // Each Hueso is a child of the previous one, with no offset and unit scale. The skull's
        // world height is therefore the root's plus its own: -2.6 + 2.5 = -0.1 for the first
        // skeleton and -1.5 + 1.35 = -0.15 for the second.
        for (int i = 1; i < 6; i++) head = Obj("Hueso" + i, head);
        Box(Obj("Craneo", head, 0, second ? 1.35f : 2.5f, 0), 0.3f, 0.3f, 0.3f, "CabezaEsqueleto");
        Box(Obj("Cuerpo", k, 0, second ? 0.55f : 1.5f, 0), 0.5f, 1.2f, 0.3f, "CuerpoEsqueleto");
        // The second layout returns early, so a skeleton gets either animaesqueleto2 with an
        // Animation, or animaesqueleto, and never both.
        if (second)
        {
            k.AddComponent<Animation>();
            var s = k.AddComponent<animaesqueleto2>();
            s.Explosion = explosion;
            s.Sonido = Clip("grito");
            s.Impacto = Clip("impacto");
            return k;
        }
        var a = k.AddComponent<animaesqueleto>();
        a.Explosion = explosion;
        a.Sonido = Clip("grito");
        a.Impacto = Clip("impacto");
        return k;
    }

    public static void Cementerio()
    {
        Shown.Clear();
        // A turn of 180 makes the camera look along negative z. The floor below spans z -30 to 10.
        var cam = MainCamera(1.2f, -14, 180).gameObject;
        var rc = cam.AddComponent<raycamcementerio>();
        Box(Obj("Suelo", null, 0, -0.5f, -10), 20, 1, 40, "Floor");
        var explosion = Effect("Explosion", false, 1);
        rc.Calavera = Skeleton("Calavera", false, explosion);
        rc.Calavera2 = Skeleton("Calavera2", true, explosion);
        // Canvasnormal and CartelIni start shown, while PanelInfo, Loading and PantallaRoja start
        // hidden. Puntos and the two totals are children of these panels, so Hud reports each text
        // only while its panel is shown.
        rc.Canvasnormal = Listed("Canvasnormal", true);
        rc.Puntos = Txt("Puntos", "0", rc.Canvasnormal);
        rc.CartelIni = Listed("CartelIni", true);
        rc.PanelInfo = Listed("PanelInfo", false);
        rc.TotalSkulls = Txt("TotalSkulls", "", rc.PanelInfo);
        rc.TotalKills = Txt("TotalKills", "", rc.PanelInfo);
        rc.Loading = Listed("Loading", false);
        rc.PantallaRoja = Listed("PantallaRoja", false);
        rc.Beep = Clip("beep");
        rc.Queja = Clip("queja");
        // Unlike in Zombies, the bullet, decal and flash are made inline here, and the rifle gets
        // no animation child.
        rc.Fusil = Weapon("M4A1", cam, true, Bullet(Obj("Decal", prefab: true)), Effect("Fogonazo", false, 0.1f)).gameObject;
        Ads();
    }

    /// <summary>The HUD line; targets are the tagged colliders on screen, each with a point to tap.</summary>
    public static string Hud()
    {
        var parts = new List<string> { $"t={Time.time:0.00}" };
        // FindObjectsOfType sees only active objects in the scene, so texts under hidden panels
        // and inside prefabs are left out.
        parts.AddRange(Object.FindObjectsOfType<Text>().Select(t => t.gameObject.name + ": " + t.text));
        parts.AddRange(Object.FindObjectsOfType<Scrollbar>().Select(s => s.gameObject.name + ": " + s.size.ToString("0.00")));
        // An image with no sprite prints its name followed by an empty value, because ?. yields
        // null.
        parts.AddRange(Object.FindObjectsOfType<Image>().Select(i => i.gameObject.name + ": " + i.sprite?.name));
        parts.Add("shown: " + string.Join(" ", Shown.Where(g => g.activeInHierarchy).Select(g => g.name)));
        parts.Add("enemies: " + GameObject.FindGameObjectsWithTag("Enemigo").Length);
        // Each target point lies a quarter of its height above its centre. A collider at y 0.9
        // with height 1.8 gives a point at y 1.35.
        var targets = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && c.tag != "Untagged" && c.tag != "Floor")
            .Select(c => (c.gameObject.name, p: Camera.main.WorldToScreenPoint(c.transform.position + Vector3.up * c.transform.lossyScale.y / 4)))
            .Where(t => t.p.z > 0 && t.p.x >= 0 && t.p.x <= Screen.width && t.p.y >= 0 && t.p.y <= Screen.height);
        // Only points in front of the camera (z > 0) and inside the screen are kept. They are
        // printed rounded to whole pixels.
        parts.Add("targets:" + string.Concat(targets.Select(t => $" {t.name}@{t.p.x:0},{t.p.y:0}")));
        if (Engine.Level != null) parts.Add("level: " + Engine.Level);
        return string.Join(" | ", parts);
    }
}
