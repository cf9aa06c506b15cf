using UnityEngine;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the counter survives scene loads; it starts at 1.
    /// </summary>
    public static int level = 1;
    public int numberOfLevels;
    public static int allLevels;
    // Start is called before the first frame update
    void Start()
    {
        // Copies the inspector value into the static read by LevelLoader.
        allLevels = numberOfLevels;
    }
}
