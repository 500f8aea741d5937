/*
 * An asset holding one integer, MapCount, which the host sets before FXController wakes.
 */
using UnityEngine;

public class ProjectData : ScriptableObject
{
    public int MapCount;
}
