/*
 * Shows a prompt while the player is within maxDistance of this lever. Pressing E turns the bridge
 * collider on, moves the respawn point above the lever, plays the sound and camera shake, and
 * swaps in the active sprite.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour
{
    public Transform player;
    public BoxCollider2D bridge;
    public Transform respawnPoint;
    public GameObject text;
    public Sprite activeSprite;
    public float maxDistance;
    // Start is called before the first frame update
    void Start()
    {
        // The bridge has no solid collider until the lever is used. Once it is enabled, Update
        // stops showing the prompt.
        bridge.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Vector2.Distance(transform.position, player.position);
        if (distance <= maxDistance && !bridge.enabled)
        {
            text.SetActive(true);
            if (Input.GetKeyDown(KeyCode.E))
            {
                if (!bridge.enabled)
                {
                    // From now on, respawns land 3 units above the lever.
                    respawnPoint.position = new Vector3(0, 3, 0) + transform.position;
                    FindObjectOfType<AudioManager>().Play("Lever");
                    CameraShake.instance.ShakeMe();
                }
                bridge.enabled = true;
                this.GetComponent<SpriteRenderer>().sprite = activeSprite;
            }
            return;
        }
        else
        {
            text.SetActive(false);
        }
    }
}
