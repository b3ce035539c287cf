/*
 * Plays the zombie stage through its scripts: weapons firing and reloading, bullets and their
 * decals, spawning, zombie attacks and wounds, fuel, the spider, the weapon menu, death and
 * leaving. Every test builds the stage afresh with Play.Stage and advances time in small measured
 * steps. Many assertions sit on both sides of a deadline, one run just before and one just after,
 * so each pair pins a duration to within a few hundredths of a second. Zombies are placed in front
 * of the camera with Play.Zombie, taps are given in screen pixels, and the results are read from
 * labels, sounds and animations. Dispose fails any test that logged an engine error.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The zombie stage, through its real scripts.</summary>
public class ZombieStageTests : System.IDisposable
{
    public void Dispose() => Assert.True(Engine.Errors == 0, Play.Log.ToString());

    /// <summary>
    /// This is the centre of the 800 by 600 screen, so a tap here aims straight ahead.
    /// </summary>
    static readonly Vector3 Ahead = new Vector3(400, 300, 0);

    /// <summary>
    /// The 0.3 s wait covers the weapon switch, which the menu test shows finishing between 0.18
    /// and 0.22 s.
    /// </summary>
    static void Menu(string button)
    {
        Play.Find("MenuObj").SendMessage("Click");
        Play.Find("menuobjetos").SendMessage(button);
        Engine.Run(0.3f);
    }

    [Fact]
    public void Rifle_aims_fires_recoils_and_its_shell_clicks_on_the_floor()
    {
        Play.Stage(true);
        var zombie = Play.Zombie(0, 6);
        var rifle = Play.Find("M4A1").transform;
        var rest = rifle.localPosition;
        // The zombie is 6 units straight ahead, so the centre tap hits it. The Fire animation and
        // the recoil offset show at once, the point lands within 0.2 s, and the shell clicks once
        // by 0.7 s. After 2.7 s the rifle is back at rest to within 0.001.
        Play.Tap(Ahead);
        Assert.Equal("Fire", Play.Get<Animation>("M4_Anim").playing);
        Assert.NotEqual(rest, rifle.localPosition);
        var shell = Play.Find("Casquillo(Clone)");
        Engine.Run(0.2f);
        Assert.Equal("1", Play.Text("Puntos"));
        Engine.Run(0.5f);
        Assert.Equal("click", shell.GetComponent<AudioSource>().played.Single().name);
        Engine.Run(2);
        Assert.True(Vector3.Distance(rest, rifle.localPosition) < 0.001f);
    }

    [Fact]
    public void Rifles_share_one_magazine_reload_and_ignore_the_ui_strips()
    {
        Play.Stage(true);
        // Taps on the bottom strip (y 100) and on the left and right edges (x 50 and x 770) fire
        // nothing.
        foreach (var p in new[] { new Vector3(400, 100, 0), new Vector3(50, 300, 0), new Vector3(770, 300, 0) })
            Play.Tap(p);
        Assert.Null(Play.Find("Bala(Clone)"));
        // Both rifles draw from one magazine: after 20 taps with the M4A1 and 10 with the AK47,
        // the test expects one round left. The next tap empties it and starts Reload without
        // firing a bullet.
        for (int i = 0; i < 20; i++) { Play.Tap(Ahead); Engine.Run(0.12f); }
        Menu("BotonAK47");
        for (int i = 0; i < 10; i++) { Play.Tap(Ahead); Engine.Run(0.12f); }
        Assert.Equal("1", Play.Text("infoBalas"));
        Play.Tap(Ahead);
        Assert.Equal("0", Play.Text("infoBalas"));
        Assert.Equal("Reload", Play.Get<Animation>("AK47_Anim").playing);
        Assert.Null(Play.Find("Bala(Clone)"));
        Engine.Run(2.5f);
        Assert.Equal("30", Play.Text("infoBalas"));
        for (int i = 0; i < 2; i++) { Play.Tap(Ahead); Engine.Run(0.12f); }
        Assert.Equal("29", Play.Text("infoBalas"));
        // BtnRecarga reloads a part-used magazine back to 30.
        Play.Find("Main Camera").SendMessage("BtnRecarga");
        Assert.Equal("Reload", Play.Get<Animation>("AK47_Anim").playing);
        Engine.Run(2.5f);
        Assert.Equal("30", Play.Text("infoBalas"));
    }

    [Fact]
    public void Bullet_leaves_a_decal_on_the_floor_for_5_seconds_unparented()
    {
        Play.Stage(true);
        // The point (400, 150) lies below the screen centre, so the ray meets the floor. The decal
        // is still there at 4.9 s and gone by 5.1 s.
        Play.Tap(400, 150);
        Engine.Run(0.1f);
        var decal = Play.Find("Decal(Clone)");
        Assert.Null(decal.transform.parent);
        Assert.Null(Play.Find("Bala(Clone)"));
        Engine.Run(4.8f);
        Assert.True(decal);
        Engine.Run(0.2f);
        Assert.False(decal);
    }

    [Fact]
    public void A_bullet_goes_after_its_range_or_0_8_s_after_a_trigger()
    {
        Play.Stage(true);
        var prefab = Play.Get<rifleasalto>("M4A1").Bala;
        var up = Quaternion.LookRotation(Vector3.up);
        // This bullet is fired straight up from y 60 so it meets nothing. The other one starts
        // inside a trigger box 4 units wide. Both still exist at 0.78 s, the caught one is gone by
        // 0.84 s, and the free one by 1.04 s.
        var free = (GameObject)Object.Instantiate(prefab, new Vector3(0, 60, 0), up);
        var zone = new GameObject("Zona");
        zone.transform.position = new Vector3(20, 60, 0);
        zone.transform.localScale = Vector3.one * 4;
        zone.AddComponent<Collider>().isTrigger = true;
        var caught = (GameObject)Object.Instantiate(prefab, new Vector3(20, 60, 0), up);
        Engine.Run(0.78f);
        Assert.True(free && caught);
        Engine.Run(0.06f);
        Assert.False(caught);
        Engine.Run(0.2f);
        Assert.False(free);
    }

    [Fact]
    public void A_zombie_every_10_s_at_a_spawn_point()
    {
        Play.Stage(true);
        // There is no zombie at 0.98 s and one at 1.02 s, at x -3, 0 or 3. Ten seconds later it
        // has walked more than 2 units toward Destino, and a second zombie has come.
        Engine.Run(0.98f);
        Assert.Empty(Play.Enemies());
        Engine.Run(0.04f);
        var z = Play.Enemies().Single();
        Assert.Contains(z.transform.position.x, new[] { -3f, 0, 3 });
        var far = Vector3.Distance(z.transform.position, Play.Find("Destino").transform.position);
        Engine.Run(10);
        Assert.True(Vector3.Distance(z.transform.position, Play.Find("Destino").transform.position) < far - 2);
        Assert.Equal(2, Play.Enemies().Length);
    }

    [Fact]
    public void Spawn_limit_rises_each_minute_and_stops_at_death()
    {
        Play.Stage(true);
        // The huge life keeps the player alive. The seven disabled zombies far off count toward
        // the cap, so the spawner's first zombie makes eight, and that cap holds until after 51 s.
        // A ninth comes by 61 s, and once PanelFinal shows, no more follow.
        Play.Get<Animation_S>("gestionvida").Vida = 1e9f;
        for (int i = 0; i < 7; i++) Play.Zombie(0, 40).GetComponent<IAZombie>().enabled = false;
        Engine.Run(1.1f);
        Assert.Equal(8, Play.Enemies().Length);
        Engine.Run(50);
        Assert.Equal(8, Play.Enemies().Length);
        Engine.Run(10);
        Assert.Equal(9, Play.Enemies().Length);
        Play.Shown("PanelFinal").SetActive(true);
        Engine.Run(20);
        Assert.Equal(9, Play.Enemies().Length);
    }

    [Fact]
    public void A_zombie_in_reach_attacks_and_a_hit_bleeds_scores_and_pauses_it()
    {
        Play.Stage(true);
        // At 1.5 units the zombie is within reach. The bar is still full at 0.86 s and at 0.92 by
        // 0.96 s, so the first bite lands in between and takes 8 hundredths of the bar.
        var zombie = Play.Zombie(0, 1.5f);
        Engine.Run(0.86f);
        Assert.Equal(1, Play.Get<UnityEngine.UI.Scrollbar>("BarraEnergia").size);
        Engine.Run(0.1f);
        Assert.Equal(0.92f, Play.Get<UnityEngine.UI.Scrollbar>("BarraEnergia").size, 3);
        // One Recibe scores a point, puts a stopLeak under the zombie and turns its agent off for
        // less than a second.
        zombie.SendMessage("Recibe", zombie.transform.position);
        Engine.Frame();
        Assert.Equal("1", Play.Text("Puntos"));
        Assert.Equal(zombie.transform, Object.FindObjectsOfType<stopLeak>().Single().transform.parent);
        Assert.False(zombie.GetComponent<NavMeshAgent>().enabled);
        Engine.Run(1);
        Assert.True(zombie.GetComponent<NavMeshAgent>().enabled);
    }

    [Fact]
    public void The_sixth_hit_kills_after_parts_fall()
    {
        Play.Stage(true);
        var zombie = Play.Zombie(0, 8);
        var ia = zombie.GetComponent<IAZombie>();
        Engine.Frame();
        // After five hits the first two Trozos are hidden and the third still shows, and the
        // collider stays on. The sixth hit brings the score to 16, turns the collider off, hides
        // every part and puts vomit at the mouth. A seventh hit scores nothing, and the body goes
        // between 3.86 and 4.06 s later.
        for (int i = 1; i <= 5; i++) zombie.SendMessage("Recibe", zombie.transform.position);
        Assert.Equal(new[] { false, false, true }, ia.Trozos.Select(t => t.activeSelf));
        Assert.True(zombie.GetComponent<CapsuleCollider>().enabled);
        zombie.SendMessage("Recibe", zombie.transform.position);
        Engine.Frame();
        Assert.Equal("16", Play.Text("Puntos"));
        Assert.False(zombie.GetComponent<CapsuleCollider>().enabled);
        Assert.Equal(ia.Boca, Play.Find("Vomito(Clone)").transform.parent);
        Assert.All(ia.Trozos, t => Assert.False(t.activeSelf));
        zombie.SendMessage("Recibe", zombie.transform.position);
        Engine.Frame();
        Assert.Equal("16", Play.Text("Puntos"));
        Engine.Run(3.86f);
        Assert.True(zombie);
        Engine.Run(0.2f);
        Assert.False(zombie);
    }

    [Fact]
    public void Type_3_drops_fuel_four_times_in_ten_and_others_never()
    {
        Play.Stage(true);
        // Each call kills 50 fresh zombies of the given type with six hits each. With seed 7 the
        // result repeats, and a range of 12 to 28 out of 50 brackets the four-in-ten rate of 20.
        int Drops(int type)
        {
            int before = Play.Count("Gasolina(Clone)");
            for (int n = 0; n < 50; n++)
            {
                var z = Play.Zombie(0, 30);
                z.GetComponent<IAZombie>().TipoZombie = type;
                Engine.Frame();
                for (int i = 0; i < 6; i++) z.SendMessage("Recibe", z.transform.position);
            }
            return Play.Count("Gasolina(Clone)") - before;
        }
        Assert.InRange(Drops(3), 12, 28);
        Assert.Equal(0, Drops(1));
    }

    [Fact]
    public void Once_PanelFinal_shows_a_zombie_in_reach_freezes()
    {
        Play.Stage(true);
        // Once the panel shows, a zombie within reach never bites and never runs, even after 5 s.
        Play.Shown("PanelFinal").SetActive(true);
        var zombie = Play.Zombie(0, 1.5f);
        Engine.Run(5);
        Assert.Equal(1, Play.Get<UnityEngine.UI.Scrollbar>("BarraEnergia").size);
        Assert.False(zombie.GetComponent<Animator>().GetBool("Corre"));
    }

    [Fact]
    public void Player_points_hit_flash_and_death_in_the_system_language()
    {
        // LANG stays set in the process after this test, so stages built later see Spanish unless
        // another test changes it.
        System.Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
        Play.Stage(true);
        var player = Play.Find("gestionvida");
        // SpiderGris 10 adds 10 points and QuitaPuntos 3 takes 3, leaving 7. The hit flash
        // PanelToca is gone within 0.1 s.
        player.SendMessage("SpiderGris", 10);
        player.SendMessage("QuitaPuntos", 3);
        Engine.Frame();
        Assert.Equal("7", Play.Text("Puntos"));
        Assert.True(Play.Find("PanelToca"));
        Engine.Run(0.1f);
        Assert.False(Play.Find("PanelToca"));
        // A blow past the remaining life empties the bar, hides the rifle, plays caida, shows the
        // Spanish message and logs a full-screen ad. After death, a further hit brings no flash.
        player.SendMessage("QuitaVida", 1000);
        Assert.Equal(0, Play.Get<UnityEngine.UI.Scrollbar>("BarraEnergia").size);
        Assert.Null(Play.Find("M4A1"));
        Assert.Equal("caida", player.GetComponent<AudioSource>().played.Last().name);
        Assert.Equal("Los zombis te han matado. Pulsa para reintentar.", Play.Text("TextoInfo"));
        Assert.Contains("ad: full screen", Play.Log.ToString());
        Engine.Run(0.2f);
        player.SendMessage("QuitaVida", 80);
        Assert.False(Play.Find("PanelToca"));
    }

    [Fact]
    public void The_death_message_follows_the_language()
    {
        // Application.systemLanguage matches the first two letters of LANG against its code list.
        // Dutch (nl) has no translation of its own, and C is too short to match and gives Unknown,
        // so both expect the English text. Catalan (ca) expects the same text as Spanish.
        var expected = new[] { ("fr_FR.UTF-8", "Les zombies"), ("de_DE", "Die Zombies"), ("ru_RU", "Зомби"), ("pl_PL", "Zombie zabiłeś"),
            ("pt_BR", "Os zumbis"), ("it_IT", "Gli zombie"), ("ja_JP", "あなた"), ("ca_ES", "Los zombis"), ("nl_NL", "The zombies"), ("C", "The zombies") };
        foreach (var (lang, start) in expected)
        {
            System.Environment.SetEnvironmentVariable("LANG", lang);
            Play.Stage(true);
            Play.Find("gestionvida").SendMessage("Muere");
            Assert.StartsWith(start, Play.Text("TextoInfo"));
        }
    }

    [Fact]
    public void Leaving_adds_the_run_to_the_saved_points_and_loads_inicio()
    {
        Play.Stage(true, "puntos=100\n");
        Play.Zombie(0, 6);
        // The shot at the zombie 6 units ahead scores 1, so escape saves 100 plus 1, shows
        // PanelLoading and logs a banner ad.
        Play.Tap(Ahead);
        Engine.Run(0.1f);
        Engine.Key("escape");
        Assert.Equal(101, Play.Saved("puntos"));
        Assert.True(Play.Find("PanelLoading"));
        Assert.Contains("ad: banner", Play.Log.ToString());
        // The level stays unset until between 1.46 and 1.52 s after escape, and then becomes
        // inicio.
        Engine.Run(1.46f);
        Assert.Null(Engine.Level);
        Engine.Run(0.06f);
        Assert.Equal("inicio", Engine.Level);
    }

    [Fact]
    public void A_spider_comes_every_15_s_and_a_bullet_on_it_gives_5()
    {
        Play.Stage(true);
        // There is no spider at 14.9 s and one by 15.1 s. Its wings change scale within 0.04 s,
        // and the player's pitch lies between 0.5 and 1.2. A second later there is still only one
        // spider, and a bullet tap on it gives 5.
        Engine.Run(14.9f);
        Assert.Null(Play.Find("SpiderGris"));
        Engine.Run(0.2f);
        var spider = Play.Find("SpiderGris");
        var wings = Play.Find("Alas").transform;
        var z = wings.localScale.z;
        Engine.Run(0.04f);
        Assert.NotEqual(z, wings.localScale.z);
        Assert.InRange(Play.Get<AudioSource>("gestionvida").pitch, 0.5f, 1.2f);
        Engine.Run(1);
        Assert.Equal(1, Play.Count("SpiderGris"));
        Play.Tap(Play.Screen(spider.transform.position));
        Engine.Run(0.1f);
        Assert.False(spider);
        Assert.Equal("5", Play.Text("Puntos"));
    }

    [Fact]
    public void Weapon_menu_switches_hides_and_shows_weapons()
    {
        Play.Stage(true);
        Play.Find("MenuObj").SendMessage("Click");
        Assert.Null(Play.Find("M4A1"));
        Assert.True(Play.Find("PanelObjetos"));
        Play.Find("menuobjetos").SendMessage("BotonAK47");
        Engine.Run(0.18f);
        Assert.Equal("M4A1", Play.Get<UnityEngine.UI.Image>("IconoSup").sprite.name);
        Engine.Run(0.04f);
        Assert.Equal("AK47", Play.Get<UnityEngine.UI.Image>("IconoSup").sprite.name);
        Assert.True(Play.Find("Ak-47"));
        Assert.Null(Play.Find("PanelObjetos"));
        Play.Tap(Ahead);
        Assert.Equal("Fire", Play.Get<Animation>("AK47_Anim").playing);
        Play.Find("MenuTienda").SendMessage("Click");
        Assert.Null(Play.Find("Ak-47"));
        Assert.Null(Play.Find("PanelObjetos"));
        Play.Find("menuobjetos").SendMessage("MuestraArmas");
        Assert.True(Play.Find("M4A1") && Play.Find("LanzaLLamas"));
    }

    [Fact]
    public void Mode_0_never_fires()
    {
        Play.Stage(true);
        Menu("BotonRayo");
        // Neither a tap toward the floor nor a tap ahead fires or spends a round in this mode.
        Play.Tap(400, 150);
        Play.Tap(Ahead);
        Assert.Null(Play.Find("Bala(Clone)"));
        Assert.Equal("30", Play.Text("infoBalas"));
    }

    [Fact]
    public void Bow_loads_shoots_one_arrow_a_second_that_hits()
    {
        Play.Stage(true);
        Menu("BotonArco");
        var zombie = Play.Zombie(0, 6);
        // Pressing loads an arrow onto Arco, and releasing shoots one. A second arrow would have
        // stuck in the floor and stayed, so no Flecha left after 1.5 s shows that the tap right
        // after shot nothing.
        Engine.Press(400, 300);
        Assert.Equal("Arco", Play.Find("SoloFlecha(Clone)").transform.parent.gameObject.name);
        Engine.Release(400, 300);
        Assert.Equal(1, Play.Count("Flecha(Clone)"));
        Play.Tap(Ahead);
        Engine.Run(1.5f);
        Assert.Equal(0, Play.Count("Flecha(Clone)"));
        Assert.Equal(1, Play.Count("SoloFlecha(Clone)"));
        Assert.Equal("1", Play.Text("Puntos"));
        // The copy is renamed to SpiderGris, the name the earlier test finds the spider by. An
        // arrow on it gives 30 points, from 1 to 31.
        var spider = (GameObject)Object.Instantiate(Play.Get<Animation_S>("gestionvida").Spider);
        spider.name = "SpiderGris";
        Play.Tap(Play.Screen(spider.transform.position));
        Engine.Run(1.2f);
        Assert.False(spider);
        Assert.Equal("31", Play.Text("Puntos"));
        Play.Tap(400, 150);
        Engine.Run(1.2f);
        // An arrow that meets the floor stays there, parented to Floor.
        Assert.Equal("Floor", Play.Find("Flecha(Clone)").transform.parent.gameObject.name);
    }

    [Fact]
    public void Fuel_pickups_feed_a_2_second_flame_that_burns_zombies()
    {
        Play.Stage(true);
        Menu("BotonLanzaLLamas");
        // The pickup is placed 2 units ahead. Within 2 s the fuel count reads 1 and the pickup has
        // beeped once.
        Object.Instantiate(Play.ZombiePrefab.Gasolina, new Vector3(0, 1, 2), Quaternion.identity);
        Engine.Run(2);
        Assert.Equal("1", Play.Text("infoGasolina"));
        Assert.Equal("beep", Play.Find("Gasolina(Clone)").GetComponent<AudioSource>().played.Single().name);
        var zombie = Play.Zombie(0, 4);
        var flames = Play.Get<ParticleSystem>("Llamas");
        // The tap spends the fuel, starts the flames and unmutes their sound. Within 0.2 s the
        // zombie 4 units ahead burns and its collider is off, and 2 s later the flames stop and
        // the sound is muted again.
        Play.Tap(Ahead);
        Assert.Equal("0", Play.Text("infoGasolina"));
        Assert.True(flames.enableEmission);
        Assert.False(Play.Get<AudioSource>("LanzaLLamas").mute);
        Engine.Run(0.2f);
        Assert.True(zombie.GetComponent<IAZombie>().Fuego.activeSelf);
        Assert.False(zombie.GetComponent<CapsuleCollider>().enabled);
        Engine.Run(2);
        Assert.False(flames.enableEmission);
        Assert.True(Play.Get<AudioSource>("LanzaLLamas").mute);
    }

    [Fact]
    public void Without_fuel_the_flamethrower_does_nothing()
    {
        Play.Stage(true);
        Menu("BotonLanzaLLamas");
        Play.Tap(Ahead);
        Assert.False(Play.Get<ParticleSystem>("Llamas").enableEmission);
        Assert.Equal("0", Play.Text("infoGasolina"));
    }

    [Fact]
    public void Particles_remove_themselves_and_a_leak_stops()
    {
        Play.Stage(true);
        // The muzzle flash is gone within 0.14 s. The blood leak emits until between 4.9 and 5.1
        // s, and its object is destroyed between 6.8 and 6.9 s.
        Play.Tap(400, 150);
        Assert.Equal(1, Play.Count("Fogonazo(Clone)"));
        Engine.Run(0.14f);
        Assert.Equal(0, Play.Count("Fogonazo(Clone)"));
        var leak = ((GameObject)Object.Instantiate(Play.ZombiePrefab.Sangre)).GetComponent<ParticleSystem>();
        Engine.Run(4.9f);
        Assert.True(leak.enableEmission);
        Engine.Run(0.2f);
        Assert.False(leak.enableEmission);
        Engine.Run(1.7f);
        Assert.True(leak);
        Engine.Run(0.1f);
        Assert.False(leak);
    }

    [Fact]
    public void Camera_vomits_at_its_mouth_and_its_counters_stay_at_or_above_0()
    {
        Play.Stage(true);
        var cam = Play.Find("Main Camera");
        cam.SendMessage("VomitaYa");
        Assert.Equal(cam.GetComponent<RayCast>().Boca.transform, Play.Find("Vomito(Clone)").transform.parent);
        Assert.Equal("vomito", cam.GetComponent<AudioSource>().played.Last().name);
        // This reads private fields by name, so renaming either one makes GetField return null and
        // the test throw.
        int Field(string name) => (int)typeof(RayCast).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cam.GetComponent<RayCast>());
        // Both counters start at zero, and lowering them leaves the sum at zero. Reinicia logs
        // "baja vomito".
        cam.SendMessage("BajaSangre");
        cam.SendMessage("BajaVomito");
        Assert.Equal(0, Field("NumeroSangre") + Field("NumeroVomitos"));
        cam.SendMessage("Reinicia");
        Assert.Contains("baja vomito", Play.Log.ToString());
    }

    [Theory]
    [InlineData("", true)]
    [InlineData("Musica=1\n", false)]
    public void Sound_is_muted_unless_Musica_is_1(string prefs, bool muted)
    {
        // With an empty settings file, GetInt gives 0 for Musica, so both the music and the camera
        // sound are muted. Musica=1 unmutes them.
        Play.Stage(true, prefs);
        Assert.Equal(muted, Play.Get<AudioSource>("musicajuego").mute);
        Assert.Equal(muted, Play.Get<AudioSource>("Main Camera").mute);
    }
}
