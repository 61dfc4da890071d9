/*
 * Simulates a creature around its planet. Update pulls it toward the planet with an inverse-square
 * force and sets drag inside the atmosphere. Once it drifts beyond twice the planet's scale,
 * Update greys it out and removes this component, which also ends its coroutines. Two endless
 * coroutines add random torque bursts and outward jumps.
 */
using UnityEngine;
using System.Collections;

public class Creature : MonoBehaviour
{
    public Planet planet;

    // Use this for initialization
    private void Start()
    {
        rigid = GetComponent<Rigidbody2D>();

        polygons = new string[] { "Square", "Pentagon", "Hexagon", "Heptagon" };

        StartCoroutine(JumpOccasionally(20f));

        StartCoroutine(WanderAimlessly());
    }

    // Update is called once per frame
    private void Update()
    {
        if ((planet.transform.position -
             transform.position).magnitude > planet.transform.localScale.x * 2)
        {
            GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);

            Destroy(GetComponent<Creature>());
        }

        // Within 200 units the force is mass over squared distance, scaled by deltaTime*50; e.g.
        // mass 2400 at distance 40 gives 1.5*deltaTime*50 along the unit direction.
        if ((transform.position - planet.transform.position).magnitude < 200)
        {
            Vector2 gravity = new Vector3(planet.transform.position.x - transform.position.x,
                                          planet.transform.position.y - transform.position.y);

            rigid.AddForce(gravity.normalized * planet.mass / gravity.sqrMagnitude * Time.deltaTime * 50);

            if (planet.atmosphere)
            {
                // The atmosphere child's world scale times 10 is its reach, e.g. planet scale 50
                // with range 0.1 gives 50 units.
                if ((planet.transform.position - transform.position).magnitude < planet.atmosphere.transform.lossyScale.x * 10)
                {
                    rigid.drag = planet.atmosphereThickness * 0.01f * planet.mass / gravity.sqrMagnitude;
                }
            }
            else
            {
                rigid.drag = 0;
            }
        }
    }

    private void Jump(float force)
    {
        rigid.AddForce((transform.position - planet.transform.position).normalized * force);
    }
    
    private IEnumerator WanderAimlessly()
    {
        while (true)
        {
            float seconds = Random.Range(1f, 10f);

            float currentSecond = 0;

            // Spins one way at a random strength for 1 to 10 seconds, then picks a new strength
            // and direction.
            float direction = Random.Range(-1f, 1f);

            while (currentSecond < seconds)
            {
                rigid.AddTorque(direction * walkSpeed);

                currentSecond += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }
    }
    
    private IEnumerator JumpOccasionally(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(1, delay));

            Jump(100);
        }
    }

    [SerializeField]
    private bool isWalking;

    private Rigidbody2D rigid;

    private string[] polygons;

    private float walkSpeed = 100;
}
