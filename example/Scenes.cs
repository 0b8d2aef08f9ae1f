/*
 * Builds the two scenes in code and wires every object into the fields of MenuChoose or
 * GameControl. BuildChoose makes the "Admob" object, kept across loads, with its Admob and
 * PlayServices components. It then makes the menu with its panels, five planes, two points,
 * camera, texts and buttons. BuildMain makes the main scene: start and finish points, an ocean,
 * five tagged planes with colliders, the joypad, the texts and inactive prefabs. Four helpers
 * handle naming, placing, adding a component, deactivating prefabs and sizing colliders.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the choose scene and the main scene built as the editor would set them up, with
/// blank art. The tests build their scenes here too.
/// </summary>
public static class Scenes {

	public static MenuChoose BuildChoose(){
		// GameControl, Program and the tests all look this object up by the name "Admob", so the
		// name must stay.
		GameObject ads = make ("Admob", 0, 0, 0);
		ads.AddComponent<Admob> ();
		PlayServices services = ads.AddComponent<PlayServices> ();
		services.txtDebug = add<Text> ("txtDebug");
		// The object and its debug text survive the load of main, where GameControl.Start looks it
		// up again.
		Object.DontDestroyOnLoad (ads);
		Object.DontDestroyOnLoad (services.txtDebug.gameObject);

		MenuChoose menu = add<MenuChoose> ("MenuChoose");
		menu.backChoose = make ("backChoose", 0, 0, 0);
		menu.backMoreCoin = make ("backMoreCoin", 0, 0, 0);
		menu.loading = make ("loading", 0, 0, 0);
		// Five planes, as in BuildMain, because the saved planeId indexes both arrays.
		menu.planes = new GameObject[5];
		for (int n = 0; n < menu.planes.Length; n++) {
			menu.planes [n] = make ("plane" + n, 0, 0, 0);
		}
		// The two points sit 40 units to each side of the origin, where the chosen plane shows.
		menu.points = new Transform[] { make ("point0", -40, 0, 0).transform, make ("point1", 40, 0, 0).transform };
		menu.mainCamera = add<Camera> ("Camera");
		// The menu tests compare later camera distances against this start, which is √(6² + 20²),
		// about 20.9 units from the origin.
		menu.mainCamera.transform.position = new Vector3 (0, 6, -20);
		menu.txtCoin = add<Text> ("txtCoin");
		menu.txtPrice = add<Text> ("txtPrice");
		menu.btBuy = make ("btBuy", 0, 0, 0);
		menu.btPlay = make ("btPlay", 0, 0, 0);
		menu.btLeft = make ("btLeft", 0, 0, 0);
		menu.btRight = make ("btRight", 0, 0, 0);
		menu.audioSource = menu.gameObject.AddComponent<AudioSource> ();
		menu.sndButton = new AudioClip ();
		menu.btNoAds = new GameObject[] { make ("btNoAds", 0, 0, 0), make ("btNoAdsMoreCoin", 0, 0, 0) };
		return menu;
	}

	public static GameControl BuildMain(){
		GameControl game = add<GameControl> ("GameControl");
		// Planes start at height 5. The climb test checks that a slow plane stays exactly there.
		game.startPoint = make ("StartPoint", 0, 5, 0);
		// From the start at (0, 5, 0) this is √(35² + 900²), about 900.7 units, the distance
		// GameControl turns into fuel.
		game.finishPoint = make ("FinishPoint", 0, 40, 900);
		game.finishPoint.tag = "Finish";
		// A 400 by 200 collider makes a wide target for the plane to fly into.
		box (game.finishPoint, 400, 200, 10);
		GameObject ocean = make ("Ocean", 0, -50, 0);
		ocean.tag = "Ocean";
		// The ocean collider spans 100 000 units across, so a sinking plane anywhere meets it.
		box (ocean, 100000, 100, 100000);

		game.planes = new GameObject[5];
		for (int n = 0; n < game.planes.Length; n++) {
			// Every plane is tagged "Player" and placed at the start point before GameControl
			// moves the chosen one there again.
			GameObject plane = make ("plane" + n, 0, 5, 0);
			plane.tag = "Player";
			plane.AddComponent<AudioSource> ();
			// The smoke effect is the plane's own particle system; the fuel test reads its
			// emission rate.
			plane.AddComponent<PlayerController> ().fxSmoke = plane.AddComponent<ParticleSystem> ();
			box (plane, 8, 2, 6);
			game.planes [n] = plane;
		}
		// Only plane 3 is marked true here, and the tests expect it to climb at once.
		game.heli = new bool[] { false, false, false, true, false };
		// The camera is 8 units above and 25 behind the start point. GameControl keeps that
		// offset.
		game.mainCamera = make ("Camera", 0, 13, -25);
		game.canvas = make ("Canvas", 0, 0, 0);
		game.audioListener = make ("AudioListener", 0, 0, 0);
		game.joyPad = add<dsJoyPad> ("JoyPad");
		game.txtScore = add<Text> ("txtScore");
		game.txtFuel = add<Text> ("txtFuel");

		// Prefabs stay inactive, out of the running scene; Instantiate gives active copies.
		game.prefabMissile = prefab ("Missile");
		game.prefabMissile.tag = "Missile";
		game.prefabMissile.AddComponent<Missile> ();
		// The missile collider is 1 by 1 by 3; the missile prefab gets no other collider.
		box (game.prefabMissile, 1, 1, 3);
		game.prefabExplosion = prefab ("Explosion");
		game.prefabIconRed = prefab ("IconRed");
		game.prefabIconFinish = prefab ("IconFinish");
		return game;
	}

	private static GameObject make(string name, float x, float y, float z){
		GameObject obj = new GameObject (name);
		obj.transform.position = new Vector3 (x, y, z);
		return obj;
	}

	/// <summary>
	/// Makes a new object of the given name and returns the component T added to it. The object is
	/// reached through the component.
	/// </summary>
	private static T add<T>(string name) where T : Component, new() {
		return new GameObject (name).AddComponent<T> ();
	}

	private static GameObject prefab(string name){
		GameObject obj = make (name, 0, 0, 0);
		obj.SetActive (false);
		return obj;
	}

	/// <summary>
	/// Sets the collider's size along x, y and z in that order.
	/// </summary>
	private static void box(GameObject obj, float x, float y, float z){
		obj.AddComponent<Collider> ().size = new Vector3 (x, y, z);
	}
}
