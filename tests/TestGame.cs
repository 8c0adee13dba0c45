using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game booted as the host boots it (EngineHost.Reset, a prefs folder, MenuScene.Load, then
/// frames) and touched as a player touches it. Test files take these with `using static TestGame;`.
/// </summary>
public static class TestGame
{
	/// <summary>The pop-up message's objects; its buttons are PopUp + "btn_pop_Yes" and the like.</summary>
	public const string PopUp = "PopUp/PopUpMessage/popUpMessage_Obj/";

	/// <summary>A new empty folder under the temp folder, for a fresh save.</summary>
	public static string NewPrefsFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "showhand-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	/// <summary>Clears the engine stand-in and keeps the prefs in prefsFolder, before MenuScene.Load.</summary>
	public static void NewEngine(string prefsFolder)
	{
		EngineHost.Reset();
		EngineHost.PrefsFolder = prefsFolder;
	}

	/// <summary>Boots the menu scene with the save in prefsFolder and runs its first second.</summary>
	public static void Boot(string prefsFolder)
	{
		NewEngine(prefsFolder);
		MenuScene.Load();
		EngineHost.RunFrames(30);
	}

	/// <summary>Boots and checks that the game has reached the menu.</summary>
	public static void BootToMenu(string prefsFolder)
	{
		Boot(prefsFolder);
		Assert.Equal(CurrentScene.Menu, GameManager.currentScene);
		Assert.Equal(State.Idle, GameManager.sceneState);
	}

	/// <summary>Boots a new save to the menu, without errors.</summary>
	public static void BootNew()
	{
		BootToMenu(NewPrefsFolder());
		NoErrors();
	}

	/// <summary>A touch on the object at path, then the touch's frames.</summary>
	public static void Tap(string path)
	{
		EngineHost.Tap(path);
		EngineHost.RunFrames(3);
	}

	/// <summary>Taps and lets the screen change finish.</summary>
	public static void TapAndWait(string path)
	{
		Tap(path);
		EngineHost.RunFrames(30);
	}

	/// <summary>A touch on the uGUI button of that name, then the touch's frames.</summary>
	public static void Click(string button)
	{
		EngineHost.Click(button);
		EngineHost.RunFrames(3);
	}

	public static bool PopUpShows()
	{
		return GameManager.popUp_Manager.popUpMessage_Obj.activeSelf;
	}

	public static string PopUpText()
	{
		return GameManager.popUp_Manager.popUpMessage_Text.text.Replace("\n", " ");
	}

	public static string Screen()
	{
		return EngineHost.ScreenText();
	}

	public static void NoErrors()
	{
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>A new uGUI object (with a RectTransform), under parent when one is given.</summary>
	public static GameObject UIObject(string name, Transform parent = null)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}
}
