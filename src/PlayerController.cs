/*
 * Flies the player's plane once init supplies the plane type, camera, joypad and game controller.
 * FixedUpdate steers from the Horizontal axis plus two joypad buttons, climbs to flyHigh,
 * accelerates to a per-plane top speed and moves forward, while fuel counts down in seconds. When
 * fuel runs out, the smoke fades, the engine pitch drops, speed falls to 60% and the plane sinks 5
 * s later. Update eases the camera out after 4.5 s. The per-plane arrays are indexed by planeId, 0
 * to 4.
 */
using UnityEngine;

/**
 * Controle de todo o funcionamento do aviao
 */

public class PlayerController : MonoBehaviour {

	public ParticleSystem fxSmoke;

	private MissileCtrl 					missileCtrl;
	/// <summary>
	/// missileAdd and missileAddMax are added to the plane's top speed to give MissileCtrl its
	/// missile speed range.
	/// </summary>
	private float[] audioPitch = { 0.85f, 0.85f, 0.9f, 0.4f, 1f };
	private float[] speedMulti = { 1f, 1f,   1.2f, 0.94f, 1.45f };
	private float[] missileAdd = { 6f, 6f,   4f, 5f, 2f };
	private float[] missileAddMax = {8f, 8f,   7f, 7f, 6f};

	private GameObject camera;
	private dsJoyPad joyPad;
	private AudioSource audioSource;
	private ParticleSystem.EmissionModule emissionModule;

	private GameControl gameCtrl;

	private Vector3 camDis;
	private Vector3 planeAngle;

	private double lifeTime;

	private float flyHigh, speed;
	private float zoom = 0.4f;
	private float fuel = 64.9f;
	private float maxSpeed = 1f;
	private float turnFactor = 80f;
	private float aceleration = 10f;

	private bool debug;
	private bool turnOn;
	private bool heli;
	private bool emissionSet;

	private int planeId;

	// Use this for initialization
	void Start () {
		// Skipped when init has already configured the smoke; otherwise the smoke stays off until
		// init runs.
		if (!emissionSet) {
			emissionSet = true;
			emissionModule = fxSmoke.emission;
			emissionModule.rateOverTime = 0;
		}
	}

	public void init(GameControl gameCtrl, GameObject camera, Vector3 camDis, dsJoyPad joyPad, float flyHigh, int planeId, bool heli, MissileCtrl missileCtrl){
		this.planeId = planeId;
		turnOn = true;
		this.gameCtrl = gameCtrl;
		this.camera = camera;
		this.camDis = camDis;		
		this.joyPad = joyPad;
		this.flyHigh = flyHigh;
		this.missileCtrl = missileCtrl;
		this.heli = heli;

		planeAngle = transform.localRotation.eulerAngles;
		speed = Config.PLAYER_SPEED * 0.3f;
		audioSource = GetComponent<AudioSource> ();
		audioSource.volume = Config.PLANE_VOLUME;

		emissionModule = fxSmoke.emission;
		emissionModule.rateOverTime = (heli)? 0 : 14;
		emissionSet = true;
		audioSource.pitch = audioPitch [planeId];

		maxSpeed = Config.PLAYER_SPEED * speedMulti [planeId];
		if (heli) {
			turnFactor = 190;
		}
		if (planeId == 4) {
			aceleration *= 3f;
		}
	}

	void Update () {
		if (turnOn == false) {
			return;
		}
		lifeTime += Time.deltaTime;

		// Zoom grows by 0.3 per second from 0.4 and reaches 1 after about 2 s, scaling the camera
		// offset up to camDis.
		if (lifeTime > 4.5 && zoom < 1f) {
			zoom += Time.deltaTime * 0.3f;
		}
		camera.transform.position = transform.position + camDis * (zoom < 1f ? zoom : 1);
	}

	private void updateAngles(float horizontal){
		planeAngle.x = 0;
		// Turns at horizontal times turnFactor degrees per second, and banks opposite the turn at
		// 70 degrees per second within ±PLANE_TILT_ANGLE, levelling back at the same rate when
		// there is no input.
		planeAngle.y += horizontal * Time.deltaTime * turnFactor;

		if (horizontal != 0) {
			planeAngle.z += horizontal * Time.deltaTime * -70f;
			if (planeAngle.z < -Config.PLANE_TILT_ANGLE) {
				planeAngle.z = -Config.PLANE_TILT_ANGLE;
			} else if(planeAngle.z > Config.PLANE_TILT_ANGLE){
				planeAngle.z = Config.PLANE_TILT_ANGLE;
			}
		} else {
			if (planeAngle.z > 0) {
				planeAngle.z += Time.deltaTime * -70f;
				if (planeAngle.z < 0) {
					planeAngle.z = 0;
				}
			}
			if (planeAngle.z < 0) {
				planeAngle.z += Time.deltaTime * 70f;
				if (planeAngle.z > 0) {
					planeAngle.z = 0;
				}
			}
		}
	}

