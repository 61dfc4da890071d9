/*
 * Moves the camera each frame to follow the player, leading toward positive velocity, with depth
 * set by a scroll-driven zoom. MoveToPosition runs as a coroutine on this component to glide onto
 * a target, setting isFocusing to stop following and isCameraMoving to keep Update from
 * overwriting depth.
 */
using UnityEngine;
using System.Collections;

public class CameraMovement : MonoBehaviour
{
	private GameObject player;
    private GameObject mapCamera;
    private Rigidbody2D rigid;
	
	public bool isFocusing = false;
    private bool isCameraMoving = false;

    public float zoomAmount = -200;

    // Use this for initialization
	void Start ()
    {
        player = GameObject.Find("Player");
        mapCamera = GameObject.Find("Map View");
        rigid = player.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update ()
    {
        // Scroll steps grow with distance: at z = -200 one scroll unit shifts zoomAmount by 20,
        // then the clamp keeps it between -500 and -135.
        zoomAmount += Input.GetAxis("Mouse ScrollWheel") * ((transform.position.z * -1)/10);
        zoomAmount = Mathf.Clamp(zoomAmount, -500, -135);

        // Negative velocity components clamp to zero, so the view only leads rightward and upward.
        Vector3 offset = new Vector3(Mathf.Clamp(rigid.velocity.x, 0, 15000),
                                     Mathf.Clamp(rigid.velocity.y, 0, 15000), 0);

        if (Input.GetButtonDown("ResetCam"))
        {
            isFocusing = false;
            // Stops any running MoveToPosition glide so the camera goes back to following the
            // player at the reset zoom.
            StopAllCoroutines();
            isCameraMoving = false;
            zoomAmount = -150;
        }

        if (!isFocusing)
        {
            transform.position = new Vector2(player.transform.position.x, player.transform.position.y);
            transform.position += offset / 5;
        }

        if (!isCameraMoving)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, zoomAmount);
        }
    }

    /// <summary>
    /// Lerps deltaTime*speed of the remaining gap each frame until x and y are within 0.1 of the
    /// target, then leaves depth to Update through zoomAmount; isFocusing stays true until
    /// ResetCam.
    /// </summary>
    public IEnumerator MoveToPosition (GameObject target, float z, float speed)
    {
        while ((new Vector2(transform.position.x, transform.position.y) - new Vector2(target.transform.position.x, target.transform.position.y)).magnitude > 0.1f)
        {
            isFocusing = true;
            isCameraMoving = true;

            transform.position = Vector3.Lerp(transform.position, new Vector3(target.transform.position.x,
                                                                              target.transform.position.y,
                                                                              z), Time.deltaTime * speed);

            yield return new WaitForEndOfFrame();
        }

        isCameraMoving = false;

        zoomAmount = z;
    }
}
