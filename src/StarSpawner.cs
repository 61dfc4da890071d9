using UnityEngine;

/// <summary>
/// Spawns the starfield once and recycles each star that falls outside the range, so the field
/// appears endless with a fixed count.
/// </summary>
public class StarSpawner : MonoBehaviour
{
    private Camera cam;
    private GameObject[] stars;
    // The range of space that has stars.
    private float starRange = 1000f, zRange = 100f;

    // Start is called before the first frame update
    void Start()
    {
        // Must be set before SpawnStar runs, because spawning offsets from the camera.
        cam = Camera.main;

        // Spawn 5000 stars
        for (int i = 0; i < 5000; i++)
        {
            SpawnStar();
        }

        // Populate the array of stars
        stars = GameObject.FindGameObjectsWithTag("Star");
    }

    // Update is called once per frame
    void Update()
    {
        // For each star
        for (int i = 0; i < stars.Length; i++)
        {
            // if the star is out of range of the player
            if ((new Vector2(stars[i].transform.position.x, stars[i].transform.position.y) - new Vector2(cam.transform.position.x, cam.transform.position.y)).magnitude > starRange)
            {
                // move it to a new location 
                stars[i].transform.localScale = new Vector3(0, 0, 0);
                stars[i].transform.position = new Vector3(cam.transform.position.x + Random.Range(-starRange, starRange), cam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, 0));
                // while it is too close to the player, pick another location, causing the illusion that the stars never end.
                while((new Vector2(stars[i].transform.position.x, stars[i].transform.position.y) - new Vector2(cam.transform.position.x, cam.transform.position.y)).magnitude < 250f)
                {
                    stars[i].transform.position = new Vector3(cam.transform.position.x + Random.Range(-starRange, starRange), cam.transform.position.y + Random.Range(-starRange, starRange), Random.Range(zRange, 0));
                }

                stars[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            }
        }
    }

    void SpawnStar()
    {
        Object starPrefab = Resources.Load("StarParticleObject");
        // The depth is taken relative to the camera's z, so stars always start a set distance in
        // front of it.
        Instantiate(starPrefab, cam.transform.position + new Vector3(Random.Range(-starRange, starRange), Random.Range(-starRange, starRange), Random.Range(zRange, -200) - cam.transform.position.z), Quaternion.identity);
    }
}
