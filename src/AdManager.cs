/*
 * A singleton MonoBehaviour that survives scene loads, requests banner, interstitial and rewarded
 * video ads through UM_AdManager and GoogleMobileAd when the first instance wakes, and shows or
 * hides them when callers pass a string command to Initialize. Each ad kind is routed by its own
 * Ads field, and the show methods start coroutines that wait until the plugin reports the ad as
 * loaded. Plugin events set the public isShowedInterstitial and isShowedRewardedAd flags. When
 * NO_ADS holds, setup and every command return early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class AdManager : MonoBehaviour
{
   /// <summary>
   /// Picks the network path for each ad kind. The switches below handle only Admob, so any other
   /// value makes the matching show, hide or destroy call do nothing. The four fields start at
   /// Admob (0) because nothing in this class assigns them.
   /// </summary>
   private enum Ads {
      Admob = 0,
      StartApp = 1
   }

   public enum Publishers {
       Calritra,
       DalveNor,
       OtherOne
   }
   
   private bool bannerBasedEventHandlersSet;
   private bool interstitialBasedEventHandlersSet;
   private bool rewardBasedEventHandlersSet;
   
   /// <summary>
   /// Set by the first Awake and then kept across scenes, so every later copy is destroyed.
   /// </summary>
   public static AdManager instance;

   private Ads AdBanner;
 
   private Ads AdInterstitial;

   private Ads AdVideo;

   private Ads AdRewardedVideo;

   //BANNER
   private int Banner1 = -1;

   //INTERSTITIAL
   public bool isTimeReady;

   public int ShowedInterstitialAdCounter;

   public int ShowedRewardedAdCounter;
   
   public bool isShowedInterstitial;
   public bool isShowedRewardedAd;

   /// <summary>
   /// Becomes true only after the first instance finishes ad setup with NO_ADS false. Until then
   /// Initialize ignores every command.
   /// </summary>
   private bool isReady;

   public static int PerSuccessfulGame = 6;
   
   /// <summary>
   /// Only the key's existence counts, not its stored value. It is read on every access, so adding
   /// the key mid-session takes effect on the next check.
   /// </summary>
   public static bool NO_ADS {  get { return PlayerPrefs.HasKey("NoAds"); } }
   
   
   public enum WillShowAd {
       Interstitial,
       RewardedVideo
   }

   public WillShowAd CurrentWillShowAd = WillShowAd.RewardedVideo;

   public int MAX_AD_COUNTER_LIMIT = 5;

   private string CompanyName = string.Empty;
   
   
   /// <summary>
   /// Queries the plugin on every access. The rewarded coroutine polls it once per frame.
   /// </summary>
   public bool isRewardedVideoReady {
      get {
         return GoogleMobileAd.IsRewardedVideoReady;
      }
   }

   public bool isInterstitialReady {
      get {
         return GoogleMobileAd.IsInterstitialReady;
      }
   }
   
   public float TimeForBeforeAds = 3f;


   void Awake()
   {
      Debug.Log("[AdManager] Başlatıldı.");
       if (instance == null){
           instance = this;
           DontDestroyOnLoad(this.gameObject);

           // Returning here leaves isReady false, so Initialize stays inert for the whole session
           // even though the instance is registered.
           if (NO_ADS)
           {
                return;
           }
            UM_AdManager.Init();
           
           // Requires a TextAsset named gameCompanyName under Resources. If it is missing, the as
           // cast yields null and ToString throws.
           CompanyName = (Resources.Load("gameCompanyName") as TextAsset).ToString();

           // Keeps the device screen from dimming while the app runs.
           Screen.sleepTimeout = SleepTimeout.NeverSleep;

            UM_AdManager.Init();

           LoadAdNetworks();
           isReady = true;
       }
       else {
           DestroyImmediate(this.gameObject);
       }
   }

   void Start() {
       if (!isReady || NO_ADS)
       {
           return;
       }

   }

   public void LoadAdNetworks()
   {
       if (NO_ADS)
       {
           return;
       }
       Debug.Log("Reklamlar yükleniyor.");
       
       // The three requests run in sequence. RequestBanner makes no banner while one already
       // exists or while the menu scene is active.
       RequestBanner();
       RequestInterstitial();
       RequestRewardBasedVideo();
   }

   public void Initialize(string AdID, string sceneName = "")
   {
       if (!isReady || NO_ADS)
       {
           return;
       }
       Debug.Log("[AdManager] Başlatılan reklam id : " + AdID);
       // Paired labels are aliases for one action. sceneName is forwarded only for Interstitial,
       // and unknown IDs are logged as errors.
       switch (AdID) {
           case "BannerShow": 
           case "ShowBanner":
               ShowBanner();
               break;
           case "BannerHide": 
           case "HideBanner":
               HideBanner();
               break;
           case "DestroyBanner":
               DestroyBanner();
               break;
           case "Interstitial":
               ShowInterstitial(sceneName);
               break;
           case "RewardedVideo":
               ShowRewardedVideo("none");
               break;
           default:
               Debug.LogError("[AdManager] Tanımlı olmayan AdID : " + AdID);
               break;
       }
   }

   // Banner ---------------------------------------------------------- 
   private void ShowBanner() {
      switch (AdBanner) {
         case Ads.Admob: {
            StartCoroutine(ShowBannerAdWhenReady());
         }
            break;
      }
   }

   private void HideBanner() {
      Debug.Log("[AdManager] " + AdBanner.ToString() + " için HideBanner() çalıştırıldı!");
      switch (AdBanner) {
         case Ads.Admob:
            // The banner is hidden through both plugin APIs using the same id.
            GoogleMobileAd.GetBanner(Banner1).Hide();
            UM_AdManager.HideBanner(Banner1);
            break;
      }
   }

   private void DestroyBanner()
   {
      Debug.Log("[AdManager] " + AdBanner.ToString() + " için HideBanner() çalıştırıldı!");
      switch (AdBanner) {
         case Ads.Admob:
            UM_AdManager.DestroyBanner(Banner1);
            GoogleMobileAd.DestroyBanner(Banner1);
            // Resetting to -1 lets the next RequestBanner create a fresh banner.
            Banner1 = -1;
            break;
      }
   }

   //INTERSTITIAL
   private void ShowInterstitial(string sceneName = "") {
      Debug.Log("[AdManager] " + AdInterstitial.ToString() + " için ShowInterstitial() çalıştırıldı!");
      switch (AdInterstitial) {
          case Ads.Admob:
            StartCoroutine(ShowInterstitialAdWhenReady(sceneName));
            break;
      }
   }

   private void ShowVideo() {
      Debug.Log("[AdManager] " + AdVideo.ToString() + " için ShowVideo() çalıştırıldı!");
      switch (AdVideo) {
         case Ads.Admob:
            
            break;
      }
   }


   //REWARDED VIDEO
   private void ShowRewardedVideo(string zId = "none") {
      Debug.Log("[AdManager] " + AdRewardedVideo.ToString() + " için ShowRewardedVideo() çalıştırıldı!");
      switch (AdRewardedVideo) {
         case Ads.Admob:
            StartCoroutine(ShowRewardedVideoAdWhenReady());
            break;
      };
   }


   //BANNER
   IEnumerator ShowBannerAdWhenReady()
   {
        // Polls once per frame with no timeout, so the coroutine keeps running until the banner
        // reports loaded.
        while (!UM_AdManager.IsBannerLoaded(Banner1))
        {
            yield return null;
        }

        UM_AdManager.ShowBanner(Banner1);
    }



   //INTERSTITIAL
   IEnumerator ShowInterstitialAdWhenReady(string sceneName = "") {
      // WaitForSeconds runs on scaled time, so multiplying by timeScale keeps the real wait near
      // two seconds. At timeScale 0.5 the value is 1, and 1 scaled second lasts 2 real seconds.
      TimeForBeforeAds = 2f * Time.timeScale;
      if (isInterstitialReady)
      {
          // Shows the BeforeAdsCanvas prefab from Resources during the delay and destroys it after
          // the same delay.
          GameObject BeforeAds = Instantiate(Resources.Load("BeforeAdsCanvas", typeof(GameObject))) as GameObject;
          Destroy(BeforeAds, TimeForBeforeAds);
          yield return new WaitForSeconds(TimeForBeforeAds);
          UM_AdManager.ShowInterstitialAd();
        }
        else
        {
            // With no interstitial loaded, nothing is shown and the public delay value becomes 0.
            TimeForBeforeAds = 0;
        }
    }

   //REWARDED   
   IEnumerator ShowRewardedVideoAdWhenReady() {
      // Waits frame by frame, with no timeout, for the plugin to report a loaded rewarded video.
      while (!isRewardedVideoReady) {
         yield return null;
      }
      GoogleMobileAd.ShowRewardedVideo();
      
      
   }





   //BANNER
   private void RequestBanner() {
       // -1 means there is no banner (none created yet, or destroyed). No banner is created while
       // "Merged_MenuScreen" is the active scene.
       if (Banner1 == -1)
       {
           if (SceneManager.GetActiveScene().name != "Merged_MenuScreen")
           {
               // Stores the plugin's banner id, a smart banner anchored at the top center, for
               // later show, hide and destroy calls.
               Banner1 = UM_AdManager.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
           }
       }
       
       
   }






  //INTERSTITIAL
  private void RequestInterstitial() {
     // Handlers are attached before the load call so that its loaded or failed events reach them.
     InitializeInterstitialActions();
     UM_AdManager.LoadInterstitialAd();
  }

  //REWARDED
  private void RequestRewardBasedVideo() {
      InitializeRewardBasedVideoActions();
      GoogleMobileAd.LoadRewardedVideo();
  }


  #region Ad Event Handlers

  private void InitializeInterstitialActions() {
     // Unlike the rewarded setup, this path has no guard flag and calls ResetActions before
     // subscribing on every request.
     UM_AdManager.ResetActions();
     UM_AdManager.OnInterstitialLoaded += HandleOnInterstitialLoaded;
     UM_AdManager.OnInterstitialLoadFail += HandleOnInterstitialLoadFail;
     UM_AdManager.OnInterstitialClosed += HandleOnInterstitialClosed;
  }

  private void HandleOnInterstitialClosed() {
     Debug.Log("Interstitial Ad was closed");
     // Both closed and failed loads set the flag true, and only a successful load sets it back to
     // false.
     isShowedInterstitial = true;
  }

  private void HandleOnInterstitialLoadFail(){
     Debug.Log("Interstitial is failed to load");
      
      isShowedInterstitial = true;
  }

  private void HandleOnInterstitialLoaded(){
       Debug.Log("Interstitial ad content ready");
       isShowedInterstitial = false;
  }

  private void InitializeRewardBasedVideoActions() {
     // The flag makes the four handlers subscribe only once. Later calls to
     // RequestRewardBasedVideo just reload the video.
     if (rewardBasedEventHandlersSet) {
        return;
     }
     rewardBasedEventHandlersSet = true;
     GoogleMobileAd.OnRewardedVideoLoaded += HandleOnRewardedVideoLoaded;
     GoogleMobileAd.OnRewardedVideoAdOpened += HandleOnRewardedVideoAdOpened;
     GoogleMobileAd.OnRewarded += HandleOnRewarded;
     GoogleMobileAd.OnRewardedVideoAdClosed += HandleOnRewardedVideoAdClosed;
  }


  private void HandleOnRewarded(string itemId, int count) {
     Debug.Log("HandleOnRewarded");

     if (GameManager.instance != null && !isShowedRewardedAd)
     {
         
     }
    
     // Set on every reward event, whether or not GameManager exists.
     isShowedRewardedAd = true;
  }


    private void HandleOnRewardedVideoLoaded()
    {
        Debug.Log("HandleOnRewardedVideoLoaded");
    }


    private void HandleOnRewardedVideoAdOpened()
    {
        Debug.Log("HandleOnRewardedVideoAdOpened");
    }
    
    private void HandleOnRewardedVideoAdClosed()
    {
        Debug.Log("HandleOnRewardedVideoAdClosed");
        if (GameManager.instance != null)
        {
        }
    }



    #endregion

}
