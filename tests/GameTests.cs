/*
 * Checks the main scene through SceneTest's helpers. startGame takes a plane id and, going by the
 * level test, an optional level. seconds and Host.Run advance frames, and named finds objects by
 * name. The tests move planes and missiles by hand, then check active flags, positions, angles,
 * texts, PlayerPrefs and the scores kept in Social. They cover the start, crash, finish, steering,
 * climbing, fuel, missile spawning and missile scoring.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest {

	/// <summary>Runs the game until it has spawned count missiles.</summary>
	private static GameObject[] missiles(int count){
		// This runs at most 1000 frames and stops as soon as count copies exist. It returns
		// whatever exists then, which may be fewer. "(Clone)" is the suffix Instantiate puts on
		// copies of the Missile prefab.
		for (int n = 0; n < 1000 && named ("Missile(Clone)").Length < count; n++) {
			Host.Run (1);
		}
		return named ("Missile(Clone)");
	}

	[Fact]
	public void StartFliesTheSavedPlaneWithFuelForTheFinishAndTheRadarOnIt(){
		GameControl game = startGame (2);
		seconds (1f);

		Assert.True (game.planes [2].activeSelf);
		Assert.False (game.planes [0].activeSelf);
		// After one second the plane has moved forward from z 0.
		Assert.True (game.planes [2].transform.position.z > 10f);
		Assert.Equal (0.9f, game.planes [2].GetComponent<AudioSource> ().pitch);
		// 900.7 units give 22.5 s of fuel, shown in steps of 4 s.
		Assert.Equal ("5", game.txtFuel.text);
		GameObject icon = named ("IconFinish(Clone)").Single ();
		// The finish icon is expected at y 340 turned 180 degrees while the finish lies straight
		// ahead.
		Assert.Equal (340f, icon.transform.localPosition.y, 2);
		Assert.Equal (180f, icon.transform.localEulerAngles.z, 2);
	}

	[Fact]
	public void AMissileHittingThePlaneDestroysItAndEndsTheGame(){
		// Level 2 is passed so missiles appear early; the level test shows none near the start
		// below level 2.
		GameControl game = startGame (0, 2);
		// The first missile is put on the plane, and one frame lets the hit destroy it.
		missiles (2) [0].transform.position = game.planes [0].transform.position;
		Host.Run (1);

		Assert.False (game.planes [0].activeSelf);
		Assert.Single (named ("Explosion(Clone)"));
		Assert.Empty (named ("Missile(Clone)"));
		Assert.True (game.finished);
		// endGame reports the score of 0 with the leaderboard id, and Social keeps it as "board
		// score".
		Assert.Equal ("YOUR_LEADERBOARD_ID 0", Social.scores.Single ());
	}

	[Fact]
	public void TheFinishExplodesTheMissilesLocksSteeringAndRaisesTheLevel(){
		GameControl game = startGame (0, 2);
		// The finish explodes and scores every missile. With two missiles the expected score is 2
		// × 10 = 20.
		int score = missiles (2).Length * Config.SCORE_MISSILE;
		Transform plane = game.planes [0].transform;
		plane.position = game.finishPoint.transform.position;
		Host.Run (1);

		Assert.True (game.finished);
		Assert.Empty (named ("Missile(Clone)"));
		Assert.Equal (score.ToString (), game.txtScore.text);
		Assert.Equal ("YOUR_LEADERBOARD_ID " + score, Social.scores.Single ());
		// Starting at level 2, the finish saves 3.
		Assert.Equal (3, PlayerPrefs.GetInt ("level", 0));
		float heading = plane.eulerAngles.y;
		// With steering locked after the finish, holding right for a second must leave the heading
		// unchanged.
		game.joyPad.buttonDown (1);
		seconds (1f);
		Assert.Equal (heading, plane.eulerAngles.y);
	}

	[Fact]
	public void SteeringIsLockedAtFirstSumsKeyboardAndJoypadAndBanksToTheTiltAngle(){
		GameControl game = startGame (0);
		Transform plane = game.planes [0].transform;
		// For the first 2.5 s a held button does not turn the plane.
		game.joyPad.buttonDown (1);
		seconds (2.5f);
		Assert.Equal (0f, plane.eulerAngles.y);

		// The keyboard's -1 cancels the joypad's +1, so the summed input is zero and the heading
		// stays at 0.
		Input.SetAxis ("Horizontal", -1f);
		seconds (0.5f);
		Assert.Equal (0f, plane.eulerAngles.y);

		Input.SetAxis ("Horizontal", 0f);
		seconds (1f);
		Assert.True (plane.eulerAngles.y > 60f);
		// Banking right gives z = 360 - 35 = 325, since eulerAngles stay within 0 to 360.
		Assert.Equal (360f - Config.PLANE_TILT_ANGLE, plane.eulerAngles.z, 2);
		game.joyPad.buttonUp (1);
		seconds (1f);
		// After the button is released, the bank returns to level within a second.
		Assert.Equal (0f, plane.eulerAngles.z);
	}

	[Fact]
	public void APlaneClimbsOnlyWhenFastAndAHeliAlways(){
		GameControl game = startGame (0);
		seconds (1.5f);
		// Plane 0 has not climbed by 1.5 s but has by 3 s.
		Assert.Equal (5f, game.planes [0].transform.position.y);
		seconds (1.5f);
		Assert.True (game.planes [0].transform.position.y > 5f);

		// The scene is rebuilt so plane 3, the helicopter, starts fresh. It climbs within 0.5 s.
		Host.Reset ();
		game = startGame (3);
		seconds (0.5f);
		Assert.True (game.planes [3].transform.position.y > 5f);
	}

	[Fact]
	public void OutOfFuelThePlaneSlowsAndSinksAndOnlyThenTheOceanDestroysIt(){
		GameControl game = startGame (0);
		GameObject plane = game.planes [0];
		// 80 units of fuel at 40 units per second last 2 s.
		plane.GetComponent<PlayerController> ().setFuel (80f);
		// At height 0 with fuel left, touching the ocean does not destroy the plane.
		plane.transform.position = new Vector3 (0, 0, 0);
		Host.Run (1);
		Assert.True (plane.activeSelf);
		plane.transform.position = new Vector3 (0, 5, 0);

		seconds (6f);
		float z = plane.transform.position.z;
		Host.Run (1);
		// One frame's distance divided by its time gives the speed. Without fuel it is expected at
		// 24 units per second, 0.6 of the base 40.
		Assert.Equal (24f, (plane.transform.position.z - z) / Time.deltaTime, 1);
		Assert.Equal (0f, plane.GetComponent<ParticleSystem> ().emission.rateOverTime.constant);
		Assert.Equal (Config.PLANE_VOLUME_HEART, plane.GetComponent<AudioSource> ().volume);
		float y = plane.transform.position.y;
		seconds (1f);
		Assert.True (plane.transform.position.y < y);

		// Sinking for three more seconds reaches the ocean. This ends the game and shows fuel as
		// "0".
		seconds (3f);
		Assert.False (plane.activeSelf);
		Assert.True (game.finished);
		Assert.Equal ("0", game.txtFuel.text);

		// Refuelling puts the engine volume back to its normal level.
		plane.GetComponent<PlayerController> ().setFuel (80f);
		Assert.Equal (Config.PLANE_VOLUME, plane.GetComponent<AudioSource> ().volume);
	}

	[Fact]
	public void BelowLevelTwoNoMissileComesNearTheStart(){
		startGame (0);
		// At level 0 no missile exists for 8 s, but some exist by 12 s.
		seconds (8f);
		Assert.Empty (named ("Missile(Clone)"));
		seconds (4f);
		Assert.NotEmpty (named ("Missile(Clone)"));
	}

	[Fact]
	public void TheCapIsNinePlusTwoPerLevelAndSpeedRisesFromLevelTwoToTheMaximum(){
		GameControl game = startGame (0);
		PlayerController player = game.planes [0].GetComponent<PlayerController> ();
		// The player is moved far out to (0, 40, 1000), away from the start and the other spawns.
		player.transform.position = new Vector3 (0, 40, 1000);

		Missile[] spawned = spawn (game, player, 0);
		// At level 0 the count is 9 + 2 × 0 = 9 and each speed is 46. Level 4 gives 9 + 8 = 17 at
		// 46.8. Level 9 is expected to give 22 at 48.
		Assert.Equal (9, spawned.Length);
		Assert.All (spawned, m => Assert.Equal (46f, m.speed));
		spawned = spawn (game, player, 4);
		Assert.Equal (17, spawned.Length);
		Assert.All (spawned, m => Assert.Equal (46.8f, m.speed, 3));
		spawned = spawn (game, player, 9);
		Assert.Equal (22, spawned.Length);
		Assert.All (spawned, m => Assert.Equal (48f, m.speed));
	}

	/// <summary>
	/// Each call makes a fresh MissileCtrl on the same game and runs 6000 updates at lifeTime 0. It
	/// counts only missiles owned by that controller, so missiles left from earlier calls are not
	/// counted.
	/// </summary>
	private static Missile[] spawn(GameControl game, PlayerController player, int level){
		MissileCtrl ctrl = new MissileCtrl ();
		ctrl.init (game);
		ctrl.setPlayer (player);
		ctrl.setLevel (level);
		for (int n = 0; n < 6000; n++) {
			ctrl.update (0);
		}
		return named ("Missile(Clone)").Select (o => o.GetComponent<Missile> ()).Where (m => m.missileCtrl == ctrl).ToArray ();
	}

	[Fact]
	public void AMissileExplodesAndScoresOnceOnAnythingButTheFinish(){
		GameControl game = startGame (0, 2);
		Missile missile = missiles (1) [0].GetComponent<Missile> ();
		// At the finish the missile stays in one piece.
		missile.transform.position = game.finishPoint.transform.position;
		Host.Run (1);
		Assert.Single (named ("Missile(Clone)"));

		// At (0, -5, 500) the missile meets something other than the finish and explodes.
		missile.transform.position = new Vector3 (0, -5, 500);
		Host.Run (1);
		Assert.Empty (named ("Missile(Clone)"));
		Assert.Single (named ("Explosion(Clone)"));
		// A second destroy of the same missile must not score again, so the score stays at 10.
		missile.missileCtrl.destroyMissile (missile.missileId, missile.iconId);
		Assert.Equal (Config.SCORE_MISSILE.ToString (), game.txtScore.text);
	}
}
