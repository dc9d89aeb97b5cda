using UnityEngine;

/// <summary>
/// Keeps the camera behind and above its target, turned by angle_offsetX degrees about the
/// vertical axis.
/// </summary>
public class SmoothFollowOld : MonoBehaviour {

	public Transform target;
	public float distance = 5f;
	public float height = 2f;
	public float angle_offsetX;

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		Quaternion turn = Quaternion.Euler(0, target.eulerAngles.y + angle_offsetX, 0);
		transform.position = target.position - turn * Vector3.forward * distance + Vector3.up * height;
		transform.LookAt(target);
	}
}
