/*
 * Instruction screen that paints the camera background red and returns to SplashScene on a tap or
 * Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HowToScript : MonoBehaviour
{
	public Text txtHeader;
	public Text txtHowToColored;
	public Text txtHowToBlack;

	void Start()
	{
		Camera.main.backgroundColor = new Color32(221, 20, 20, 255);
	}

	void Update()
	{
		// && binds tighter than ||, so this holds for a lone touch just lifted, or for Escape
		// whatever the touch count.
		if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetKeyDown(KeyCode.Escape))
		{
			SceneManager.LoadScene("SplashScene");
		}
	}
}
