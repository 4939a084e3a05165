// Stand-in for Unity's physics: sphere colliders, triggers, collisions, raycasts and rigidbodies
// that move by their velocity. No gravity and no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;
		public void AddForce(float x, float y, float z) { velocity += new Vector3(x, y, z) * Time.fixedDeltaTime; }
	}

	public class Collision {
		public GameObject gameObject { get; }
		internal Collision(GameObject other) { gameObject = other; }
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

		// The nearest collider that the ray meets within distance; one that holds the origin is skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) {
			hit = default;
			Vector3 d = direction.normalized;
			foreach (var c in GameObject.Live<SphereCollider>()) {
				Vector3 oc = c.transform.position - origin;
				float r2 = c.radius * c.radius, along = Vector3.Dot(oc, d), off = oc.sqrMagnitude - along * along;
				if (oc.sqrMagnitude <= r2 || off > r2) continue;
				float t = along - MathF.Sqrt(r2 - off);
				if (t >= 0 && t <= distance) { distance = t; hit.collider = c; }
			}
			return hit.collider != null;
		}

		// One fixed step: moves the rigidbodies, then sends enter and exit messages for pairs that
		// began or stopped overlapping.
		internal static void Step() {
			foreach (var body in GameObject.Live<Rigidbody>())
				if (!body.isKinematic) body.transform.position += body.velocity * Time.fixedDeltaTime;
			var colliders = GameObject.Live<SphereCollider>();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					var (a, b) = (colliders[i], colliders[j]);
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
					now.Add((a, b));
					if (touching.Contains((a, b)) || !Active(a) || !Active(b)) continue;
					if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
					else { Tell(a, "OnCollisionEnter", new Collision(b.gameObject)); Tell(b, "OnCollisionEnter", new Collision(a.gameObject)); }
				}
			foreach (var (a, b) in touching)
				if (!now.Contains((a, b)) && Active(a) && Active(b) && (a.isTrigger || b.isTrigger)) {
					Tell(a, "OnTriggerExit", b);
					Tell(b, "OnTriggerExit", a);
				}
			touching = now;
		}

		static bool Active(Collider c) => c && c.gameObject.activeInHierarchy;

		static void Tell(Collider c, string message, object value) {
			if (Active(c)) c.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
