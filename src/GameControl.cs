using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main scene. It starts the plane saved under "planeId" at the start point with fuel for the
/// distance to the finish, runs the missiles and ends the game on a crash or at the finish.
/// </summary>
public class GameControl : MonoBehaviour {

	public GameObject startPoint, finishPoint, canvas, audioListener, mainCamera;
	public GameObject prefabMissile, prefabIconRed, prefabIconFinish, prefabExplosion;
	/// <summary>
	/// One plane per planeId, each with a PlayerController; heli needs an entry per plane.
	/// </summary>
	public GameObject[] planes;
	public bool[] heli;
	public float flyHigh = 40f;
	public dsJoyPad joyPad;
	public Text txtScore, txtFuel;
	public bool finished;

	private PlayerController player;
	private MissileCtrl missileCtrl;
	private PlayServices playServices;
	private double lifeTime;
	private int score, level;

	// Use this for initialization
	void Start () {
		int planeId = PlayerPrefs.GetInt ("planeId", 0);
		for (int n = 0; n < planes.Length; n++) {
			planes [n].SetActive (n == planeId);
		}
		player = planes [planeId].GetComponent<PlayerController> ();
		player.transform.position = startPoint.transform.position;

		missileCtrl = new MissileCtrl ();
		missileCtrl.init (this);
		// The camera keeps the offset from the start point that the scene gives it.
		Vector3 camDis = mainCamera.transform.position - startPoint.transform.position;
		player.init (this, mainCamera, camDis, joyPad, flyHigh, planeId, heli [planeId], missileCtrl);
		missileCtrl.setPlayer (player);

		level = PlayerPrefs.GetInt ("level", 0);
		missileCtrl.setLevel (level);
		player.setFuel (Vector3.Distance (startPoint.transform.position, finishPoint.transform.position));
		missileCtrl.getMiniMap ().addTrackerZero (finishPoint, prefabIconFinish);

		playServices = GameObject.Find ("Admob").GetComponent<PlayServices>();
		txtScore.text = score.ToString ();
	}

	void Update () {
		if (finished) {
			return;
		}
		lifeTime += Time.deltaTime;
		missileCtrl.update (lifeTime);
		txtFuel.text = player.getFuel ().ToString ();
	}

	public void addScore(int value){
		score += value;
		txtScore.text = score.ToString ();
	}

	public void destroyPlane(){
		if (finished) {
			return;
		}
		GameObject.Instantiate (prefabExplosion, player.transform.position, Quaternion.identity);
		player.gameObject.SetActive (false);
		missileCtrl.clear ();
		endGame ();
	}

	public void finish(){
		if (finished) {
			return;
		}
		// Steering locks first; then every missile left explodes and scores.
		finished = true;
		missileCtrl.finish ();
		PlayerPrefs.SetInt ("level", level + 1);
		endGame ();
	}

	private void endGame(){
		finished = true;
		playServices.PostScore (score, "YOUR_LEADERBOARD_ID");
	}
}
