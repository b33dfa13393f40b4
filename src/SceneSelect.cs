/*
 * Shows a window of track thumbnails; clicking one hides the window and starts a coroutine that
 * fetches that track's scene bundle, shows progress in progressText, and then fades into the named
 * scene. Four tracks come from bundle 1 and two each from bundles 2 and 3. A failed download shows
 * the error and re-enables the component so the window returns.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class SceneSelect : MonoBehaviour
{
	public GUISkin guiSkin;
	public GUIText progressText;
	/// <summary>
	/// This is passed as the cache version: a bundle already cached under this number is reused,
	/// and a different number downloads it again.
	/// </summary>
	int version = 53;
	AssetBundle bundle;
	public Texture XSR_L1_Normal; 
	public Texture XSR_L1_Normal_Night; 
	public Texture XSR_L1_Reverse; 
	public Texture XSR_L1_Reverse_Night; 
	public Texture XSR_L2_Normal; 
	public Texture XSR_L2_Reverse; 
	public Texture XSR_L3_Normal; 
	public Texture XSR_L3_Reverse; 
	private bool window = true;
	public CWSBadge cws_Badge_Logo;
	
	public void Start()
	{
		cws_Badge_Logo.enabled = false;
	}
	
	public IEnumerator LoadOrDownloadLevel(string level, int levelNr)
	{
		WWW download = WWW.LoadFromCacheOrDownload("http://www.racing-games.example/AssetBundles/Levels/Streamed-Level" + levelNr + ".unity3d", version);
		progressText.text = "";
		while(!download.isDone)
		{
			// Progress runs from 0 to 1 and the cast truncates; e.g. 0.456 shows "LOADING 45 %".
			float percentageLoaded = download.progress * 100;
			int iPercentageLoaded = (int)percentageLoaded;
			progressText.text = "LOADING " + iPercentageLoaded + " %";           
			yield return new WaitForSeconds(0.1f);
		}
		
		if (download.error != null)
		{	
			progressText.text = download.error;  
			this.enabled = true;
			yield break;
		}	
		// Keeping the bundle in this field leaves it referenced while the scene loads.
		bundle = download.assetBundle;
		progressText.text = "";  
		AutoFade.LoadLevelFade(level, 1.0F, 0.2F, Color.black);
	}
	
	public void OnGUI()
	{
		GUI.skin = guiSkin;

		// Window 1 is 700×420 and centred; WindowFunction draws its contents in coordinates
		// relative to the window.
		GUI.Window (1, new Rect(Screen.width / 2 - 350, Screen.height / 2 - 210, 700, 420), WindowFunction, "Select Race");

		if(Input.GetKeyUp(KeyCode.O))
			this.enabled = false;
	}
	
	public void WindowFunction (int windowID) 
	{		
		// The thumbnails form a three-column grid (x 30, 250, 470; y 30, 160, 290), and each has a
		// label-less button over the same rectangle, so the picture acts as the button.
		GUI.DrawTexture(new Rect(30, 30, 200, 112), XSR_L1_Normal);
		if(GUI.Button(new Rect(30, 30, 200, 112), ""))
		{
			// Coroutines keep running on a disabled component, so turning it off here only stops
			// OnGUI while the download continues.
			this.enabled = false;
			StartCoroutine(LoadOrDownloadLevel("XSR_Normal",1));
		}
		
		GUI.DrawTexture(new Rect(250, 30, 200, 112), XSR_L1_Reverse);
		if(GUI.Button(new Rect(250, 30, 200, 112), ""))
		{
			this.enabled = false;
			StartCoroutine(LoadOrDownloadLevel("XSR_Reverse",1));
		}
		
		GUI.DrawTexture(new Rect(470, 30, 200, 112), XSR_L1_Normal_Night);
		if(GUI.Button(new Rect(470, 30, 200, 112), ""))
		{
			this.enabled = false;
			StartCoroutine(LoadOrDownloadLevel("XSR_Normal_Night",1));
		}
		
		GUI.DrawTexture(new Rect(30, 160, 200, 112), XSR_L1_Reverse_Night);
		if(GUI.Button(new Rect(30, 160, 200, 112), ""))
		{
			this.enabled = false;
			StartCoroutine(LoadOrDownloadLevel("XSR_Reverse_Night",1));
		}
		
		GUI.DrawTexture(new Rect(250, 160, 200, 112), XSR_L2_Normal);
		if(GUI.Button(new Rect(250, 160, 200, 112), ""))
		{
			this.enabled = false;
			StartCoroutine(LoadOrDownloadLevel("XSR_L2_Normal",2));
		}
		
		GUI.DrawTexture(new Rect(470, 160, 200, 112), XSR_L2_Reverse);
		if(GUI.Button(new Rect(470, 160, 200, 112), ""))
		{
			this.enabled = false;
			StartCoroutine(LoadOrDownloadLevel("XSR_L2_Reverse",2));
		}
		
		GUI.DrawTexture(new Rect(30, 290, 200, 112), XSR_L3_Normal);
		if(GUI.Button(new Rect(30, 290, 200, 112), ""))
		{
			this.enabled = false;
			StartCoroutine(LoadOrDownloadLevel("XSR_L3_Normal",3));
		}
		
		GUI.DrawTexture(new Rect(250, 290, 200, 112), XSR_L3_Reverse);
		if(GUI.Button(new Rect(250, 290, 200, 112), ""))
		{
			this.enabled = false;
			StartCoroutine(LoadOrDownloadLevel("XSR_L3_Reverse",3));
		}
	}
}
