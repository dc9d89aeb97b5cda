// Stand-in for the car kit's VehicleControl: no wheels or suspension. Each physics step an enabled
// one drives its car forward or back by accel and turns it by steer; brake stops it.
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
	public float accel;
	public float steer;
	public bool brake;
	public float topSpeed = 20f;
	public float turnSpeed = 45f;

	void FixedUpdate()
	{
		if (brake) return;
		transform.Rotate(new Vector3(0, steer * turnSpeed * Time.deltaTime, 0));
		transform.Translate(Vector3.forward * accel * topSpeed * Time.deltaTime);
	}
}
