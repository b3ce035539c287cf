/*
 * Drives the cemetery stage frame by frame through Play and Engine, checking what a player would
 * see: skulls rising after the opening sign, taps scoring, the summary panel, restarting and
 * leaving. Each test rebuilds the stage with Play.Stage, passing the saved settings as text, then
 * advances time with Engine.Run, Engine.Frame or Play.Until. Points and counts are read back from
 * UI labels by name, so the tests check the numbers on screen. Dispose runs after every test and
 * fails it if the engine recorded an error, with the captured console log as the message.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The cemetery stage, through its real scripts.</summary>
public class CemeteryStageTests : IDisposable
{
    public void Dispose() => Assert.True(Engine.Errors == 0, Play.Log.ToString());

    /// <summary>
    /// Single throws unless exactly one head collider sits under this skull's root, so the helper
    /// also checks that each skull has one head.
    /// </summary>
    static Transform Head(GameObject skull) =>
        UnityEngine.Object.FindObjectsOfType<Collider>().Single(c => c.tag == "CabezaEsqueleto" && c.transform.root == skull.transform).transform;

    [Fact]
    public void Skulls_rise_a_tap_scores_and_the_stage_ends_in_a_summary()
    {
        // The intro lasts about three seconds: there is no skull at 2.9 s, and by 3.1 s the sign
        // is gone and three skulls are up.
        Play.Stage(false, "puntos=5\n");
        Engine.Run(2.9f);
        Assert.Empty(Play.Enemies());
        Engine.Run(0.2f);
        Assert.Null(Play.Find("CartelIni"));
        Assert.Equal(3, Play.Enemies().Length);
        Engine.Run(5);
        var skull = Play.Enemies().OrderBy(g => g.transform.position.z).Last();
        var y = skull.transform.position.y;
        // The tap goes to the screen point where the camera projects the head of the skull with
        // the largest z.
        Play.Tap(Play.Screen(Head(skull).position));
        Engine.Run(0.3f);
        // A skull carrying animaesqueleto2 is worth 2 points and any other skull 1, and the hit
        // skull starts to sink.
        Assert.Equal(skull.GetComponent<animaesqueleto2>() ? "2" : "1", Play.Text("Puntos"));
        Assert.True(skull.transform.position.y < y);
        Assert.True(Play.Until(() => Play.Find("PanelInfo"), 50));
        Assert.True(Play.Find("Main Camera").transform.position.z < -19.5f);
        Assert.Null(Play.Find("M4A1"));
        int created = int.Parse(Play.Text("TotalSkulls")), points = int.Parse(Play.Text("Puntos"));
        // The expected kills are three times the points minus the skulls created, never below
        // zero: with 2 points and 3 skulls created, that gives 3.
        Assert.Equal(Math.Max(0, 3 * points - created).ToString(), Play.Text("TotalKills"));
        // Restarting puts the camera back at z -14 within one frame, and the rifle returns within
        // 2 s. Escape shows Loading, and 0.3 s later a full-screen ad has been logged and encasa
        // has been loaded.
        Play.Find("Main Camera").SendMessage("ReiniciaNivel");
        Engine.Frame();
        Assert.Null(Play.Find("PanelInfo"));
        Assert.Equal(-14, Play.Find("Main Camera").transform.position.z, 1);
        Engine.Run(2);
        Assert.True(Play.Find("M4A1"));
        Engine.Key("escape");
        Assert.True(Play.Find("Loading"));
        Engine.Run(0.3f);
        Assert.Contains("ad: full screen", Play.Log.ToString());
        Assert.Equal("encasa", Engine.Level);
    }

    [Fact]
    public void The_summary_counts_kills_and_saves_them_once()
    {
        Play.Stage(false, "puntos=5\n");
        Engine.Run(3.1f);
        var cam = Play.Find("Main Camera");
        // This starts from 5 saved points and adds 2 through the message. Moving the camera past
        // -19.5 ends the stage: with 3 skulls created there are 3 kills, and the save becomes 8,
        // that is 5 plus the kills. Two more seconds leave it at 8, which shows the total is saved
        // only once.
        cam.SendMessage("CalaveraTocada", 2);
        cam.transform.position = new Vector3(0, 1.2f, -19.49f);
        Engine.Run(1);
        Assert.Equal("3", Play.Text("TotalSkulls"));
        Assert.Equal("3", Play.Text("TotalKills"));
        Assert.Equal(8, Play.Saved("puntos"));
        Engine.Run(2);
        Assert.Equal(8, Play.Saved("puntos"));
    }

    [Fact]
    public void The_live_cap_rises_when_points_land_on_a_multiple_of_20()
    {
        Play.Stage(false);
        var cam = Play.Find("Main Camera");
        // 19 plus 2 makes 21, which is not a multiple of 20, so the cap stays at three. Another 19
        // makes 40, and the cap rises to four.
        cam.SendMessage("CalaveraTocada", 19);
        cam.SendMessage("CalaveraTocada", 2);
        Engine.Run(3.1f);
        Assert.Equal(3, Play.Enemies().Length);
        cam.SendMessage("CalaveraTocada", 19);
        Engine.Run(3);
        Assert.Equal(4, Play.Enemies().Length);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void A_bullet_on_the_body_scores_once_even_as_the_skull_sinks(bool second)
    {
        Play.Stage(false);
        var cam = Play.Find("Main Camera");
        var rc = cam.GetComponent<raycamcementerio>();
        var skull = (GameObject)UnityEngine.Object.Instantiate(second ? rc.Calavera2 : rc.Calavera);
        Engine.Frame();
        var y = skull.transform.position.y;
        // The skull is placed 5 units in front of the camera so the tap ray reaches it, and the
        // other skulls are destroyed so they can't take the hit instead.
        skull.transform.position = new Vector3(0, y, cam.transform.position.z - 5);
        Engine.Run(8);
        foreach (var other in Play.Enemies().Where(g => g != skull)) UnityEngine.Object.Destroy(other);
        var body = UnityEngine.Object.FindObjectsOfType<Collider>().Single(c => c.tag == "CuerpoEsqueleto" && c.transform.root == skull.transform).transform;
        Play.Tap(Play.Screen(body.position + Vector3.up * 0.4f));
        Engine.Run(0.1f);
        var points = second ? "2" : "1";
        Assert.Equal(points, Play.Text("Puntos"));
        // The explosion is parented to the body collider that was hit.
        Assert.Equal(body, Play.Find("Explosion(Clone)").transform.parent);
        Assert.True(Play.Until(() => skull.transform.position.y <= y, 3));
        // With the floor gone, nothing lies between the camera and the sunk head, so an unchanged
        // score shows that a sinking skull takes no further points.
        UnityEngine.Object.Destroy(Play.Find("Suelo"));
        Play.Tap(Play.Screen(Head(skull).position));
        Engine.Run(0.2f);
        Assert.Equal(points, Play.Text("Puntos"));
    }

    [Fact]
    public void The_second_kind_hurts_within_reach()
    {
        Play.Stage(false);
        var cam = Play.Find("Main Camera");
        // The score starts at 9, and one hurt from within reach takes 2 points, leaving 7. The red
        // screen is gone 0.14 s after it first shows.
        cam.SendMessage("CalaveraTocada", 9);
        var skull = (GameObject)UnityEngine.Object.Instantiate(cam.GetComponent<raycamcementerio>().Calavera2);
        Engine.Frame();
        skull.transform.position = new Vector3(0, skull.transform.position.y, cam.transform.position.z - 2);
        Assert.True(Play.Until(() => Play.Find("PantallaRoja"), 8));
        Assert.Equal("attack", skull.GetComponent<Animation>().playing);
        Assert.Equal("queja", cam.GetComponent<AudioSource>().played.Last().name);
        Engine.Run(0.14f);
        Assert.Null(Play.Find("PantallaRoja"));
        Assert.Equal("7", Play.Text("Puntos"));
    }
}
