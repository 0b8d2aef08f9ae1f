/*
 * Checks three small components on their own: the MiniMap radar and its tracker slots, a
 * Propellor's spin, and ScreenRatio's scaling of width by screen aspect.
 */
using UnityEngine;
using Xunit;

public class PartsTests : SceneTest {

	[Fact]
	public void RadarArrowsSitOnTheEdgeOutOfFrameHideInsideAndRunOutOfSlots(){
		MiniMap map = new MiniMap ();
		map.init (new GameObject ("Canvas"));
		map.setPlayer (new GameObject ("Player"));
		GameObject prefab = new GameObject ("Icon");
		GameObject target = new GameObject ("Target");
		target.transform.position = new Vector3 (-1000, 0, 0);
		int id = map.addTracker (target, prefab);
		map.update ();
		// A target 1000 units to the left puts the arrow at the left edge, x -625, pointing at 270
		// degrees.
		Assert.Equal (-625f, map.icon [id].transform.localPosition.x, 2);
		Assert.Equal (270f, map.icon [id].transform.localEulerAngles.z, 2);

		target.transform.position = new Vector3 (10, 0, 10);
		map.update ();
		// A target near the player moves the icon out to x 5000, off the canvas.
		Assert.Equal (5000f, map.icon [id].transform.localPosition.x);

		for (int n = 2; n < 20; n++) {
			// The first target took slot 1. Slots 2 through 19 fill next, and a twentieth request
			// returns -1. Removing -1 leaves slot 1 as it was.
			Assert.Equal (n, map.addTracker (new GameObject ("Missile"), prefab));
		}
		Assert.Equal (-1, map.addTracker (new GameObject ("Missile"), prefab));
		map.removeTracker (-1);
		Assert.Same (target, map.follow [1]);
	}

	[Fact]
	public void APropellorSpinsAboutItsAxis(){
		Propellor propellor = new GameObject ("Propellor").AddComponent<Propellor> ();
		propellor.type = 1;
		Host.Run (1);
		// Type 1 turns 40 degrees about y in one frame.
		Assert.Equal (40f, propellor.transform.localEulerAngles.y, 2);
	}

	[Theory]
	[InlineData (1024, 768, 0.75f)]
	[InlineData (3000, 720, 1.15f)]
	public void ScreenRatioScalesTheWidthByTheAspectWithinItsBounds(int width, int height, float scale){
		// 1024 by 768 is expected to give a width scale of 0.75, and 3000 by 720 is expected to
		// give 1.15.
		Screen.width = width;
		Screen.height = height;
		ScreenRatio ratio = new GameObject ("Panel").AddComponent<ScreenRatio> ();
		Host.Run (1);
		Assert.Equal (scale, ratio.transform.localScale.x, 4);
	}
}
