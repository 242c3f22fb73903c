// Small working replacement of the ZenFulcrum track asset: only the members the scripts use. A
// Track pushes the cart that is on it toward its acceleration and brake speeds.
using System;
using UnityEngine;

namespace ZenFulcrum.Track
{
	public class Track : MonoBehaviour
	{
		public class SpeedAndForce { public float targetSpeed, maxForce; }

		public Track NextTrack;
		public SpeedAndForce acceleration = new SpeedAndForce(), brakes = new SpeedAndForce();
	}

	/// <summary>A cart beside a Rigidbody; off any track it is left alone.</summary>
	public class TrackCart : MonoBehaviour
	{
		public Track CurrentTrack;

		void Update()
		{
			if (!CurrentTrack) return;
			var rb = GetComponent<Rigidbody>();
			float speed = rb.velocity.magnitude;
			if (speed < CurrentTrack.acceleration.targetSpeed)
				speed = Math.Min(speed + CurrentTrack.acceleration.maxForce * Time.deltaTime, CurrentTrack.acceleration.targetSpeed);
			if (speed > CurrentTrack.brakes.targetSpeed)
				speed = Math.Max(speed - CurrentTrack.brakes.maxForce * Time.deltaTime, CurrentTrack.brakes.targetSpeed);
			rb.velocity = new Vector3(0, 0, speed);
		}
	}
}
