/*
 * Xunit tests that play the game through Host and check splash timing, ad commands, level
 * selection, spawning, weather and the finish line. The constructor resets engine objects, time
 * and saved prefs, sets GameInit.MAP to 1 and sends Console output into a StringWriter that
 * assertions search. Tests load scenes and run frames through Host, click a level by invoking its
 * onClick and cross the finish by sending OnTriggerEnter. Parallel runs are disabled because all
 * this state is static.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the host does: scene "Init", then the scenes the scripts load.
public class GameTests
{
    private readonly StringWriter console = new StringWriter();

    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // GameInit.MAP is static and survives between tests, so it is set back to map 1.
        GameInit.MAP = 1;
        System.Console.SetOut(console);
    }

    private static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Instantiate names a copy after its source plus (Clone), so this is the spawned Car_1.
    /// </summary>
    private static GameObject Car => Find("Car_1(Clone)");
    /// <summary>
    /// The newest banner: ids rise by one with each created banner, so the largest key is the last.
    /// </summary>
    private static GoogleMobileBanner Banner => GoogleMobileAd.Banners[GoogleMobileAd.Banners.Keys.Max()];

    private static void ToLevelSelect()
    {
        Host.Load("Init");
        Host.Run(2.1f);
    }

    private static void Play(int level)
    {
        Find("Level_" + level).GetComponent<Button>().onClick.Invoke();
        Host.Run(0.1f);
    }

    /// <summary>
    /// Plays the trigger by sending OnTriggerEnter with the object's collider to the finish's
    /// components.
    /// </summary>
    private static void CrossFinish(GameObject by) => Find("Finish").SendMessage("OnTriggerEnter", by.GetComponent<Collider>());

    private static string Look(int level) =>
        Find("Level_" + level).GetComponent<Image>().sprite.name + ":" + Find("Level_" + level).GetComponent<Button>().interactable;

    [Fact]
    public void SplashResetsTimeScaleAndOpensTheMenuOnceAfterTwoSeconds()
    {
        // Time.timeScale 0.5 is set before loading; without the splash setting it back to 1, 2.9 s
        // of real time would be only 1.45 scaled seconds and the menu would not open.
        Time.timeScale = 0.5f;
        Host.Load("Init");
        Host.Run(1.9f);
        Assert.Equal("Init", SceneManager.GetActiveScene().name);
        Host.Run(1f);
        Assert.Equal("MainScreen", SceneManager.GetActiveScene().name);
        // One match: the menu scene is built only once although frames continue after it.
        Assert.Single(Regex.Matches(console.ToString(), "scene MainScreen"));
    }

    [Fact]
    public void AdManagerPersistsCreatesTheBannerAndLoadsAnInterstitial()
    {
        // GoogleMobileAd.Banners is static and not cleared by Engine.Reset, so counts are compared
        // with the value before.
        int banners = GoogleMobileAd.Banners.Count;
        Host.Load("Init");
        var ads = AdManager.instance;
        Assert.Equal(banners + 1, GoogleMobileAd.Banners.Count);
        Assert.True(ads.isInterstitialReady);
        Assert.False(ads.isShowedInterstitial);
        // Loading Init again adds a second AdManager, which must leave the kept first one as
        // instance.
        Host.Load("Init");
        Assert.Same(ads, AdManager.instance);
        ads.gameObject.SetActive(false);
        // FindObjectOfType skips inactive objects, yet the kept object survives the next scene
        // load and still differs from null.
        Assert.Null(UnityEngine.Object.FindObjectOfType<AdManager>());
        Host.Load("MainScreen");
        Assert.False(ads == null);
    }

    [Fact]
    public void NoBannerWhileTheMenuSceneIsActive()
    {
        int banners = GoogleMobileAd.Banners.Count;
        // Build adds nothing for this scene name, so the AdManager is added by hand while it is
        // the active scene.
        Host.Load("Merged_MenuScreen");
        new GameObject("AdManager").AddComponent<AdManager>();
        Assert.Equal(banners, GoogleMobileAd.Banners.Count);
    }

    [Fact]
    public void BannerCommandsShowHideAndDestroyTheBanner()
    {
        Host.Load("Init");
        var banner = Banner;
        foreach (var (id, visible) in new[] { ("ShowBanner", true), ("HideBanner", false), ("BannerShow", true), ("BannerHide", false) })
        {
            AdManager.instance.Initialize(id);
            Assert.Equal(visible, banner.IsVisible);
        }
        AdManager.instance.Initialize("DestroyBanner");
        Assert.DoesNotContain(banner, GoogleMobileAd.Banners.Values);
        AdManager.instance.Initialize("Popup");
        Assert.Contains("Error: [AdManager] Tanımlı olmayan AdID : Popup", console.ToString());
    }

    [Fact]
    public void InterstitialFollowsTheOverlayAfterTwoScaledSeconds()
    {
        ToLevelSelect();
        var ads = AdManager.instance;
        Time.timeScale = 0.5f;
        ads.Initialize("Interstitial");
        Assert.Equal(1f, ads.TimeForBeforeAds);
        // 57 frames keep the overlay; after 6 more, 63 in all, it is gone and the interstitial has
        // been shown.
        Host.Run(1.9f);
        Assert.NotNull(Find("BeforeAdsCanvas(Clone)"));
        Assert.True(ads.isInterstitialReady);
        Host.Run(0.2f);
        Assert.Null(Find("BeforeAdsCanvas(Clone)"));
        Assert.False(ads.isInterstitialReady);
        Assert.True(ads.isShowedInterstitial);
    }

    [Fact]
    public void NoInterstitialReadyShowsNothing()
    {
        ToLevelSelect();
        // Showing directly clears readiness first, so the command finds no interstitial and the
        // only logged show is this one.
        UM_AdManager.ShowInterstitialAd();
        AdManager.instance.Initialize("Interstitial");
        Host.Run(2.1f);
        Assert.Equal(0f, AdManager.instance.TimeForBeforeAds);
        Assert.Single(Regex.Matches(console.ToString(), "interstitial shown"));
    }

    [Fact]
    public void RewardedVideoIsShownAndRewards()
    {
        ToLevelSelect();
        AdManager.instance.Initialize("RewardedVideo");
        Assert.True(AdManager.instance.isShowedRewardedAd);
        Assert.False(AdManager.instance.isRewardedVideoReady);
        Assert.Contains("[Ads] rewarded video shown", console.ToString());
    }

    [Fact]
    public void BoughtNoAdsSetsNothingUpAndShowsNothing()
    {
        PlayerPrefs.SetInt("NoAds", 1);
        // An interstitial is made ready beforehand, yet with NoAds set no command, scene or level
        // start may print an [Ads] line or add a banner.
        UM_AdManager.LoadInterstitialAd();
        int banners = GoogleMobileAd.Banners.Count;
        Host.Load("Init");
        foreach (var id in new[] { "ShowBanner", "Interstitial", "RewardedVideo" }) AdManager.instance.Initialize(id);
        Host.Run(2.1f);
        Play(1);
        Assert.Equal(banners, GoogleMobileAd.Banners.Count);
        Assert.DoesNotContain("[Ads]", console.ToString());
    }

    [Fact]
    public void LevelSelectShowsTheLevelsAndAClickStartsTheGame()
    {
        ToLevelSelect();
        Assert.Equal("7", Find("Level_7").transform.Find("LevelText").GetComponent<Text>().text);
        Assert.Equal(new[] { "Current:True", "Locked:False" }, new[] { Look(1), Look(2) });
        Play(1);
        Assert.Equal("GameScreen", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("HillClimbingClickedLevel"));
    }

    [Fact]
    public void GameSceneSpawnsTheMapAndTheSavedCarOnTheGroundAndShowsTheBanner()
    {
        ToLevelSelect();
        Play(1);
        Assert.NotNull(Find("TEMP_MAP(Clone)"));
        Assert.Equal("(0.00, 2.00, 0.00)", Car.transform.position.ToString());
        Assert.Same(Car, UnityEngine.Object.FindObjectOfType<parkingArea>().car);
        Assert.Same(Car.transform, UnityEngine.Object.FindObjectOfType<RCC_Camera>().playerCar);
        Assert.True(Banner.IsVisible);
    }

    [Theory]
    [InlineData(4, "FXSnow")]
    [InlineData(3, "FXRain FXBlowingLeaves FXSnow")]
    public void WeatherFollowsTheMap(int map, string on)
    {
        GameInit.MAP = map;
        ToLevelSelect();
        Play(1);
        Assert.Equal(on, string.Join(" ", new[] { "FXRain", "FXBlowingLeaves", "FXSnow" }.Where(fx => Find(fx) != null)));
    }

    [Fact]
    public void FinishPassesTheClickedLevelAndTheLevelSelectShowsIt()
    {
        ToLevelSelect();
        Play(1);
        CrossFinish(Car);
        // A second crossing in the same run must not pass a further level: level 3 stays locked.
        CrossFinish(Car);
        Assert.True(Find("game").GetComponent<gameScriptHillClimb>().isParking);
        Host.Load("MainScreen");
        Assert.Equal(new[] { "Passed:True", "Current:True", "Locked:False" }, new[] { Look(1), Look(2), Look(3) });
    }

    [Fact]
    public void ReplayingAPassedLevelOnlyAdvancesTheClickedLevel()
    {
        ToLevelSelect();
        Play(1);
        CrossFinish(Car);
        Host.Load("MainScreen");
        Play(1);
        CrossFinish(Car);
        // Replaying level 1 keeps it once in the passed list and leaves the current level at
        // Level_2, while the clicked level moves to 2.
        Assert.Equal("ASD,Level_1", PlayerPrefs.GetString("HillClimbingPassedLevels"));
        Assert.Equal("Level_2", PlayerPrefs.GetString("HillClimbingCurrentLevel"));
        Assert.Equal(2, PlayerPrefs.GetInt("HillClimbingClickedLevel"));
    }

    [Fact]
    public void FinishingLevel40WrapsToLevel1()
    {
        // Level 40 is made current beforehand so its button can be clicked.
        PlayerPrefs.SetString("HillClimbingCurrentLevel", "Level_40");
        ToLevelSelect();
        Play(40);
        CrossFinish(Car);
        Assert.Equal(1, PlayerPrefs.GetInt("HillClimbingClickedLevel"));
        Assert.Equal("Level_1", PlayerPrefs.GetString("HillClimbingCurrentLevel"));
    }

    [Fact]
    public void FinishIgnoresAnUntaggedRootAndACrashedGame()
    {
        ToLevelSelect();
        Play(1);
        // The map's untagged root crossing the finish changes nothing; then a crashed run is
        // ignored too.
        CrossFinish(Find("TEMP_MAP(Clone)"));
        Find("game").GetComponent<gameScriptHillClimb>().isCrashed = true;
        CrossFinish(Car);
        Assert.False(PlayerPrefs.HasKey("HillClimbingPassedLevels"));
        Assert.False(Find("game").GetComponent<gameScriptHillClimb>().isParking);
    }
}
