using UnityEngine;

/// <summary>
/// Recycles one star around the camera. A star that leaves the 1500 square range is moved to a new
/// random spot, but never within 300 of the camera.
/// </summary>
public class StarParticle : MonoBehaviour
{
    private Camera mainCam;
    private float starRange = 1500f, zRange = 100f;
    
    // Start is called before the first frame update
    void Start()
    {
        mainCam = Camera.main;
        // Random.Range(max, min) returns the same values as with the bounds swapped, giving a
        // depth between 0 and 100.
        transform.position = new Vector3(transform.position.x, transform.position.y, Random.Range(zRange, 0));
    }

    // Update is called once per frame
    void Update()
    {
        // if the x and y positions are out of the players range, despawn it, move it to another location and spawn it.
        if ((new Vector2(transform.position.x, transform.position.y) - new Vector2(mainCam.transform.position.x, mainCam.transform.position.y)).magnitude > starRange)
        {
            // Hidden while it moves, then shown again at 0.5 scale once placed.
            transform.localScale = new Vector3(0, 0, 0);
            transform.position = new Vector3(mainCam.transform.position.x + Random.Range(-starRange, starRange), mainCam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, 0));

            // if the spawn position is too close respawn it
            while ((new Vector2(transform.position.x, transform.position.y) - new Vector2(mainCam.transform.position.x, mainCam.transform.position.y)).magnitude < 300f)
            {
                transform.position = new Vector3(mainCam.transform.position.x + Random.Range(-starRange, starRange), mainCam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, 0));
            }

            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }
}
