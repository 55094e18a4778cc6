// Stand-in for the engine's (Unity's) 2D physics, plain: bodies hold velocities that forces change, joints hold
// their settings and step their motors, colliders touch only when the host says so (Engine.Contact), and
// Physics2D.Raycast finds boxes. Nothing falls or collides by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A body's velocity is only a stored number that forces change, joints act only through Step,
	/// contacts come only from Engine.touching, and Raycast tests boxes alone.
	/// </summary>
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyConstraints2D { None }

	public class Rigidbody2D : Component
	{
		[SerializeField] private Vector2 m_Velocity;
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private bool m_IsKinematic;
		[SerializeField] private RigidbodyConstraints2D m_Constraints;

		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public RigidbodyConstraints2D constraints { get { return m_Constraints; } set { m_Constraints = value; } }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }

		public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (m_IsKinematic) return;
			m_Velocity += mode == ForceMode2D.Impulse ? force / m_Mass : force / m_Mass * Time.fixedDeltaTime;
		}
		/// <summary>
		/// The transform moves at once, unlike Unity, which moves the body during the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector2 p) => position = p;
		public void MoveRotation(float angle) => rotation = angle;
		public void WakeUp() { }
	}

	public class Collider2D : Behaviour
	{
		[SerializeField] private bool m_IsTrigger;
		[SerializeField] private Vector2 m_Offset;
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
		/// <summary>
		/// Order does not matter: a pair the host registered as (a, b) also counts as touching when
		/// asked from b.
		/// </summary>
		public bool IsTouching(Collider2D other) => Engine.touching.Contains((this, other)) || Engine.touching.Contains((other, this));
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] private Vector2 m_Size = Vector2.one;
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }
	}


	public class CircleCollider2D : Collider2D { }
	public class PolygonCollider2D : Collider2D { }

	[Serializable]
	public struct JointAngleLimits2D { public float min, max; }
	[Serializable]
	public struct JointTranslationLimits2D { public float min, max; }
	[Serializable]
	public struct JointMotor2D { public float motorSpeed, maxMotorTorque; }

	public class Joint2D : Behaviour
	{
		[SerializeField] private Rigidbody2D m_ConnectedBody;
		[SerializeField] private float m_BreakForce = float.PositiveInfinity;
		public Rigidbody2D connectedBody { get { return m_ConnectedBody; } set { m_ConnectedBody = value; } }
		public float breakForce { get { return m_BreakForce; } set { m_BreakForce = value; } }

		// A joint whose break force is zero breaks at the next physics step.
		internal virtual void Step(float dt)
		{
			// Any positive break force holds forever and zero or less breaks, unlike Unity, which
			// breaks a joint when its reaction force exceeds breakForce; OnJointBreak2D is sent
			// after Destroy is requested.
			if (!enabled || m_BreakForce > 0f) return;
			var go = gameObject;
			Destroy(this);
			go.SendMessage("OnJointBreak2D", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class AnchoredJoint2D : Joint2D
	{
		[SerializeField] private Vector2 m_Anchor;
		[SerializeField] private Vector2 m_ConnectedAnchor;
		[SerializeField] private bool m_AutoConfigureConnectedAnchor = true;
		public Vector2 anchor { get { return m_Anchor; } set { m_Anchor = value; } }
		public Vector2 connectedAnchor { get { return m_ConnectedAnchor; } set { m_ConnectedAnchor = value; } }
		public bool autoConfigureConnectedAnchor { get { return m_AutoConfigureConnectedAnchor; } set { m_AutoConfigureConnectedAnchor = value; } }
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		[SerializeField] private bool m_UseMotor;
		[SerializeField] private bool m_UseLimits;
		[SerializeField] private JointMotor2D m_Motor;
		[SerializeField] private JointAngleLimits2D m_Limits;
		[SerializeField] private float m_JointAngle;
		public bool useMotor { get { return m_UseMotor; } set { m_UseMotor = value; } }
		public bool useLimits { get { return m_UseLimits; } set { m_UseLimits = value; } }
		public JointMotor2D motor { get { return m_Motor; } set { m_Motor = value; } }
		public JointAngleLimits2D limits { get { return m_Limits; } set { m_Limits = value; } }
		public float jointAngle { get { return m_JointAngle; } set { m_JointAngle = value; } }

		internal override void Step(float dt)
		{
			base.Step(dt);
			if (!enabled || !m_UseMotor) return;
			// The angle runs at motorSpeed with maxMotorTorque ignored and neither body moved,
			// unlike Unity, where the motor's torque limit and the bodies decide the motion;
			// SliderJoint2D's translation behaves the same way.
			m_JointAngle += m_Motor.motorSpeed * dt;
			if (m_UseLimits) m_JointAngle = Mathf.Clamp(m_JointAngle, m_Limits.min, m_Limits.max);
		}
	}

	public class SliderJoint2D : AnchoredJoint2D
	{
		[SerializeField] private bool m_UseMotor;
		[SerializeField] private bool m_UseLimits = true;
		[SerializeField] private JointMotor2D m_Motor;
		[SerializeField] private JointTranslationLimits2D m_Limits;
		[SerializeField] private float m_JointTranslation;
		public bool useMotor { get { return m_UseMotor; } set { m_UseMotor = value; } }
		public bool useLimits { get { return m_UseLimits; } set { m_UseLimits = value; } }
		public JointMotor2D motor { get { return m_Motor; } set { m_Motor = value; } }
		public JointTranslationLimits2D limits { get { return m_Limits; } set { m_Limits = value; } }
		public float jointTranslation { get { return m_JointTranslation; } set { m_JointTranslation = value; } }

		internal override void Step(float dt)
		{
			base.Step(dt);
			if (!enabled || !m_UseMotor) return;
			m_JointTranslation += m_Motor.motorSpeed * dt;
			if (m_UseLimits) m_JointTranslation = Mathf.Clamp(m_JointTranslation, m_Limits.min, m_Limits.max);
		}
	}

	public class SpringJoint2D : AnchoredJoint2D
	{
		[SerializeField] private float m_Distance = 1f;
		[SerializeField] private float m_Frequency = 1f;
		[SerializeField] private float m_DampingRatio;
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public float frequency { get { return m_Frequency; } set { m_Frequency = value; } }
		public float dampingRatio { get { return m_DampingRatio; } set { m_DampingRatio = value; } }
	}

	public class FixedJoint2D : AnchoredJoint2D { }

	[Serializable]
	public struct JointSuspension2D { public float dampingRatio, frequency, angle; }

	/// <summary>
	/// The motor never turns here, because this joint has no Step of its own, unlike Unity, which
	/// drives the wheel when useMotor is set.
	/// </summary>
	public class WheelJoint2D : AnchoredJoint2D
	{
		[SerializeField] private bool m_UseMotor;
		[SerializeField] private JointMotor2D m_Motor;
		[SerializeField] private JointSuspension2D m_Suspension;
		public bool useMotor { get { return m_UseMotor; } set { m_UseMotor = value; } }
		public JointMotor2D motor { get { return m_Motor; } set { m_Motor = value; } }
		public JointSuspension2D suspension { get { return m_Suspension; } set { m_Suspension = value; } }
	}

	public class Effector2D : Behaviour
	{
		[SerializeField] private int m_ColliderMask = -1;
		public int colliderMask { get { return m_ColliderMask; } set { m_ColliderMask = value; } }
	}

	public class SurfaceEffector2D : Effector2D
	{
		[SerializeField] private float m_Speed;
		public float speed { get { return m_Speed; } set { m_Speed = value; } }
	}

	public class PointEffector2D : Effector2D
	{
		[SerializeField] private float m_ForceMagnitude;
		public float forceMagnitude { get { return m_ForceMagnitude; } set { m_ForceMagnitude = value; } }
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D self, Collider2D other)
		{
			collider = other;
			Vector2 a = self.transform.position, b = other.transform.position;
			// The only contact point is the midpoint of the two transform positions, unlike Unity,
			// which reports points on the colliding surfaces.
			contacts = new[] { new ContactPoint2D { point = (a + b) / 2f } };
		}
		public Collider2D collider { get; }
		public ContactPoint2D[] contacts { get; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics2D
	{


		// The nearest BoxCollider2D box (position + offset, size × scale, unrotated) on the masked layers that the ray crosses.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			var d = direction.normalized;
			foreach (var c in Engine.AllComponents())
			{
				// CircleCollider2D and PolygonCollider2D are never hit, unlike Unity, which casts
				// against every 2D collider shape.
				if (!(c is BoxCollider2D box) || !box.enabled || !box.gameObject.activeInHierarchy || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				var s = box.transform.lossyScale;
				Vector2 center = (Vector2)box.transform.position + Vector2.Scale(box.offset, s);
				Vector2 half = new Vector2(Math.Abs(box.size.x * s.x), Math.Abs(box.size.y * s.y)) / 2f;
				if (!Slab(origin.x, d.x, center.x - half.x, center.x + half.x, out var t0x, out var t1x)) continue;
				if (!Slab(origin.y, d.y, center.y - half.y, center.y + half.y, out var t0y, out var t1y)) continue;
				float t0 = Math.Max(Math.Max(t0x, t0y), 0f), t1 = Math.Min(t1x, t1y);
				if (t0 > t1 || t0 > distance || t0 >= bestT) continue;
				bestT = t0;
				best = new RaycastHit2D { collider = box, point = origin + d * t0, distance = t0 };
			}
			return best;
		}

		private static bool Slab(float o, float d, float min, float max, out float t0, out float t1)
		{
			if (Math.Abs(d) < 1e-9f)
			{
				t0 = float.NegativeInfinity; t1 = float.PositiveInfinity;
				return o >= min && o <= max;
			}
			float a = (min - o) / d, b = (max - o) / d;
			t0 = Math.Min(a, b); t1 = Math.Max(a, b);
			return true;
		}

	}

}
