/*
 * Once at start, stretches the object horizontally by the screen's aspect ratio relative to the
 * work size, clamped between scaleMin and scaleMax.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenRatio : MonoBehaviour {

    public int workWidth = 1280;
    public int workHeight = 720;
    public float scaleMin = 0.64f;
    public float scaleMax = 1.15f;
    // Use this for initialization
    void Start () {
        float ratio = (float)Screen.width / Screen.height;
        // Example: a 2560 by 1080 screen gives 2.37 times 0.5625, about 1.33, which is then
        // clamped to 1.15.
        float scale = ratio * workHeight / workWidth;
        if (scale > scaleMax) {
            scale = scaleMax;
        }
        if (scale < scaleMin) {
            scale = scaleMin;
        }
        transform.localScale = new Vector3(scale, 1f, 1f);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
