using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attached to the player object; predicts the path ahead as a chain of dots and applies planet
/// gravity and atmospheric drag to the player's Rigidbody2D.
/// </summary>
public class ProjectilePath : MonoBehaviour
{
    [SerializeField]
    private GameObject[] circles;

    public Planet[] planets;
    /// <summary>
    /// Refilled once a second by CheckPlanetDistances; both the physics and the prediction only
    /// consider planets in this list.
    /// </summary>
    public List<Planet> closestPlanets;

    private Rigidbody2D rigid;

    /// <summary>
    /// Starts at 0, so the first Update always rebuilds the dots, even though Start already spawned
    /// them.
    /// </summary>
    private float pastCircleAmount;

    public float circleAmount = 500f;
    public float pathResolution = 50f;

    // Start is called before the first frame update
    void Start()
    {
        // With no saved value GetFloat returns 0, which overrides the inspector defaults; a
        // pathResolution of 0 then divides by zero in Update.
        circleAmount = PlayerPrefs.GetFloat("PathDistance");
        pathResolution = PlayerPrefs.GetFloat("PathResolution");

        rigid = GameObject.Find("Player").GetComponent<Rigidbody2D>();

        planets = FindObjectsOfType<Planet>();

        for (int i = 0; i < circleAmount; i++)
        {
            SpawnCircle();
        }

        // Gathered by tag rather than from Instantiate, so any other object tagged PredictionPoint
        // also joins the path.
        circles = GameObject.FindGameObjectsWithTag("PredictionPoint");
        SetGradient();

        StartCoroutine(CheckPlanetDistances());
    }

    // Spawns a new trajectory prediction point (object)
    private void SpawnCircle()
    {
        // The prefab must live in a Resources folder under this exact name, or Instantiate
        // receives null.
        Object dotPrefab = Resources.Load("PredictionPoint");
        Instantiate(dotPrefab, new Vector3(0, 0, 0), Quaternion.identity);
    }

    // Sets the gradient of the predicted path
    // Sets the initial opacity of the first dot and fades as it creates the line
    // so the further away the dots are the more transparent they become
    // The same as a real planets orbit.
    private void SetGradient()
    {
        float opacity = 1f;
        // The first dot starts at index 1 and keeps its default colour. With circleAmount 500 each
        // segment is 0.002 more transparent, so opacity reaches about 0 at the last dot.
        for (int i = 1; i < circles.Length; i++)
        {
            // Only the dot's line stays visible; the dot object itself is hidden.
            circles[i].transform.localScale = new Vector3(0, 0, 0);
            circles[i].GetComponent<LineRenderer>().startColor = new Color(0, 1, 1, opacity);
            circles[i].GetComponent<LineRenderer>().endColor = new Color(0, 1, 1, opacity - (1f / circleAmount));
            opacity -= (1f / circleAmount);
        }
    }

