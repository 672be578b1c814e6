// A plain stand-in of Unity's physics: gravity, bodies moved by their velocity, box colliders with
// contact messages and push-out, and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		internal const float step = 0.02f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() => touching.Clear();

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray.origin, ray.direction, out hit, distance);

		// The nearest box the ray meets within the distance; a box the ray starts in is not met.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = default;
			direction = direction.normalized;
			foreach (var box in GameObject.Every<Collider>())
			{
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++)
				{
					float low = box.transform.position[axis] - box.size[axis] / 2 - origin[axis];
					float high = low + box.size[axis];
					if (direction[axis] == 0) { if (low > 0 || high < 0) far = float.NegativeInfinity; continue; }
					float a = low / direction[axis], b = high / direction[axis];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near > 0 && near <= far && near <= distance)
				{
					distance = near;
					hit = new RaycastHit { point = origin + direction * near, collider = box };
				}
			}
			return hit.collider != null;
		}

		// One step: gravity and velocity move each body; a body that starts to overlap a box sends
		// OnCollisionEnter (OnTriggerEnter where either is a trigger) to both, and a solid box pushes it
		// out along the shallowest axis, stopping its velocity on that axis.
		internal static void Step()
		{
			var colliders = GameObject.Every<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var body in GameObject.Every<Rigidbody>())
			{
				body.velocity.y -= 9.81f * step;
				body.transform.position += body.velocity * step;
				var mine = body.GetComponent<Collider>();
				if (mine == null) continue;
				foreach (var other in colliders)
				{
					if (other == mine) continue;
					var apart = other.transform.position - mine.transform.position;
					int shallowest = 0;
					var overlap = Vector3.zero;
					for (int axis = 0; axis < 3; axis++)
					{
						overlap[axis] = (mine.size[axis] + other.size[axis]) / 2 - Math.Abs(apart[axis]);
						if (overlap[axis] < overlap[shallowest]) shallowest = axis;
					}
					if (overlap[shallowest] <= 0) continue;
					now.Add((mine, other));
					bool trigger = mine.isTrigger || other.isTrigger;
					if (!trigger)
					{
						var position = body.transform.position;
						position[shallowest] -= Math.Sign(apart[shallowest]) * overlap[shallowest];
						body.transform.position = position;
						body.velocity[shallowest] = 0;
					}
					if (touching.Contains((mine, other))) continue;
					if (trigger)
					{
						Engine.Send(body.gameObject, "OnTriggerEnter", other);
						Engine.Send(other.gameObject, "OnTriggerEnter", mine);
						continue;
					}
					Engine.Send(body.gameObject, "OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = other } } });
					Engine.Send(other.gameObject, "OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = mine } } });
				}
			}
			touching = now;
		}
	}
}
