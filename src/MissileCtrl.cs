/*
 * Spawns homing missiles around the player, keeps them in 22 slots and registers each one on its
 * MiniMap for an edge icon. init must run before setPlayer, and update must run every frame after
 * both; update ticks the minimap and then decides whether a spawn is due. destroyMissile frees a
 * slot and its icon, spawns an explosion and adds score. Missile calls it on collision, and finish
 * calls it for each live missile.
 */
using UnityEngine;

public class MissileCtrl {

	private float nextMissile = 1f;

	private PlayerController player;
	private Vector3 startPoint;
	private int missileCount;
	private float lastMissile, missileSpeed, missileSpeedMax;
	private int level;
	private bool lastPause;

	private Missile[] missileList = new Missile[22];
	private MiniMap miniMap = new MiniMap();
	private GameControl gameCtrl;

	// Use this for initialization
	public void init(GameControl gameCtrl){
		miniMap.testePoint = 10;

		miniMap.testePoint = 11;
		for (int n = 0; n < missileList.Length; n++) {
			missileList[n] = null;
		}
		miniMap.testePoint = 12;
		this.gameCtrl = gameCtrl;
		miniMap.testePoint = 13;
		startPoint = gameCtrl.startPoint.transform.position;
		miniMap.testePoint = 14;
		miniMap.init (gameCtrl.canvas);
		miniMap.testePoint = 15;

		missileCount = 0;
		miniMap.testePoint = 17;
	}

	public void clear(){
		for (int n = 0; n < missileList.Length; n++) {
			if (missileList [n] != null) {
				GameObject.Destroy (missileList [n].gameObject);
				missileList [n] = null;
			}
		}
		missileCount = 0;
		miniMap.clear ();
	}

	public void setPlayer(PlayerController player){
		this.player = player;

		miniMap.setPlayer (player.gameObject);
		missileSpeed = player.getMissileSpeed ();
		missileSpeedMax = player.getMissileSpeedMax ();
	}

	public void update(double lifeTime){
		float distance = Vector3.Distance (player.transform.position, startPoint);

		// The live cap grows with level: level 0 allows 9, level 5 allows 19, and level 7 or above
		// is capped at 22 by the check below.
		int max_m = 9 + level * 2;
		lastMissile += Time.deltaTime;

		miniMap.update ();

		if (max_m > missileList.Length) {
			max_m = missileList.Length;
		}

		// Below level 2, no missiles spawn until the player is 370 units from the start point.
		if (distance < 370 && level < 2) {
			return;
		}
		if (lastMissile < nextMissile) {
			return;
		}
		if (missileCount >= max_m) {
			return;
		}

		int n;
		for (n = 0; n < max_m; n++) {
			if (missileList [n] == null) {
				break;
			}
		}
		if (n >= max_m) {
			return;
		}

		// Speed rises by one fifth of the min-to-max range per level from level 2, reaching the
		// maximum at level 7.
		float plus = (missileSpeedMax - missileSpeed) / 5f;
		float speed = missileSpeed;
		if (level >= 2) {
			speed += (level - 2) * plus;
			if (speed > missileSpeedMax) {
				speed = missileSpeedMax;
			}
		}

		lastMissile = 0f;

		// A 10% chance of a 4.5 s pause that cannot happen twice in a row; otherwise the gap is
		// 1.6 to 4.6 s minus 0.2 per level, with a floor of 0.9 s.
		if (Random.Range (0, 100) < 10 && !lastPause) {
			nextMissile = 4.5f;
			lastPause = true;
		} else {
			lastPause = false;
			nextMissile = 1.6f + Random.value * 3f - level * 0.2f;
			if (nextMissile < 0.9f) {
				nextMissile = 0.9f;
			}
		}

		Vector3 pos = player.gameObject.transform.position;
		float angY = player.gameObject.transform.eulerAngles.y;
		// Percent chance that a missile spawns within ±15° of the player's heading: level times 3,
		// capped at 28.
		int target_rat = level * 3;
		if (target_rat > 28) {
			target_rat = 28;
		}
		float ang;
		if (Random.Range (0, 100) < target_rat) {
			ang = angY + (Random.value * 30 - 15);
		} else {
			ang = Random.value * 360;
		}

		// Sine for x and cosine for z match a Y rotation, placing the missile 160 units from the
		// player at angle ang.
		pos.x += 160f * Mathf.Sin (ang * Mathf.Deg2Rad);
		pos.z += 160f * Mathf.Cos (ang * Mathf.Deg2Rad);

		// dif is the heading difference folded into 0 to 180; spawns roughly beside the player (45
		// to 135) are moved 120 units further ahead.
		float dif = Mathf.Abs (angY - ang);
		if (dif > 180) {
			dif = 360 - dif;
		}
		if (dif > 45 && dif < 135) {
			pos += player.gameObject.transform.forward * 120;
			Debug.Log ("speed " + speed + " ang " + dif);
		} else {
			Debug.Log ("speed " + speed);
		}

		createMissile (pos, n, speed);
	}

	private void createMissile(Vector3 missilePos, int id, float speed){
		GameObject obj = GameObject.Instantiate (gameCtrl.prefabMissile, missilePos, Quaternion.identity) as GameObject;
		obj.transform.LookAt (player.gameObject.transform);

		Missile mis = obj.GetComponent<Missile> ();
		mis.target = player.transform;
		mis.missileId = id;
		// If the minimap is full, iconId is -1 and removeTracker ignores it later.
		mis.iconId = miniMap.addTracker (obj, gameCtrl.prefabIconRed);
		mis.missileCtrl = this;
		mis.speed = speed;
		missileList [id] = mis;
		missileCount++;
	}

	public void setLevel(int lvl){
		level = lvl;
	}

	public void destroyMissile(int id, int iconId){
		// A second call for an already emptied slot does nothing, so the count and the score
		// change once per missile.
		if (missileList [id] != null) {
			miniMap.removeTracker (iconId);

			GameObject fx = GameObject.Instantiate (gameCtrl.prefabExplosion, missileList [id].transform.position, Quaternion.identity) as GameObject;
			fx.transform.localScale = new Vector3 (3f, 3f, 3f);

			GameObject.Destroy (missileList [id].gameObject);
			missileList [id] = null;
			missileCount--;

			gameCtrl.addScore (Config.SCORE_MISSILE);
		}
	}

	public void finish(){
		for (int n = 0; n < missileList.Length; n++) {
			if (missileList [n] != null) {
				destroyMissile (n, missileList[n].iconId);
			}
		}
	}

	public MiniMap getMiniMap(){
		return miniMap;
	}
}
