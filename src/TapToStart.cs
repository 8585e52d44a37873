/*
 * Start screen: shows the sound-on or sound-off icon to match SoundManager.instance.mute,
 * activates the Play Games platform, and pulses the prompt's alpha each frame. A released click or
 * touch is mapped to world space and tested against 2D colliders; a hit is dispatched by object
 * name, while tapping empty space loads GameScene. Escape quits.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class TapToStart : MonoBehaviour
{
	private float _t;
	public Text tapToStart;
	public float speed = 0.6f;

	public GameObject SoundOn;
	public GameObject SoundOff;

	void Start(){
		if(!SoundManager.instance.mute){
			SoundOn.SetActive(true);
			SoundOff.SetActive(false);
		}else{
			SoundOn.SetActive(false);
			SoundOff.SetActive(true);
		}

		GooglePlayGames.PlayGamesPlatform.Activate ();
	}

	void Update() {

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}

		_t += Time.deltaTime * speed;
		// PingPong keeps alpha between 0 and 0.7: at speed 0.6, _t reaches 0.7 after about 1.17 s,
		// and alpha falls back to 0 at about 2.33 s.
		tapToStart.color = new Color (tapToStart.color.r, tapToStart.color.g, tapToStart.color.b, Mathf.PingPong(_t,0.7f));

		if(Input.GetMouseButtonUp(0)){
			Vector2 touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D col = Physics2D.OverlapPoint(touchPosition);

			if(col){
				// Either sound icon toggles the mute state, then the visible icon is swapped to
				// match the new state.
				if(col.transform.name == "sound-on-icon" || col.transform.name == "sound-off-icon"){
					SoundManager.instance.ToggleSound();
					if(!SoundManager.instance.mute){
						SoundOn.SetActive(true);
						SoundOff.SetActive(false);
					}else{
						SoundOn.SetActive(false);
						SoundOff.SetActive(true);
					}
				}else if(col.transform.name == "info-icon"){
					SceneManager.LoadScene("HowToScene");
				}else if(col.transform.name == "score-icon"){

					// Offline goes straight to the local score screen; online tries sign-in,
					// showing the leaderboard on success and falling back to ScoreScene on
					// failure.
					if(Application.internetReachability == NetworkReachability.NotReachable){
						SceneManager.LoadScene("ScoreScene");
					}else{
						Social.localUser.Authenticate ((bool success) => {
							if (success) {
								GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI (GPGSIds.leaderboard_score);
							} else {
								SceneManager.LoadScene("ScoreScene");
							}
						}); 
					}
				}
			}else{
				SceneManager.LoadScene("GameScene");
			}
		}
	}
}
