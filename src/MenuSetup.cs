/*
 * Runs the main-menu scene. Start finds the option sliders and input fields and loads their saved
 * values from PlayerPrefs. Every frame Update reads the controls back, shows the values, pushes
 * path settings to the player's ProjectilePath and saves everything to PlayerPrefs, where the game
 * scene reads them. Buttons call LoadGame, QuitGame, ShowPanel and HidePanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuSetup : MonoBehaviour
{
    private GameObject Player;
    private GameObject ResolutionText;
    private GameObject ResolutionSlider;
    private GameObject DistanceText;
    private GameObject DistanceSlider;
    private GameObject WorldSizeText;
    private GameObject WorldSizeSlider;
    private GameObject DensityText;
    private GameObject DensitySlider;
    private GameObject AtmosphereChance;
    private GameObject LifeChance;

    // Use this for initialization
    private void Start()
    {
        // Panels are hidden by zero scale rather than deactivation, so GameObject.Find, which
        // skips inactive objects, can still reach them in ShowPanel.
        HidePanel("OptionsPanel");

        HidePanel("WorldBuildPanel");

        Player = GameObject.Find("Player");
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 9.55f);

        ResolutionText = GameObject.Find("ResolutionValue");
        ResolutionSlider = GameObject.Find("ResolutionSlider");

        DistanceText = GameObject.Find("DistanceValue");
        DistanceSlider = GameObject.Find("DistanceSlider");

        WorldSizeSlider = GameObject.Find("WorldSizeSlider");
        WorldSizeText = GameObject.Find("WorldSizeValue");

        DensitySlider = GameObject.Find("DensitySlider");
        DensityText = GameObject.Find("DensityValue");

        AtmosphereChance = GameObject.Find("AtmosphereChanceInput");

        LifeChance = GameObject.Find("LifeChanceInput");

        // Keys never saved read as 0 from PlayerPrefs.GetFloat, so on first launch every control
        // starts at zero or its slider minimum.
        ResolutionSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("PathResolution");

        DistanceSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("PathDistance");

        DensitySlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("NumberOfPlanets");

        WorldSizeSlider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("WorldSize");

        AtmosphereChance.GetComponent<InputField>().text = PlayerPrefs.GetFloat("AtmosphereChance").ToString();

        LifeChance.GetComponent<InputField>().text = PlayerPrefs.GetFloat("LifeChance").ToString();

        Player.GetComponent<ProjectilePath>().circleAmount = DistanceSlider.GetComponent<Slider>().value;

        GameObject.Find("Planet2D").GetComponent<SpriteRenderer>().color = new Color(Random.Range(0f, 1f),
                                                                                     Random.Range(0f, 1f),
                                                                                     Random.Range(0f, 1f));

        GameObject.Find("Planet2D").GetComponent<Planet>().mass = 4000;
    }

    // Update is called once per frame
    private void Update()
    {
        // Reasserted every frame because Planet.Start computes its own mass from scale and
        // density, and the Start order between the two objects is not fixed.
        GameObject.Find("Planet2D").GetComponent<Planet>().mass = 4000;

        float distanceValue = DistanceSlider.GetComponent<Slider>().value;
        float resolutionValue = ResolutionSlider.GetComponent<Slider>().value;

        // A planet count above the world size is pulled down to it, e.g. density 80 with world
        // size 50 becomes 50.
        DensitySlider.GetComponent<Slider>().value = Mathf.Clamp(DensitySlider.GetComponent<Slider>().value, 0, WorldSizeSlider.GetComponent<Slider>().value);

        float densityValue = DensitySlider.GetComponent<Slider>().value;

        float worldSizeValue = WorldSizeSlider.GetComponent<Slider>().value;

        // A cleared or non-numeric input field keeps the chance saved last.
        float atmosphereValue = float.TryParse(AtmosphereChance.GetComponent<InputField>().text, out float typedAtmosphere) ? typedAtmosphere : PlayerPrefs.GetFloat("AtmosphereChance");

        float lifeValue = float.TryParse(LifeChance.GetComponent<InputField>().text, out float typedLife) ? typedLife : PlayerPrefs.GetFloat("LifeChance");

        WorldSizeText.GetComponent<Text>().text = worldSizeValue.ToString();

        DensityText.GetComponent<Text>().text = densityValue.ToString();

        ResolutionText.GetComponent<Text>().text = resolutionValue.ToString();

        DistanceText.GetComponent<Text>().text = distanceValue.ToString();

        Player.GetComponent<ProjectilePath>().circleAmount = distanceValue;

        Player.GetComponent<ProjectilePath>().pathResolution = resolutionValue;

        // Saved every frame, so the latest values are kept however the menu is left; PlanetSpawner
        // and PlayerMovement read these keys in the game scene.
        PlayerPrefs.SetFloat("PathDistance", distanceValue);

        PlayerPrefs.SetFloat("PathResolution", resolutionValue);

        PlayerPrefs.SetFloat("NumberOfPlanets", densityValue);

        PlayerPrefs.SetFloat("WorldSize", worldSizeValue);

        PlayerPrefs.SetFloat("LifeChance", lifeValue);

        PlayerPrefs.SetFloat("AtmosphereChance", atmosphereValue);
    }

    /// <summary>
    /// Loads the scene named Game, where PlanetSpawner builds the world from the saved settings.
    /// </summary>
    public void LoadGame()
    {
        SceneManager.LoadScene("Game");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Shows a panel by restoring unit scale; the panel must be active and named exactly panelName,
    /// or Find returns null.
    /// </summary>
    public void ShowPanel(string panelName)
    {
        GameObject.Find(panelName).transform.localScale = new Vector3(1, 1, 1);
    }

    public void HidePanel(string panelName)
    {
        GameObject.Find(panelName).transform.localScale = new Vector3(0, 0, 0);
    }
}
