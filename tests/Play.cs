using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene of the host with fresh settings and input, and runs its frames.
/// </summary>
static class Play
{
    public static void Load(string scene, float worldSize = 2000, float planets = 0, float atmosphere = 0, float life = 0,
                            float distance = 100, float resolution = 50)
    {
        Scenes.Register();
        // Never saved, so the file stays absent and every test starts from the settings below.
        PlayerPrefs.Open(Path.Combine(Path.GetTempPath(), "space-game-test-prefs.txt"));
        PlayerPrefs.SetFloat("WorldSize", worldSize);
        PlayerPrefs.SetFloat("NumberOfPlanets", planets);
        PlayerPrefs.SetFloat("AtmosphereChance", atmosphere);
        PlayerPrefs.SetFloat("LifeChance", life);
        PlayerPrefs.SetFloat("PathDistance", distance);
        PlayerPrefs.SetFloat("PathResolution", resolution);
        Time.timeScale = 1;
        foreach (string axis in new[] { "Throttle", "Horizontal", "Mouse ScrollWheel" })
        {
            Input.SetAxis(axis, 0);
        }
        Input.SetKey(".", false);
        Input.hover = null;
        Engine.Load(scene);
        Frames(2);
    }

    /// <summary>
    /// A Game world of atmosphere and life chance 100, drawn again until a planet has life.
    /// </summary>
    public static Planet LifeWorld()
    {
        for (int i = 0; i < 30; i++)
        {
            Load("Game", 3000, 40, 100, 100);
            Planet living = Planets.FirstOrDefault(p => p.hasLife);
            if (living)
            {
                return living;
            }
        }
        throw new Xunit.Sdk.XunitException("no world with life");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static Transform Player => GameObject.Find("Player").transform;

    public static Planet[] Planets => GameObject.FindGameObjectsWithTag("Planet").Select(p => p.GetComponent<Planet>()).ToArray();

    public static Creature[] CreaturesOf(Planet planet) => Object.FindObjectsOfType<Creature>().Where(c => c.planet == planet).ToArray();
}
