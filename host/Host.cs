// The start: plays the Unity engine's part for the game's scripts. It builds each scene they ask for when it becomes
// active, runs frames, clicks and drives the car over the finish line as a player would, and prints what the game shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each level button gets these sprites; ShowLevels prints the sprite's name as the level's
    /// state.
    /// </summary>
    private static readonly Sprite Current = new Sprite { name = "Current" }, Passed = new Sprite { name = "Passed" }, Locked = new Sprite { name = "Locked" };

    /// <summary>
    /// Every scene change, from Host.Load or a script's SceneManager.LoadScene, builds that scene
    /// through Build; the static constructor runs before Host's first use, so the subscription
    /// exists before any Load.
    /// </summary>
    static Host() => SceneManager.activeSceneChanged += (_, scene) => Build(scene.name);

    public static void Main()
    {
        Load("Init");
        // 2.1 s is 63 frames, past the two-second splash, so MainScreen is active and its level
        // buttons exist.
        Run(2.1f);
        ShowLevels();
        var level = Levels().First(b => b.GetComponent<Image>().sprite == Current).GetComponent<Button>();
        Debug.Log("> click " + level.gameObject.name);
        level.onClick.Invoke();
        Run(0.1f);
        var car = UnityEngine.Object.FindObjectOfType<RCC_Camera>().playerCar;
        Debug.Log($"{car.gameObject.name} stands at {car.position}; camera and parking area follow it: {UnityEngine.Object.FindObjectOfType<parkingArea>().car == car.gameObject}");
        // GameObject.Find returns only active objects, so this lists the weather effects left on.
        Debug.Log("Weather: " + string.Join(", ", new[] { "FXRain", "FXBlowingLeaves", "FXSnow" }.Where(fx => GameObject.Find(fx) != null)));
        Debug.Log("> the game asks for ads");
        AdManager.instance.Initialize("RewardedVideo");
        Debug.Log("Rewarded video watched: " + AdManager.instance.isShowedRewardedAd);
        AdManager.instance.Initialize("Interstitial");
        Debug.Log("BeforeAdsCanvas on screen: " + (GameObject.Find("BeforeAdsCanvas(Clone)") != null));
        Run(2.1f);
        Debug.Log("BeforeAdsCanvas on screen: " + (GameObject.Find("BeforeAdsCanvas(Clone)") != null));
        AdManager.instance.Initialize("HideBanner");
        AdManager.instance.Initialize("BannerShow");
        AdManager.instance.Initialize("Popup");
        Debug.Log("> the car drives over the finish line");
        // Calls OnTriggerEnter on Finish's components with the car's collider, as the car entering
        // the trigger would.
        GameObject.Find("Finish").SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Debug.Log("Parking: " + GameObject.Find("game").GetComponent<gameScriptHillClimb>().isParking);
        foreach (var key in new[] { "PassedLevels", "CurrentLevel" }) Debug.Log($"Saved {key}: {PlayerPrefs.GetString("HillClimbing" + key)}");
        Debug.Log("Saved ClickedLevel: " + PlayerPrefs.GetInt("HillClimbingClickedLevel"));
        Load("MainScreen");
        ShowLevels();
    }

    public static void Load(string scene) => SceneManager.LoadScene(scene);

    /// <summary>Frames of 1/30 s for the given real time.</summary>
    public static void Run(float seconds)
    {
        // The count is seconds × 30 rounded: 2.1 gives 63 frames, 0.1 gives 3; each frame is 1/30
        // s of real time, which Engine.Frame scales by Time.timeScale.
        for (int i = 0; i < MathF.Round(seconds * 30f); i++) Engine.Frame(1f / 30f);
    }

    /// <summary>
    /// Find gives null for a missing or inactive button, so ShowLevels and Main's lookup only work
    /// while MainScreen is active.
    /// </summary>
    private static IEnumerable<GameObject> Levels() => Enumerable.Range(1, 40).Select(n => GameObject.Find("Level_" + n));

    /// <summary>
    /// One entry per level as text:sprite, with (x) when the button is not clickable, e.g.
    /// 1:Current 2:Locked(x).
    /// </summary>
    private static void ShowLevels() => Debug.Log("Levels: " + string.Join(" ", Levels()
        .Select(b => $"{b.transform.Find("LevelText").GetComponent<Text>().text}:{b.GetComponent<Image>().sprite.name}{(b.GetComponent<Button>().interactable ? "" : "(x)")}")));

    private static void Build(string scene)
    {
        Debug.Log($"== scene {scene} at {Time.time:F1} s");
        if (scene == "Init")
        {
            new GameObject("AdManager").AddComponent<AdManager>();
            new GameObject("InitManager").AddComponent<InitManager>();
        }
        if (scene == "MainScreen")
            for (int n = 1; n <= 40; n++)
            {
                var button = new GameObject("Level_" + n);
                // The button stays inactive while it is assembled, so LevelButtonController's
                // Awake and OnEnable run at SetActive(true), after the Image, Button, LevelText
                // child and sprites are in place.
                button.SetActive(false);
                button.AddComponent<Image>();
                button.AddComponent<Button>();
                Child("LevelText", button).AddComponent<Text>();
                var controller = button.AddComponent<LevelButtonController>();
                (controller.Current, controller.Passed, controller.Locked) = (Current, Passed, Locked);
                button.SetActive(true);
            }
        if (scene == "GameScreen")
        {
            new GameObject("StartPoint").transform.position = new Vector3(0f, 10f, 0f);
            new GameObject("game").AddComponent<gameScriptHillClimb>();
            new GameObject("parkingArea").AddComponent<parkingArea>();
            new GameObject("RCC_Camera").AddComponent<RCC_Camera>();
            var fx = new GameObject("FX");
            // Same order as the buttons: FXController wakes only once the asset and its three
            // effect children are assigned.
            fx.SetActive(false);
            var weather = fx.AddComponent<FXController>();
            weather.ProjectDataAsset = ScriptableObject.CreateInstance<ProjectData>();
            // The tests expect map 4 to keep only FXSnow on and map 3 all three effects.
            weather.ProjectDataAsset.MapCount = GameInit.MAP;
            (weather.FXRain, weather.FXBlowingLeaves, weather.FXSnow) = (Child("FXRain", fx), Child("FXBlowingLeaves", fx), Child("FXSnow", fx));
            fx.SetActive(true);
            new GameObject("Finish").AddComponent<Finish>();
            new GameObject("GameInit").AddComponent<GameInit>();
        }
    }

    /// <summary>
    /// Parenting puts the child under Transform.Find, makes its activeInHierarchy follow the parent
    /// and removes it with the parent.
    /// </summary>
    private static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
