// Stands in for the Unity scenes and prefabs: builds the Menu and Game scenes and the prefabs in
// code, with the names, tags and components the scripts look up. Art is a blank placeholder.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every object with Make or Child, so each is live in the current scene as soon as it is
/// made and its behaviours wait to start on the next frame. Register has to run before Engine.Load,
/// which looks the builder up by name and throws on a scene never added.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Keeps the prefabs aside for Resources.Load and registers both scenes' builders.
    /// </summary>
    public static void Register()
    {
        // Each prefab is made live and then set aside by Resources.Add. It sits at z 0 because
        // Instantiate under a parent adds the prefab's position to the parent's, so the clone
        // lands exactly on the parent.
        Resources.Add("PredictionPoint", Make("PredictionPoint", "PredictionPoint", 0, typeof(LineRenderer), typeof(ProjectilePoint)));
        Resources.Add("Planet2D", Make("Planet2D", "Planet", 0, typeof(SpriteRenderer), typeof(Planet)));
        Resources.Add("Atmosphere", Make("Atmosphere", null, 0, typeof(SpriteRenderer)));
        Resources.Add("Creature", Make("Creature", null, 0, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Creature)));
        Resources.Add("StarParticleObject", Make("StarParticleObject", "Star", 0, typeof(SpriteRenderer), typeof(StarParticle)));

        SceneManager.AddScene("Menu", Menu);
        SceneManager.AddScene("Game", Game);
    }

    private static void Menu()
    {
        Make("Main Camera", "MainCamera", -150, typeof(Camera));

        GameObject planet = Make("Planet2D", "Planet", -130, typeof(SpriteRenderer), typeof(Planet));
        planet.transform.localScale = new Vector3(40, 40, 40);

        // MenuSetup's push of 9.55 under mass 4000 keeps the rocket on a circle at this distance.
        Make("Player", null, -130, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(ProjectilePath)).transform.position = new Vector3(43.86f, 0, -130);

        Make("Canvas", null, 0, typeof(MenuSetup));

        GameObject options = Make("OptionsPanel", null, 0);
        Options(options);

        GameObject worldBuild = Make("WorldBuildPanel", null, 0);
        Slider(worldBuild, "WorldSizeSlider", 100, 5000);
        Child(worldBuild, "WorldSizeValue", typeof(Text));
        Slider(worldBuild, "DensitySlider", 0, 1000);
        Child(worldBuild, "DensityValue", typeof(Text));
        Child(worldBuild, "AtmosphereChanceInput", typeof(InputField));
        Child(worldBuild, "LifeChanceInput", typeof(InputField));

        foreach (string text in new[] { "Play", "Options", "Quit" })
        {
            Make(text, null, 0, typeof(Text), typeof(TextHighlight));
        }
    }

    private static void Game()
    {
        // The player is made first, so its PlayerMovement and then its ProjectilePath head the
        // engine's behaviour list and run before every other script in each Start, FixedUpdate and
        // Update pass.
        GameObject player = Make("Player", "Player", -130, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(PlayerMovement), typeof(ProjectilePath));
        // The inspector's links from the rocket to its two particle systems.
        Link(player.GetComponent<PlayerMovement>(), "rocketFire", Child(player, "RocketFire", typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        Link(player.GetComponent<PlayerMovement>(), "atmosphereBurn", Child(player, "AtmosphereBurn", typeof(ParticleSystem)).GetComponent<ParticleSystem>());

        Make("Main Camera", "MainCamera", -150, typeof(Camera), typeof(CameraMovement), typeof(StarSpawner));
        // It is left untagged so that Camera.main, which takes the first object tagged MainCamera,
        // still gives the Main Camera.
        Make("Map View", null, -1000, typeof(Camera), typeof(PIPCamera));
        Make("PlanetSpawner", null, 0, typeof(PlanetSpawner));
        Make("Canvas", null, 0, typeof(UIManager));

        GameObject options = Make("OptionsPanel", null, 0);
        options.transform.localScale = new Vector3(0, 0, 0);
        Options(options);

        GameObject info = Make("PlanetInfoPanel", null, 0, typeof(PlanetInfoPanelScript), typeof(LineRenderer));
        foreach (string text in new[] { "PlanetNameText", "PlanetMassText", "PlanetDensityText", "PlanetAtmosphereText",
                                        "AtmosphereCompositionText", "IsInhabitableText", "HasLifeText" })
        {
            Child(info, text, typeof(Text));
        }
    }

    // The options panel's controls, the same in both scenes.
    private static void Options(GameObject panel)
    {
        Slider(panel, "ResolutionSlider", 1, 100);
        Child(panel, "ResolutionValue", typeof(Text));
        Slider(panel, "DistanceSlider", 0, 1000);
        Child(panel, "DistanceValue", typeof(Text));
    }

    private static GameObject Make(string name, string tag, float z, params Type[] components)
    {
        // A null tag becomes Untagged. Components are added in the order given, which is the order
        // GetComponent searches and the order the engine calls their behaviours.
        GameObject o = new GameObject(name) { tag = tag ?? "Untagged" };
        o.transform.position = new Vector3(0, 0, z);
        foreach (Type type in components)
        {
            o.AddComponent(type);
        }
        return o;
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = Make(name, null, 0, components);
        // The child takes the parent's position before it is parented, so its offset is zero.
        // Later moves of the parent shift each child by the same amount and keep it on the parent;
        // RocketFire, for example, follows the rocket.
        child.transform.position = parent.transform.position;
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static void Slider(GameObject parent, string name, float min, float max)
    {
        // minValue and maxValue come before value because the setter clamps to them. Value is then
        // set to min because a new Slider holds 0, so WorldSizeSlider would otherwise read 0
        // against a range of 100 to 5000.
        Slider slider = Child(parent, name, typeof(Slider)).GetComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = min;
    }

    private static void Link(object script, string field, object value)
    {
        // Only a non-public instance field is found. A name with no such field makes GetField
        // return null and SetValue throw.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
