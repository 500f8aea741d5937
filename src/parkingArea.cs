/*
 * Holds a reference to the car's GameObject, nothing more.
 */
using UnityEngine;

public class parkingArea : MonoBehaviour
{
    public GameObject car;
}
