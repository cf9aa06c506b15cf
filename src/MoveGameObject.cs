/*
 * Moves the object by a constant velocity every physics step.
 */
using UnityEngine;

public class MoveGameObject : MonoBehaviour
{
    public Vector3 speed;

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed timestep, so speed is in units per
        // second.
        transform.position += speed*Time.deltaTime;
    }

}
