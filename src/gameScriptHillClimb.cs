/*
 * Holds two public flags of a run: isCrashed and isParking.
 */
using UnityEngine;

public class gameScriptHillClimb : MonoBehaviour
{
    public bool isCrashed;
    public bool isParking;
}
