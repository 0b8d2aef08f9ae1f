/*
 * Draws off-screen indicators on a canvas for up to 20 tracked objects relative to the player.
 * Slot 0 is reserved for addTrackerZero, and slots 1 to 19 are handed out by addTracker. Each
 * update scales the target's XZ offset into canvas units and projects it onto the edge of a fixed
 * rectangle. An icon is shown, rotated as an arrow, only when the target lies outside that
 * rectangle, and it is hidden otherwise. Icons are never destroyed; they are hidden by moving them
 * to x 5000 and reused by later trackers.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMap {

	public GameObject[] follow = new GameObject[20];
	public int[] arrowAngle = new int[20];
	public GameObject player, canvas;
	public GameObject[] icon = new GameObject[20];

	/// <summary>
	/// Slot 0 uses the same scale on both axes, while other slots scale X by 7.6 and Z by 6.6.
	/// </summary>
	private float convert2D_Y_Zero = 4.4f;
	private float convert2D_X_Zero = 4.4f;
	private float convert2D_Y_Other = 6.6f;
	private float convert2D_X_Other = 7.6f;

	private float convert2D_X, convert2D_Y;

	private float halfH, halfW;
	private int currArrowAngle;

	public int testePoint;

	public void init(GameObject canvas){
		testePoint = 100;
		Debug.Log ("XY "+Screen.width + " "+Screen.height);
		float W = 1280f;
		float H = 720f;

		testePoint = 101;
		this.canvas = canvas;
		testePoint = 102;
			
		// Uses a fixed 1280x720 canvas with margins, giving halfW 625 and halfH 340.
		halfW = (W - 30f) / 2f;
		halfH = (H - 40f) / 2f;

		testePoint = 103;
			
		for (int n = 0; n < follow.Length; n++) {
			follow [n] = null;
			icon [n] = null;
		}
		testePoint = 104;
	}

	public void setPlayer(GameObject player){
		this.player = player;
	}

	public void addTrackerZero(GameObject target, GameObject prefab){
		follow [0] = target;
		if (icon [0] == null) {
			icon[0] = GameObject.Instantiate (prefab, new Vector3(5000, 0, 0), Quaternion.identity) as GameObject;
			icon [0].transform.SetParent (canvas.transform, false);
		}
	}

	public int addTracker(GameObject target, GameObject prefab){
		for (int n = 1; n < follow.Length; n++) {
			if (follow [n] == null) {
				follow [n] = target;
				if (icon [n] == null) {
					icon [n] = GameObject.Instantiate (prefab, new Vector3(5000, 0, 0), Quaternion.identity) as GameObject;
					icon [n].transform.SetParent (canvas.transform, false);
				}
				return n;
			}
		}
		// Returns -1 when slots 1 to 19 are all in use; removeTracker ignores that id.
		return -1;
	}

	public void clear(){
		for (int n = 1; n < follow.Length; n++) {
			follow [n] = null;
			if (icon [n] != null) {
				icon[n].transform.localPosition = new Vector3 (5000, 0, 0);
			}
		}
	}

	public void removeTracker(int id){
		if (id >= 0 && follow [id] != null) {
			follow [id] = null;
			icon [id].transform.localPosition = new Vector3(5000, 0, 0);
		}
	}

	public void update(){
		for (int n = 0; n < follow.Length; n++) {
			if (follow [n] == null) {
				continue;
			}

			if (n == 0) {
				convert2D_X = convert2D_X_Zero;
				convert2D_Y = convert2D_Y_Zero;
			} else {
				convert2D_X = convert2D_X_Other;
				convert2D_Y = convert2D_Y_Other;
			}

			Vector3 pos = checkX (follow [n]);
			// pos.y is used as a flag: 0 means an edge point was found, and 1 means the target is
			// inside the rectangle or no edge fit.
			if (pos.y == 0) {
				icon [n].transform.localPosition = new Vector3 (pos.x, pos.z, 0);
				// arrowAngle caches each slot's last angle, so the rotation is written only when
				// it changes.
				if (currArrowAngle != arrowAngle [n]) {
					arrowAngle [n] = currArrowAngle;
					icon [n].transform.localEulerAngles = new Vector3 (0, 0, currArrowAngle);
				}
			} else {
				icon [n].transform.localPosition = new Vector3(5000, 0, 0);
			}
		}
	}

	private Vector3 checkX(GameObject obj){
		// Example for slot 1: an offset of (100, 10) scales to (760, 76); 760 > 625 gives factor
		// about 0.822, edge z about 62.5, which is within ±340, so the icon sits at (625, 62.5)
		// with angle 90.
		Vector3 pos = obj.transform.position - player.transform.position;
		currArrowAngle = 0;
		pos *= convert2D_X;
		pos.y = 0;

		Vector3 edgePos;
		if (pos.x < -halfW) {
			float factor = -halfW / pos.x;
			edgePos = pos * factor;
			if (edgePos.z >= -halfH && edgePos.z <= halfH) {
				currArrowAngle = -90;
				return edgePos;
			} else {
				return checkY (obj);
			}
		} else if (pos.x > halfW) {
			float factor = halfW / pos.x;
			edgePos = pos * factor;
			if (edgePos.z >= -halfH && edgePos.z <= halfH) {
				currArrowAngle = 90;
				return edgePos;
			} else {
				return checkY (obj);
			}
		} else {
			return checkY (obj);
		}
	}

	private Vector3 checkY(GameObject obj){
		Vector3 pos = obj.transform.position - player.transform.position;
		pos *= convert2D_Y;
		pos.y = 0;

		Vector3 edgePos;
		// Beyond the bottom the arrow angle is 0 and beyond the top it is 180; if the edge x falls
		// outside ±halfW, the result is flagged hidden.
		if (pos.z < -halfH) {
			float factor = -halfH / pos.z;
			edgePos = pos * factor;
			if (edgePos.x >= -halfW && edgePos.x <= halfW) {
				currArrowAngle = 0;
				return edgePos;
			}
		} else if (pos.z > halfH) {
			float factor = halfH / pos.z;
			edgePos = pos * factor;
			if (edgePos.x >= -halfW && edgePos.x <= halfW) {
				currArrowAngle = 180;
				return edgePos;
			}
		}
		pos.y = 1;
		return pos;
	}
}
