// Stand-in for Unity's physics: colliders as circles on the x-y plane for the stand-in's contacts
// (see World.Contacts) and for raycasts (the nearest circle along the ray that doesn't hold its
// origin, triggers included); a layer collision matrix for contacts; Rigidbody keeps its state;
// the 2D overlap test finds nothing.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal virtual float LocalRadius { get { return 0.5f; } }

		internal float WorldRadius
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return LocalRadius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
			}
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField] float m_Radius = 0.5f;

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		internal override float LocalRadius { get { return m_Radius; } }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override float LocalRadius { get { return Math.Max(m_Size.x, m_Size.y) / 2f; } }
	}

	public class Collider2D : Component { }

	[Flags]
	public enum RigidbodyConstraints
	{
		/// <summary>
		/// Only the three rotation flags are present, with Unity's values. Unity's enum also has
		/// position flags and combined values.
		/// </summary>
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1f;
		[SerializeField] float m_Drag;
		[SerializeField] float m_AngularDrag = 0.05f;
		[SerializeField] RigidbodyConstraints m_Constraints;

		/// <summary>
		/// Nothing in this stub moves the body by its velocity or applies gravity, mass or drag
		/// over time. These values are only kept.
		/// </summary>
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		public float drag
		{
			get { return m_Drag; }
			set { m_Drag = value; }
		}

		public float angularDrag
		{
			get { return m_AngularDrag; }
			set { m_AngularDrag = value; }
		}

		public RigidbodyConstraints constraints
		{
			get { return m_Constraints; }
			set { m_Constraints = value; }
		}

		public void AddForce(Vector3 force) { velocity += force / m_Mass * Time.fixedDeltaTime; }
	}

	public class Collision
	{
		public GameObject gameObject { get; private set; }
		public Collider collider { get; private set; }
		public Vector3 relativeVelocity { get; private set; }

		internal static Collision Between(Collider self, Collider other)
		{
			Rigidbody mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
			Vector3 velocity = (mine != null ? mine.velocity : Vector3.zero) - (theirs != null ? theirs.velocity : Vector3.zero);
			return new Collision { gameObject = other.gameObject, collider = other, relativeVelocity = velocity };
		}
	}

	public struct RaycastHit
	{
		/// <summary>
		/// Unity's hit also carries point, normal and distance; this stub fills in only the
		/// collider.
		/// </summary>
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		// Every layer but "Ignore Raycast".
		const int DefaultRaycastLayers = ~(1 << 2);

		internal static readonly bool[,] ignoredLayers = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hitInfo;
			return Raycast(origin, direction, out hitInfo, maxDistance, layerMask);
		}

		static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 along = direction.normalized;
			float nearest = maxDistance;
			foreach (Collider c in World.EnabledColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// Solves |offset + along * t| = radius on the x-y plane for the first t.
				float x = origin.x - c.transform.position.x, y = origin.y - c.transform.position.y, radius = c.WorldRadius;
				float a = along.x * along.x + along.y * along.y, b = x * along.x + y * along.y, outside = x * x + y * y - radius * radius;
				if (outside <= 0f || b >= 0f || b * b < a * outside) continue;
				float t = (-b - (float)Math.Sqrt(b * b - a * outside)) / a;
				if (t > nearest) continue;
				nearest = t;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { return null; }
	}
}
