/*
 * Shows the race-mode menu: three toolbars edit car class, opponent count and lap count, and the
 * RACE button stores "Race" under "raceModePref" before passing control to the linked SceneSelect.
 * Start loads the saved indices into the toolbar fields, and OnGUI saves every change back under
 * the same keys, the first two of which EliminationOptions shares.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RaceOptions : MonoBehaviour
{
	public GUISkin gameSkin;
	public GUISkin guiSkin2;
	public SceneSelect sceneSelect;
	int difficultyInt;
	string[] difficultyStrings = new string[4] {"D", "C", "B", "A"};	
	int difficultyPrefs;
	int opponentsInt;
	string[] opponentsStrings = new string[4] {"1", "3", "5", "7"};	
	int opponentsPrefs;	
	/// <summary>
	/// Index 0–4 into lapsStrings, so the stored value is one less than the lap count shown.
	/// </summary>
	int lapsInt;
	string[] lapsStrings = new string[5] {"1", "2", "3", "4", "5"};	
	int lapsPrefs;
	
	public void Start()
	{
		difficultyPrefs = PlayerPrefs.GetInt("difficultyPrefs", 0);
		if(difficultyPrefs == 0)
			difficultyInt = 0;
		else if(difficultyPrefs == 1)
			difficultyInt = 1;
		else if(difficultyPrefs == 2)
			difficultyInt = 2;
		else if(difficultyPrefs == 3)
			difficultyInt = 3;	
		
		opponentsPrefs = PlayerPrefs.GetInt("opponentsPrefs", 1);
		if(opponentsPrefs == 0)
			opponentsInt = 0;
		else if(opponentsPrefs == 1)
			opponentsInt = 1;
		else if(opponentsPrefs == 2)
			opponentsInt = 2;
		else if(opponentsPrefs == 3)
			opponentsInt = 3;		

		// The default of 2 shows "3" laps on first run; a saved value outside 0–4 leaves the index
		// at 0.
		lapsPrefs = PlayerPrefs.GetInt("lapsPrefs", 2);
		if(lapsPrefs == 0)
			lapsInt = 0;
		else if(lapsPrefs == 1)
			lapsInt = 1;
		else if(lapsPrefs == 2)
			lapsInt = 2;
		else if(lapsPrefs == 3)
			lapsInt = 3;	
		else if(lapsPrefs == 4)
			lapsInt = 4;	
	}
	
	public void OnGUI()
	{
	    GUI.skin = guiSkin2;
		
		GUI.Label(new Rect(Screen.width / 2 - 240, Screen.height / 2 - 150, 110, 60), "CARS CLASS");

		difficultyInt = GUI.Toolbar (new Rect(Screen.width / 2 - 100, Screen.height / 2 - 150, 300, 30), difficultyInt, difficultyStrings);
		if(GUI.changed)
		{
			if(difficultyInt == 0)
				PlayerPrefs.SetInt("difficultyPrefs", 0);
			else if(difficultyInt == 1)
				PlayerPrefs.SetInt("difficultyPrefs", 1);
			else if(difficultyInt == 2)
				PlayerPrefs.SetInt("difficultyPrefs", 2);
			else if(difficultyInt == 3)
				PlayerPrefs.SetInt("difficultyPrefs", 3);
		}		
			
		GUI.Label(new Rect(Screen.width / 2 - 240, Screen.height / 2 - 90, 110, 60), "OPPONENTS");

		opponentsInt = GUI.Toolbar (new Rect(Screen.width / 2 - 100, Screen.height / 2 - 90, 300, 30), opponentsInt, opponentsStrings);
		if(GUI.changed)
		{
			if(opponentsInt == 0)
				PlayerPrefs.SetInt("opponentsPrefs", 0);
			else if(opponentsInt == 1)
				PlayerPrefs.SetInt("opponentsPrefs", 1);
			else if(opponentsInt == 2)
				PlayerPrefs.SetInt("opponentsPrefs", 2);
			else if(opponentsInt == 3)
				PlayerPrefs.SetInt("opponentsPrefs", 3);
		}
		
		GUI.Label(new Rect(Screen.width / 2 - 240, Screen.height / 2 - 30, 110, 60), "LAPS");

		lapsInt = GUI.Toolbar (new Rect(Screen.width / 2 - 100, Screen.height / 2 - 30, 300, 30), lapsInt, lapsStrings);
		// GUI.changed stays set once any earlier control in this pass changed, so all three blocks
		// rewrite their current indices together.
		if(GUI.changed)
		{
			if(lapsInt == 0)
				PlayerPrefs.SetInt("lapsPrefs", 0);
			else if(lapsInt == 1)
				PlayerPrefs.SetInt("lapsPrefs", 1);
			else if(lapsInt == 2)
				PlayerPrefs.SetInt("lapsPrefs", 2);
			else if(lapsInt == 3)
				PlayerPrefs.SetInt("lapsPrefs", 3);
			else if(lapsInt == 4)
				PlayerPrefs.SetInt("lapsPrefs", 4);
		}
		
		if(GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 90, 200, 40), "MORE GAMES"))
		{		
			Application.OpenURL("http://www.racing-games.example/");
		}		

	    // The skin switches before RACE is drawn, so only that button uses gameSkin; it sits above
	    // MORE GAMES on screen even though it is drawn after it.
	    GUI.skin = gameSkin;
		
		if(GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 30, 200, 40), "RACE"))
		{		
			PlayerPrefs.SetString("raceModePref", "Race");
			// Turning this component off hides the menu, and SceneSelect then draws its window.
			this.enabled = false;
			sceneSelect.enabled = true;
		}
	}
}