	// atualiza todo o avia
	void FixedUpdate(){
		if (turnOn == false) {
			return;
		}
		fuel -= Time.deltaTime;
		float horizontal = Input.GetAxis ("Horizontal");
		if (joyPad.getButtonState (0)) {
			horizontal -= 1;
		}
		if (joyPad.getButtonState (1)) {
			horizontal += 1;
		}
		// Steering is locked for the first 2.7 s and after the finish.
		if (lifeTime < 2.7 || gameCtrl.finished) {
			horizontal = 0;
		}

		updateAngles (horizontal);
		transform.localRotation = Quaternion.Euler (planeAngle);

		if (fuel <= 0f && !debug) {
			// Empty fuel sets smoke to 4 and pitch to 0.8; below -1 the smoke stops; the >5 and >3
			// checks make each change happen once.
			if (emissionModule.rateOverTime.constant > 5) {
				emissionModule.rateOverTime = 4;
				audioSource.pitch = 0.8f;
			}
			if (fuel < -1) {
				if (emissionModule.rateOverTime.constant > 3f) {
					emissionModule.rateOverTime = 0;
				}
			}

			audioSource.pitch -= Time.deltaTime * 1.5f;
			if (audioSource.pitch < 0.04f) {
				audioSource.pitch = 0.04f;
				audioSource.volume = Config.PLANE_VOLUME_HEART;
			}
			// After empty, speed drops 10 per second down to 60% of max; from -5 s the plane sinks
			// 4 per second, and from -6 s it sinks 7 per second.
			speed -= Time.deltaTime * 10f;
			if (speed < maxSpeed * 0.6f) {
				speed = maxSpeed * 0.6f;
			}

			if (fuel < -5) {
				float y = transform.position.y;
				if (fuel < -6) {
					y -= Time.deltaTime * 7;
				} else {
					y -= Time.deltaTime * 4;
				}
				transform.position = new Vector3(transform.position.x, y, transform.position.z);
			}
		} else {
			float y = transform.position.y;
			if (y < flyHigh) {
				// A plane climbs only above 75% of its top speed.
				if (speed > maxSpeed * 0.75f || heli) {
					y += Time.deltaTime * 10f;
					if (y > flyHigh) {
						y = flyHigh;
					}
					transform.position = new Vector3(transform.position.x, y, transform.position.z);
				}
			}
			if (speed < maxSpeed) {
				speed += Time.deltaTime * aceleration;
				if (speed > maxSpeed) {
					speed = maxSpeed;
				}
			}
		}
		transform.position += transform.forward * Time.deltaTime * speed * (debug ? 2 : 1);

		gameCtrl.audioListener.transform.position = transform.position;
		gameCtrl.audioListener.transform.localRotation = transform.localRotation;
	}

	void OnTriggerEnter(Collider other){
		// The ocean destroys the plane only once fuel is below zero; missiles destroy it unless
		// debug is on.
		if (other.tag == "Ocean") {
			if (fuel < 0f) {
				gameCtrl.destroyPlane ();
			}
		} else if (other.tag == "Missile") {
			if (!debug) {
				gameCtrl.destroyPlane ();
			}
		} else if (other.tag == "Finish") {
			gameCtrl.finish();
		}

		Debug.Log ("Player Trigger " + other.gameObject.tag);
	}

	public void setFuel(float distance){
		// For example, a distance of 2600 gives 65 s. Smoke, pitch and volume come back only when
		// the result is positive.
		fuel = distance / Config.PLAYER_SPEED;
		if (fuel > 0) {
			emissionModule.rateOverTime = (heli) ? 0 : 14;
			audioSource.pitch = audioPitch[planeId];
			audioSource.volume = Config.PLANE_VOLUME;
		}
	}

	public int getFuel(){
		if (fuel < 0f) {
			return 0;
		}
		// Reports fuel in 4-second units, so 65 s gives 16.
		return (int)(fuel / 4f);
	}

	public float getMissileSpeed(){
		return maxSpeed + missileAdd [planeId];
	}

	public float getMissileSpeedMax(){
		return maxSpeed + missileAddMax [planeId];
	}
}