    // Update the players velocity based on the 'gravity' that its velocity update applies.
    private void FixedUpdate()
    {
        // Drag starts at 0 each step; each atmosphere the player is within adds its own.
        GetComponent<Rigidbody2D>().drag = 0;

        // for every planet nearby
        for (int i = 0; i < closestPlanets.Count; i++)
        {
            // if it is close enough
            if ((transform.position - closestPlanets[i].transform.position).magnitude < 200)
            {
                // create a vector for the amount of force that needs to be applied to the player relative to the different planets
                Vector2 playerToPlanetVector = new Vector3(closestPlanets[i].transform.position.x - transform.position.x,
                                             closestPlanets[i].transform.position.y - transform.position.y);

                // add the force from the planet to the player rigidbody in the form of a gravity calculation.
                GetComponent<Rigidbody2D>().AddForce(playerToPlanetVector.normalized * (closestPlanets[i].mass) / (playerToPlanetVector.sqrMagnitude));
                
                if (closestPlanets[i].hasAtmosphere)
                {
                    // Within the atmosphere's reach of the planet, drag scales with mass and
                    // inverse square distance, e.g. thickness 10, mass 1000, distance 50 gives 0.1
                    // * 1000 / 2500 = 0.04.
                    if ((closestPlanets[i].transform.position - transform.position).magnitude < (closestPlanets[i].atmosphere.transform.lossyScale.x * 10))
                    {
                        GetComponent<Rigidbody2D>().drag += (closestPlanets[i].atmosphereThickness * 0.01f) * closestPlanets[i].mass / playerToPlanetVector.sqrMagnitude;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // When the cvariable to change circle amount is changed
        if (circleAmount != pastCircleAmount)
        {
            // destroy all the previous circles
            for (int i = 0; i < circles.Length; i++)
            {
                Destroy(circles[i]);
            }

            // create new circles equal to the amount given
            for (int i = 0; i < circleAmount; i++)
            {
                SpawnCircle();
            }
            // update the circle array
            circles = GameObject.FindGameObjectsWithTag("PredictionPoint");
        }

        // update the circle array
        circles = GameObject.FindGameObjectsWithTag("PredictionPoint");
        // set the gradient
        SetGradient();

        // Once set, it stays true, so every dot after the first collision stays hidden for the
        // rest of the frame.
        bool hitPlanet = false;

        Vector3 pos;
        Vector3 predictedVelocity = new Vector3(0, 0, 0);

        // for each point
        for(int i = 0; i < circles.Length; i++)
        {
            // Hidden by default; it is only shown again when the dot lies in open space.
            circles[i].GetComponent<LineRenderer>().widthMultiplier = 0;

            // if its the first point, it needs the player position and velocity
            // set it to the player position and velocity
            if (i == 0)
            {
                pos = rigid.transform.position;
                predictedVelocity = rigid.velocity;
            }
            else
            {
                // Each dot steps from the previous one, so the dots must be processed in index
                // order.
                pos = circles[i - 1].transform.position;
            }
            // for each planet
            for (int p = 0; p < closestPlanets.Count; p++)
            {

                // create a vector from the point to the planet
                Vector3 toPlanetVector = closestPlanets[p].transform.position - pos;
                float distance = toPlanetVector.magnitude;

                // if the distance is less than the planet's radius
                if (distance < closestPlanets[p].transform.localScale.x / 2)
                {
                    // try not to hit firstmost point, prevents Circle prediction wiggles
                    if (i != 0)
                    {
                        hitPlanet = true;
                        circles[i].GetComponent<LineRenderer>().widthMultiplier = 0;
                    }                                            
                } // otherwise if its close enough
                else if (distance < 200)
                {
                    // add the pull of the planet to the predicted velocity in the form of a gravity calculation.
                    predictedVelocity += toPlanetVector.normalized * (closestPlanets[p].mass) / ((toPlanetVector.sqrMagnitude * (pathResolution)));
                }
            }

            // If the circle point is in space, enable it and update its position
            // Draw the lines
            if (!hitPlanet)
            {
                circles[i].GetComponent<LineRenderer>().widthMultiplier = 0.1f;

                circles[i].transform.position = pos + predictedVelocity / pathResolution;
                // A fixed z keeps the path in front of the starfield, which is placed deeper than
                // the camera.
                circles[i].transform.position = new Vector3(
                    circles[i].transform.position.x,
                    circles[i].transform.position.y,
                    -130
                    );

                if (i != 0)
                {
                    // Each segment joins this dot to the one before it, so dot 0 draws no line.
                    Vector3[] positions = new Vector3[2];
                    positions[0] = circles[i].transform.position;
                    positions[1] = circles[i - 1].transform.position;

                    circles[i].GetComponent<LineRenderer>().SetPositions(positions);
                }
            }
            
        }

        // set the past circle amount is the current, so when it changes, it destroys the circles and spawns new ones
        pastCircleAmount = circleAmount;
    }

    // A coroutine that checks for planet close to the player every second
    // Uses less resources than if this was checked every frame.
    IEnumerator CheckPlanetDistances()
    {
        // Loop forever
        while (true)
        {
            // clear planets list
            closestPlanets.Clear();
            // for each planet
            for (int i = 0; i < planets.Length; i++)
            {
                // if it is close enough add it to the planet list
                if ((transform.position - planets[i].transform.position).magnitude < 500)
                {
                    // The 500 list radius is wider than the 200 force range, so a planet can enter
                    // force range between refreshes and still be counted.
                    closestPlanets.Add(planets[i]);
                }
            }
            // wait 1 second
            yield return new WaitForSeconds(1);
        }
    }
}
