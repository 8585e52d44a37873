/*
 * Tests the game end to end through a scripted Player and a Host engine. Each case starts a scene
 * and feeds it text commands such as taps, swipes, waits, back presses and going online. It then
 * checks the active scene, UI texts, stored PlayerPrefs, sound state and object transforms. The
 * swipe helpers read the arrow's z rotation and its private reverse flag, so a correct or wrong
 * swipe is chosen from whatever arrow the game is showing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Drives the game through the player's scenes and commands; each case starts a fresh engine.
public class GameTests
{
	/// <summary>
	/// Index n is the swipe for an arrow turned n quarters about z, so 0° gives right and 90° gives
	/// up.
	/// </summary>
	static readonly string[] Ways = { "right", "up", "left", "down" };

	/// <summary>
	/// xUnit builds a new instance for every test, so the engine is reset before each case.
	/// </summary>
	public GameTests() { Host.Reset(); }

	// "way" swipes the way the arrow asks for at that moment, "wrong" the opposite way.
	static void Run(params string[] commands)
	{
		// "way" and "wrong" are resolved as each command comes up, so a swipe after a wait reads
		// the arrow as it stands then.
		foreach (var command in commands) Player.Command(command == "way" ? Way() : command == "wrong" ? Way(2) : command);
	}

	static void Play(bool online = false)
	{
		// Tapping off the icons on the splash screen enters GameScene.
		Player.Start("SplashScene", online);
		Run("tap");
	}

	/// <summary>
	/// Only active objects match, so an icon that is hidden gives null.
	/// </summary>
	static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.activeSelf && o.name == name);

	static string TextOf(string name) => Find(name).GetComponent<Text>().text;

	/// <summary>
	/// Reads the private field by reflection. Way adds two quarters when it is set, so a reversed
	/// arrow at 90° asks for (1 + 2) % 4, which is down.
	/// </summary>
	static bool Reversed() =>
		(bool) typeof(Arrow).GetField("reverse", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find("arrow").GetComponent<Arrow>());

	// The swipe that the arrow asks for, or that way turned by quarters.
	static string Way(int quarters = 0) => "swipe " + Ways[(Mathf.RoundToInt(Find("arrow").transform.eulerAngles.z / 90) + (Reversed() ? 2 : 0) + quarters) % 4];

	[Fact]
	public void TapOffTheIconsStartsTheGameAndBackReturnsThenQuits()
	{
		Player.Start("SplashScene", false);
		Run("tap");
		Assert.Equal("GameScene", Host.Scene);
		// The first back leaves the game; only a back on the splash screen sets Quitting.
		Run("back");
		Assert.Equal("SplashScene", Host.Scene);
		Assert.False(Host.Quitting);
		Run("back");
		Assert.True(Host.Quitting);
	}

	[Fact]
	public void StoredMuteIsReadAtStartAndTheSoundIconTogglesIt()
	{
		// Written before Start because the stored value is read when the game starts.
		PlayerPrefs.SetInt("mute", 1);
		Player.Start("SplashScene", false);
		Assert.True(SoundManager.instance.efxSource.mute);
		Assert.Null(Find("sound-on-icon"));
		Run("tap sound-off-icon");
		Assert.False(SoundManager.instance.efxSource.mute);
		// The default of 1 makes this pass only if 0 was actually stored; the default of 0 below
		// does the same for 1.
		Assert.Equal(0, PlayerPrefs.GetInt("mute", 1));
		Assert.Null(Find("sound-off-icon"));
		Run("tap sound-on-icon");
		Assert.True(SoundManager.instance.efxSource.mute);
		Assert.Equal(1, PlayerPrefs.GetInt("mute", 0));
	}

	[Fact]
	public void InfoIconOpensTheRedHowToScreenAndATapReturns()
	{
		Player.Start("SplashScene", false);
		Run("tap info-icon");
		Assert.Equal("HowToScene", Host.Scene);
		// The cast to Color32 compares exact bytes instead of float channels.
		Assert.Equal(new Color32(221, 20, 20, 255), (Color32) Camera.main.backgroundColor);
		Run("tap");
		Assert.Equal("SplashScene", Host.Scene);
	}

	[Fact]
	public void ScoreIconShowsStoredScoresOfflineAndTheLeaderboardOnline()
	{
		PlayerPrefs.SetInt("TopScore", 7);
		PlayerPrefs.SetInt("LastScore", 4);
		Player.Start("SplashScene", false);
		Run("tap score-icon");
		Assert.Equal("ScoreScene", Host.Scene);
		Assert.Equal("7", TextOf("top-score"));
		Assert.Equal("4", TextOf("last-score"));
		// The tap leaves ScoreScene, and "online" turns the Player online before the icon is
		// tapped again.
		Run("tap", "online");
		var output = new StringWriter();
		var console = Console.Out;
		// Console output is captured only around the tap and restored before the assertions.
		Console.SetOut(output);
		Run("tap score-icon");
		Console.SetOut(console);
		Assert.Equal("SplashScene", Host.Scene);
		// GameManager posted the stored top score at start.
		Assert.Contains("(leaderboard YOUR_LEADERBOARD_ID: best 7)", output.ToString());
	}

	[Fact]
	public void CorrectSwipeScoresByHowFastItCame()
	{
		Play();
		Run("way");
		// An immediate swipe scores 3 with the x3 bonus.
		Assert.Equal("3", TextOf("score"));
		Assert.Equal("x3", TextOf("bonus"));
		Run("wait 0.8", "way");
		Assert.Equal("x2", TextOf("bonus"));
		Run("wait 1.1", "way", "wait 0.4");
		// The swipes scored 3, then 2 after 0.8 s, then 1 after 1.1 s, which makes 6.
		Assert.Equal("6", TextOf("score"));
		Assert.Equal("BEST SCORE: 0", TextOf("best-score"));
		// A swipe while the arrow still turns reads the way it turns to.
		Run("way", "wait 0.1", "way");
		Assert.Equal("GameScene", Host.Scene);
	}

	[Fact]
	public void CorrectSwipesClimbTheStagesWithShorterTimersReversedOrNotUntilATimeout()
	{
		Play();
		var arrows = new System.Collections.Generic.HashSet<string>();
		// Every swipe comes 0.4 s after the last one, so each scores the full 3.
		for (int score = 3; score <= 150; score += 3) {
			arrows.Add(Reversed() ? Find("arrow").transform.eulerAngles.z < 180 ? "reversed under 180" : "reversed from 180" : "plain");
			Run("way", "wait 0.4");
			Assert.Equal(score.ToString(), TextOf("score"));
			int stage = score < 30 ? 1 : score < 80 ? 2 : score < 150 ? 3 : 4;
			Assert.Equal(stage, GameManager.instance.Stage);
			// The line has run for the swipe's frame and the wait's 24.
			float timer = new[] { 2f, 1.5f, 1f, 0.55f }[stage - 1];
			// For stage 1, 25/60 s is 0.417 s of the 2 s timer, so the fill is 1 − 0.208 = 0.792.
			Assert.Equal(1 - 25 / 60f / timer, Find("line_left").GetComponent<Image>().fillAmount, 3);
		}
		// Over 50 arrows, a plain arrow and reversed arrows on both sides of 180° all appeared.
		Assert.Equal(3, arrows.Count);
		// At stage 4 the timer is 0.55 s, and 0.417 + 0.2 s overruns it.
		Run("wait 0.2");
		Assert.Equal("GameOverSceneNoAd", Host.Scene);
	}

	[Fact]
	public void TapAndDiagonalAreNoCorrectSwipe()
	{
		Play();
		Run("tap");
		Assert.Equal("GameScene", Host.Scene);
		Assert.Equal("0", TextOf("score"));
		// The swipe ends 100 px right and 100 px up, which is a diagonal.
		Host.Touch(new Vector2(360, 640), TouchPhase.Began);
		Host.Frame(1 / 60f);
		Host.Touch(new Vector2(460, 740), TouchPhase.Ended);
		Run("wait 0.1");
		Assert.Equal("GameOverSceneNoAd", Host.Scene);
	}

	[Fact]
	public void WrongSwipeEndsTheGameAndStoresTheLastScoreAndABeatenTopScore()
	{
		Play();
		// Set after the game starts, below the 3 it is about to score.
		PlayerPrefs.SetInt("TopScore", 2);
		Run("way", "wait 0.4", "wrong");
		Assert.Equal("GameOverSceneNoAd", Host.Scene);
		Assert.Equal("3", TextOf("score"));
		Assert.Equal(3, PlayerPrefs.GetInt("TopScore", 0));
		// The next game scores 0: LastScore is stored, and TopScore keeps 3 because 0 does not
		// beat it.
		Run("back", "tap", "wrong");
		Assert.Equal(0, PlayerPrefs.GetInt("LastScore", -1));
		Assert.Equal(3, PlayerPrefs.GetInt("TopScore", 0));
	}

	[Fact]
	public void GameOverWithoutVideoRestartsOrExits()
	{
		Play();
		// Read before the game ends; the score then takes the arrow's colour and the background
		// stays the same.
		Color32 arrow = Find("arrow").GetComponent<SpriteRenderer>().color, background = Camera.main.backgroundColor;
		Run("wrong");
		Assert.Equal(arrow, (Color32) Find("score").GetComponent<Text>().color);
		Assert.Equal(background, (Color32) Camera.main.backgroundColor);
		// A tap off the icons leaves the game over screen in place.
		Run("tap");
		Assert.Equal("GameOverSceneNoAd", Host.Scene);
		Run("tap restart-icon");
		Assert.Equal("GameScene", Host.Scene);
		Run("wrong", "tap exit-icon");
		Assert.Equal("SplashScene", Host.Scene);
		Run("tap", "wrong", "back");
		Assert.Equal("SplashScene", Host.Scene);
	}

	[Fact]
	public void FourthGameOverOffersTheVideoThatContinuesTheGame()
	{
		// Online, so the rewarded video can load.
		Play(online: true);
		for (int game = 1; game < 4; game++) {
			Run("wrong");
			Assert.Equal("GameOverSceneNoAd", Host.Scene);
			Run("tap restart-icon");
		}
		Run("way", "wait 0.4", "wrong");
		Assert.Equal("GameOverScene", Host.Scene);
		// Tapping the video screen continues the game with the score of 3 kept.
		Run("tap");
		Assert.Equal("GameScene", Host.Scene);
		Assert.Equal("3", TextOf("score"));
		Assert.True(GameManager.instance.rewardBasedVideo.IsLoaded());
	}

	[Fact]
	public void FailedAdLoadSendsTheFourthGameOverToTheScreenWithoutVideo()
	{
		// Offline, the ad never loads, so even the fourth game over has no video.
		Play();
		for (int game = 1; game <= 4; game++) {
			Run("wrong");
			Assert.Equal("GameOverSceneNoAd", Host.Scene);
			Run("tap restart-icon");
		}
		// The video is requested again until it loads, and the next game over offers it.
		Run("wrong", "online", "wait 30", "tap restart-icon", "wrong");
		// Thirty seconds online gave the repeated request time to load the video.
		Assert.Equal("GameOverScene", Host.Scene);
	}

	/// <summary>
	/// Compared to three decimals so that float drift from the frame steps does not fail the check.
	/// </summary>
	static void AssertAt(float x, float y, float z, Vector3 actual)
	{
		Assert.Equal(x, actual.x, 3);
		Assert.Equal(y, actual.y, 3);
		Assert.Equal(z, actual.z, 3);
	}

	[Fact]
	public void BasicsMovesBothCubesByTheOffsetAndBack()
	{
		Player.Start("BasicsScene", false);
		Run("wait 1");
		// After one second both cubes have moved by (−2, 2, 0).
		AssertAt(-2, 3, 0, Find("cubeA").transform.position);
		AssertAt(-2, 1, 0, Find("cubeB").transform.position);
		Run("wait 1");
		// After another second they are back where they started.
		AssertAt(0, 1, 0, Find("cubeA").transform.position);
		AssertAt(0, -1, 0, Find("cubeB").transform.position);
	}

	[Fact]
	public void SequencesMovesTurnsSquashesAndSlidesThenPlaysBackFourTimes()
	{
		Player.Start("SequencesScene", false);
		var cube = Find("cube").transform;
		Run("wait 1");
		AssertAt(2, 2, 0, cube.position);
		AssertAt(0, 135, 0, cube.eulerAngles);
		Run("wait 1");
		AssertAt(4, 2, 0, cube.position);
		Assert.Equal(0.2f, cube.localScale.y, 3);
		Run("wait 6");
		// Eight seconds in, the cube is back at the origin with unit scale.
		AssertAt(0, 0, 0, cube.position);
		AssertAt(1, 1, 1, cube.localScale);
	}
}
