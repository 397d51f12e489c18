// Stand-in for Rotorz' FreeScripts: a simple 2D motor and the look-at rotation about z.
using UnityEngine;

namespace Rotorz.FreeScripts
{
	/// <summary>
	/// Moves its object each fixed step by its velocity, which approaches TargetVelocity at the
	/// given acceleration.
	/// </summary>
	public class SimpleMotor : MonoBehaviour
	{
		public float acceleration = 100f;

		Vector2 targetVelocity;
		Vector2 velocity;

		public Vector2 TargetVelocity
		{
			get { return targetVelocity; }
			set { targetVelocity = value; }
		}

		public float TargetSpeed
		{
			get { return targetVelocity.magnitude; }
			set { targetVelocity = targetVelocity.normalized * value; }
		}

		public bool IsMoving { get { return velocity != Vector2.zero; } }

		void FixedUpdate()
		{
			Vector2 change = targetVelocity - velocity;
			float maxChange = acceleration * Time.fixedDeltaTime;
			velocity = change.magnitude <= maxChange ? targetVelocity : velocity + change.normalized * maxChange;
			transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
		}
	}

	public static class TransformExt
	{
		/// <summary>The rotation about z that points the transform's up at the target.</summary>
		public static Quaternion GetLookAt2DRotation(this Transform transform, Vector3 target)
		{
			Vector3 toTarget = target - transform.position;
			float angle = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg - 90f;
			return Quaternion.Euler(0f, 0f, angle);
		}
	}
}
