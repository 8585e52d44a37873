/*
 * Keeps one sound player alive across scene loads: the first instance becomes the static instance
 * and later duplicates are destroyed. Start reads the mute preference, and ToggleSound writes it
 * back on every flip.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance = null;
	public AudioSource efxSource;
	public AudioClip efxSplash;
	public AudioClip efxMenu;
	public bool mute;

	// Use this for initialization
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
	}

	public void Start()
	{
		mute = PlayerPrefs.GetInt("mute", 0) == 1 ? true : false;
		efxSource.mute = mute;
	}

	public void PlaySingle(AudioClip clip)
	{
		efxSource.clip = clip;
		efxSource.Play();
	}

	public void ToggleSound()
	{
		// Both flags are flipped rather than one copied from the other, so they stay equal only
		// because Start set them to the same value.
		efxSource.mute = !efxSource.mute;
		mute = !mute;
		PlayerPrefs.SetInt("mute", mute ? 1 : 0);
	}
}
