// Stand-in of the Unity engine API (UnityEngine.Rigidbody, Collider, SphereCollider, BoxCollider,
// PhysicMaterial, Collision, ContactPoint, Physics). Physics is not rebuilt: bodies integrate velocity
// and gravity each fixed step, stand on the floor (objects tagged "bg"), push each other apart as spheres, and the
// collision and trigger messages are sent as Unity sends them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public sealed class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { m_Name = name; }
		public float bounciness { get; set; }
		public float dynamicFriction { get; set; } = 0.6f;
		internal PhysicMaterial Copy() { PhysicMaterial m = (PhysicMaterial)ShallowClone(); m.m_Name = name + " (Instance)"; return m; }
	}

	public sealed class Rigidbody : Component
	{
		internal Vector3 m_Force, m_Torque;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public bool detectCollisions { get; set; } = true;
		public float maxAngularVelocity { get; set; } = 7f;
		bool m_Sleeping;

		internal void Integrate(float dt, Vector3 gravity)
		{
			if (isKinematic) { m_Force = m_Torque = Vector3.zero; return; }
			if (m_Sleeping && m_Force == Vector3.zero && velocity == Vector3.zero && !useGravity) return;
			m_Sleeping = false;
			Vector3 v = velocity + m_Force * dt;
			if (useGravity) v += gravity * dt;
			v *= 1f / (1f + drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			velocity = v;
			transform.position += v * dt;

			Vector3 w = angularVelocity + m_Torque * dt;
			w *= 1f / (1f + angularDrag * dt);
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
			if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
			angularVelocity = w;
			float ang = w.magnitude * dt * Mathf.Rad2Deg;
			if (ang > 1e-6f) transform.rotation = Quaternion.AngleAxis(ang, w) * transform.rotation;
			m_Force = m_Torque = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		internal PhysicMaterial m_Material;
		internal bool m_MaterialInstanced;
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public PhysicMaterial sharedMaterial { get { return m_Material; } set { m_Material = value; m_MaterialInstanced = false; } }
		public PhysicMaterial material
		{
			get
			{
				if (!m_MaterialInstanced)
				{
					m_Material = m_Material == null ? new PhysicMaterial("Default (Instance)") : m_Material.Copy();
					m_MaterialInstanced = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_MaterialInstanced = true; }
		}
		internal override void OnCloned(Dictionary<Object, Object> map)
		{
			if (m_MaterialInstanced && m_Material != null) m_Material = m_Material.Copy();
		}
		internal float Bounciness { get { return m_Material == null ? 0f : m_Material.bounciness; } }
		internal float Friction { get { return m_Material == null ? 0.6f : m_Material.dynamicFriction; } }
		// world-space half size (rotation ignored) and centre
		internal virtual Vector3 WorldExtents { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal Vector3 WorldCenter { get { return transform.TransformPoint(LocalCenter); } }
		internal virtual float BoundRadius { get { Vector3 e = WorldExtents; return (e.x + e.y + e.z) / 3f; } }
		public Bounds bounds { get { return new Bounds(WorldCenter, WorldExtents * 2f); } }
	}

	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		internal override Vector3 LocalCenter { get { return center; } }
		float MaxScale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override Vector3 WorldExtents { get { float r = radius * MaxScale; return new Vector3(r, r, r); } }
		internal override float BoundRadius { get { return radius * MaxScale; } }
	}
	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 WorldExtents
		{
			get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) * 0.5f; }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
		public Vector3 relativeVelocity { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static float bounceThreshold { get; set; } = 2f;

		sealed class Pair : IEquatable<Pair>
		{
			public Component A, B;   // body (or collider) and the other object
			public bool Equals(Pair o) { return o != null && ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B); }
			public override bool Equals(object o) { return Equals(o as Pair); }
			public override int GetHashCode() { return A.GetInstanceID() * 397 ^ B.GetInstanceID(); }
		}
		static HashSet<Pair> s_Contacts = new HashSet<Pair>();
		static HashSet<Pair> s_Triggers = new HashSet<Pair>();
		static readonly Dictionary<Pair, Collision[]> s_ContactInfo = new Dictionary<Pair, Collision[]>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			s_Contacts = new HashSet<Pair>(); s_Triggers = new HashSet<Pair>(); s_ContactInfo.Clear();
		}

		static Collider SolidCollider(GameObject go)
		{
			foreach (Collider c in go.GetComponentsInChildren<Collider>())
				if (c.enabled && !c.isTrigger) return c;
			return null;
		}
		static float Combine(float a, float b) { return (a + b) * 0.5f; }

		internal static void Simulate(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<GameObject> floors = new List<GameObject>();
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in EngineCore.ActiveObjects())
			{
				foreach (Component c in go.m_Components)
				{
					if (c.m_Destroyed) continue;
					if (c is Rigidbody rb) bodies.Add(rb);
					else if (c is Collider col && col.enabled) colliders.Add(col);
				}
				if (go.CompareTag("bg")) floors.Add(go);
			}

			Dictionary<Rigidbody, float> prevBottom = new Dictionary<Rigidbody, float>();
			foreach (Rigidbody rb in bodies)
			{
				Collider col = SolidCollider(rb.gameObject);
				prevBottom[rb] = rb.transform.position.y - BottomExtent(rb, col);
				rb.Integrate(dt, gravity);
			}

			HashSet<Pair> now = new HashSet<Pair>();
			Dictionary<Pair, Collision[]> info = new Dictionary<Pair, Collision[]>();
			// contact with the static "bg" objects: a BoxCollider is a box (axis-aligned), anything else the plane y = position.y
			foreach (Rigidbody rb in bodies)
			{
				if (rb.isKinematic || !rb.detectCollisions) continue;
				Collider col = SolidCollider(rb.gameObject);
				if (col == null) continue;
				foreach (GameObject f in floors)
				{
					if (f == rb.gameObject || rb.transform.IsChildOf(f.transform)) continue;
					if (!StaticContact(rb, col, f, prevBottom[rb], out Vector3 n, out float depth, out Vector3 point)) continue;
					Vector3 v = rb.velocity;
					Vector3 impactVelocity = v;
					Collider fcol = SolidCollider(f);
					if (depth > 0) rb.transform.position += n * depth;
					float vn = Vector3.Dot(v, n);
					if (vn < 0)
					{
						float bounce = Combine(col.Bounciness, fcol != null ? fcol.Bounciness : 0f);
						float outSpeed = -vn * bounce;
						// The threshold is tested against the outgoing speed after bounciness,
						// whereas Unity's bounceThreshold applies to the relative speed of impact;
						// for example, an impact at 3 with combined bounciness 0.5 gives 1.5 here,
						// so the body does not bounce, while Unity would bounce it.
						if (outSpeed < bounceThreshold) outSpeed = 0f;
						v += n * (outSpeed - vn);
					}
					if (n.y > 0.7f)
					{
						// sliding friction on the ground
						float mu = Combine(col.Friction, fcol != null ? fcol.Friction : 0.6f);
						Vector3 h = new Vector3(v.x, 0, v.z);
						float hs = h.magnitude, dec = mu * Math.Abs(gravity.y) * dt;
						if (hs > 0) { h = hs <= dec ? Vector3.zero : h * ((hs - dec) / hs); v.x = h.x; v.z = h.z; }
					}
					rb.velocity = v;

					Pair p = new Pair { A = rb, B = f.transform };
					now.Add(p);
					info[p] = new[]
					{
						new Collision { gameObject = f, collider = fcol, rigidbody = f.GetComponent<Rigidbody>(), relativeVelocity = impactVelocity,
							contacts = new[] { new ContactPoint { point = point, normal = n, thisCollider = col, otherCollider = fcol } } },
						new Collision { gameObject = rb.gameObject, collider = col, rigidbody = rb, relativeVelocity = -impactVelocity,
							contacts = new[] { new ContactPoint { point = point, normal = -n, thisCollider = fcol, otherCollider = col } } },
					};
				}
			}

			// bodies against bodies, as spheres
			for (int i = 0; i < bodies.Count; i++)
				for (int j = i + 1; j < bodies.Count; j++)
				{
					Rigidbody a = bodies[i], b = bodies[j];
					if (a.isKinematic && b.isKinematic) continue;
					if (a.CompareTag("bg") || b.CompareTag("bg")) continue;
					if (!a.detectCollisions || !b.detectCollisions) continue;
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
					Collider ca = SolidCollider(a.gameObject), cb = SolidCollider(b.gameObject);
					if (ca == null || cb == null) continue;
					Vector3 pa = ca.WorldCenter, pb = cb.WorldCenter, d = pb - pa;
					float dist = d.magnitude, rsum = ca.BoundRadius + cb.BoundRadius;
					if (dist >= rsum) continue;
					Vector3 n = dist > 1e-6f ? d / dist : Vector3.up;
					float ia = a.isKinematic ? 0f : 1f / Math.Max(1e-6f, a.mass), ib = b.isKinematic ? 0f : 1f / Math.Max(1e-6f, b.mass);
					float pen = rsum - dist;
					a.transform.position -= n * (pen * ia / (ia + ib));
					b.transform.position += n * (pen * ib / (ia + ib));
					Vector3 rel = b.velocity - a.velocity;
					float vn = Vector3.Dot(rel, n);
					if (vn < 0)
					{
						float e = Combine(ca.Bounciness, cb.Bounciness);
						float jimp = -(1f + e) * vn / (ia + ib);
						if (!a.isKinematic) a.velocity -= n * (jimp * ia);
						if (!b.isKinematic) b.velocity += n * (jimp * ib);
					}
					Pair p = new Pair { A = a, B = b };
					now.Add(p);
					Vector3 point = pa + n * ca.BoundRadius;
					info[p] = new[]
					{
						new Collision { gameObject = b.gameObject, collider = cb, rigidbody = b, relativeVelocity = rel,
							contacts = new[] { new ContactPoint { point = point, normal = -n, thisCollider = ca, otherCollider = cb } } },
						new Collision { gameObject = a.gameObject, collider = ca, rigidbody = a, relativeVelocity = -rel,
							contacts = new[] { new ContactPoint { point = point, normal = n, thisCollider = cb, otherCollider = ca } } },
					};
				}

			// messages: Enter / Stay / Exit on both sides
			foreach (Pair p in now)
			{
				Collision[] ci = info[p];
				string msg = s_Contacts.Contains(p) ? "OnCollisionStay" : "OnCollisionEnter";
				Send(p.A.gameObject, msg, ci[0]);
				Send(p.B.gameObject, msg, ci[1]);
			}
			foreach (Pair p in s_Contacts)
			{
				if (now.Contains(p)) continue;
				if (!s_ContactInfo.TryGetValue(p, out Collision[] ci)) continue;
				if (!Object.IsNull(p.A)) Send(p.A.gameObject, "OnCollisionExit", ci[0]);
				if (!Object.IsNull(p.B)) Send(p.B.gameObject, "OnCollisionExit", ci[1]);
			}
			s_Contacts = now;
			s_ContactInfo.Clear();
			foreach (KeyValuePair<Pair, Collision[]> kv in info) s_ContactInfo[kv.Key] = kv.Value;

			// triggers: bounds overlap, one side a trigger, one side with a rigidbody
			HashSet<Pair> tnow = new HashSet<Pair>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject) continue;
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					// Overlap is tested on the world-aligned bounds boxes, so a sphere trigger
					// reports contact near its box corners and a rotated box by its unrotated
					// size, whereas Unity tests the real collider shapes.
					if (!a.bounds.Intersects(b.bounds)) continue;
					tnow.Add(new Pair { A = a, B = b });
				}
			foreach (Pair p in tnow)
			{
				string msg = s_Triggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(p.A.gameObject, msg, p.B);
				Send(p.B.gameObject, msg, p.A);
			}
			foreach (Pair p in s_Triggers)
			{
				if (tnow.Contains(p) || Object.IsNull(p.A) || Object.IsNull(p.B)) continue;
				Send(p.A.gameObject, "OnTriggerExit", p.B);
				Send(p.B.gameObject, "OnTriggerExit", p.A);
			}
			s_Triggers = tnow;
		}

		static void Send(GameObject go, string msg, object arg)
		{
			if (Object.IsNull(go)) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.IsDead && mb.m_Awake && mb.gameObject.activeInHierarchy)
					EngineCore.Call(mb, msg, arg, true);
		}

		// distance from the body's position down to the bottom of its collider
		static float BottomExtent(Rigidbody rb, Collider col)
		{
			if (col == null) return 0f;
			float centerY = col.WorldCenter.y - rb.transform.position.y;
			return col.WorldExtents.y - centerY;
		}
		const float Skin = 0.01f;
		// Contact normal (pointing from the static object to the body), penetration depth and point.
		static bool StaticContact(Rigidbody rb, Collider col, GameObject f, float prevBottom, out Vector3 n, out float depth, out Vector3 point)
		{
			n = Vector3.up; depth = 0; point = Vector3.zero;
			Vector3 c = col.WorldCenter, e = col.WorldExtents;
			BoxCollider box = f.GetComponent<BoxCollider>();
			if (box == null || !box.enabled)
			{
				// the floor plane: only when the body comes from above
				float top = f.transform.position.y, bottom = c.y - e.y;
				if (prevBottom < top - 0.5f || bottom > top + Skin) return false;
				depth = top - bottom; point = new Vector3(c.x, top, c.z);
				return true;
			}
			Vector3 bc = box.WorldCenter, be = box.WorldExtents, bmin = bc - be, bmax = bc + be;
			if (col is SphereCollider)
			{
				float r = e.x;
				Vector3 q = new Vector3(Mathf.Clamp(c.x, bmin.x, bmax.x), Mathf.Clamp(c.y, bmin.y, bmax.y), Mathf.Clamp(c.z, bmin.z, bmax.z));
				Vector3 d = c - q;
				float dist = d.magnitude;
				if (dist > r + Skin) return false;
				if (dist > 1e-5f) { n = d / dist; depth = r - dist; point = q; return true; }
				// centre inside the box: fall through to the box test
			}
			Vector3 amin = c - e, amax = c + e;
			float px = Math.Min(amax.x - bmin.x, bmax.x - amin.x), py = Math.Min(amax.y - bmin.y, bmax.y - amin.y), pz = Math.Min(amax.z - bmin.z, bmax.z - amin.z);
			if (px < -Skin || py < -Skin || pz < -Skin) return false;
			if (prevBottom >= bmax.y - 0.05f || (py <= px && py <= pz))
			{
				n = c.y >= bc.y ? Vector3.up : Vector3.down;
				depth = n.y > 0 ? bmax.y - amin.y : amax.y - bmin.y;
			}
			else if (px <= pz)
			{
				n = c.x >= bc.x ? Vector3.right : Vector3.left;
				depth = n.x > 0 ? bmax.x - amin.x : amax.x - bmin.x;
			}
			else
			{
				n = c.z >= bc.z ? Vector3.forward : Vector3.back;
				depth = n.z > 0 ? bmax.z - amin.z : amax.z - bmin.z;
			}
			point = c - Vector3.Scale(n, e);
			return true;
		}

	}

}
