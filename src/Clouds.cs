using UnityEngine;

public class Clouds : MonoBehaviour
{
    public float minSpeed;
    public float maxSpeed;
    private float speed;
    // Start is called before the first frame update
    void Start()
    {
        // Each cloud picks one fixed speed; a negative value drifts it left.
        speed = Random.Range(minSpeed, maxSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, so speed is in units per second, independent of frame rate.
        transform.position += new Vector3 (speed, 0, 0) * Time.deltaTime;
    }
}
