/*
 * Score screen that fills two Text components from the saved TopScore and LastScore preferences,
 * showing 0 for a key never saved, and returns to SplashScene on Escape or a single finished
 * touch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreScript : MonoBehaviour
{

	public GameObject objTopScore;
	public GameObject objTxtTopScore;
	public GameObject objLastScore;
	public GameObject objTxtLastScore;
	private Text TopScore;
	private Text txtTopScore;
	private Text LastScore;
	private Text txtLastScore;

	void Start()
	{
		// Each referenced object must carry a Text component, or GetComponent yields null and
		// setting text on the next line throws.
		TopScore = objTopScore.GetComponent<Text>();
		TopScore.text = PlayerPrefs.GetInt("TopScore", 0).ToString();

		LastScore = objLastScore.GetComponent<Text>();
		LastScore.text = PlayerPrefs.GetInt("LastScore", 0).ToString();

		txtTopScore = objTxtTopScore.GetComponent<Text>();
		txtLastScore = objTxtLastScore.GetComponent<Text>();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)
		{
			SceneManager.LoadScene("SplashScene");
		}
	}
}
