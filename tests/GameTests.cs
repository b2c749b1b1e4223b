// A test for each thing the game does, through the example's scene and the lines a user types,
// then the rules that those rest on.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so each test starts from a fresh Build at frame 0; the
/// shared static state is also why the tests must not run in parallel.
/// </summary>
public class GameTests {
	public GameTests() {
		Game.Build();
	}

	static void Run(params string[] lines) {
		foreach(string line in lines) Game.Run(line);
	}

	static Transform Find(string name) {
		// Null when no active object in the scene has that name; the bool conversion on GameObject
		// does the test.
		GameObject go = GameObject.Find(name);
		return go ? go.transform : null;
	}

	static int Count(string name) {
		// Counts active in-scene objects only, so prefabs are not counted.
		return Engine.scene.Count(o => o.name == name);
	}

	static Inventory Inv { get { return GameObject.Find("Player").GetComponent<Inventory>(); } }
	static Placement Placer { get { return GameObject.Find("Pointer").GetComponent<Placement>(); } }

	static GameObject Put(int type, float x, float z) {
		// Copies a building prefab to the cell centre (x, 0.5, z), resting on the ground, without
		// going through Placement or the inventory; with no parent, the copy is in the scene.
		return Object.Instantiate(Game.buildings[type], new Vector3(x, 0.5f, z), Quaternion.identity);
	}

	// A source, a conductor and a farm in a line, the farm two cells right of the player.
	static GameObject Farm() {
		Put(1, 2.5f, 2.5f);
		Put(0, 2.5f, 1.5f);
		return Put(2, 2.5f, 0.5f);
	}

