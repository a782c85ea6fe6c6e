using UnityEngine;

/// <summary>
/// Keeps the minimap camera a fixed height above the player.
/// </summary>
public class MinimapCamerafollow :MonoBehaviour
{
	public GameObject myPlayer;
    //ИГРОК follow
    public float distance = 100.0f; 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
    // LateUpdate places the camera after the player has moved this frame, avoiding a one-frame
    // lag.
    transform.position = myPlayer.transform.position + Vector3.up * distance;
    }
}
