/*
 * Runs the menu scripts from console lines: Build puts one scene's components on a GameObject, and
 * each Command sets fake Input, runs Engine frames and prints only the state lines that are new.
 * The static shown list carries that state between commands; Build clears it, so the first command
 * after a rebuild prints every line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Scene
{
	static List<string> shown = new List<string>();

	public static void Main(string[] args)
	{
		Build(args.Length > 0 ? args[0] : "race");
		string line;
		// Runs until end of input; a failing command, such as an empty line, prints its error and
		// the loop goes on.
		while((line = Console.ReadLine()) != null)
		{
			try
			{
				Console.WriteLine(Command(line));
			}
			catch(Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	public static void Build(string what)
	{
		Engine.Reset();
		shown.Clear();
		GameObject menu = new GameObject();
		if(what == "grid")
		{
			menu.AddComponent<GridMove>();
			return;
		}
		MonoBehaviour options = what == "race" ? menu.AddComponent<RaceOptions>() : menu.AddComponent<EliminationOptions>();
		SceneSelect sceneSelect = menu.AddComponent<SceneSelect>();
		// Engine.Frame neither starts nor draws a disabled behaviour, so the picker stays idle
		// until something enables it.
		sceneSelect.enabled = false;
		sceneSelect.progressText = new GUIText();
		foreach(var field in typeof(SceneSelect).GetFields().Where(f => f.FieldType == typeof(Texture)))
			field.SetValue(sceneSelect, new Texture());
		sceneSelect.cws_Badge_Logo = menu.AddComponent<CWSBadge>();
		// Needs a public field named sceneSelect on the options component; if GetField finds none,
		// SetValue on null throws.
		options.GetType().GetField("sceneSelect").SetValue(options, sceneSelect);
	}

	public static string Command(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		if(word[0] == "look")
			return string.Join("\n", GUI.drawn);
		else if(word[0] == "click")
			Input.click = new Vector2(Number(word[1]), Number(word[2]));
		else if(word[0] == "key")
			Input.keyUp = Enum.Parse<KeyCode>(word[1]);
		else if(word[0] == "axis")
		{
			Input.horizontal = Number(word[1]);
			Input.vertical = Number(word[2]);
		}
		else if(word[0] == "frames")
			frames = int.Parse(word[1]);
		else
			return "commands: click X Y, key K, axis H V, frames N, look";
		for(int i = 0; i < frames; i++)
		{
			Engine.Frame();
			// Game time moves a fixed step per frame, while the sleep gives background tasks real
			// time between frames.
			Thread.Sleep(16);
		}
		List<string> now = State();
		// Unchanged lines drop out, so after a click that only stores a pref, just the prefs line
		// prints.
		string changed = string.Join(" | ", now.Except(shown));
		shown = now;
		return changed == "" ? "no change" : changed;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static List<string> State()
	{
		List<MonoBehaviour> behaviours = Engine.Behaviours();
		List<string> state = new List<string>();
		state.Add("enabled: " + string.Join(" ", behaviours.Where(b => b.enabled).Select(b => b.GetType().Name)));
		state.Add("prefs: " + string.Join(" ", PlayerPrefs.stored.Select(p => p.Key + "=" + p.Value)));
		foreach(SceneSelect sceneSelect in behaviours.OfType<SceneSelect>())
			state.Add("progress: " + sceneSelect.progressText.text);
		state.Add("urls opened: " + string.Join(" ", Application.openedURLs));
		state.Add("level loaded: " + Application.loadedLevelName);
		foreach(GridMove grid in behaviours.OfType<GridMove>())
			state.Add("position: " + grid.transform.position);
		return state;
	}
}
