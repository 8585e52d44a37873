/*
 * Runs the game-over screen without the video option. It colors the score, one text, two icons and
 * the background from GameManager and plays the menu sound. Unlike the ad version, it does not
 * activate Play Games or report the score. A tap that hits no collider does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverScriptNoAd : MonoBehaviour
{
  public GameObject objTxtGameOverScore;
  public GameObject objTxtContinue2;

  public GameObject objRestartIconRenderer;
  public GameObject objExitIconRenderer;

  Text txtGameOverScore;
  Text txtContinue2;

  SpriteRenderer m_RestartIconRenderer;
  SpriteRenderer m_ExitIconRenderer;

  void Start()
  {
    txtGameOverScore = objTxtGameOverScore.GetComponent<Text>();
    // Reads the score held by the persistent GameManager.
    txtGameOverScore.text = GameManager.instance.CurrentScore.ToString();

    txtContinue2 = objTxtContinue2.GetComponent<Text>();

    txtGameOverScore.color = GameManager.instance.CurrentColor;
    txtContinue2.color = GameManager.instance.CurrentColor;

    m_RestartIconRenderer = objRestartIconRenderer.GetComponent<SpriteRenderer>();

    m_ExitIconRenderer = objExitIconRenderer.GetComponent<SpriteRenderer>();


    // Uses the same stored background and foreground colors as the ad version of this screen.
    Camera.main.backgroundColor = GameManager.instance.CurrentColorBg;

    m_RestartIconRenderer.color = GameManager.instance.CurrentColor;
    m_ExitIconRenderer.color = GameManager.instance.CurrentColor;

    SoundManager.instance.PlaySingle(SoundManager.instance.efxMenu);

  }


  // Update is called once per frame
  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      SceneManager.LoadScene("SplashScene");
    }

    // Acts only when a single finger lifts, so one tap triggers one action.
    if (Input.touchCount == 1)
    {
      if (Input.GetTouch(0).phase == TouchPhase.Ended)
      {
        Vector2 tapPoint = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

        Collider2D collider = Physics2D.OverlapPoint(tapPoint);

        if (collider)
        {
          // Matches icons by GameObject name; both branches set "restart" and differ only in the
          // scene they load.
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
      }
    }
  }
}
