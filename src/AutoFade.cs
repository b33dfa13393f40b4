/*
 * Fades to a colour, loads a level and fades back: a persistent object's coroutine moves alpha,
 * which OnGUI uses to tint a full-screen texture.
 */
using UnityEngine;
using System.Collections;

public class AutoFade : MonoBehaviour
{
	Color color;
	float alpha;

	public static void LoadLevelFade(string level, float fadeOutTime, float fadeInTime, Color color)
	{
		GameObject fader = new GameObject();
		DontDestroyOnLoad(fader);
		AutoFade fade = fader.AddComponent<AutoFade>();
		fade.color = color;
		fade.StartCoroutine(fade.Fade(level, fadeOutTime, fadeInTime));
	}

	IEnumerator Fade(string level, float fadeOutTime, float fadeInTime)
	{
		while(alpha < 1)
		{
			// E.g. fadeOutTime 0.5 adds 1/30 per 1/60 s frame, about 30 frames; a zero time adds
			// infinity and ends the loop at once.
			alpha += Time.deltaTime / fadeOutTime;
			yield return null;
		}
		alpha = 1;
		Application.LoadLevel(level);
		while(alpha > 0)
		{
			alpha -= Time.deltaTime / fadeInTime;
			yield return null;
		}
		Destroy(gameObject);
	}

	public void OnGUI()
	{
		GUI.color = new Color(color.r, color.g, color.b, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
	}
}
