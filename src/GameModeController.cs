/*
 * Declares the GameModes enum, whose single value is HillClimbing.
 */
using UnityEngine;

public class GameModeController : MonoBehaviour
{
    public enum GameModes
    {
        HillClimbing
    }
}
