/*
 * Builds the game world once at Start from the menu's saved settings. CreateWorld first fills a
 * pool of random syllables. For each planet it instantiates the Planet2D prefab and gives it a
 * syllable name, a random colour and size, and possibly an atmosphere child with two gases and
 * habitability flags. It then moves the planet until it is far enough from other tagged planets
 * and seeds inhabited planets with creatures. Finally it refreshes every Planet's rigid body list
 * and hands the planet array to the player's ProjectilePath.
 */
using UnityEngine;

public class PlanetSpawner : MonoBehaviour
{
    float planetSize;

    /// <summary>
    /// Planet scale range; scale also sets creature count and spawn spread, and the camera's focus
    /// depth.
    /// </summary>
    float minPlanetSize = 30;
    float maxPlanetSize = 100;

    float minAtmosphereThickness = 0.5f;
    float maxAtmosphereThickness = 5.0f;

    float minAtmosphereRange = 0.06f;
    float maxAtmosphereRange = 0.1f;

    string[] nameParticles = new string[1000];
    string[] consonants = new string[] { "b", "c", "d", "f", "g", "h", "k", "j", "l", "m", "n", "p", "r", "s", "t", "v", "w", "z" };
    string[] vowels = new string[] { "a", "e", "i", "o", "u", "y" };
    string[] elements = new string[] { "Hydrogen", "Helium", "Oxygen", "Carbon Dioxide", "Nitrogen", "Methane" };

    /// <summary>
    /// Acceptance chance in percent for each gas, by index in elements.
    /// </summary>
    float[] elementPercents = new float[] { 40, 20, 10, 10, 10, 10};

    void Start()
    {
        CreateWorld(PlayerPrefs.GetFloat("WorldSize"),          // worldsize
                    PlayerPrefs.GetFloat("NumberOfPlanets"),    // numofplanets
                    200,                                        // planetseperation
                    PlayerPrefs.GetFloat("AtmosphereChance"),   // atmosphereChance
                    PlayerPrefs.GetFloat("LifeChance"));        // lifeChance
    }

    void CreateWorld(float worldSize, float numberOfPlanets, float PlanetSeperation, float atmosphereChance, float lifeChance)
    {
        // Each syllable has a 70% chance of being consonant-vowel-consonant, otherwise
        // consonant-vowel, so every entry has at least two letters.
        for (int i = 0; i < 1000; i++)
        {
            if (Random.Range(0, 100f) < 70f)
            {
                nameParticles[i] = consonants[Random.Range(0, consonants.Length)] +
                                    vowels[Random.Range(0, vowels.Length)] +
                                    consonants[Random.Range(0, consonants.Length)];
            }
            else
            {
                nameParticles[i] = consonants[Random.Range(0, consonants.Length)] +
                                    vowels[Random.Range(0, vowels.Length)];
            }
        }

        Object resource = Resources.Load("Planet2D");

        // numberOfPlanets is a float, so a fractional count rounds up: 2.5 spawns three planets.
        for (int j = 0; j < numberOfPlanets; j++)
        {
            GameObject planet =
            Instantiate(resource, new Vector3(Random.Range(worldSize * -1, worldSize),
                Random.Range(worldSize * -1, worldSize), -130), Quaternion.identity) as
                GameObject;

            string planetName = string.Empty;

            // The bound is redrawn on each check: Random.Range(1, 3) on ints gives 1 or 2, so k =
            // 0 always passes and k = 1 passes half the time, giving one or two syllables.
            for (int k = 0; k < Random.Range(1, 3); k++)
            {
                if (Random.Range(0, 100f) < 15f)
                {
                    planetName += vowels[Random.Range(0, vowels.Length)];
                }

                planetName += nameParticles[Random.Range(0, nameParticles.Length)];

                if (Random.Range(0, 100f) < 15f)
                {
                    planetName += vowels[Random.Range(0, vowels.Length)];
                }
            }

            // Capitalises the first letter; names are never shorter than two characters, so both
            // Substring calls stay in range.
            planet.name = planetName.Substring(0, 1).ToUpper() + planetName.Substring(1, planetName.Length - 1);

            Color spawnColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));

            planet.GetComponent<SpriteRenderer>().color = spawnColor;

            planetSize = Random.Range(minPlanetSize, maxPlanetSize);

            planet.transform.localScale = new Vector3(planetSize, planetSize, planetSize);

