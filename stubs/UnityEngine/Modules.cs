// Plain stand-in for Unity's UI and scene modules (UnityEngine.UI, UnityEngine.SceneManagement): holders of
// what the scripts set, and a scene load that Host applies at the start of the next frame.
namespace UnityEngine.UI
{
	public class Graphic : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public float fillAmount = 1;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static string pending;

		public static void LoadScene(string sceneName) => pending = sceneName;
	}
}
