/*
 * Runs the menu and game from the console, one press at a time. It builds the choose scene, runs
 * one frame, then passes each argument, or the default list when there are none, to play. Until
 * the menu asks for "main", each press goes to a MenuChoose handler. From then on, the static game
 * field is set and every press steers the plane through the joypad. After each press it prints the
 * menu's coins, price and shown objects, or the plane's time, position, fuel, score and state. A
 * menu asking for "menu" stops the run.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays Unity's part: it builds the choose scene, runs it and plays each argument as a press.
/// When the menu loads "main" it builds the main scene and goes on with the presses.
/// </summary>
public static class Program {

	/// <summary>
	/// Each press is a name with an optional ":" argument. A menu press takes an index, as in
	/// "buycoin:1". A game press takes seconds, so "left:0.2" holds button 0 for 0.2 s. The first
	/// five go to the menu; the steering presses take effect only once main is built.
	/// </summary>
	private static string[] defaultPresses = { "right", "right", "buy", "left", "play", "fly:3", "left:0.2", "right:0.2", "fly:40" };

	private static MenuChoose menu;
	private static GameControl game;

	public static void Main(string[] args){
		menu = Scenes.BuildChoose ();
		// Host.Run(n) runs n frames, so the scene's objects get one frame before the first press.
		Host.Run (1);
		// A false return from play ends the whole run; unknown presses return true and only print
		// a message.
		foreach (string press in args.Length > 0 ? args : defaultPresses) {
			Console.WriteLine ("> " + press);
			if (!play (press)) {
				return;
			}
		}
	}

	private static bool play(string press){
		// "fly:3" splits into ["fly", "3"], while "buy" has no argument and gets "0". Parts after
		// a second colon are ignored. An argument that does not parse throws.
		string[] parts = press.Split (':');
		string arg = parts.Length > 1 ? parts [1] : "0";
		// Once game is set, menu press names fall through to steer and are reported as unknown.
		if (game != null) {
			// The invariant culture makes "0.2" parse the same whatever the machine's locale.
			if (!steer (parts [0], float.Parse (arg, CultureInfo.InvariantCulture))) {
				Console.WriteLine ("unknown game press: " + press);
				return true;
			}
		} else {
			if (!pressMenu (parts [0], int.Parse (arg))) {
				Console.WriteLine ("unknown menu press: " + press);
				return true;
			}
			// Host.scene holds the name of the last scene the menu asked to load. Only "menu" and
			// "main" are acted on here.
			if (Host.scene == "menu") {
				Console.WriteLine ("The menu loads scene \"menu\", which is not in these files: stop.");
				return false;
			}
			if (Host.scene == "main") {
				// The main scene is built before the 25 frames below run, so its objects get those
				// frames.
				game = Scenes.BuildMain ();
			}
			// Long enough for the buy or play button's 0.4 s delay.
			Host.Run (25);
		}
		if (game == null) {
			// shown puts a space before each name, which is why the literal ends in "shows" with
			// no space.
			Console.WriteLine ("coins " + menu.txtCoin.text + ", price " + menu.txtPrice.text + ", shows" + shown (menu.btLeft, menu.btRight, menu.btBuy, menu.btPlay, menu.backChoose, menu.backMoreCoin, menu.loading));
		} else {
			// This reads the same "planeId" key that GameControl uses to pick the active plane, so
			// the printed position is the flying plane's.
			Vector3 pos = game.planes [PlayerPrefs.GetInt ("planeId", 0)].transform.position;
			Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "time {0:0.00} s, plane at ({1:0}, {2:0}, {3:0}), fuel {4}, score {5}, {6}",
				Time.time, pos.x, pos.y, pos.z, game.txtFuel.text, game.txtScore.text, game.finished ? "game over" : "flying"));
		}
		return true;
	}

	/// <summary>
	/// Maps a menu press to its MenuChoose or PlayServices call. idx matters only for "buycoin".
	/// "noads" passes whether the coin panel is open. An unknown name calls nothing and returns
	/// false.
	/// </summary>
	private static bool pressMenu(string press, int idx){
		switch (press) {
		case "left": menu.OnClickMove (true); break;
		case "right": menu.OnClickMove (false); break;
		case "buy": menu.OnClickBuy (); break;
		case "play": menu.OnClickPlay (); break;
		case "back": menu.OnClickBack (); break;
		case "morecoin": menu.OnMoreCoinClick (); break;
		case "noads": menu.OnNoAdsClick (menu.backMoreCoin.activeSelf); break;
		case "buycoin": menu.OnBuyCoinClick (idx); break;
		case "achievements": services ().ShowAchievementsUI (); break;
		case "leaderboard": services ().ShowLeaderboardUI (); break;
		default: return false;
		}
		return true;
	}

	/// <summary>
	/// Hands off ("fly") or a joypad button held ("left" is button 0, "right" button 1) for seconds.
	/// </summary>
	private static bool steer(string press, float seconds){
		int button = press == "left" ? 0 : press == "right" ? 1 : -1;
		if (button < 0 && press != "fly") {
			return false;
		}
		if (button >= 0) {
			game.joyPad.buttonDown (button);
		}
		// Seconds become a whole number of frames. If a frame took 0.02 s, "fly:3" would run 150
		// frames. With no argument the count is 0, so "left" presses and releases the button
		// without a frame between.
		Host.Run ((int)Math.Round (seconds / Time.deltaTime));
		if (button >= 0) {
			game.joyPad.buttonUp (button);
		}
		return true;
	}

	private static PlayServices services(){
		// This finds the object BuildChoose names "Admob", which is kept across scene loads.
		return GameObject.Find ("Admob").GetComponent<PlayServices> ();
	}

	/// <summary>
	/// Gives an empty string when no object is active.
	/// </summary>
	private static string shown(params GameObject[] objects){
		string names = "";
		foreach (GameObject obj in objects) {
			if (obj.activeSelf) {
				names += " " + obj.name;
			}
		}
		return names;
	}
}
