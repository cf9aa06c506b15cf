/*
 * Marks a pickup and which boosts PlayerMovement applies when it touches it.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public bool speed;
    public bool jump;
}
