/*
 * Each test drives one scene end to end through the static engine. Play.Load or Play.LifeWorld
 * first resets the settings and input, builds the scene and runs two frames, so every test must
 * begin with one of them. The test then acts by setting axes and keys, pressing buttons, setting
 * hover, writing slider and field values or moving transforms. It advances with Play.Frames and
 * checks transforms, saved settings, UI text and Time.timeScale. A pressed button shows as down
 * one frame later and as up one frame after that, so most presses are followed by at least one or
 * two frames.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, through the host's scenes and the scripts of src/.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Distance in the x-y plane only, so objects at different depths compare by their place on the
    /// plane. For example, (3, 4, -130) and (0, 0, -200) are 5 apart.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) => (new Vector2(a.x, a.y) - new Vector2(b.x, b.y)).magnitude;

    [Fact]
    public void MenuLoadsSavesAndHoldsItsSettings()
    {
        // Each argument lands in its own control: resolution 25 goes to ResolutionSlider, distance
        // 200 to DistanceSlider, worldSize 300 to WorldSizeSlider and planets 20 to DensitySlider.
        Play.Load("Menu", worldSize: 300, planets: 20, atmosphere: 30, life: 40, distance: 200, resolution: 25);
        Assert.Equal(new float[] { 25, 200, 300, 20 }, new[] { "ResolutionSlider", "DistanceSlider", "WorldSizeSlider", "DensitySlider" }
            .Select(s => Play.Get<Slider>(s).value));
        Assert.Equal("30", Play.Get<InputField>("AtmosphereChanceInput").text);
        Assert.Equal("40", Play.Get<InputField>("LifeChanceInput").text);
        // Panels are hidden by a zero scale, not by removal, so Find still reaches them.
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("OptionsPanel").transform.localScale);
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("WorldBuildPanel").transform.localScale);

        GameObject.Find("Canvas").SendMessage("ShowPanel", "WorldBuildPanel");
        Assert.Equal(new Vector3(1, 1, 1), GameObject.Find("WorldBuildPanel").transform.localScale);
        GameObject.Find("Canvas").SendMessage("HidePanel", "WorldBuildPanel");
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("WorldBuildPanel").transform.localScale);

        // The density slider is set to 400, but the planet count is expected to come out as 150,
        // the world size set just before it.
        Play.Get<Slider>("WorldSizeSlider").value = 150;
        Play.Get<Slider>("DensitySlider").value = 400;
        Play.Get<Slider>("DistanceSlider").value = 60;
        Play.Get<InputField>("LifeChanceInput").text = "70";
        Play.Frames(2);
        Assert.Equal(150, PlayerPrefs.GetFloat("NumberOfPlanets"));
        Assert.Equal("150", Play.Get<Text>("DensityValue").text);
        Assert.Equal(60, PlayerPrefs.GetFloat("PathDistance"));
        Assert.Equal("60", Play.Get<Text>("DistanceValue").text);
        Assert.Equal(70, PlayerPrefs.GetFloat("LifeChance"));

        // An emptied field keeps the chance saved last, and the other settings are still saved.
        Play.Get<InputField>("AtmosphereChanceInput").text = "";
        Play.Get<InputField>("LifeChanceInput").text = "90";
        Vector3 start = Play.Player.position;
        // At 60 frames a second this is two seconds, long enough for the rocket to move more than
        // 10 units.
        Play.Frames(120);
        Assert.Equal(30, PlayerPrefs.GetFloat("AtmosphereChance"));
        Assert.Equal(90, PlayerPrefs.GetFloat("LifeChance"));

        // The rocket circles the menu planet, with its path of dots.
        Assert.True(Flat(start, Play.Player.position) > 10);
        // The expected orbit radius is 42.5 to 45.5 units from the menu planet in the plane.
        Assert.InRange(Flat(Play.Player.position, GameObject.Find("Planet2D").transform.position), 42.5f, 45.5f);
        GameObject[] dots = GameObject.FindGameObjectsWithTag("PredictionPoint");
        // The 60 dots match the path distance set above.
        Assert.Equal(60, dots.Length);
        Assert.True(Flat(dots[0].transform.position, Play.Player.position) < 1);
    }

    [Fact]
    public void LoadGameOpensTheGameScene()
    {
        Play.Load("Menu", planets: 5);
        // Two frames are enough for the Game scene to replace the menu scene's objects.
        GameObject.Find("Canvas").SendMessage("LoadGame");
        Play.Frames(2);
        Assert.Null(GameObject.Find("WorldBuildPanel"));
        Assert.Null(GameObject.Find("Planet2D"));
        Assert.NotNull(Play.Get<PlayerMovement>("Player"));
        Assert.NotNull(Play.Get<CameraMovement>("Main Camera"));
        Assert.NotNull(Play.Get<PIPCamera>("Map View"));
        Assert.NotNull(GameObject.Find("OptionsPanel"));
        Assert.NotNull(GameObject.Find("PlanetInfoPanel"));
        Assert.Equal(5, Play.Planets.Length);
    }

    [Fact]
    public void WorldIsBuiltFromTheSettings()
    {
        Play.LifeWorld();
        Planet[] planets = Play.Planets;
        // Forty planets come from the count that LifeWorld passes to Load.
        Assert.Equal(40, planets.Length);
        foreach (Planet p in planets)
        {
            Assert.Matches(new Regex("^[A-Z][a-z]+$"), p.name);
            Assert.InRange(p.transform.localScale.x, 30, 100);
            Assert.InRange(p.transform.position.x, -3000, 3000);
            Assert.InRange(p.transform.position.y, -3000, 3000);
            // Every pair of planets is expected to be at least 200 apart in the plane.
            Assert.All(planets.Where(q => q != p), q => Assert.True(Flat(p.transform.position, q.transform.position) >= 200));
            Assert.Equal("Atmosphere(Clone)", p.transform.GetChild(0).name);
            // With atmosphere chance 100, each planet has exactly two different gases, none of
            // them blank.
            Assert.Equal(2, p.atmosphereElements.Distinct().Count(e => e != ""));
            if (p.inhabitable)
            {
                Creature[] creatures = Play.CreaturesOf(p);
                Assert.NotEmpty(creatures);
                Color planet = p.GetComponent<SpriteRenderer>().color;
                Assert.All(creatures, c =>
                {
                    Color own = c.GetComponent<SpriteRenderer>().color;
                    // Each colour channel of a creature may be 0 to 0.3 above its planet's
                    // channel, and never below it.
                    Assert.All(new[] { own.r - planet.r, own.g - planet.g, own.b - planet.b }, d => Assert.InRange(d, 0, 0.3f));
                });
            }
        }
        // Sorting both lists by name checks that the path knows the same planets as the scene.
        Assert.Equal(planets.OrderBy(p => p.name), Play.Get<ProjectilePath>("Player").planets.OrderBy(p => p.name));
    }

    [Fact]
    public void RocketThrustsTurnsWrapsAndWarpsTime()
    {
        Play.Load("Game", worldSize: 1000);
        Rigidbody2D rocket = Play.Get<Rigidbody2D>("Player");
        Input.SetAxis("Throttle", 1);
        Play.Frames(30);
        // Full throttle from rest pushes the rocket straight up the y axis, with x speed 0 to
        // three decimals.
        Assert.True(rocket.velocity.y > 0.5f);
        Assert.Equal(0, rocket.velocity.x, 3);
        Assert.Equal(100, Play.Get<ParticleSystem>("RocketFire").emissionRate);

        Input.SetAxis("Throttle", 0);
        Input.SetAxis("Horizontal", 1);
        Play.Frames(30);
        Assert.True(Play.Player.up.x > 0.01f);

        // x = 1001 lies just past the world size of 1000, so one frame should wrap the rocket to
        // the opposite edge at -1000.
        Play.Player.position = new Vector3(1001, 0, -130);
        Play.Frames(1);
        Assert.Equal(-1000, Play.Player.position.x);

        // While "." is held, each Timewarp press doubles the scale from 1 to 2, 4 and 8, and
        // further presses stay at 8.
        Input.SetKey(".", true);
        foreach (float scale in new float[] { 2, 4, 8, 8 })
        {
            Input.Press("Timewarp");
            Play.Frames(2);
            Assert.Equal(scale, Time.timeScale);
        }
        Input.SetKey(".", false);
        // With "." released, each press halves the scale from 8 to 4, 2 and 1, then drops it to 0,
        // where it stays.
        foreach (float scale in new float[] { 4, 2, 1, 0, 0 })
        {
            Input.Press("Timewarp");
            Play.Frames(2);
            Assert.Equal(scale, Time.timeScale);
        }
    }

    [Fact]
    public void PlanetPullsTheRocketAndThePathFollows()
    {
        Play.Load("Game", planets: 1, distance: 300, resolution: 10);
        Planet planet = Play.Planets[0];
        // The planet is placed 100 units to the rocket's right at the rocket's depth of -130.
        planet.transform.position = new Vector3(100, 0, -130);
        Play.Frames(70);
        Rigidbody2D rocket = Play.Get<Rigidbody2D>("Player");
        Assert.True(rocket.velocity.x > 0);

        rocket.velocity = new Vector2(20, 0);
        Play.Frames(1);
        GameObject[] dots = GameObject.FindGameObjectsWithTag("PredictionPoint");
        // One frame after the speed is set to 20 along x, the first dot should sit within 0.05 of
        // a point 2 units ahead of the rocket.
        Assert.True(Flat(dots[0].transform.position, Play.Player.position + new Vector3(2, 0, 0)) < 0.05f);
        float radius = planet.transform.localScale.x / 2;
        // A dot is drawn only while the one before it lies outside the planet.
        Assert.All(Enumerable.Range(1, dots.Length - 1).Where(i => dots[i].GetComponent<LineRenderer>().widthMultiplier > 0),
                   i => Assert.True(Flat(dots[i - 1].transform.position, planet.transform.position) >= radius));
        // At least one dot must be hidden with a zero width, meaning the path reached the planet.
        Assert.Contains(dots, d => d.GetComponent<LineRenderer>().widthMultiplier == 0);

        Play.Get<Slider>("DistanceSlider").value = 40;
        Play.Frames(2);
        // The dot count follows the distance slider, from 300 down to 40.
        Assert.Equal(40, GameObject.FindGameObjectsWithTag("PredictionPoint").Length);
    }

    [Fact]
    public void CamerasFollowTheRocket()
    {
        Play.Load("Game", worldSize: 5000);
        Play.Get<Rigidbody2D>("Player").velocity = new Vector2(10, -5);
        Play.Frames(1);
        Transform cam = GameObject.Find("Main Camera").transform;
        // The main camera is expected 2 units ahead of the rocket in x, level with it in y, at
        // depth -200.
        Assert.Equal(Play.Player.position.x + 2, cam.position.x, 3);
        Assert.Equal(Play.Player.position.y, cam.position.y, 3);
        Assert.Equal(-200, cam.position.z);
        Assert.Equal(new Vector3(Play.Player.position.x, Play.Player.position.y, -1000), GameObject.Find("Map View").transform.position);

        Input.SetAxis("Mouse ScrollWheel", 10);
        Play.Frames(3);
        // Three frames of full scroll in either direction bring the camera to -135 inward and -500
        // outward.
        Assert.Equal(-135, cam.position.z);
        Input.SetAxis("Mouse ScrollWheel", -10);
        Play.Frames(3);
        Assert.Equal(-500, cam.position.z);
        Input.SetAxis("Mouse ScrollWheel", 0);
        Input.Press("ResetCam");
        Play.Frames(2);
        Assert.Equal(-150, cam.position.z);
    }

    [Fact]
    public void ClickingAPlanetShowsItsInfo()
    {
        Play.Load("Game", planets: 3, atmosphere: 100);
        Planet planet = Play.Planets[1];
        Transform panel = GameObject.Find("PlanetInfoPanel").transform;
        Assert.Equal(new Vector3(0, 0, 0), panel.localScale);
        Transform cam = GameObject.Find("Main Camera").transform;

        // Reset stops a glide halfway, and the camera follows the rocket at the reset zoom.
        Input.hover = planet.gameObject;
        // Click(0) presses both "mouse 0" and "Fire1" on the hovered planet. Five frames start the
        // glide, and ResetCam then breaks it off.
        Input.Click(0);
        Play.Frames(5);
        Input.Press("ResetCam");
        Play.Frames(60);
        Assert.True(Flat(cam.position, Play.Player.position) < 1);
        Assert.Equal(-150, cam.position.z);

        Input.Click(0);
        Play.Frames(120);
        Assert.Equal(new Vector3(1, 1, 1), panel.localScale);
        Assert.True(Flat(cam.position, planet.transform.position) < 0.2f);
        // The camera backs away by the planet's width plus 200. For example, a planet of scale 60
        // gives z = -260.
        Assert.Equal(-planet.transform.localScale.x - 200, cam.position.z, 3);
        Assert.Equal("Planet Name\n" + planet.name, Play.Get<Text>("PlanetNameText").text);
        Assert.Equal("Mass\n" + Mathf.Round(planet.mass), Play.Get<Text>("PlanetMassText").text);
        Assert.Equal("Density\n" + planet.density, Play.Get<Text>("PlanetDensityText").text);
        Assert.Equal("Atmosphere Density\n" + planet.atmosphereThickness, Play.Get<Text>("PlanetAtmosphereText").text);
        Assert.Matches("^Atmosphere Composition\n\\d+% " + planet.atmosphereElements[0] + ", \\d+% " + planet.atmosphereElements[1] + "$",
                       Play.Get<Text>("AtmosphereCompositionText").text);
        Assert.Equal(planet.inhabitable ? "Inhabitable" : "Not Inhabitable", Play.Get<Text>("IsInhabitableText").text);
        Assert.Equal(planet.hasLife ? "Contains Life" : "Does Not Contain Life", Play.Get<Text>("HasLifeText").text);

        // Fire1 alone, with no mouse release, hides the panel within one frame.
        Input.Press("Fire1");
        Play.Frames(1);
        Assert.Equal(new Vector3(0, 0, 0), panel.localScale);
        // The release of a mouse button is read from the up set two frames after the click, so a
        // right click needs two frames to reopen the panel.
        Input.Click(1);
        Play.Frames(2);
        Assert.Equal(new Vector3(1, 1, 1), panel.localScale);
    }

    [Fact]
    public void CancelPausesAndTheOptionsDriveThePath()
    {
        Play.Load("Game");
        Input.SetKey(".", true);
        Input.Press("Timewarp");
        Play.Frames(2);
        Input.SetKey(".", false);
        Transform options = GameObject.Find("OptionsPanel").transform;

        // Timewarp was raised to 2 above, so the scale after this Cancel checks for a pause and
        // not for a warp reset.
        Input.Press("Cancel");
        Play.Frames(3);
        Assert.Equal(new Vector3(1, 1, 1), options.localScale);
        Assert.Equal(0, Time.timeScale);

        Play.Get<Slider>("DistanceSlider").value = 70;
        Play.Get<Slider>("ResolutionSlider").value = 20;
        Play.Frames(2);
        // The option sliders update the path on the player, the number of dots and the saved
        // settings.
        Assert.Equal(70, Play.Get<ProjectilePath>("Player").circleAmount);
        Assert.Equal(20, Play.Get<ProjectilePath>("Player").pathResolution);
        Assert.Equal(70, GameObject.FindGameObjectsWithTag("PredictionPoint").Length);
        Assert.Equal(70, PlayerPrefs.GetFloat("PathDistance"));
        Assert.Equal(20, PlayerPrefs.GetFloat("PathResolution"));

        Input.Press("Cancel");
        Play.Frames(3);
        Assert.Equal(new Vector3(0, 0, 0), options.localScale);
        // Closing the options restores the warp of 2 that was in force before the pause.
        Assert.Equal(2, Time.timeScale);
    }

    [Fact]
    public void CreaturesLiveOnTheirPlanetUntilTheyDriftAway()
    {
        Planet planet = Play.LifeWorld();
        Creature[] creatures = Play.CreaturesOf(planet);
        Vector3[] starts = creatures.Select(c => c.transform.position).ToArray();
        Vector3[] ups = creatures.Select(c => c.transform.up).ToArray();
        Play.Frames(10);
        // Pulled toward the planet's centre, and turning. One spawned close to the centre may have
        // fallen through it already.
        for (int i = 0; i < creatures.Length; i++)
        {
            // A creature that starts within a quarter of the planet's width from its centre is
            // skipped.
            if (Flat(starts[i], planet.transform.position) < planet.transform.localScale.x / 4)
            {
                continue;
            }
            Vector2 inward = planet.transform.position - starts[i];
            Vector2 velocity = creatures[i].GetComponent<Rigidbody2D>().velocity;
            // A positive dot product of velocity and the inward direction means the creature moves
            // toward the centre.
            Assert.True(velocity.x * inward.x + velocity.y * inward.y > 0);
        }
        // The check passes when at least one creature has turned.
        Assert.Contains(Enumerable.Range(0, creatures.Length), i => creatures[i].transform.up != ups[i]);

        // Without the pull, only a hop changes a creature's speed: each hops within 20 s.
        planet.mass = 0;
        Vector2[] velocities = creatures.Select(c => c.GetComponent<Rigidbody2D>().velocity).ToArray();
        // 21 × 60 frames is one second more than the 20 s stated above, at 60 frames a second.
        Play.Frames(21 * 60);
        // Contains passes when any one creature's speed changed by more than 1.9.
        Assert.Contains(Enumerable.Range(0, creatures.Length),
                        i => (creatures[i].GetComponent<Rigidbody2D>().velocity - velocities[i]).magnitude > 1.9f);

        Creature stray = Play.CreaturesOf(planet).First();
        Rigidbody2D body = stray.GetComponent<Rigidbody2D>();
        // Three planet widths out from the centre puts the creature out of the planet's reach.
        stray.transform.position = planet.transform.position + new Vector3(planet.transform.localScale.x * 3, 0, 0);
        Play.Frames(2);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), body.GetComponent<SpriteRenderer>().color);
        // A stray is greyed to 0.5 and loses its Creature component, and its velocity then stays
        // the same from frame to frame.
        Assert.Null(body.GetComponent<Creature>());
        Vector2 drift = body.velocity;
        Play.Frames(30);
        Assert.Equal(drift, body.velocity);
    }

    [Fact]
    public void StarsStayAroundTheCamera()
    {
        Play.Load("Game", worldSize: 5000);
        GameObject[] stars = GameObject.FindGameObjectsWithTag("Star");
        // The star count equals the world size of 5000.
        Assert.Equal(5000, stars.Length);
        Transform cam = GameObject.Find("Main Camera").transform;
        Assert.All(stars, s => Assert.True(Flat(s.transform.position, cam.position) < 1415));

        Play.Player.position = new Vector3(3000, 0, -130);
        Play.Frames(2);
        // After the jump, the camera's x should be exactly the rocket's new x of 3000.
        Assert.Equal(3000, cam.position.x);
        Assert.All(stars, s => Assert.True(Flat(s.transform.position, cam.position) < 1415));
    }

    [Fact]
    public void HoveredMenuTextGrowsAndShrinksBack()
    {
        Play.Load("Menu");
        Transform play = GameObject.Find("Play").transform;
        Input.hover = play.gameObject;
        Play.Frames(30);
        // Thirty frames of hover grow the text to a scale of 1.3 to 1.5, and sixty frames without
        // hover bring it back to 1 to 1.05.
        Assert.InRange(play.localScale.x, 1.3f, 1.5f);
        Input.hover = null;
        Play.Frames(60);
        Assert.InRange(play.localScale.x, 1, 1.05f);
    }
}
