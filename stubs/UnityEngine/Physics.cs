// A stand-in for the Unity engine, not the engine: axis-aligned box colliders, the queries that src/
// makes, rigid bodies under gravity pushed out of solid boxes, and trigger entry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		internal HashSet<Collider> inside = new HashSet<Collider>();
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public Transform transform;
		public float distance;
	}

	public static class Physics {
		/// <summary>
		/// No layer mask is applied here, so any collider can be hit, unlike Unity, whose default
		/// mask leaves out the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Cast(origin, Vector3.zero, direction, float.PositiveInfinity, out hit);

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hit) => Cast(center, halfExtents, direction, float.PositiveInfinity, out hit);

		/// <summary>
		/// The cast box stays axis-aligned, with the absolute of its rotated half extents, unlike
		/// Unity, which sweeps the oriented box.
		/// </summary>
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hit, Quaternion orientation, float maxDistance) => Cast(center, Abs(orientation * halfExtents), direction, maxDistance, out hit);

		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) {
			Vector3 h = Abs(orientation * halfExtents);
			return Colliders().Any(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(c, center, h) != null);
		}

		static IEnumerable<BoxCollider> Colliders(IEnumerable<GameObject> among = null) => (among ?? Engine.scene).SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => !c.destroyed);

		static Vector3 Abs(Vector3 v) => new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z));

		static void Bounds(BoxCollider c, out Vector3 center, out Vector3 half) {
			Quaternion r = c.transform.rotation;
			center = c.transform.position + r * c.center;
			half = Abs(r * (c.size / 2));
		}

		// How deep the box overlaps the collider on each axis, or null where they do not overlap.
		static Vector3? Overlap(BoxCollider c, Vector3 center, Vector3 half) {
			Bounds(c, out Vector3 bc, out Vector3 bh);
			Vector3 depth = bh + half - Abs(center - bc);
			return depth.x > 1e-4f && depth.y > 1e-4f && depth.z > 1e-4f ? depth : null;
		}

		// Sweeps a box (a point where half is zero) along the direction: the nearest collider it
		// enters, leaving out those it overlaps at the start.
		static bool Cast(Vector3 origin, Vector3 half, Vector3 direction, float maxDistance, out RaycastHit hit) {
			hit = default;
			Vector3 d = Vector3.Normalize(direction);
			foreach(BoxCollider c in Colliders()) {
				Bounds(c, out Vector3 bc, out Vector3 bh);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for(int i = 0; i < 3; i++) {
					float lo = bc[i] - bh[i] - half[i] - origin[i], hi = bc[i] + bh[i] + half[i] - origin[i];
					if(MathF.Abs(d[i]) < 1e-6f) {
						miss |= lo >= 0 || hi <= 0;
						continue;
					}
					float t1 = Math.Min(lo / d[i], hi / d[i]), t2 = Math.Max(lo / d[i], hi / d[i]);
					if(t1 > near) {
						near = t1;
						axis = i;
					}
					far = Math.Min(far, t2);
				}
				if(miss || axis < 0 || near < 0 || near > far || near > maxDistance || (hit.transform != null && near >= hit.distance)) continue;
				Vector3 normal = Vector3.zero, p = origin + d * near;
				normal[axis] = -MathF.Sign(d[axis]);
				for(int i = 0; i < 3; i++) p[i] = Math.Clamp(p[i], bc[i] - bh[i], bc[i] + bh[i]);
				hit = new RaycastHit { point = p, normal = normal, transform = c.transform, distance = near };
			}
			return hit.transform != null;
		}

		// Each body gains gravity, moves, is pushed out of solid boxes along the axis of least
		// overlap, and enters triggers.
		internal static void Simulate(List<GameObject> present) {
			foreach(Rigidbody rb in present.SelectMany(o => o.components.OfType<Rigidbody>())) {
				BoxCollider own = rb.GetComponent<BoxCollider>();
				rb.velocity.y -= 9.81f * Time.deltaTime;
				rb.transform.position += rb.velocity * Time.deltaTime;
				HashSet<Collider> now = new HashSet<Collider>();
				foreach(BoxCollider c in Colliders(present).Where(c => c.gameObject != rb.gameObject)) {
					Bounds(own, out Vector3 center, out Vector3 half);
					Vector3? depth = Overlap(c, center, half);
					if(depth == null) continue;
					if(c.isTrigger) {
						now.Add(c);
						continue;
					}
					Vector3 dv = depth.Value;
					int axis = dv.x < dv.y && dv.x < dv.z ? 0 : dv.y < dv.z ? 1 : 2;
					Bounds(c, out Vector3 bc, out Vector3 bh);
					Vector3 push = Vector3.zero;
					push[axis] = center[axis] < bc[axis] ? -dv[axis] : dv[axis];
					rb.transform.position += push;
					rb.velocity[axis] = 0;
				}
				// Only the trigger's scripts get OnTriggerEnter here, and no exit or collision
				// messages are sent, unlike Unity, which informs both objects and also sends
				// OnTriggerExit and OnCollisionEnter.
				foreach(Collider t in now.Where(t => !rb.inside.Contains(t))) {
					foreach(MonoBehaviour m in t.gameObject.components.OfType<MonoBehaviour>().ToList()) {
						if(!m.destroyed) Engine.Send(m, "OnTriggerEnter", own);
					}
				}
				rb.inside = now;
			}
		}
	}
}
