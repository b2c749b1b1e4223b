// The start: does the engine's part for src/. Builds the scene, reads lines "FRAMES; item; item…"
// from standard input, runs those frames with that input and prints what the screen would show.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Static state shared by Main and the tests: Build resets it, Run advances it and Show reads it.
/// </summary>
public static class Game {
	/// <summary>
	/// Frames run since the last Build; Run adds one per Engine.Frame and Show prints it as the
	/// header.
	/// </summary>
	public static int frames;
	/// <summary>
	/// Real building prefabs indexed by type (0 conductor, 1 source, 2 farm); the tests copy them
	/// with Instantiate.
	/// </summary>
	public static GameObject[] buildings;

	/// <summary>
	/// Prints the frame-0 scene before any input, then the scene after each line, until ReadLine
	/// returns null at the end of input.
	/// </summary>
	public static void Main() {
		Build();
		System.Console.Write(Show());
		string line;
		while((line = System.Console.ReadLine()) != null) {
			Run(line);
			System.Console.Write(Show());
		}
	}

	/// <summary>
	/// Clears the engine first so it can be called again, as each test does; then fixes each frame
	/// at 0.02 s on an 800×600 screen with the mouse at its centre.
	/// </summary>
	public static void Build() {
		Engine.Clear();
		frames = 0;
		Time.deltaTime = 0.02f;
		Screen.width = 800;
		Screen.height = 600;
		Input.mousePosition = new Vector3(400, 300, 0);

		// A 20×1×20 ground on layer 9 centred at y -0.5, so its top is at y 0 and it spans -10 to
		// 10 in x and z; the unit player box at y 0.5 rests on it.
		Box(Make("Ground", null, new Vector3(0, -0.5f, 0), 9), new Vector3(20, 1, 20), false);
		GameObject player = Make("Player", null, new Vector3(0.5f, 0.5f, 0.5f));
		player.AddComponent<Rigidbody>();
		Box(player, Vector3.one, false);
		player.AddComponent<Inventory>().inventory = 6;
		player.AddComponent<PlayerCotrol>();
		GameObject poncho = Make("Poncho", player.transform, Vector3.zero);
		GameObject shadow = Make("Shadow", poncho.transform, Vector3.zero);
		shadow.AddComponent<SpriteRenderer>();
		shadow.AddComponent<ShadowBehavior>();
		Make("Facing Object", player.transform, Vector3.forward);
		GameObject icons = Make("Block Icons", player.transform, new Vector3(0, 2, 0));
		// Ten icons spaced 0.2 apart, from x -0.9 (i = 0) to 0.9 (i = 9).
		for(int i = 0; i < 10; i++) Make("Block Icon", icons.transform, new Vector3(i * 0.2f - 0.9f, 0, 0));
		icons.AddComponent<InventoryVisuals>();

		GameObject rig = Make("Camera Rig", null, player.transform.position);
		rig.AddComponent<CameraFollow>();
		rig.AddComponent<CameraControl>();
		// Five up and five back of the rig; LookAt then tilts it 45 degrees down toward the rig.
		GameObject cam = Make("Main Camera", rig.transform, new Vector3(0, 5, -5));
		cam.AddComponent<Camera>();
		cam.transform.LookAt(rig.transform);
		// Three units ahead along the camera's view, since it is a child of the camera.
		GameObject pointer = Make("Pointer", cam.transform, Vector3.forward * 3);
		pointer.AddComponent<MeshRenderer>();
		pointer.AddComponent<PointerBehavior>();
		Placement placement = pointer.AddComponent<Placement>();
		Make("Pointer Particles", pointer.transform, Vector3.zero);
		Make("Placement Helper", null, Vector3.zero).AddComponent<RotateControl>();
		GameObject scroll = Make("Scroll", null, new Vector3(-2.5f, 0.5f, 0.5f));
		Box(scroll, Vector3.one, true);
		scroll.AddComponent<ScrollPickUp>();

		// Building types: a conductor, a source and a farm; the scroll unlocks the farm.
		GameObject pickup = Prefab("Block Pickup", 0);
		Box(pickup, Vector3.one * 1.5f, true);
		pickup.AddComponent<PickUp>();
		// Each type gets a layer-9 building and a layer-0 preview, both prefabs, so neither is in
		// the scene until copied.
		buildings = new GameObject[3];
		placement.previews = new GameObject[3];
		for(int type = 0; type < 3; type++) {
			buildings[type] = Building(type, false, pickup);
			placement.previews[type] = Building(type, true, pickup);
		}
		placement.buildings = buildings;
		// 1 << 9 is 512, a mask with only bit 9 set, the layer given to the ground and to real
		// buildings.
		placement.objects = 1 << 9;
		placement.zCheckOffsets = new float[3];
		placement.yCheckOffsets = new float[3];
		// One entry per type in each array; Repeat yields copies of the struct, 0.45 on each axis.
		placement.checkBoxes = Enumerable.Repeat(Vector3.one * 0.45f, 3).ToArray();
		// Costs by type index: a conductor costs 1, a source or a farm 2.
		placement.costs = new[] { 1, 2, 2 };
		placement.buildMax = 1;
	}

	static readonly string[] names = { "Conductor", "Source", "Farm" };

