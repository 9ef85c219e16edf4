/*
 * Drives AdMob ads for a scene. Start initializes the SDK with a per-platform app id, hooks this
 * object's handlers onto the shared rewarded-video singleton and requests a video. On the
 * DeathMenu scene it also loads an interstitial and tries to show it two seconds later. A failed
 * video load requests another at once, and showRewardVideo requests one when nothing is ready, so
 * a load stays pending. A finished video adds 2 to the saved Alloco count and plays a tween, and
 * OnDestroy detaches the handlers and frees the interstitial.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class AdScript : MonoBehaviour
{
    /// <summary>
    /// Shared rewarded-video singleton; each loadRewardVideo call fetches it again before
    /// requesting.
    /// </summary>
    RewardBasedVideoAd rewardBasedVideo;
    InterstitialAd interstitial;
    bool hasShownAdOneTime = false;
    /// <summary>
    /// Optional; when assigned, it must carry a Button component.
    /// </summary>
    public GameObject btnRewardVideo;

    string appID;
    string adID;
    // Start is called before the first frame update
    void Start()
    {
        
        //REAL AD UNITS
        appID = "YOUR_ANDROID_ADMOB_APP_ID";
        // ADS IOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Only the iPhone player overrides the default id; every other platform, the editor
            // included, keeps it.
            appID = "YOUR_IOS_ADMOB_APP_ID";
        }

        MobileAds.Initialize(appID);

        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Handlers go onto the singleton, so they stay attached after this object is gone unless
        // OnDestroy removes them.
        this.rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

        if(btnRewardVideo != null)
        {
            // Starts disabled, but Update turns it back on from the first frame.
            btnRewardVideo.GetComponent<Button>().interactable = false;
        }

        loadRewardVideo();

        // The comparison holds only when DeathMenu is the active scene.
        Scene scene = SceneManager.GetSceneByName("DeathMenu");
        if (SceneManager.GetActiveScene() == scene)
        {
            RequestInterstitialAds();
            // Called by name after 2 seconds; if the interstitial has not finished loading by
            // then, IsLoaded is false and nothing is shown.
            Invoke("showInterstitialAd", 2f);
        }
    }

    public void loadRewardVideo()
    {
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;


        //REWARD VIDEO REAL AD
        RequestRewardBasedVideo();
    }

    public void showInterstitialAd()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            Debug.Log("SHOW AD XXX");
        }
    }

    public void Update()
    {
        
        // Sets interactable to true every frame, whether or not a video has loaded.
        if (btnRewardVideo != null)
        {
            btnRewardVideo.GetComponent<Button>().interactable = true;
        }
    }
    public void showRewardVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();

        }
        else
        {
            // No video is ready, so a request is made and a later press can show it.
            loadRewardVideo();
        }
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Retries at once, so repeated failures keep issuing new loads.
        loadRewardVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // A missing key reads as 0; a stored 5, for example, becomes 7.
        int allocosave = PlayerPrefs.GetInt("Alloco");
        allocosave += 2;
        PlayerPrefs.SetInt("Alloco", allocosave);
        Debug.Log("nb Alloco :" + allocosave);
        // Needs an object with exactly this name, holding a DOTweenAnimation, in a loaded scene.
        GameObject debugMessage = GameObject.Find("DebugMessageRewardVideo");
        debugMessage.GetComponent<DOTweenAnimation>().DOPlay();
    }

    private void RequestInterstitialAds()
    {
        //REAL AD UNITS
        adID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
        // ADS IOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            adID = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
        }

        // A new InterstitialAd is made per request, and OnDestroy frees only the one held here.
        interstitial = new InterstitialAd(adID);

        AdRequest request = new AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);

        Debug.Log("AD LOADED XXX");
    }

    /// <summary>
    /// The video is shared by every scene's AdScript, so one that is gone stops listening and a
    /// reward is paid once. Its own interstitial goes with it.
    /// </summary>
    private void OnDestroy()
    {
        RewardBasedVideoAd.Instance.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        if (interstitial != null)
            interstitial.Destroy();
    }

    private void Interstitial_OnAdClosed(object sender, System.EventArgs e)
    {
    }

    private void RequestRewardBasedVideo()
    {

        //REAL AD UNITS
        string adId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();

        this.rewardBasedVideo.LoadAd(request, adId);

        Debug.Log("VIDEO AD LOADED XXX");
    }
}
