/*
 * Scatters numberOfClounds cloud prefabs at start, each at a uniformly random point between
 * minSpawnPoint and maxSpawnPoint at z 0. A count of zero or less spawns none.
 */
using UnityEngine;

public class CloudSpawner : MonoBehaviour
{
    public int numberOfClounds;
    public GameObject cloudPrefab;
    public Vector2 minSpawnPoint;
    public Vector2 maxSpawnPoint;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < numberOfClounds; i++)
        {
            float x = Random.Range(minSpawnPoint.x, maxSpawnPoint.x);
            float y = Random.Range(minSpawnPoint.y, maxSpawnPoint.y);
            Instantiate(cloudPrefab, new Vector3(x, y, 0), Quaternion.identity);

        }
    }
}