            // atmosphereChance is a percent; 100 or more always gives an atmosphere.
            if (Random.Range(0, 100f) <= atmosphereChance)
            {
                planet.GetComponent<Planet>().hasAtmosphere = true;

                float atmosphereThickness = Random.Range(minAtmosphereThickness, maxAtmosphereThickness);

                planet.GetComponent<Planet>().atmosphereThickness = atmosphereThickness;

                // Range grows with the square root of thickness: thickness 4 gives 2/20 = 0.1, and
                // across 0.5 to 5 it spans about 0.035 to 0.112.
                planet.GetComponent<Planet>().atmosphereRange = Mathf.Sqrt(atmosphereThickness) / 20;

                Object atmosphereSprite = Resources.Load("Atmosphere");

                // Parenting the atmosphere makes its localScale relative to the planet, so its
                // world size is planet scale times atmosphereRange; Planet.Start later takes child
                // 0 as the atmosphere.
                GameObject atmosphere = Instantiate(atmosphereSprite, planet.transform) as GameObject;

                atmosphere.transform.position = new Vector3(planet.transform.position.x,
                                                            planet.transform.position.y,
                                                            planet.transform.position.z + 1);

                atmosphere.transform.localScale = new Vector3(planet.GetComponent<Planet>().atmosphereRange,
                                                              planet.GetComponent<Planet>().atmosphereRange,
                                                              planet.GetComponent<Planet>().atmosphereRange);

                // Tint matches the planet, with opacity thickness/5, so the thickest air is fully
                // opaque.
                atmosphere.GetComponent<SpriteRenderer>().color = new Color(spawnColor.r, spawnColor.g, spawnColor.b, atmosphereThickness / maxAtmosphereThickness);

                string[] elementChoice = new string[] { string.Empty, string.Empty };

                // Keeps drawing until two different gases are picked; each is accepted with chance
                // equal to its percent.
                while (elementChoice[1] == string.Empty)
                {
                    float randomNumber = Random.Range(0, 100f);
                    int randomInt = Random.Range(0, elementPercents.Length);

                    if (elementPercents[randomInt] > randomNumber && elementChoice[0] == string.Empty)
                    {
                        elementChoice[0] = elements[randomInt];
                    }
                    else
                    if (elementPercents[randomInt] > randomNumber && elements[randomInt] != elementChoice[0])
                    {
                        elementChoice[1] = elements[randomInt];
                    }
                }

                planet.GetComponent<Planet>().atmosphereElements = elementChoice;

                planet.GetComponent<Planet>().atmosphereElementPercent = Random.Range(50f, 100f);

                // Inhabitable needs thickness above 1.5, Oxygen in one slot with Carbon Dioxide
                // not in the other, and a first-gas share under 60. Oxygen first therefore means
                // 50 to 60% Oxygen; Oxygen second means 40 to 50%. Only inhabitable planets roll
                // lifeChance for life.
                if (planet.GetComponent<Planet>().atmosphereThickness > 1.5f &&
                    elementChoice[0] == elements[2] && elementChoice[1] != elements[3] &&
                    planet.GetComponent<Planet>().atmosphereElementPercent < 60)
                {
                    planet.GetComponent<Planet>().inhabitable = true;

                    if (Random.Range(0f, 100f) < lifeChance)
                    {
                        planet.GetComponent<Planet>().hasLife = true;
                    }
                }
                else if (planet.GetComponent<Planet>().atmosphereThickness > 1.5f &&
                         elementChoice[1] == elements[2] && elementChoice[0] != elements[3] &&
                         planet.GetComponent<Planet>().atmosphereElementPercent < 60)
                {
                    planet.GetComponent<Planet>().inhabitable = true;

                    if (Random.Range(0f, 100f) < lifeChance)
                    {
                        planet.GetComponent<Planet>().hasLife = true;
                    }
                }
            }

            // Collects the tagged planets placed so far; the exclusion of planet below covers the
            // case where the new one is already among them.
            GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");

            Vector2 nearestPlanetPosition;

            float distanceToNearestPlanet = 0;

            // With nothing to compare against, 10000 skips the placement loop; otherwise the
            // starting 0 forces at least one repositioning.
            if (planets.Length == 0)
            {
                distanceToNearestPlanet = 10000;
            }

            int attempts = 0;

            // Each attempt rerolls the position and measures the nearest other planet from a
            // baseline of 1000, stopping once that distance is at least PlanetSeperation (200) or
            // after 10000 attempts.
            for (; distanceToNearestPlanet < PlanetSeperation && attempts < 10000; attempts++)
            {
                planet.transform.position = new Vector3(Random.Range(worldSize * -1, worldSize),
                Random.Range(worldSize * -1, worldSize), -130);

                distanceToNearestPlanet = 1000;

                nearestPlanetPosition = Vector2.zero;

                for (int i = 0; i < planets.Length; i++)
                {
                    Vector2 loopPlanetPosition = planets[i].transform.position;

                    float distanceToLoopPlanet = (planet.transform.position - planets[i].transform.position).magnitude;

                    if (distanceToLoopPlanet < distanceToNearestPlanet && planets[i] != planet)
                    {
                        distanceToNearestPlanet = distanceToLoopPlanet;

                        nearestPlanetPosition = loopPlanetPosition;
                    }
                }
            }

            // When placement gives up, the huge j ends the outer loop after this planet, which is
            // kept at its last position.
            if (attempts >= 9999)
            {
                j = 10000000;
            }

            if (planet.GetComponent<Planet>().hasLife)
            {
                Object lifeObject = Resources.Load("Creature");

                // The float bound is redrawn on each check, between 5 and the planet's scale;
                // creatures start within one scale of the centre on each axis.
                for (int l = 0; l < Random.Range(5, planet.transform.localScale.x); l++)
                {
                    GameObject life =
                    Instantiate(lifeObject, planet.transform.position + new Vector3(Random.Range(-1f, 1f) * planet.transform.localScale.x,
                        Random.Range(-1f, 1f) * planet.transform.localScale.y, 0), Quaternion.identity) as
                        GameObject;

                    life.GetComponent<Creature>().planet = planet.GetComponent<Planet>();

                    // Creature colour is the planet's colour lightened by up to 0.3 per channel.
                    life.GetComponent<SpriteRenderer>().color = new Color(planet.GetComponent<SpriteRenderer>().color.r + Random.Range(0f, 0.3f),
                                                                          planet.GetComponent<SpriteRenderer>().color.g + Random.Range(0f, 0.3f),
                                                                          planet.GetComponent<SpriteRenderer>().color.b + Random.Range(0f, 0.3f));
                }
            }
        }

        Planet[] allPlanets = FindObjectsOfType<Planet>();

        // Gives every Planet the Rigidbody2D objects that exist once all planets and creatures are
        // spawned.
        for (int i = 0; i < allPlanets.Length; i++)
        {
            allPlanets[i].rigidBodies = FindObjectsOfType<Rigidbody2D>();
        }

        // ProjectilePath receives all planets found, including any not created by this loop.
        GameObject.Find("Player").GetComponent<ProjectilePath>().planets = allPlanets;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
