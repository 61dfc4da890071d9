using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The slips mended in src/: drag outside atmospheres, the last gas never drawn, habitability with
/// oxygen as the second gas.
/// </summary>
public class SlipTests
{
    [Fact]
    public void DragOnlyWithinTheAtmospheresReach()
    {
        // A second planet in range, with no atmosphere and later in the list, leaves the drag as it is.
        Play.Load("Game", planets: 2, atmosphere: 100);
        Planet planet = Play.Planets[0];
        planet.transform.position = new Vector3(0, 300, -130);
        Play.Planets[1].hasAtmosphere = false;
        Play.Planets[1].transform.position = new Vector3(0, 450, -130);
        Play.Frames(70);
        Rigidbody2D rocket = Play.Get<Rigidbody2D>("Player");
        float reach = planet.atmosphere.transform.lossyScale.x * 10;

        Play.Player.position = planet.transform.position + new Vector3(reach + 10, 0, 0);
        Play.Frames(2);
        Assert.Equal(0, rocket.drag);

        Play.Player.position = planet.transform.position + new Vector3(reach * 0.9f, 0, 0);
        Play.Frames(2);
        Assert.True(rocket.drag > 0);

        // Out of every planet's range, the drag is gone.
        Play.Player.position = new Vector3(0, -300, -130);
        Play.Frames(2);
        Assert.Equal(0, rocket.drag);
    }

    [Fact]
    public void EveryGasIsDrawn()
    {
        Play.Load("Game", worldSize: 5000, planets: 150, atmosphere: 100);
        Assert.Equal(new[] { "Carbon Dioxide", "Helium", "Hydrogen", "Methane", "Nitrogen", "Oxygen" },
                     Play.Planets.SelectMany(p => p.atmosphereElements).Distinct().OrderBy(e => e));
    }

    [Fact]
    public void InhabitablePlanetsHaveOxygenBetween40And60Percent()
    {
        Play.Load("Game", worldSize: 5000, planets: 150, atmosphere: 100);
        foreach (Planet p in Play.Planets.Where(p => p.inhabitable))
        {
            float oxygen = p.atmosphereElements[0] == "Oxygen" ? p.atmosphereElementPercent : 100 - p.atmosphereElementPercent;
            Assert.InRange(oxygen, 40, 60);
        }
    }
}
