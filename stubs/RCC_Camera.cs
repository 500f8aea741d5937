// Stand-in for the car-controller asset's camera: only the car it follows.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}
