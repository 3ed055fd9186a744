using UnityEngine;

/// <summary>
/// The crane truck.
/// </summary>
public class CarControl : BaseVehicle
{
	public CraneControl crane;
	public Graber grabber;

	public float topSpeed = 10.0f;     // Units per second, forward or in reverse
	public float acceleration = 5.0f;
	public float rollingDrag = 2.0f;   // How fast the truck slows with no pedal held
	public float turnSpeed = 6.0f;     // Degrees per unit travelled at full steering

	void FixedUpdate()
	{
		TouchSteering steering = TouchSteering.instance;

		// Gas speeds up, brake slows down and on into reverse; with neither, the truck rolls to a stop.
		speed += (steering.gasValue - steering.breakValue) * acceleration * Time.deltaTime;
		if (steering.gasValue == 0 && steering.breakValue == 0)
			speed = Mathf.Lerp(speed, 0, Time.deltaTime * rollingDrag);
		speed = Mathf.Clamp(speed, -topSpeed, topSpeed);

		rigidbody.MoveRotation(rigidbody.rotation * Quaternion.Euler(0, steering.headingPointOffset.x * turnSpeed * speed * Time.deltaTime, 0));
		rigidbody.MovePosition(rigidbody.position + transform.forward * speed * Time.deltaTime);

		engineSound.pitch = 1 + Mathf.Abs(speed) / topSpeed;
	}
}
