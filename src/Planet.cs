/*
 * Holds one planet's physical and atmosphere data, which PlanetSpawner fills in before Start runs.
 * Start derives mass from scale and a random density and hides the info panel. Clicking glides the
 * camera onto the planet and opens the panel; right-clicking opens the panel only.
 */
using UnityEngine;

public class Planet : MonoBehaviour
{
    private GameObject player;
    private GameObject planetInfoPanel;

    public GameObject atmosphere;

    public Rigidbody2D[] rigidBodies;

    private float planetSize;

    public float mass;
    public float density;

    public bool hasAtmosphere;
    public float atmosphereThickness;
    public float atmosphereRange;
    public string[] atmosphereElements;
    public float atmosphereElementPercent;

    public bool inhabitable;

    public bool hasLife;

    // Use this for initialization
    void Start()
    {
        rigidBodies = FindObjectsOfType<Rigidbody2D>();

        density = Random.Range(0.5f, 1.5f);

        // E.g. scale 60 with density 1 gives 60*60/1.5 = 2400.
        mass = transform.localScale.x * transform.lossyScale.y / 1.5f * density;

        player = GameObject.Find("Player");

        if (GameObject.Find("PlanetInfoPanel"))
        {
            planetInfoPanel = GameObject.Find("PlanetInfoPanel");

            planetInfoPanel.transform.localScale = new Vector3(0, 0, 0);
        }

        if (hasAtmosphere)
        {
            atmosphere = transform.GetChild(0).gameObject;
        }
    }


    private void OnMouseUp()
    {
        // Started on the camera's component so the coroutine belongs to it and ResetCam's
        // StopAllCoroutines can cancel it; the target depth sits 200 beyond the planet's scale.
        Camera.main.GetComponent<CameraMovement>().StartCoroutine(Camera.main.GetComponent<CameraMovement>().MoveToPosition(this.gameObject,
                        -transform.localScale.x + -200, 10));

        planetInfoPanel.GetComponent<PlanetInfoPanelScript>().planet = this;
        planetInfoPanel.transform.localScale = new Vector3(1, 1, 1);
    }

    private void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(1))
        {
            planetInfoPanel.GetComponent<PlanetInfoPanelScript>().planet = this;
            planetInfoPanel.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
