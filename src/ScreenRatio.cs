using UnityEngine;
using UnityEngine.UI;

public class ScreenRatio : MonoBehaviour {

    public int workWidth = 1280;
    public int workHeight = 720;
    public float scaleMin = 0.64f;
    public float scaleMax = 1.15f;
    // Use this for initialization
    void Start () {
        float num = (float)Screen.width / (float)Screen.height;
        float num2 = num * (float)workHeight;
        // Width scale against the reference, e.g. 1920x1080 gives 16/9*720/1280 = 1.0, 4:3 gives
        // 0.75, then clamped; only x is stretched.
        float num3 = num2 / (float)workWidth;
        if (num3 > scaleMax) {
            num3 = scaleMax;
        }
        if (num3 < scaleMin) {
            num3 = scaleMin;
        }
        base.transform.localScale = new Vector3(num3, 1f, 1f);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
