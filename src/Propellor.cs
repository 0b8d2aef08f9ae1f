/*
 * Spins the object about one local axis, picked by type, at 2000 degrees per second.
 */
using UnityEngine;

public class Propellor : MonoBehaviour {
    public int type;
    Vector3 vec= new Vector3(0, 0, 0);
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Types outside 0 to 2 change nothing, so the object stops turning.
        switch (type) {
            case 0:
                vec.x += Time.deltaTime * 2000;
                break;
            case 1:
                vec.y += Time.deltaTime * 2000;
                break;
            case 2:
                vec.z += Time.deltaTime * 2000;
                break;
        }


        this.gameObject.transform.localRotation = Quaternion.Euler(vec);
    }
}
