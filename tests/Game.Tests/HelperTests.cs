/*
 * Tests small helper components one at a time. Each test builds its objects inside Scene, then
 * either lets simulated time pass with Wait or calls the helper directly, and checks positions,
 * scales, colors, events or log text. Make adds a component of the given type to a new named
 * GameObject, which gives the test a transform and settings to work with. Objects are made inside
 * the Scene callback but stored in locals declared outside it, because the asserts run only after
 * the scene has been built.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : Play
{
	static T Make<T> (string name = "Helper") where T : Component, new() => new GameObject (name).AddComponent<T> ();

	[Fact]
	public void BorderTestsPointsLinesAndBordersAgainstItsWorldBox ()
	{
		Border border = null, other = null;
		Scene (() => {
			border = Make<Border> ();
			border.transform.position = new Vector3 (10, 10, 0);
			border.size = new Vector2 (4, 2);
			other = Make<Border> ();
			other.size = new Vector2 (2, 2);
		});
		// The asserts fit a box centred on the position (10,10) and spanning x 8 to 12 and y 9 to
		// 11.
		Assert.True (border.OverlapPoint (new Vector2 (10, 10)));
		Assert.True (border.OverlapPoint (new Vector2 (11.9f, 10.9f)));
		// (12,10) lies on the right edge of that box and counts as outside.
		Assert.False (border.OverlapPoint (new Vector2 (12, 10)));
		Assert.False (border.OverlapPoint (new Vector2 (0, 0)));
		Assert.True (border.OverlapLine (new Vector2 (10, 0), new Vector2 (10, 20)));
		// This segment lies wholly inside the box and still counts as overlapping, so a line does
		// not have to cross an edge.
		Assert.True (border.OverlapLine (new Vector2 (9, 10), new Vector2 (11, 10)));
		Assert.False (border.OverlapLine (new Vector2 (0, 0), new Vector2 (5, 5)));
		// The other border sits at the origin and spans -1 to 1, far from x 8 to 12.
		Assert.False (border.OverlapBorder (other));
		// Centred at (8.5,9.5), the other border spans x 7.5 to 9.5 and y 8.5 to 10.5, which
		// overlaps the first box at its lower left.
		other.transform.position = new Vector3 (8.5f, 9.5f, 0);
		Assert.True (border.OverlapBorder (other));
	}

	[Fact]
	public void CameraInfoGivesTheMainCameraViewAndPointer ()
	{
		Scene (() => {
			var camera = Make<Camera> ("Main");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3 (3, 2, -10);
			Make<CameraInfo> ();
		});
		Assert.Equal (new Vector3 (3, 2, -10), CameraInfo.bounds.center);
		// A view height of 10 with a width of 10·16/9 means a 16:9 view.
		Assert.Equal (10f, CameraInfo.bounds.size.y, 3);
		Assert.Equal (10f * 16 / 9, CameraInfo.bounds.size.x, 3);
		Input.mousePosition = new Vector3 (1920, 540, 0);
		// The expected value puts pixel x 1920 at the right edge, half the width (10·16/18) right
		// of the camera, and pixel y 540 at the camera's height. The result has z 0.
		Assert.Equal (new Vector3 (3 + 10f * 16 / 18, 2, 0), CameraInfo.mousePosition);
	}

	[Fact]
	public void ConversionButtonsPulseOutOfPhase ()
	{
		ConversionButton sine = null, cosine = null;
		Scene (() => {
			sine = Make<ConversionButton> ();
			sine.IsSinus = true;
			sine.speed = 2;
			cosine = Make<ConversionButton> ();
			cosine.speed = 2;
		});
		Wait (0.1f);
		// Both scales move between 1.0 and 1.1 around 1.05, one following the sine of time·speed
		// and the other the cosine.
		float s = 1.05f + Mathf.Sin (Time.time * 2) * 0.05f, c = 1.05f + Mathf.Cos (Time.time * 2) * 0.05f;
		Assert.Equal (new Vector3 (s, s, s), sine.transform.localScale);
		Assert.Equal (new Vector3 (c, c, c), cosine.transform.localScale);
	}

	[Fact]
	public void RotateLightFollowsOnlyAnEnabledCamera ()
	{
		Camera camera = null;
		RotateLight light = null;
		Scene (() => {
			camera = Make<Camera> ();
			light = Make<RotateLight> ();
			light.MainCamera = camera;
		});
		camera.transform.rotation = Quaternion.Euler (10, 20, 0);
		Wait (0.02f);
		Assert.Equal (new Vector3 (10, 20, 0), light.transform.eulerAngles);
		// With the camera disabled, the light keeps its last copied rotation and ignores the new
		// one.
		camera.enabled = false;
		camera.transform.rotation = Quaternion.Euler (0, 90, 0);
		Wait (0.02f);
		Assert.Equal (new Vector3 (10, 20, 0), light.transform.eulerAngles);
	}

	[Fact]
	public void ExtentionsSetOneComponent ()
	{
		var v = new Vector3 (1, 2, 3);
		// v is still (1,2,3) after this chain, as the next assert shows, so each Set call returns
		// a changed copy.
		Assert.Equal (new Vector3 (1, 5, 6), v.SetY (5).SetZ (6));
		Assert.Equal (new Vector3 (7, 2, 3), v.SetX (7));
		Assert.Equal (new Vector2 (4, 2).ToString (), new Vector2 (1, 2).SetX (4).ToString ());
		Assert.Equal (new Vector2 (1, 9).ToString (), new Vector2 (1, 2).SetY (9).ToString ());
		// SetRGB replaces only the color channels and keeps the alpha of 0.4.
		var color = new Color (0.1f, 0.2f, 0.3f, 0.4f).SetRGB (1, 0, 0);
		Assert.Equal (new Color (1, 0, 0, 0.4f), color);
		Assert.Equal (new Color (1, 0, 0, 1), color.SetAlpha (1));
	}

	[Fact]
	public void NiceFillBarMovesTheMainFillFirstThenTheTrail ()
	{
		NiceFillBar bar = null;
		Scene (() => {
			bar = Make<NiceFillBar> ();
			bar.main_fill = Make<Image> ();
			bar.aux_fill = Make<Image> ();
			bar.animation_speed = 1;
		});
		bar.SetValue (1);
		// Value is clamped, so 1.5 reads back as 1.
		bar.Value = 1.5f;
		Assert.Equal (1f, bar.Value);
		bar.Value = 0.4f;
		// After 0.1 s the main fill has started to drop while the trailing fill still shows the
		// old value of 1.
		Wait (0.1f);
		Assert.True (bar.main_fill.fillAmount < 1);
		Assert.Equal (1f, bar.aux_fill.fillAmount);
		// After 3 s more, both fills have settled on the new value.
		Wait (3f);
		Assert.Equal ((0.4f, 0.4f), (bar.main_fill.fillAmount, bar.aux_fill.fillAmount));
	}

	[Fact]
	public void WinInfoPanelPassesOnTheEndOfItsAnimation ()
	{
		WinInfoPanel panel = null;
		Scene (() => panel = Make<WinInfoPanel> ());
		int ends = 0;
		panel.EndAnimateEvent += () => ends++;
		// The panel's EndAnimate method is reached by name through SendMessage, and it must raise
		// EndAnimateEvent exactly once.
		panel.SendMessage ("EndAnimate");
		Assert.Equal (1, ends);
	}

	/// <summary>
	/// Receives OnBackClick by method name, so it can only be reached as a message sent to its
	/// GameObject.
	/// </summary>
	class BackReceiver : MonoBehaviour
	{
		public int clicks;

		void OnBackClick () => clicks++;
	}

	[Fact]
	public void BackKeyReachesEverySubscriberAndTheTrackersObject ()
	{
		BackReceiver receiver = null;
		Scene (() => receiver = Make<BackTracker> ().gameObject.AddComponent<BackReceiver> ());
		int clicks = 0;
		EmptyEvent count = () => clicks++;
		// The event is static, so the handler is removed again at the end; otherwise it would stay
		// attached beyond this test.
		BackTracker.OnBackClick += count;
		Wait (0.02f);
		// One Escape key-up must count once for the static subscriber and once for the receiver on
		// the tracker's object.
		Input.keysUp.Add (KeyCode.Escape);
		Wait (0.04f);
		BackTracker.OnBackClick -= count;
		Assert.Equal ((1, 1), (clicks, receiver.clicks));
	}

	[Fact]
	public void TerrainHelpersFindGroundAndWallItIn ()
	{
		Transform tree = null;
		Scene (() => {
			var ground = Make<BoxCollider> ("Ground");
			ground.tag = "Terrain";
			// The ground spans y -1 to 0, so its top surface is at y 0.
			ground.center = new Vector3 (0, -0.5f, 0);
			ground.size = new Vector3 (1000, 1, 1000);
			var water = Make<BoxCollider> ("Water");
			water.tag = "Water";
			// The water spans y 0 to 1 and x -250 to 250, covering the middle strip of the ground.
			water.center = new Vector3 (0, 0.5f, 0);
			water.size = new Vector3 (500, 1, 1000);
			Make<RandomPointOnTerrain> ("Island").gameObject.AddComponent<MeshRenderer> ().bounds = new Bounds (new Vector3 (0, 0, 0), new Vector3 (1000, 10, 1000));
			var trees = Make<RandomPlacer> ("Trees");
			trees.TagNeed = "Tree";
			tree = new GameObject ("Tree") { tag = "Tree" }.transform;
			tree.SetParent (trees.transform);
		});
		Run ("menu Trees PlaceChildrenRandomly");
		// The tree ends up at height 100 and outside the water strip (|x| > 250).
		Assert.Equal (100f, tree.position.y);
		Assert.True (Mathf.Abs (tree.position.x) > 250);
		var point = RandomPointOnTerrain.current.GetRandomPositionOnTerrain ();
		Assert.Equal (0f, point.y);
		Assert.True (Mathf.Abs (point.x) > 250);
		Run ("menu Island GetRandomPositionOnTerrain");
		Assert.Contains ("0.00, ", log.ToString ());
		Run ("menu Island AddColliders");
		var walls = RandomPointOnTerrain.current.GetComponentsInChildren<BoxCollider> (true);
		Assert.Equal (4, walls.Length);
		Assert.All (walls, w => Assert.Equal ("NotPass", w.tag));
		// The island spans x -500 to 500. A 100-wide wall centred 50 inside the left edge sits at
		// x -450.
		Assert.Equal (new Vector3 (-450, 0, 0), Engine.Find ("leftCollider").transform.position);
		Assert.Equal (new Vector3 (100, 20, 1000), walls [0].size);
	}

	[Fact]
	public void BasicsYoyoTheCubesByTheirOffsetEachSecond ()
	{
		Transform a = null, b = null;
		Scene (() => {
			var basics = Make<Basics> ();
			basics.cubeA = new GameObject ("A").transform;
			basics.cubeB = new GameObject ("B").transform;
			basics.cubeB.position = new Vector3 (1, 0, 0);
			(a, b) = (basics.cubeA, basics.cubeB);
		});
		Wait (1f);
		// After one second, each cube has moved by (-2,2,0) from its start, so B keeps its offset
		// of 1 in x.
		Assert.Equal (new Vector3 (-2, 2, 0), a.position);
		Assert.Equal (new Vector3 (-1, 2, 0), b.position);
		Wait (1f);
		// After two seconds the cubes are back at their starts, and halfway through the next leg A
		// is between heights 0 and 2.
		Assert.Equal (new Vector3 (0, 0, 0), a.position);
		Wait (0.5f);
		Assert.True (a.position.y > 0 && a.position.y < 2);
	}

	[Fact]
	public void SequencesMoveRotateThenScaleYoyoFourTimes ()
	{
		Transform cube = null;
		Scene (() => {
			cube = new GameObject ("Cube").transform;
			Make<Sequences> ().target = cube;
		});
		Wait (1f);
		// At one second the cube has risen to y 2 and turned to 135° while its scale is still 1.
		Assert.Equal (2f, cube.position.y, 3);
		Assert.Equal (135f, cube.eulerAngles.y, 1);
		Assert.Equal (1f, cube.localScale.y, 3);
		Wait (1f);
		// At two seconds it has reached (4,2,0) and its y scale is down to 0.2.
		Assert.Equal (new Vector3 (4, 2, 0), cube.position);
		Assert.Equal (0.2f, cube.localScale.y, 3);
		Wait (2f);
		Assert.True (Vector3.Distance (Vector3.zero, cube.position) < 0.01f);
		Assert.Equal (1f, cube.localScale.y, 3);
		Wait (5f);
		Assert.Equal (Vector3.zero, cube.position);
		// Once the run is over, no tweens are left running.
		Assert.Empty (DG.Tweening.DOTween.running);
	}
}
