/*
 * Runs one round of a swipe-the-arrow game. Start sets up colors and the arrow's rotation, and
 * either keeps the score from GameManager when its GameState is "continue" or starts at zero. Each
 * swipe from SwipeManager is checked against the direction the arrow points, or the opposite
 * direction when the colors are reversed. A correct swipe adds points based on how quickly it
 * came, then SetNewColorsWithAnim recolors and turns the arrow, resets the countdown and picks a
 * stage from the score. Update drains the countdown lines, and an expired timer or a wrong swipe
 * calls GameOver, which saves the scores and loads a results scene.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Arrow : MonoBehaviour {

	/// <summary>
	/// Played by ShowBonus; its start color is set to the current foreground color each time a
	/// color scheme is applied.
	/// </summary>
	public ParticleSystem particle;
	public GameObject obj_Arrow;
	SpriteRenderer m_ArrowSpriteRenderer;
	/// <summary>
	/// Handle of the running BlinkText coroutine, so StopBlink and the next arrow can stop that
	/// exact instance.
	/// </summary>
	Coroutine last_coroutine;
	Color32 gameover_object;
	public Image line_left;
	public Image line_right;
	Text txtScore;
	Text txtBestScore;
	Text txtBonus;
	public GameObject objTxtScore;
	public GameObject objTxtBestScore;
	public GameObject objTxtBonus;
	private int score;
	/// <summary>
	/// True when the arrow and text are black on a colored background; a swipe must then go
	/// opposite to the arrow.
	/// </summary>
	bool reverse;

	/// <summary>
	/// Palette indexed by Random.Range(0, 32); the chosen entry is paired with color_Black as
	/// either foreground or background.
	/// </summary>
	Color32[] arr_ColorSet = new Color32[32];
	Color32 color_Black = new Color32(22, 22, 22, 255);

	/// <summary>
	/// Target z rotations, picked by index in Start and SetNewColorsWithAnim; prev_RotationIndex
	/// refers to this array.
	/// </summary>
	int[] angles = new int[4];

	/// <summary>
	/// The last palette index, rotation index and reverse flag (0 or 1) chosen, compared against so
	/// that the next arrow differs.
	/// </summary>
	int prev_ColorIndex;
	int prev_RotationIndex;
	int prev_Reverse;

	/// <summary>
	/// Set once by a wrong swipe or an expired timer; it stops both the countdown and swipe
	/// handling, and keeps GameOver from running twice.
	/// </summary>
	bool isGameOver;
	//Timer counter for countdown
	float currCountdownValue;
	/// <summary>
	/// Countdown length in seconds for the current stage; SetNewColorsWithAnim resets it to 2, 1.5,
	/// 1 or 0.55 depending on the score.
	/// </summary>
	float timerAmount = 2f;


	void Start() {

		#region 32 COLORS
		arr_ColorSet [0] = new Color32 (185, 47, 102, 255);
		arr_ColorSet [1] = new Color32 (140, 140, 36, 255);
		arr_ColorSet [2] = new Color32 (211, 211, 65, 255);
		arr_ColorSet [3] = new Color32 (145, 75, 191, 255);
		arr_ColorSet [4] = new Color32 (74, 134, 232, 255);
		arr_ColorSet [5] = new Color32 (255, 153, 0, 255);
		arr_ColorSet [6] = new Color32 (89, 60, 143, 255);
		arr_ColorSet [7] = new Color32 (102, 153, 204, 255);
		arr_ColorSet [8] = new Color32 (255, 60, 56, 255);
		arr_ColorSet [9] = new Color32 (255, 242, 117, 255);
		arr_ColorSet [10] = new Color32 (255, 140, 66, 255);
		arr_ColorSet [11] = new Color32 (206, 247, 160, 255);
		arr_ColorSet [12] = new Color32 (115, 210, 222, 255);
		arr_ColorSet [13] = new Color32 (221, 167, 123, 255);
		arr_ColorSet [14] = new Color32 (234, 99, 140, 255);
		arr_ColorSet [15] = new Color32 (33, 131, 128, 255);
		arr_ColorSet [16] = new Color32 (229, 220, 197, 255);
		arr_ColorSet [17] = new Color32 (132, 143, 165, 255);
		arr_ColorSet [18] = new Color32 (252, 170, 103, 255);
		arr_ColorSet [19] = new Color32 (255, 255, 199, 255);
		arr_ColorSet [20] = new Color32 (84, 134, 135, 255);
		arr_ColorSet [21] = new Color32 (173, 198, 152, 255);
		arr_ColorSet [22] = new Color32 (47, 230, 222, 255);
		arr_ColorSet [23] = new Color32 (178, 171, 242, 255);
		arr_ColorSet [24] = new Color32 (24, 242, 178, 255);
		arr_ColorSet [25] = new Color32 (224, 168, 144, 255);
		arr_ColorSet [26] = new Color32 (112, 183, 126, 255);
		arr_ColorSet [27] = new Color32 (18, 148, 144, 255);
		arr_ColorSet [28] = new Color32 (210, 204, 161, 255);
		arr_ColorSet [29] = new Color32 (56, 119, 128, 255);
		arr_ColorSet [30] = new Color32 (203, 4, 165, 255);
		arr_ColorSet [31] = new Color32 (244, 51, 171, 255);
		#endregion

		angles[0] = 90;
		angles[1] = 180;
		angles[2] = 270;
		angles[3] = 0;

		txtScore = objTxtScore.GetComponent<Text>();
		txtBestScore = objTxtBestScore.GetComponent<Text>();
		// Shows 0 when no TopScore has been saved yet.
		txtBestScore.text = "BEST SCORE: " + PlayerPrefs.GetInt("TopScore", 0).ToString();
		txtBonus = objTxtBonus.GetComponent<Text>();

		//random initial rotation state
		obj_Arrow.transform.Rotate(Vector3.forward * angles[UnityEngine.Random.Range(0, 4)]);
		m_ArrowSpriteRenderer = obj_Arrow.GetComponent<SpriteRenderer> ();

		// "continue" keeps the stored score and applies a new scheme instantly, with no rotation
		// tween. Any other state starts a fresh game at stage 1 with score 0.
		if (GameManager.instance.GameState == "continue") {
			score = GameManager.instance.CurrentScore;
			SetNewColorsWithAnim ("continue");
		} else {
			GameManager.instance.Stage = 1;
			score = 0;
			SetNewColors ();
		}

		//Initialize timer
		currCountdownValue = timerAmount;

		//reset gamestate
		GameManager.instance.GameState = string.Empty;

		//Reset text bonus
		txtBonus.DOFade (0, 0);
	}

	/// <summary>
	/// The handler is added on enable and removed on disable, so swipes reach this object only
	/// while it is active.
	/// </summary>
	void OnEnable() {
		SwipeManager.OnSwipeDetected += OnSwipeDetected;
	}

	void OnDisable() {
		SwipeManager.OnSwipeDetected -= OnSwipeDetected;
	}

	/// <summary>
	/// Raises the bonus label to y 548 over 0.4 s and then snaps it back to y 395. The fade-in is
	/// inserted at time 0, so it runs alongside the move, and then it fades out over 0.2 s.
	/// </summary>
	private void ShowBonus(string bonus) {

		Sequence mySeq = DOTween.Sequence ();

		txtBonus.text = bonus;

		mySeq.Append(objTxtBonus.transform.DOMoveY(518 + 30f, 0.4f).OnComplete(() => GoBack()));
		mySeq.Insert (0, txtBonus.DOFade (1, 0.2f).OnComplete(()=>FadeOut()));

		particle.Play();

	}

	private void GoBack() {
		objTxtBonus.transform.DOMoveY (395f, 0);
	}

	private void FadeOut () {
		txtBonus.DOFade (0, 0.2f);
	}
		
	/// <summary>
	/// Wrong swipes end the game, right ones score and move on to the next arrow. The three
	/// branches hold the same scoring table and differ only in the direction they expect.
	/// </summary>
	void OnSwipeDetected(Swipe direction, Vector2 swipeVelocity) {
		if (!isGameOver) {

			// Seconds elapsed since this arrow appeared. For example, with timerAmount 2 and 1.3 s
			// left, tempTimer is 0.7, which in stage 1 scores x2.
			float tempTimer = timerAmount - currCountdownValue;

			// The arrow's z rotation rounded to the nearest of 0, 90, 180 or 270, so an angle just
			// off one, or a turn that is nearly done, reads as the way the arrow points.
			int angle = Mathf.RoundToInt (transform.eulerAngles.z / 90f) % 4 * 90;

			if (!reverse) {
				// Swipe values are compared against that angle, so this relies on Swipe's integer
				// values being 0, 90, 180 or 270.
				if ((int) direction == angle) {
					
					// A faster swipe earns more. In stage 1 an elapsed time of 1 s or more gives
					// +1, over 0.6 s and under 1 s gives +2, and 0.6 s or less gives +3. Stages 2
					// and 3 use the same tiers with lower bounds. The stage was set from the score
					// before this swipe.
					switch (GameManager.instance.Stage) {
					case 1:

						if (tempTimer >= 1f) {
							score += 1;
						}
							
						if(tempTimer > 0.6f && tempTimer < 1f) {

							ShowBonus ("x2");

							score += 2;
						}

						if(tempTimer <= 0.6f) {
							
							ShowBonus ("x3");
							score += 3;

						}
						break;
					case 2:
						if (tempTimer >= 0.9f) {
							score += 1;
						}

						if(tempTimer > 0.5f && tempTimer < 0.9f) {
							ShowBonus ("x2");
							score += 2;
						}

						if(tempTimer <= 0.5f) {
							ShowBonus ("x3");
							score += 3;
						}
						break;

					case 3:
						if (tempTimer >= 0.8f) {
							score += 1;
						}

						if(tempTimer > 0.5f && tempTimer < 0.8f) {
							ShowBonus ("x2");
							score += 2;
						}

						if(tempTimer <= 0.5f) {
							ShowBonus ("x3");
							score += 3;
						}
						break;
					case 4:
						// Stage 4's countdown is 0.55 s, and both branches add 3; only the label
						// shown differs.
						if (tempTimer > 0.55f) {
							ShowBonus ("x2");
							score += 3;
						}

						if(tempTimer <= 0.55f) {
							ShowBonus ("x3");
							score += 3;
						}
						break;
					}

					SoundManager.instance.PlaySingle(SoundManager.instance.efxSplash); 
					SetNewColorsWithAnim ("new_arrow");

				} else {
					// Both a wrong swipe here and an expired timer in Update can end the game, and
					// the flag lets GameOver run only once.
					if (!isGameOver) {
						isGameOver = true;
						GameOver ();
					}
					txtScore.text = score.ToString();
				}
			} else if (angle < 180){
				
				// In reverse mode the expected swipe is opposite the arrow: an arrow at 90 needs a
				// swipe of 270.
				if ((int) direction == angle + 180) {
				
					switch (GameManager.instance.Stage) {
					case 1:

						if (tempTimer >= 1f) {
						
							score += 1;
						}

						if (tempTimer > 0.6f && tempTimer < 1f) {

							ShowBonus ("x2");
							score += 2;
						}

						if (tempTimer <= 0.6f) {

							ShowBonus ("x3");
							score += 3;
						}
						break;
					case 2:
						if (tempTimer >= 0.9f) {
						
							score += 1;
						}

						if(tempTimer > 0.5f && tempTimer < 0.9f) {
						
							ShowBonus ("x2");
							score += 2;
						}

						if(tempTimer <= 0.5f) {
						
							ShowBonus ("x3");
							score += 3;

						}


						break;
					case 3:
						if (tempTimer >= 0.8f) {
							score += 1;
						}

						if(tempTimer > 0.5f && tempTimer < 0.8f) {
						
							ShowBonus ("x2");
							score += 2;
						}

						if(tempTimer <= 0.5f) {
						
							ShowBonus ("x3");
							score += 3;

						}
						break;

					case 4:
						if (tempTimer > 0.55f) {
						
							ShowBonus ("x2");
							score += 3;
						}

						if(tempTimer <= 0.55f) {
						
							ShowBonus ("x3");
							score += 3;

						}
						break;
					}


					SoundManager.instance.PlaySingle(SoundManager.instance.efxSplash); 
					SetNewColorsWithAnim ("new_arrow");
				} else {
					if (!isGameOver) {
						isGameOver = true;
						GameOver ();
					}
					txtScore.text = score.ToString();
				}
			} else { 

				// For angles of 180 and 270 the opposite is found by subtracting: an arrow at 270
				// needs a swipe of 90.
				if ((int) direction == angle - 180) {
				
					switch (GameManager.instance.Stage) {
					case 1:

						if (tempTimer >= 1f) {
							score += 1;
						}

						if(tempTimer > 0.6f && tempTimer < 1f) {
							
							ShowBonus ("x2");
							score += 2;
						}

						if(tempTimer <= 0.6f) {
							
							ShowBonus ("x3");
							score += 3;

						}
						break;
					case 2:
						if (tempTimer >= 0.9f) {
							score += 1;
						}

						if(tempTimer > 0.5f && tempTimer < 0.9f) {
							
							ShowBonus ("x2");
							score += 2;
						}

						if(tempTimer <= 0.5f) {
							ShowBonus ("x3");
							score += 3;

						}
						break;

					case 3:
						if (tempTimer >= 0.8f) {
							score += 1;
						}

						if(tempTimer > 0.5f && tempTimer < 0.8f) {
						
							ShowBonus ("x2");
							score += 2;
						}

						if(tempTimer <= 0.5f) {
						
							ShowBonus ("x3");
							score += 3;

						}
						break;
					case 4:
						if (tempTimer > 0.55f) {
							ShowBonus ("x2");
							score += 3;
						}

						if(tempTimer <= 0.55f) {
							ShowBonus ("x3");
							score += 3;
						}
						break;
					}


					SoundManager.instance.PlaySingle(SoundManager.instance.efxSplash); 
					SetNewColorsWithAnim ("new_arrow");

				} else {

					if (!isGameOver) {
						isGameOver = true;
						GameOver ();
					}
					txtScore.text = score.ToString();


				}

			}
		}
	}

	/// <summary>
	/// Toggles the score text between empty and the score every 0.07 s. It never ends by itself, so
	/// it must be stopped through last_coroutine.
	/// </summary>
	public IEnumerator BlinkText () {
		while(true) {
			txtScore.text = string.Empty;
			yield return new WaitForSeconds(0.07f);
			txtScore.text = score.ToString();
			yield return new WaitForSeconds(0.07f);
		}
	}

	/// <summary>
	/// Picks a random palette color and scheme with no animation, for a fresh game. It records the
	/// choice in prev_ColorIndex and prev_Reverse, and writes the foreground and background colors
	/// to GameManager.
	/// </summary>
	void SetNewColors () {

		var main = particle.main;

		int index_color = UnityEngine.Random.Range (0, 32);
		prev_ColorIndex = index_color;

		Color32 color = arr_ColorSet [index_color];

		int index_color_reverse = UnityEngine.Random.Range (0, 2);
		prev_Reverse = index_color_reverse;

		if (index_color_reverse == 0) {
			reverse = false;

			txtScore.color = color;
			txtBestScore.color = color;
			txtBonus.color = color;
			main.startColor = color;
			m_ArrowSpriteRenderer.color = color;
			line_left.color = color;
			line_right.color = color;
			Camera.main.backgroundColor = color_Black;

			GameManager.instance.CurrentColorBg = color_Black;
			GameManager.instance.CurrentColor = color;
		} else {
			reverse = true;

			txtScore.color = color_Black;
			txtBestScore.color = color_Black;
			txtBonus.color = color_Black;
			m_ArrowSpriteRenderer.color = color_Black;
			main.startColor = color_Black;
			line_left.color = color_Black;
			line_right.color = color_Black;
			Camera.main.backgroundColor = color;

			GameManager.instance.CurrentColorBg = color;
			GameManager.instance.CurrentColor = color_Black;
		}

	}

	/// <summary>
	/// Builds the next arrow. It chooses a color and scheme, tweens or sets the colors, picks a new
	/// rotation, refreshes the score text, and resets the countdown and stage from the current
	/// score.
	/// </summary>
	void SetNewColorsWithAnim (string gameState) {

		var main = particle.main;

		int index_color_reverse = UnityEngine.Random.Range (0, 2);

		Color32 color = new Color32 ();
		int index_color = 0;

		// If the scheme stays the same, it keeps drawing until the color index differs from the
		// last one. When the scheme flips, any index is allowed, even the same one.
		if (prev_Reverse == index_color_reverse) {
			while (true) {
				//Getting unique color
				index_color = UnityEngine.Random.Range (0, 32);

				if (index_color != prev_ColorIndex) {
					prev_ColorIndex = index_color;
					color = arr_ColorSet [index_color];
					break;
				} 

			}
		} else {
			index_color = UnityEngine.Random.Range (0, 32);
			prev_ColorIndex = index_color;
			color = arr_ColorSet [index_color];
		}

		// For a new arrow the colors tween over 0.2 s, while the particle start color is set at
		// once. "continue" applies every color instantly.
		if (gameState != "continue") {
		
			if (index_color_reverse == 0) {

				reverse = false;

				main.startColor = color;

				m_ArrowSpriteRenderer.DOColor (color, 0.2f);
				line_left.DOColor (color, 0.2f);
				line_right.DOColor (color, 0.2f);
				txtScore.DOColor (color, 0.2f);
				txtBestScore.DOColor (color, 0.2f);
				txtBonus.DOColor (color, 0.2f);
				Camera.main.DOColor (color_Black, 0.2f);

				GameManager.instance.CurrentColorBg = color_Black;
				GameManager.instance.CurrentColor = color;
			} else {

				reverse = true;

				m_ArrowSpriteRenderer.DOColor (color_Black, 0.2f);
				main.startColor = color_Black;
				line_left.DOColor (color_Black, 0.2f);
				line_right.DOColor (color_Black, 0.2f);
				txtScore.DOColor (color_Black, 0.2f);
				txtBestScore.DOColor (color_Black, 0.2f);
				txtBonus.DOColor (color_Black, 0.2f);
				Camera.main.DOColor (color, 0.2f);

				GameManager.instance.CurrentColorBg = color;
				GameManager.instance.CurrentColor = color_Black;

			}
		
		} else {
		
			if (index_color_reverse == 0) {
				reverse = false;

				main.startColor = color;

				m_ArrowSpriteRenderer.color = color;
				line_left.color = color;
				line_right.color = color;
				txtScore.color = color;
				txtBestScore.color = color;
				txtBonus.color = color;
				Camera.main.backgroundColor = color_Black;

				GameManager.instance.CurrentColorBg = color_Black;
				GameManager.instance.CurrentColor = color;
			} else {
				reverse = true;

				m_ArrowSpriteRenderer.color = color_Black;
				main.startColor = color_Black;
				line_left.color = color_Black;
				line_right.color = color_Black;
				txtScore.color = color_Black;
				txtBestScore.color = color_Black;
				txtBonus.color = color_Black;
				Camera.main.backgroundColor = color;

				GameManager.instance.CurrentColorBg = color;
				GameManager.instance.CurrentColor = color_Black;
			}

		}

		prev_Reverse = index_color_reverse;

		if (gameState != "continue") {
			// Keeps drawing until the rotation index differs from the last one, so DORotate always
			// gets a new absolute target.
			int index_rotation = 0;

			//Getting unique rotation
			while (true) {
			
				index_rotation = UnityEngine.Random.Range (0, 4);

				if (index_rotation != prev_RotationIndex) {
					prev_RotationIndex = index_rotation;
					break;
				} 

			}

			// The blink runs while the arrow rotates, and StopBlink ends it from the tween's
			// OnComplete. The handle is kept so that exact coroutine can be stopped, and a blink still
			// running from the previous turn is stopped before the handle is replaced.
			if (last_coroutine != null) {
				StopCoroutine (last_coroutine);
			}
			last_coroutine = StartCoroutine (BlinkText ());
			obj_Arrow.transform.DORotate (Vector3.forward * angles [index_rotation], 0.37f, RotateMode.Fast).SetEase (Ease.OutBack).OnComplete (() => StopBlink ());

		} else {
		
			// Rotate is relative, so this adds 0, 90, 180 or 270 degrees to the rotation the arrow
			// already has.
			obj_Arrow.transform.Rotate (Vector3.forward * angles [UnityEngine.Random.Range (0, 4)]);		
		
		}
		txtScore.text = score.ToString ();

		// Refills both countdown lines for the new arrow; Update shrinks them from here.
		line_left.fillAmount = 1f;
		line_right.fillAmount = 1f;

		//SetDifferentTime
		timerAmount = 2f;

		currCountdownValue = timerAmount;

		// The stage follows the score after this swipe. Below 30 gives stage 1 with 2 s, 30–79
		// gives stage 2 with 1.5 s, 80–149 gives stage 3 with 1 s, and 150 or more gives stage 4
		// with 0.55 s. For example, 29 plus an x3 swipe makes 32, so the next arrow is stage 2.
		if (score < 30) {

			timerAmount = 2f;
			currCountdownValue = timerAmount;

			GameManager.instance.Stage = 1;

		} else if(score >= 30 && score < 80) {
			
			timerAmount = 1.5f;
			currCountdownValue = timerAmount;

			GameManager.instance.Stage = 2;

		} else if (score >= 80 && score < 150) {
			
			timerAmount = 1f;
			currCountdownValue = timerAmount;

			GameManager.instance.Stage = 3;

		} else if (score >= 150) {
			
			timerAmount = 0.55f;
			currCountdownValue = timerAmount;

			GameManager.instance.Stage = 4;

		}
	}

	/// <summary>
	/// Called from the rotation tween's OnComplete. It ends the blink, leaves the score visible and
	/// clears the bonus label.
	/// </summary>
	public void StopBlink () {

		StopCoroutine (last_coroutine);

		txtScore.text = score.ToString ();
		txtBonus.text = string.Empty;
	}

	/// <summary>
	/// Escape goes back to the splash scene at any time, even after the game has ended.
	/// </summary>
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene("SplashScene");
		}
		

		//Count down the timer lines
		if (currCountdownValue > 0 && !isGameOver) {

			// Each line fills in proportion to the time left: with 1.5 s total and 0.75 s left,
			// both lines are half full. Once the time reaches zero, the next frame ends the game.
			currCountdownValue -= Time.deltaTime;

			line_left.fillAmount = currCountdownValue / timerAmount;
			line_right.fillAmount = currCountdownValue / timerAmount;
		} else if (!isGameOver) {

			isGameOver = true;
			GameOver ();

		}
	}

	/// <summary>
	/// Saves the result and then leaves this scene, so this component does nothing more after the
	/// load.
	/// </summary>
	void GameOver () {

		// Stored so that Start can take up this score again when GameState is "continue".
		GameManager.instance.CurrentScore = score;

		PlayerPrefs.SetInt ("LastScore", score);

		// TopScore is overwritten only by a strictly higher score; a tie keeps the saved value.
		if(score > PlayerPrefs.GetInt("TopScore", 0)) {
			PlayerPrefs.SetInt("TopScore", score);
		}

		// A results scene with an ad loads only on every fourth game over, and only when loading
		// hasn't failed. Every other game over increments the counter and shows the ad-free scene;
		// after a failed load the counter may pass 3, and the next game over with a loaded ad shows it.
		if (GameManager.instance.IsFailedToLoad || GameManager.instance.RewardedVideoCounter < 3) {

			GameManager.instance.RewardedVideoCounter++;

			SceneManager.LoadScene ("GameOverSceneNoAd");

		} else if(!GameManager.instance.IsFailedToLoad && GameManager.instance.RewardedVideoCounter >= 3){

			GameManager.instance.RewardedVideoCounter = 0;

			SceneManager.LoadScene("GameOverScene");

		}

	}

}
