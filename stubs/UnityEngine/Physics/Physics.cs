// Stand-in for Unity's Physics: a plain step for bodies against axis-aligned boxes, rays and box checks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		const float kContactTolerance = 0.01f;
		/// <summary>
		/// One fixed friction is used for every floor contact, whereas Unity takes friction from
		/// the colliders' physic materials.
		/// </summary>
		const float kFriction = 0.6f;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static bool Has(HashSet<(Collider, Collider)> pairs, Collider a, Collider b)
		{
			return pairs.Contains((a, b)) || pairs.Contains((b, a));
		}

		static bool Live(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static bool InMask(Collider c, int layerMask, QueryTriggerInteraction query)
		{
			return Live(c) && (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore);
		}

		static int Depth(Component c)
		{
			int depth = 0;
			for (Transform t = c.transform.parent; t != null; t = t.parent)
			{
				depth++;
			}
			return depth;
		}

		/// <summary>The topmost Rigidbody above a collider: colliders under one such body never meet.</summary>
		static Rigidbody RootBody(Collider c)
		{
			Rigidbody root = null;
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody body = t.GetComponent<Rigidbody>();
				if (body != null)
				{
					root = body;
				}
			}
			return root;
		}

		static float Overlap(Bounds a, Bounds b, int axis)
		{
			return Math.Min(a.max[axis], b.max[axis]) - Math.Max(a.min[axis], b.min[axis]);
		}

		static bool Overlaps(Bounds a, Bounds b, float tolerance)
		{
			return Overlap(a, b, 0) > -tolerance && Overlap(a, b, 1) > -tolerance && Overlap(a, b, 2) > -tolerance;
		}

		/// <summary>
		/// Once per fixed step: moves bodies, pushes them out of solid colliders without a moving body of
		/// their own (two moving bodies pass through each other) and sends the trigger and collision messages.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = Object.FindObjectsOfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy).OrderBy(Depth).ToList();
			Dictionary<Rigidbody, Vector3> moved = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
			foreach (Rigidbody body in bodies)
			{
				if (!body.isKinematic && !body.sleeping)
				{
					// Constraints and angular velocity are not applied here, whereas Unity freezes
					// constrained axes and rotates bodies.
					Vector3 v = body.velocity + ((body.useGravity ? gravity : Vector3.zero) + body.acceleration) * dt;
					body.velocity = v / (1f + body.drag * dt);
					moved[body] = body.velocity * dt;
				}
				body.acceleration = Vector3.zero;
			}
			// World positions are computed before any is set, then set parents first, so a body under
			// another keeps its own motion.
			List<Vector3> targets = bodies.Select(b => moved.ContainsKey(b) ? b.transform.position + moved[b] : Vector3.zero).ToList();
			for (int i = 0; i < bodies.Count; i++)
			{
				if (moved.ContainsKey(bodies[i]))
				{
					bodies[i].transform.position = targets[i];
				}
			}

			List<Collider> colliders = Object.FindObjectsOfType<Collider>().Where(Live).ToList();
			Dictionary<Collider, Rigidbody> roots = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
			Dictionary<Collider, Rigidbody> attached = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
			Dictionary<Collider, Bounds> bounds = new Dictionary<Collider, Bounds>(ReferenceEqualityComparer.Instance);
			foreach (Collider c in colliders)
			{
				roots[c] = RootBody(c);
				attached[c] = c.attachedRigidbody;
				// Each collider is tested as its world bounds box, whereas Unity tests the
				// collider's actual shape.
				bounds[c] = c.bounds;
			}
			HashSet<(Collider, Collider)> nowTriggers = new HashSet<(Collider, Collider)>();
			HashSet<(Collider, Collider)> nowContacts = new HashSet<(Collider, Collider)>();
			List<Action> messages = new List<Action>();
			foreach (Rigidbody body in bodies)
			{
				foreach (Collider c in colliders.Where(c => attached[c] == body))
				{
					Bounds cb = c.bounds;
					foreach (Collider o in colliders)
					{
						if (ReferenceEquals(roots[o], roots[c]))
						{
							continue;
						}
						if (c.isTrigger || o.isTrigger)
						{
							if (!Has(nowTriggers, c, o) && Overlaps(cb, bounds[o], 0f))
							{
								nowTriggers.Add((c, o));
								if (!Has(triggers, c, o))
								{
									messages.Add(() => SendBoth("OnTriggerEnter", c, o, x => x));
								}
							}
						}
						else if (!body.isKinematic && (attached[o] == null || attached[o].isKinematic) && Overlaps(cb, bounds[o], kContactTolerance))
						{
							Collision collision = Resolve(body, cb, bounds[o], moved.TryGetValue(body, out Vector3 m) ? m : Vector3.zero);
							cb = c.bounds;
							nowContacts.Add((c, o));
							if (!Has(contacts, c, o))
							{
								messages.Add(() => SendBoth("OnCollisionEnter", c, o, x => new Collision { collider = x, impulse = collision.impulse, contacts = collision.contacts }));
							}
						}
					}
				}
			}
			// Only OnTriggerEnter, OnTriggerExit and OnCollisionEnter are sent, whereas Unity also
			// sends OnTriggerStay, OnCollisionStay and OnCollisionExit.
			foreach ((Collider a, Collider b) in triggers)
			{
				if (!Has(nowTriggers, a, b) && Live(a) && Live(b))
				{
					messages.Add(() => SendBoth("OnTriggerExit", a, b, x => x));
				}
			}
			triggers = nowTriggers;
			contacts = nowContacts;
			foreach (Action message in messages)
			{
				message();
			}
		}

		/// <summary>
		/// Pushes the body (collider box a, moved by moved this step) out of box b: along an axis on which
		/// they were apart before the move if there is one, else along the axis of least penetration.
		/// </summary>
		static Collision Resolve(Rigidbody body, Bounds a, Bounds b, Vector3 moved)
		{
			int axis = -1;
			float depth = 0f, side = 0f;
			bool wasApart = false;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
				bool cameFromAbove = up + moved[i] <= 0f, apart = cameFromAbove || down - moved[i] <= 0f;
				float s = (apart ? cameFromAbove : up < down) ? 1f : -1f;
				float d = s > 0f ? up : down;
				if (axis < 0 || (apart && !wasApart) || (apart == wasApart && d < depth))
				{
					axis = i;
					depth = d;
					side = s;
					wasApart = apart;
				}
			}
			Vector3 delta = Vector3.zero;
			Vector3 velocity = body.velocity;
			if (depth > 0f)
			{
				Vector3 push = Vector3.zero;
				push[axis] = side * depth;
				body.transform.position += push;
			}
			if (velocity[axis] * side < 0f)
			{
				delta[axis] = -velocity[axis];
				velocity[axis] = 0f;
				float speed = velocity.magnitude;
				if (axis == 1 && side > 0f && speed > 0f)
				{
					// Friction on a floor: the sliding speed loses kFriction times the stopped fall speed.
					delta -= velocity * (Math.Min(speed, kFriction * delta.y) / speed);
				}
				body.velocity = body.velocity + delta;
			}
			Vector3 point = new Vector3(
				(Math.Max(a.min.x, b.min.x) + Math.Min(a.max.x, b.max.x)) * 0.5f,
				(Math.Max(a.min.y, b.min.y) + Math.Min(a.max.y, b.max.y)) * 0.5f,
				(Math.Max(a.min.z, b.min.z) + Math.Min(a.max.z, b.max.z)) * 0.5f);
			point[axis] = side > 0f ? b.max[axis] : b.min[axis];
			// Only the contact point is filled, whereas Unity's ContactPoint also gives the normal
			// and both colliders.
			return new Collision { impulse = delta * body.mass, contacts = new[] { new ContactPoint { point = point } } };
		}

		/// <summary>Sends a message to each side's object (and its body's object) with what the other side gets to see.</summary>
		static void SendBoth(string message, Collider a, Collider b, Func<Collider, object> arg)
		{
			Send(message, a, arg(b));
			Send(message, b, arg(a));
		}

		static void Send(string message, Collider to, object arg)
		{
			if (to == null)
			{
				return;
			}
			GameObject go = to.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != go && body.gameObject != null)
			{
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!InMask(c, layerMask, queryTriggerInteraction))
				{
					continue;
				}
				Bounds b = c.bounds;
				float near = 0f, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f)
					{
						if (origin[i] < b.min[i] || origin[i] > b.max[i])
						{
							far = -1f;
						}
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && !b.Contains(origin) && (hitInfo.collider == null || near < hitInfo.distance))
				{
					hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>Whether any collider in the mask overlaps the box; the orientation is taken as identity.</summary>
		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			Bounds box = new Bounds(center, halfExtents * 2f);
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (InMask(c, layerMask, queryTriggerInteraction) && Overlaps(box, c.bounds, 0f))
				{
					return true;
				}
			}
			return false;
		}
	}
}
