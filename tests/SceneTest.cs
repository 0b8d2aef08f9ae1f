using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and empty saved values, and builds its scenes as the
/// example does.
/// </summary>
public abstract class SceneTest {

	protected SceneTest(){
		Host.Reset ();
	}

	protected static void seconds(float s){
		Host.Run ((int)Math.Round (s / Time.deltaTime));
	}

	protected static MenuChoose openMenu(){
		MenuChoose menu = Scenes.BuildChoose ();
		Host.Run (1);
		return menu;
	}

	/// <summary>
	/// Plays planeId from the menu, as an owned plane, at the saved level, and starts scene "main".
	/// </summary>
	protected static GameControl startGame(int planeId, int level = 0){
		PlayerPrefs.SetInt ("planeId", planeId);
		PlayerPrefs.SetInt ("planePrice" + planeId, 0);
		PlayerPrefs.SetInt ("level", level);
		openMenu ().OnClickPlay ();
		Assert.Equal ("main", Host.scene);
		GameControl game = Scenes.BuildMain ();
		Host.Run (1);
		return game;
	}

	protected static GameObject[] named(string name){
		return Host.objects.Where (o => o.name == name).ToArray ();
	}
}
