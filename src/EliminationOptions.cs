/*
 * Shows the elimination-mode menu: two buttons store the chosen mode under "elimModePref" and pass
 * control to the linked SceneSelect, while two toolbars edit car class and opponent count. Start
 * loads the saved indices into the toolbar fields, and OnGUI writes each change back under the
 * same keys RaceOptions uses, so a choice made on either screen shows on the other.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EliminationOptions : MonoBehaviour
{
	public GUISkin guiSkin2;
	public SceneSelect sceneSelect;
	/// <summary>
	/// Toolbar index 0–3 into difficultyStrings; the same number is what gets stored under
	/// "difficultyPrefs".
	/// </summary>
	int difficultyInt;
	string[] difficultyStrings = new string[4] {"D", "C", "B", "A"};	
	int difficultyPrefs;
	int opponentsInt;
	string[] opponentsStrings = new string[4] {"1", "3", "5", "7"};	
	int opponentsPrefs;
	
	public void Start()
	{
		difficultyPrefs = PlayerPrefs.GetInt("difficultyPrefs", 0);
		// A saved value outside 0–3 matches no branch, so the index keeps its default of 0.
		if(difficultyPrefs == 0)
			difficultyInt = 0;
		else if(difficultyPrefs == 1)
			difficultyInt = 1;
		else if(difficultyPrefs == 2)
			difficultyInt = 2;
		else if(difficultyPrefs == 3)
			difficultyInt = 3;	
		
		// The default of 1 selects the second entry, "3", on first run.
		opponentsPrefs = PlayerPrefs.GetInt("opponentsPrefs", 1);
		if(opponentsPrefs == 0)
			opponentsInt = 0;
		else if(opponentsPrefs == 1)
			opponentsInt = 1;
		else if(opponentsPrefs == 2)
			opponentsInt = 2;
		else if(opponentsPrefs == 3)
			opponentsInt = 3;		
	}
	
	public void OnGUI()
	{
	    GUI.skin = guiSkin2;

		if(GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 130, 300, 40), "EVERY LAP ELIM"))
		{		
			PlayerPrefs.SetString("elimModePref", "EveryLapElim");
			// Disabling this component stops its OnGUI, so the menu disappears as the scene picker
			// appears.
			this.enabled = false;
			sceneSelect.enabled = true;
		}
		
		if(GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 70, 300, 40), "TIMED ELIM"))
		{		
			PlayerPrefs.SetString("elimModePref", "TimedElim");
			this.enabled = false;
			sceneSelect.enabled = true;
		}
		
		GUI.Label(new Rect(Screen.width / 2 - 240, Screen.height / 2 + 15, 110, 60), "CARS CLASS");

		difficultyInt = GUI.Toolbar (new Rect(Screen.width / 2 - 100, Screen.height / 2 + 15, 300, 30), difficultyInt, difficultyStrings);
		// Once any control changes, GUI.changed stays true for the rest of this pass, so this
		// block and the opponents block below both write their current index.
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
			
		GUI.Label(new Rect(Screen.width / 2 - 240, Screen.height / 2 + 70, 110, 60), "OPPONENTS");

		opponentsInt = GUI.Toolbar (new Rect(Screen.width / 2 - 100, Screen.height / 2 + 70, 300, 30), opponentsInt, opponentsStrings);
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
	}
}
