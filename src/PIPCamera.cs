using UnityEngine;

/// <summary>
/// Minimap camera: fixed far behind the player on z, tracking only x and y.
/// </summary>
public class PIPCamera : MonoBehaviour
{
	private GameObject player;
	
    // Use this for initialization
	void Start ()
    {
        player = GameObject.Find("Player");
    }
	
	// Update is called once per frame
	void Update ()
    {
        transform.position = new Vector3(player.transform.position.x,
                                         player.transform.position.y,
                                         -1000);
    }
}
