/*
 * Runs the game-over screen that offers a rewarded video to continue. Start fills the score text
 * from GameManager and tints the texts, icons and camera background with its stored colors. It
 * then plays the menu sound and reports the score to the leaderboard. Update reacts to Escape and
 * to a single finger lifting: it hit-tests the tap against 2D colliders to restart or exit, and a
 * tap on empty space shows the ad, whose handlers in GameManager take over from there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;

public class GameOverScript : MonoBehaviour
{
  public GameObject objTxtGameOverScore;
  public GameObject objTxtContinue;
  public GameObject objTxtContinue2;
  public GameObject objTxtContinue3;

  public GameObject objRestartIconRenderer;
  public GameObject objVideoIconLeftRenderer;
  public GameObject objExitIconRenderer;

  Text txtGameOverScore;
  Text txtContinue;
  Text txtContinue2;
  Text txtContinue3;

  SpriteRenderer m_RestartIconRenderer;
  SpriteRenderer m_VideoIconLeftRenderer;
  SpriteRenderer m_ExitIconRenderer;

  private void Awake()
  {
    // Makes Play Games the backend of Social, so the ReportScore call in Start goes to it.
    PlayGamesPlatform.Activate();
  }

  void Start()
  {
    txtGameOverScore = objTxtGameOverScore.GetComponent<Text>();
    txtGameOverScore.text = GameManager.instance.CurrentScore.ToString();

    txtContinue = objTxtContinue.GetComponent<Text>();
    txtContinue2 = objTxtContinue2.GetComponent<Text>();
    txtContinue3 = objTxtContinue3.GetComponent<Text>();

    txtGameOverScore.color = GameManager.instance.CurrentColor;
    txtContinue.color = GameManager.instance.CurrentColor;
    txtContinue2.color = GameManager.instance.CurrentColor;
    txtContinue3.color = GameManager.instance.CurrentColor;

    m_RestartIconRenderer = objRestartIconRenderer.GetComponent<SpriteRenderer>();

    m_VideoIconLeftRenderer = objVideoIconLeftRenderer.GetComponent<SpriteRenderer>();

    m_ExitIconRenderer = objExitIconRenderer.GetComponent<SpriteRenderer>();


    // The background, texts and icons all take the color pair stored in the persistent
    // GameManager.
    Camera.main.backgroundColor = GameManager.instance.CurrentColorBg;

    m_RestartIconRenderer.color = GameManager.instance.CurrentColor;
    m_VideoIconLeftRenderer.color = GameManager.instance.CurrentColor;
    m_ExitIconRenderer.color = GameManager.instance.CurrentColor;

    SoundManager.instance.PlaySingle(SoundManager.instance.efxMenu);

    // Submits this run's score; the callback ignores success.
    Social.ReportScore(GameManager.instance.CurrentScore, GPGSIds.leaderboard_score, success => { });

  }


  // Update is called once per frame
  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      SceneManager.LoadScene("SplashScene");
    }

    // Counts only a single-finger touch, and only in the frame it lifts, so each tap acts once and
    // multi-touch is ignored.
    if (Input.touchCount == 1)
    {
      if (Input.GetTouch(0).phase == TouchPhase.Ended)
      {
        // The conversion to Vector2 drops z, so OverlapPoint tests the 2D plane the icons lie on.
        Vector2 tapPoint = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

        Collider2D collider = Physics2D.OverlapPoint(tapPoint);

        if (collider)
        {
          // Icons are identified by GameObject name, so renaming them in the scene breaks these
          // branches.
          if (collider.transform.name == "restart-icon")
          {
            GameManager.instance.GameState = "restart";
            SceneManager.LoadScene("GameScene");
          }
          else if (collider.transform.name == "exit-icon")
          {
            GameManager.instance.GameState = "restart";
            SceneManager.LoadScene("SplashScene");
          }
        }
        else
        {
          // A tap that hits no collider means continue. It shows the video only if one has loaded;
          // otherwise it does nothing.
          if (GameManager.instance.rewardBasedVideo.IsLoaded())
          {
            GameManager.instance.rewardBasedVideo.Show();
          }
        }
      }
    }
  }
}