	/// <summary>
	/// A preview (layer 0) gets FrameLife and no collider or PoweredBuilding; a real building
	/// (layer 9) gets a unit box and PoweredBuilding, with conductor set for type 0 and source for
	/// type 1, so the farm is neither.
	/// </summary>
	static GameObject Building(int type, bool preview, GameObject pickup) {
		GameObject go = Prefab(names[type] + (preview ? " Preview" : ""), preview ? 0 : 9);
		if(preview) {
			go.AddComponent<FrameLife>();
		} else {
			Box(go, Vector3.one, false);
			PoweredBuilding power = go.AddComponent<PoweredBuilding>();
			power.conductor = type == 0;
			power.source = type == 1;
		}
		// The strip and the fan are added to previews as well as to real buildings; only the real
		// farm gets BlockFarm, fed the pickup prefab.
		if(type == 0) {
			GameObject strip = Make("Strip", go.transform, Vector3.up * 0.3f);
			strip.AddComponent<MeshRenderer>();
			strip.AddComponent<StripParent>();
		}
		if(type == 1) Make("Fan", go.transform, Vector3.up * 0.5f).AddComponent<SmoothSpin>().target = 1;
		if(type == 2 && !preview) go.AddComponent<BlockFarm>().pickup = pickup;
		return go;
	}

	/// <summary>
	/// The parent is set before the local position, so the position is relative to that parent;
	/// layer defaults to 0.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position, int layer = 0) {
		GameObject go = new GameObject(name) { layer = layer };
		go.transform.SetParent(parent);
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// The prefab flag keeps the object and its children out of Engine.scene and GameObject.Find,
	/// though it stays in Engine.objects.
	/// </summary>
	static GameObject Prefab(string name, int layer) {
		GameObject go = Make(name, null, Vector3.zero, layer);
		go.prefab = true;
		return go;
	}

	static void Box(GameObject go, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
	}

	// "FRAMES; Axis=value; mouse=X,Y; Button": axes hold for the line's frames, buttons are
	// pressed in its first frame.
	public static void Run(string line) {
		// Items are trimmed, so "50; Horizontal=1" gives "50" and "Horizontal=1".
		string[] items = line.Split(';').Select(s => s.Trim()).ToArray();
		// Axes reset on each line, so an axis not named reads 0; the mouse position carries over
		// from earlier lines.
		Input.axes.Clear();
		// Skip(1) leaves out the frame count; empty items, as from a trailing ';', are ignored.
		foreach(string item in items.Skip(1).Where(s => s != "")) {
			string[] kv = item.Split('=');
			if(kv.Length == 1) {
				// Engine.Frame clears pressed buttons at the end of the first frame; with a count
				// of 0 a button waits for the next line's frames.
				Input.pressed.Add(item);
			} else if(kv[0] == "mouse") {
				// "mouse=700,250" sets (700, 250, 0).
				float[] xy = kv[1].Split(',').Select(Number).ToArray();
				Input.mousePosition = new Vector3(xy[0], xy[1], 0);
			} else {
				Input.axes[kv[0]] = Number(kv[1]);
			}
		}
		// An empty count runs no frames; any other text that is not a number makes int.Parse
		// throw.
		int count = items[0] == "" ? 0 : int.Parse(items[0]);
		for(int i = 0; i < count; i++) {
			Engine.Frame();
			frames++;
		}
	}

	static float Number(string s) {
		// Invariant culture, so "0.5" parses the same under any locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A header, then each active root object with its subtree, then each debug line drawn in the
	/// last frame as its midpoint, length and colour; a line from (1,0,0) to (3,0,0) prints
	/// midpoint (2.00, 0.00, 0.00) and length 2.00.
	/// </summary>
	public static string Show() {
		StringBuilder text = new StringBuilder($"frame {frames}\n");
		foreach(GameObject go in Engine.scene.Where(o => o.transform.parent == null)) Show(go, "", text);
		foreach(var l in Debug.lines) {
			text.Append($"line {(l.start + l.end) / 2} length {Vector3.Distance(l.start, l.end):F2} {l.color}\n");
		}
		return text.ToString();
	}

	// Degrees of turn about the vertical, from +z toward +x.
	public static float Heading(Transform t) {
		// Forward (1,0,0) gives 90, (0,0,1) gives 0 and (0,0,-1) gives 180.
		return System.MathF.Atan2(t.forward.x, t.forward.z) * 180 / System.MathF.PI;
	}

	static void Show(GameObject go, string indent, StringBuilder text) {
		text.Append($"{indent}{go.name} {go.transform.position} heading {Heading(go.transform):F0}");
		// GetComponentsInChildren gathers the whole active subtree, so the filter keeps only this
		// object's own components.
		foreach(Component c in go.transform.GetComponentsInChildren(typeof(Component)).Where(c => c.gameObject == go)) {
			// Scripts list their public int, float and bool fields; renderers show enabled, and
			// mesh renderers also show the material alpha; Transform and Camera add nothing.
			if(c is MonoBehaviour) {
				text.Append($" | {c.GetType().Name}");
				foreach(FieldInfo field in c.GetType().GetFields().Where(fi => fi.FieldType == typeof(int) || fi.FieldType == typeof(float) || fi.FieldType == typeof(bool))) {
					text.Append(string.Format(CultureInfo.InvariantCulture, " {0}={1}", field.Name, field.GetValue(c)));
				}
			}
			if(c is Renderer r) text.Append($" | {c.GetType().Name} enabled={r.enabled}");
			if(c is MeshRenderer m) text.Append($" alpha={m.material.color.a:F2}");
		}
		text.Append('\n');
		for(int i = 0; i < go.transform.childCount; i++) {
			GameObject child = go.transform.GetChild(i).gameObject;
			// Children with activeSelf false are left out, together with their subtrees.
			if(child.activeSelf) Show(child, indent + "  ", text);
		}
	}
}
