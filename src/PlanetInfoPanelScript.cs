/*
 * Fills the planet info panel's text fields from whichever Planet a click last assigned to planet.
 * Start caches the text components by object name. Update rewrites them every frame while a planet
 * is set and the panel is shown, so changes to the planet appear live.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetInfoPanelScript : MonoBehaviour
{
    public Planet planet;

    private LineRenderer lineRenderer;

    private Text nameText;
    private Text massText;
    private Text densityText;
    private Text atmosphereText;
    private Text compositionText;
    private Text inhabitableText;
    private Text hasLifeText;

    float objectScale = 1;

    // Use this for initialization
    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();

        nameText = GameObject.Find("PlanetNameText").GetComponent<Text>();
        massText = GameObject.Find("PlanetMassText").GetComponent<Text>();
        densityText = GameObject.Find("PlanetDensityText").GetComponent<Text>();
        atmosphereText = GameObject.Find("PlanetAtmosphereText").GetComponent<Text>();
        compositionText = GameObject.Find("AtmosphereCompositionText").GetComponent<Text>();
        inhabitableText = GameObject.Find("IsInhabitableText").GetComponent<Text>();
        hasLifeText = GameObject.Find("HasLifeText").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Zero scale is how the panel is hidden, so updates stop while it is closed.
        if (planet && transform.localScale != new Vector3(0, 0, 0))
        {
            nameText.text = "Planet Name\n" + planet.name;
            massText.text = "Mass\n" + Mathf.Round(planet.mass).ToString();
            densityText.text = "Density\n" + planet.density.ToString();
            atmosphereText.text = "Atmosphere Density\n" + planet.atmosphereThickness.ToString();
            
            if (planet.hasAtmosphere)
            {
                // The second gas takes the rest, e.g. 57.3 yields "57% Oxygen, 43% Nitrogen";
                // indices 0 and 1 rely on atmosphereElements holding two names, as PlanetSpawner
                // stores whenever it sets hasAtmosphere.
                float elementPercentTwo = 100 - planet.atmosphereElementPercent;

                compositionText.text = "Atmosphere Composition\n" +
                        Mathf.Round(planet.atmosphereElementPercent) + "% " +
                        planet.atmosphereElements[0] + ", " +
                        Mathf.Round(elementPercentTwo) + "% " +
                        planet.atmosphereElements[1];
            }
            else
            {
                compositionText.text = "No Atmosphere";
            }

            // In PlanetSpawner, hasLife is rolled only for planets it marks inhabitable.
            if (planet.inhabitable)
            {
                inhabitableText.text = "Inhabitable";
            }
            else
            {
                inhabitableText.text = "Not Inhabitable";
            }

            if (planet.hasLife)
            {
                hasLifeText.text = "Contains Life";
            }
            else
            {
                hasLifeText.text = "Does Not Contain Life";
            }
        }
    }
}
