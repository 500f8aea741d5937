/*
 * Picks a weather effect from ProjectDataAsset.MapCount when the object wakes. A value of 1 turns
 * on rain, 2 turns on blowing leaves and 4 turns on snow, and each of these cases turns the other
 * two off.
 */
using UnityEngine;

public class FXController : MonoBehaviour {

    public ProjectData ProjectDataAsset;

    public GameObject FXRain;
    public GameObject FXSnow;
    public GameObject FXBlowingLeaves;
    // Use this for initialization
    void Awake () {
        
        switch (ProjectDataAsset.MapCount)
        {
            case 1:
                FXRain.SetActive(true);
                FXBlowingLeaves.SetActive(false);
                FXSnow.SetActive(false);
                break;
            case 2:
                FXRain.SetActive(false);
                FXBlowingLeaves.SetActive(true);
                FXSnow.SetActive(false);
                break;
            case 4:
                FXRain.SetActive(false);
                FXBlowingLeaves.SetActive(false);
                FXSnow.SetActive(true);
                break;
            // Any other value, such as 3, leaves all three effect objects active or inactive as
            // they already were in the scene.
            default:
                break;
        }
        


    }
    
   
}
