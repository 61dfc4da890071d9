using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the options sliders, saves them to PlayerPrefs, and toggles pause. Requires objects named
/// Player, DistanceSlider, ResolutionSlider, ResolutionValue, DistanceValue and OptionsPanel.
/// </summary>
public class UIManager : MonoBehaviour
{
    // The sliders for the options
    private Slider DistSlider, ResolutionSlider;

    // The player game object
    private GameObject player;

    // Dont touch previous timewarp mode, used for resuming the game and setting the timewarp mode back to what it was
    private int previousTimewarpMode;

    // Start is called before the first frame update
    void Start()
    {
        // find the player
        player = GameObject.Find("Player");

        // find the slider elements
        DistSlider = GameObject.Find("DistanceSlider").GetComponent<Slider>();
        ResolutionSlider = GameObject.Find("ResolutionSlider").GetComponent<Slider>();

        // set the slider values to the stored PlayerPrefs values which is saved across sessions.
        DistSlider.value = PlayerPrefs.GetFloat("PathDistance");
        // Assigning a value fires the slider's onValueChanged event, and the stored value is
        // clamped to the slider's range.
        ResolutionSlider.value = PlayerPrefs.GetFloat("PathResolution");
    }

    // Update is called once per frame
    void Update()
    {
        // find the values of the sliders
        float circleAmount = DistSlider.value;
        float pathResolution = ResolutionSlider.value;

        // find the text objects and show the slider values
        GameObject.Find("ResolutionValue").GetComponent<Text>().text = ResolutionSlider.value.ToString();
        GameObject.Find("DistanceValue").GetComponent<Text>().text = DistSlider.value.ToString();

        // set the player variables circleAmount and pathResolution to the slider values
        player.GetComponent<ProjectilePath>().circleAmount = circleAmount;
        // These are pushed every frame, so any change to circleAmount rebuilds all the dots on
        // ProjectilePath's next Update.
        player.GetComponent<ProjectilePath>().pathResolution = pathResolution;

        // Player pref is a unity function that saves these values to a file so each session w different settings can still use the same settings.
        PlayerPrefs.SetFloat("PathDistance", circleAmount);
        // Written every frame, so the saved value always matches the slider.
        PlayerPrefs.SetFloat("PathResolution", pathResolution);

        // If pause button is pressed
        if (Input.GetButtonUp("Cancel"))
        {
            // if the options panel is not currently showing.
            if (GameObject.Find("OptionsPanel").transform.localScale == new Vector3(0, 0, 0)) {
                // set the previous timewarp mode to the current one
                previousTimewarpMode = player.GetComponent<PlayerMovement>().TimewarpMode;
                // set the timescale to paused and show the panel
                player.GetComponent<PlayerMovement>().TimewarpMode = -1;
                // -1 is the pause value of TimewarpMode; the earlier mode is kept so play can
                // resume at that speed.
                ShowPanel("OptionsPanel");
            }
            else
            {
                // if its not, then hide the panel and resume game
                player.GetComponent<PlayerMovement>().TimewarpMode = previousTimewarpMode;
                HidePanel("OptionsPanel");
            }
                
        }

        // hide the planet information panel when clicking
        if (Input.GetButtonDown("Fire1"))
        {
            HidePanel("PlanetInfoPanel");
        }

    }

    // Function to quit the game
    public void QuitGame()
    {
        Application.Quit();
    }
    // Function to resume the game
    public void ResumeGame()
    {
        // Only restores the speed; the panel itself is not hidden here.
        player.GetComponent<PlayerMovement>().TimewarpMode = previousTimewarpMode;
    }

    // Functions to show and hide the menus
    public void ShowPanel(string panelName)
    {
        // Panels are hidden and shown by scale alone, so they stay active and GameObject.Find can
        // always reach them.
        GameObject.Find(panelName).transform.localScale = new Vector3(1, 1, 1);
    }

    public void HidePanel(string panelName)
    {
        GameObject.Find(panelName).transform.localScale = new Vector3(0, 0, 0);
    }
}
