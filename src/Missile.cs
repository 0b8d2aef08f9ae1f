/*
 * Moves a missile forward at speed every fixed step and, while a target is set, turns it gradually
 * toward that target. Touching anything not tagged "Finish" asks MissileCtrl to destroy it by its
 * slot and minimap icon ids.
 */
using UnityEngine;

public class Missile : MonoBehaviour {

	public int missileId, iconId;
	public MissileCtrl missileCtrl;

	public Transform target;
	public float speed;

	private Vector3 vecTarget;

	// Use this for initialization
	void Start () {
		vecTarget = transform.position + transform.forward * 10f;
	}

	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate(){
		// Movement happens before the target check, so a missile with no target keeps flying
		// straight.
		transform.position += transform.forward * Time.deltaTime * speed;

		if (target == null) {
			return;
		}

		Quaternion fromTo = Quaternion.LookRotation (target.position - transform.position);
		// Turning only part of the way each step makes the missile arc toward the player instead
		// of snapping onto it.
		transform.rotation = Quaternion.Lerp (transform.rotation, fromTo, 1.7f * Time.deltaTime);
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag != "Finish") {
			missileCtrl.destroyMissile (missileId, iconId);
		}
		Debug.Log ("Missile Trigger " + other.gameObject.tag);
	}
}
