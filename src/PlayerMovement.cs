/*
 * Flies the player's rocket. Update applies thrust and turning from input and drives the exhaust
 * and atmospheric-burn particles. It also steps a time-warp mode that sets Time.timeScale, and
 * wraps the position across the square world edges read from the WorldSize setting.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    Rigidbody2D rigid;

    [SerializeField]
    ParticleSystem rocketFire;

    [SerializeField]
    ParticleSystem atmosphereBurn;

    float rocketForce = 200;
    float rotForce = 100;

    float atmosphereBurnIntensity = 100;

    public int TimewarpMode = 1;

    // Use this for initialization
    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
    }
    
    // Update is called once per frame
    void Update()
    {
        // Force scales with throttle and deltaTime, so it drops to nothing while time is paused.
        rigid.AddForce(transform.up * rocketForce * Input.GetAxis("Throttle") * Time.deltaTime);

        rocketFire.emissionRate = Input.GetAxis("Throttle") * 100;
        rocketFire.startSize = Input.GetAxis("Throttle") * 0.2f;

        // The burn shows when speed times drag exceeds 0.15; e.g. speed 10 with drag 0.05 gives
        // emission 25, size 0.83 (capped at 2) and particle speed 5.
        if ((GetComponent<Rigidbody2D>().velocity.magnitude * GetComponent<Rigidbody2D>().drag) > 0.15f)
        {
            atmosphereBurn.emissionRate = GetComponent<Rigidbody2D>().drag * atmosphereBurnIntensity *
                                               GetComponent<Rigidbody2D>().velocity.sqrMagnitude / 20;

            atmosphereBurn.startSize = Mathf.Clamp(GetComponent<Rigidbody2D>().velocity.sqrMagnitude *
                                                        GetComponent<Rigidbody2D>().drag * atmosphereBurnIntensity / 600, 0, 2);

            atmosphereBurn.startSpeed = GetComponent<Rigidbody2D>().velocity.magnitude * GetComponent<Rigidbody2D>().drag
                                             * atmosphereBurnIntensity / 10;
        }
        else
        {
            atmosphereBurn.emissionRate = 0;
        }

        // Holding the period key while pressing Timewarp speeds time up; otherwise the press slows
        // it down.
        if (Input.GetButtonDown("Timewarp"))
        {
            if (Input.GetKey("."))
            {
                TimewarpMode++;
            }
            else
            {
                TimewarpMode--;
            }
        }
        
        // Modes 0 to 4 map to scales 0, 1, 2, 4 and 8. Stepping below 0 pauses and snaps back to
        // 0; stepping above 4 snaps back to 4, leaving the scale at 8.
        switch (TimewarpMode)
        {
            case -1:
                Time.timeScale = 0;
                TimewarpMode = 0;
                break;
            case 0:
                Time.timeScale = 0;
                break;
            case 1:
                Time.timeScale = 1;
                break;
            case 2:
                Time.timeScale = 2;
                break;
            case 3:
                Time.timeScale = 4;
                break;
            case 4:
                Time.timeScale = 8;
                break;
            default:
                TimewarpMode = 4;
                break;
        }

        rigid.AddTorque(Input.GetAxis("Horizontal") * -rotForce * Time.deltaTime);

        // Leaving the square of half-width WorldSize on any side moves the player to the opposite
        // edge, keeping the other coordinate; e.g. with size 500, x = 501 becomes -500.
        float worldSize = PlayerPrefs.GetFloat("WorldSize");

        if (transform.position.x > worldSize)
        {
            transform.position = new Vector3(worldSize * -1, transform.position.y, transform.position.z);
        }

        if (transform.position.x < worldSize * -1)
        {
            transform.position = new Vector3(worldSize, transform.position.y, transform.position.z);
        }

        if (transform.position.y > worldSize)
        {
            transform.position = new Vector3(transform.position.x, worldSize * -1, transform.position.z);
        }

        if (transform.position.y < worldSize * -1)
        {
            transform.position = new Vector3(transform.position.x, worldSize, transform.position.z);
        }
    }
}