	static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) {
		Assert.True(Vector3.Distance(expected, actual) < within, $"expected {expected}, got {actual}");
	}

	[Fact]
	public void WalkMovesAtFiveUnitsASecondAndTurnsTheModel() {
		// 50 frames of 0.02 s make one second: at 5 units a second x goes from 0.5 to 5.5, and
		// heading 90 faces +x.
		Run("50; Horizontal=1");
		Near(new Vector3(5.5f, 0.5f, 0.5f), Find("Player").position, 0.05f);
		Assert.Equal(90, Game.Heading(Find("Poncho")), 0);
		Run("50; Horizontal=1; Vertical=1");
		// On the diagonal each axis gains 5 × 0.707 ≈ 3.54, so the speed stays 5: x goes 5.5 →
		// 9.04 and z goes 0.5 → 4.04.
		Near(new Vector3(9.04f, 0.5f, 4.04f), Find("Player").position, 0.05f);
	}

	[Fact]
	public void JumpRisesAboutThreeUnitsAndLands() {
		// Jump is pressed in one frame, then the peak is tracked frame by frame for one second.
		Run("1; Jump");
		float top = 0;
		for(int i = 0; i < 50; i++) {
			Run("1");
			top = System.Math.Max(top, Find("Player").position.y);
		}
		Assert.InRange(top - 0.5f, 3.1f, 3.4f);
		// Thirty more frames bring the player back to rest at y 0.5.
		Run("30");
		Assert.Equal(0.5f, Find("Player").position.y, 2);
	}

	[Fact]
	public void NoJumpInTheAir() {
		// The second Jump comes 11 frames later, while the player is in the air; the test expects
		// velocity.y to stay below 6.
		Run("1; Jump", "10", "1; Jump");
		Assert.True(GameObject.Find("Player").GetComponent<Rigidbody>().velocity.y < 6);
	}

	[Fact]
	public void FallingOffTheEdgeRespawnsAtTheStart() {
		// 110 frames at 5 units a second carry x to 11.5, past the ground's edge at 10; after 50
		// more frames of falling, y is below -5.
		Run("110; Horizontal=1", "50");
		Assert.True(Find("Player").position.y < -5);
		Run("150");
		Near(new Vector3(0.5f, 0.5f, 0.5f), Find("Player").position);
	}

	[Fact]
	public void CameraRigClosesNinePercentOfTheGap() {
		Run("20; Horizontal=1");
		float gap = Find("Player").position.x - Find("Camera Rig").position.x;
		Run("1");
		// After one frame with no input the gap is 0.91 of what it was, so a gap of 1.00 would
		// become 0.91.
		Assert.Equal(gap * 0.91f, Find("Player").position.x - Find("Camera Rig").position.x, 3);
	}

	[Fact]
	public void CameraTurnsWithTheAltStickButNotInBuildMode() {
		Run("50; Alt Horizontal=1");
		// Reaching 72 degrees in 50 frames is 72 degrees a second, or 1.44 a frame.
		Assert.Equal(72, Game.Heading(Find("Camera Rig")), 1);
		Run("1; Build Keyboard", "50; Alt Horizontal=1");
		Assert.Equal(72, Game.Heading(Find("Camera Rig")), 1);
	}

	[Fact]
	public void BuildModeSwitchesThePointerWhichFollowsMouseOrStick() {
		Transform cam = Find("Main Camera");
		// With the mouse at the screen centre, the pointer sits three units along the camera's
		// forward.
		Run("1; Build Keyboard; mouse=400,300");
		Assert.True(Placer.enabled && Find("Pointer").GetComponent<MeshRenderer>().enabled && Find("Pointer Particles"));
		Near(cam.position + cam.forward * 3, Find("Pointer").position);
		// Leaves keyboard build mode, enters controller build mode and pushes the stick for 10
		// frames.
		Run("1; Build Keyboard", "1; Build Controller", "10; Alt Horizontal=1");
		// 40 px right of the centre, 3 units ahead: 0.1 of the half width at that depth.
		Near(cam.position + cam.forward * 3 + cam.right * (0.1f * System.MathF.Tan(System.MathF.PI / 6) * 3 * 4 / 3), Find("Pointer").position);
		Run("1; Build Controller");
		// A second Build Controller leaves build mode: placement and the pointer's renderer are
		// off, and the particles can no longer be found.
		Assert.False(Placer.enabled || Find("Pointer").GetComponent<MeshRenderer>().enabled || Find("Pointer Particles"));
	}

	[Fact]
	public void ChangeCyclesThroughTheUnlockedTypes() {
		// With buildMax set to 1 by Build, buildType goes 0 → 1 → 0.
		Run("1; Build Keyboard", "1; Change");
		Assert.Equal(1, Placer.buildType);
		Run("1; Change");
		Assert.Equal(0, Placer.buildType);
	}

	[Fact]
	public void PreviewShowsAtTheGridSpotOnlyWhenAffordableAndGoesAfterBuildMode() {
		// Mouse (700, 250) is right of and below the centre and aims at the cell centred on (2.5,
		// 0.5, 0.5).
		Run("1; Build Keyboard; mouse=700,250", "1");
		Assert.Equal(1, Count("Conductor Preview"));
		Near(new Vector3(2.5f, 0.5f, 0.5f), Find("Conductor Preview").position);
		// An inventory of 0 is below the conductor's cost of 1, so the preview goes.
		Inv.inventory = 0;
		Run("1");
		Assert.Equal(0, Count("Conductor Preview"));
		Inv.inventory = 6;
		// The preview is still there in the frame that ends build mode and is gone one frame
		// later.
		Run("1", "1; Build Keyboard");
		Assert.Equal(1, Count("Conductor Preview"));
		Run("1");
		Assert.Equal(0, Count("Conductor Preview"));
	}

	[Fact]
	public void FirePlacesOnTheGridSpotAndPaysTheCost() {
		Run("1; Build Keyboard; mouse=700,250", "1; Fire1");
		Near(new Vector3(2.5f, 0.5f, 0.5f), Find("Conductor").position);
		// Cost 1: the inventory goes from 6 to 5.
		Assert.Equal(5, Inv.inventory);
	}

	[Fact]
	public void PlacementIsRefusedWhenTakenFarOffLayerNineOrTooDear() {
		Run("1; Build Keyboard; mouse=700,250", "1");
		// Taken: the type's check box, pushed one cell ahead, meets a building there.
		Placer.zCheckOffsets[0] = 1;
		// With the offset at 1, the check lands at z 1.5, where this conductor stands.
		Put(0, 2.5f, 1.5f);
		Run("1; Fire1");
		Assert.Equal(1, Count("Conductor"));
		Placer.zCheckOffsets[0] = 0;
		// Too dear.
		Inv.inventory = 0;
		Run("1; Fire1");
		Assert.Equal(1, Count("Conductor"));
		Inv.inventory = 6;
		// Off layer 9: the ray meets the player.
		Run("1; Fire1; mouse=400,250");
		Assert.Equal(1, Count("Conductor"));
		// Five units or more from the player.
		GameObject.Find("Camera Rig").GetComponent<CameraFollow>().enabled = false;
		// From x -3, the cell at 2.5 is 5.5 away; with the camera follow off, the pointer's ray
		// stays where it was.
		Find("Player").position = new Vector3(-3, 0.5f, 0.5f);
		Run("1; Fire1; mouse=700,250");
		Assert.Equal(1, Count("Conductor"));
		// No attempt was paid for, so the inventory is still 6.
		Assert.Equal(6, Inv.inventory);
	}

	[Fact]
	public void RotateTurnsTheHelperAndLaterBuildings() {
		Run("1; Rotate");
		// One Rotate press gives 90 degrees.
		Assert.Equal(90, Game.Heading(Find("Placement Helper")), 1);
		Run("1; Build Keyboard; mouse=700,250", "1; Fire1");
		Assert.Equal(90, Game.Heading(Find("Conductor")), 1);
	}

	[Fact]
	public void PowerFallsOneAStepAndEndsAfterTheSeventhConductor() {
		// Nine buildings on z 5.5, one unit apart, from x -4.5 to 3.5; index 0 is the source and
		// the rest are conductors.
		PoweredBuilding[] line = Enumerable.Range(0, 9).Select(i => Put(i == 0 ? 1 : 0, i - 4.5f, 5.5f).GetComponent<PoweredBuilding>()).ToArray();
		Run("30");
		// Current drops by one per step, from 8 at the source to 0 at the eighth conductor, which
		// gets no debug mark.
		Assert.Equal(new[] { 8, 7, 6, 5, 4, 3, 2, 1, 0 }, line.Select(b => b.current));
		Assert.DoesNotContain(Debug.lines, l => (l.start + l.end) / 2 == line[8].transform.position);
		// Without its source the line drains.
		Object.Destroy(line[0].gameObject);
		Run("30");
		// Skip(1) leaves out the destroyed source.
		Assert.All(line.Skip(1), b => Assert.Equal(0, b.current));
	}

	[Fact]
	public void StripGlowsWithCurrentAndLeavesAPreview() {
		Put(1, 2.5f, 5.5f);
		GameObject conductor = Put(0, 2.5f, 4.5f);
		Run("10");
		// The strip is the conductor's first child; this is its alpha after 10 frames next to a
		// source.
		Assert.Equal(1.4f, conductor.transform.GetChild(0).GetComponent<MeshRenderer>().material.color.a, 3);
		Run("1; Build Keyboard; mouse=700,250", "1", "1; Build Keyboard");
		Assert.Equal(0, Find("Conductor Preview").childCount);
	}

	[Fact]
	public void PoweredFarmGrowsAPickupAfterOneSecond() {
		GameObject farm = Farm();
		// 40 frames is 0.8 s, too soon; 20 more make 1.2 s, and a pickup appears 0.6 above the
		// farm as its child.
		Run("40");
		Assert.Equal(0, farm.transform.childCount);
		Run("20");
		Near(farm.transform.position + Vector3.up * 0.6f, farm.transform.GetChild(0).position);
	}

	[Fact]
	public void FarmGrowsNoSecondPickupAndNoneWithoutPower() {
		GameObject farm = Farm(), unpowered = Put(2, -3.5f, -3.5f);
		// After 200 frames, four seconds, the powered farm still holds one pickup and the distant
		// unpowered one holds none.
		Run("200");
		Assert.Equal(1, farm.transform.childCount);
		Assert.Equal(0, unpowered.transform.childCount);
	}

	[Fact]
	public void TouchingAPickupCollectsItAndTheFarmChargesAgain() {
		GameObject farm = Farm();
		// 20 frames at 5 units a second move the player 2 units, from x 0.5 to the farm's 2.5.
		Run("60", "20; Horizontal=1");
		Assert.Equal(7, Inv.inventory);
		Assert.Equal(0, farm.transform.childCount);
		// Still standing there, the player takes the next pickup too.
		Run("60");
		Assert.Equal(8, Inv.inventory);
	}

	[Fact]
	public void IconsShowTheInventory() {
		Run("1");
		// Six of the ten icons show for an inventory of 6.
		Assert.Equal(6, Count("Block Icon"));
		Inv.inventory = 2;
		Run("1");
		Assert.Equal(2, Count("Block Icon"));
	}

	[Fact]
	public void ScrollUnlocksAndSelectsTheNextTypeThenFliesOff() {
		// 21 frames to the left carry x from 0.5 to -1.6, within 1 of the scroll's -2.5, so the
		// unit boxes overlap.
		Run("21; Horizontal=-1");
		Assert.Equal(2, Placer.buildMax);
		Assert.Equal(2, Placer.buildType);
		Run("100");
		// 100 frames, two seconds, later the scroll is above y 2; 15 frames after that it is gone.
		Assert.True(Find("Scroll").position.y > 2);
		Run("15");
		Assert.Null(Find("Scroll"));
	}

	[Fact]
	public void ShadowSitsOnTheSurfaceUnderThePlayer() {
		// At the top of the jump, where the player has stopped rising.
		Run("1; Jump", "40");
		Assert.True(Find("Player").position.y > 3);
		// The ground's top is at y 0; the shadow sits 0.01 above it.
		Assert.Equal(0.01f, Find("Shadow").position.y, 2);
		Assert.True(Find("Shadow").GetComponent<SpriteRenderer>().enabled);
		// Past the edge there is no ground below, and the shadow is hidden.
		Run("110; Horizontal=1");
		Assert.False(Find("Shadow").GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void FanSpinEasesTowardItsTarget() {
		Put(1, 2.5f, 5.5f);
		Run("10");
		// Ten frames of speeds 1 - 0.99^k turns a second, 0.02 s each.
		float turned = Enumerable.Range(1, 10).Sum(k => 1 - System.MathF.Pow(0.99f, k)) * 0.02f * 360;
		// The acos of forward.z is the angle turned away from +z.
		Assert.Equal(turned, System.MathF.Acos(Find("Fan").forward.z) * 180 / System.MathF.PI, 1);
	}

	[Fact]
	public void DebugCrossesMarkTheBuildSpotAndFedBuildings() {
		Put(1, -3.5f, 5.5f);
		Put(0, -3.5f, 4.5f);
		Run("1; Build Keyboard; mouse=700,250", "1; Fire1");
		// Green (g 1, b 0) gives three lines of length 2 crossing at the build cell; cyan has b 1
		// and gives three lines of length 6 at the fed conductor.
		Assert.Equal(3, Debug.lines.Count(l => l.color.g == 1 && l.color.b == 0 && (l.start + l.end) / 2 == new Vector3(2.5f, 0.5f, 0.5f) && Vector3.Distance(l.start, l.end) == 2));
		Assert.Equal(3, Debug.lines.Count(l => l.color.b == 1 && (l.start + l.end) / 2 == new Vector3(-3.5f, 0.5f, 4.5f) && Vector3.Distance(l.start, l.end) == 6));
	}

	[Fact]
	public void GridSnapFloorsTowardNegativeInfinity() {
		// Floors each value: 2.7 → 2, -2.3 → -3, and a whole -2 stays -2; a vector is rounded
		// component by component.
		Assert.Equal(2, CustomMath.RoundCustom(2.7f));
		Assert.Equal(-3, CustomMath.RoundCustom(-2.3f));
		Assert.Equal(-2, CustomMath.RoundCustom(-2f));
		Assert.Equal(new Vector3(2, -2, 4), CustomMath.RoundCustom(new Vector3(2.3f, -2f, 4.8f)));
	}
}
