/*
 * Builds the game scene. Awake first spawns the map prefab at the origin and then the saved car
 * prefab at StartPoint. The car is handed to the scene's parkingArea and RCC_Camera. Start then
 * loads the ad networks and asks for a banner.
 */
using UnityEngine;

public class GameInit : MonoBehaviour {
    public static int MAP = 1;
    public static int CAR = 1;
    public static string COMPANY_NAME = "soltenor";
    public static string BUNDLE_ID = "com.soltenor.";

    private GameObject Map;
    private GameObject Car;

    private void Awake()
    {
        SetupMap();
        SetupCar();
    }

    private void Start()
    {
        AdManager.instance.LoadAdNetworks();
        AdManager.instance.Initialize("ShowBanner", string.Empty);
    }

    private void SetupMap()
    {

        Map = (GameObject)Instantiate(Resources.Load("TEMP_MAP"),Vector3.zero,Quaternion.identity);
    }

    private void SetupCar()
    {
        // Falls back to car 1 when no index has been saved.
        int CarIndex = PlayerPrefs.GetInt("Car_LastIndex", 1);

        // Casts a ray down from StartPoint and spawns the car 2 units above the hit point, keeping
        // StartPoint's rotation.
        Car = (GameObject)Instantiate(Resources.Load("Prefabs/Cars/Car_" + CarIndex), DetectGround(GameObject.Find("StartPoint").transform.position) + new Vector3(0, 2, 0), GameObject.Find("StartPoint").transform.rotation);
        // A parkingArea and an RCC_Camera must already be in the scene during Awake, or these
        // lookups fail.
        FindObjectOfType<parkingArea>().car = Car;
        FindObjectOfType<RCC_Camera>().playerCar = Car.transform;
        
    }

    private Vector3 DetectGround(Vector3 position)
    {
        if(Physics.Raycast(position,-Vector3.up, out RaycastHit hit, 1000f))
        {
            return hit.point;
        }
        return position;
    }
}
