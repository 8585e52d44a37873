/*
 * Keeps one GameManager alive across scene loads to hold the state that the game and game-over
 * scenes share: score, stage, a state string, the current colors and the rewarded video ad. Awake
 * sets up the single instance. Start initializes ads, attaches every ad event handler and requests
 * the first video. A failed load retries itself every 30 seconds. Closing a video requests the
 * next one and loads GameScene, and earning the reward sets GameState to "continue" first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour
{

  /// <summary>
  /// The 12 slots are only a default; a serialized value from the inspector replaces this array.
  /// </summary>
  public Sprite[] sprites = new Sprite[12];

  /// <summary>
  /// Public so the game-over screen can call IsLoaded and Show on the same ad object whose events
  /// Start wires to this class.
  /// </summary>
  public RewardBasedVideoAd rewardBasedVideo;
  int rewardedVideoCounter = 0;
  public int RewardedVideoCounter
  {
    get { return rewardedVideoCounter; }
    set { rewardedVideoCounter = value; }
  }
  public bool isTurkish = false;

  int stage = 1;
  public int Stage
  {
    get { return stage; }
    set { stage = value; }
  }

  /// <summary>
  /// Starts empty; the game-over screens write "restart" and a granted video reward writes
  /// "continue".
  /// </summary>
  string gameState = string.Empty;
  public string GameState
  {
    get { return gameState; }
    set { gameState = value; }
  }

  int currentScore = 0;

  public int CurrentScore
  {
    get { return currentScore; }
    set { currentScore = value; }
  }

  /// <summary>
  /// Set when an ad load fails, which requests the video again after 30 seconds, and cleared when
  /// one loads.
  /// </summary>
  bool isFailedToLoad = false;

  public bool IsFailedToLoad
  {
    get { return isFailedToLoad; }
    set { isFailedToLoad = value; }
  }

  Color32 currentColor;

  public Color32 CurrentColor
  {
    get { return currentColor; }
    set { currentColor = value; }
  }

  Color32 currentColorBg;

  public Color32 CurrentColorBg
  {
    get { return currentColorBg; }
    set { currentColorBg = value; }
  }

  /// <summary>
  /// The first GameManager to wake keeps this reference; any later copy, such as one placed in a
  /// reloaded scene, destroys its own GameObject.
  /// </summary>
  public static GameManager instance { get; private set; }

  void Awake()
  {
    // Stops the screen from dimming or locking while the app runs.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    if (instance == null)
    {
      instance = this;
      // Lets score, colors and the ad object carry from the game scene to the game-over scene and
      // back.
      DontDestroyOnLoad(gameObject);
    }
    else
    {
      Destroy(gameObject);
    }

    if( Application.systemLanguage == SystemLanguage.Turkish )
    {
        isTurkish = true;
    }

    // Sends the best score stored in PlayerPrefs (0 if none was ever saved) to the leaderboard;
    // the result is ignored.
    Social.ReportScore(PlayerPrefs.GetInt("TopScore", 0), GPGSIds.leaderboard_score, success => { });
  }

  // Use this for initialization
  void Start()
  {
    string appId = "YOUR_ADMOB_APP_ID";
    MobileAds.Initialize(appId);

    this.rewardBasedVideo = RewardBasedVideoAd.Instance;

    this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
    this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
    this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
    this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
    this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
    this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
    this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

    // Starts loading the first video early so one may be ready when a game-over screen offers it.
    this.RequestRewardBasedVideo();
  }

  private void RequestRewardBasedVideo()
  {
    string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
    AdRequest request = new AdRequest.Builder().Build();
    this.rewardBasedVideo.LoadAd(request, adUnitId);
  }

  public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
  {
    isFailedToLoad = false;
  }

  public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
  {
    isFailedToLoad = true;
    // Invoke finds the method by its name, so renaming RequestRewardBasedVideo would silently stop
    // this retry; it repeats every 30 seconds while loads keep failing.
    Invoke("RequestRewardBasedVideo", 30f);
  }

  public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
  {
  }

  public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
  {
  }

  public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
  {
    // A shown video is used up, so the next one is requested, and then GameScene loads whether or
    // not the reward was earned.
    this.RequestRewardBasedVideo();
    SceneManager.LoadScene("GameScene");
  }

  public void HandleRewardBasedVideoRewarded(object sender, Reward args)
  {
    // Fires only when the viewer earns the reward, before the close handler loads GameScene with
    // this state set.
    GameState = "continue";
  }

  public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
  {
  }

}
