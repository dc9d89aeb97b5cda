/*
 * Maps on-screen button presses to the VehicleControl on the object tagged "CarPlayer": forward
 * and brake set accel and the StaticVariables direction flags, left and right set steer to -1 or
 * 1, and releases set it back to 0.
 */
using UnityEngine;

public class TruckControls : MonoBehaviour {
	public bool speed;
	public bool ReverseBool;
	public bool leftbool;
	public bool Rightbool;
	public bool brakebool;
	
	public VehicleControl InputHandler ;
	GameObject PlayerCar;
	
	// Use this for initialization
	void Start () {
		PlayerCar = GameObject.FindGameObjectWithTag("CarPlayer");
		InputHandler = PlayerCar.GetComponent<VehicleControl>();
	}
	
	public void OnButtonDownPressed()
	{
		Debug.Log ("OnDownPressed");
		InputHandler.accel = 1f;
        StaticVariables.IsForward = true;
		speed = true;
	}
	public void OnUpPressed()
	{
		speed = false;
		InputHandler.accel = 0f;
        StaticVariables.IsForward = false;
	}
	public void OnLeftButtonDownPressed()
	{
		InputHandler.steer = -1f;
	}
	public void OnLeftUpPressed()
	{
		InputHandler.steer = 0f;
	}
	
	public void OnRightButtonDownPressed()
	{
		InputHandler.steer = 1f;
	}
	public void OnRightUpPressed()
	{
		InputHandler.steer = 0f;
	}
	
	public void OnBrakeButtonDownPressed()
	{
		speed = false;
        StaticVariables.IsReverse = true;
	}
	public void OnBrakeUpPressed()
	{
        StaticVariables.IsReverse = false;
		InputHandler.accel =0f; 
	}
	void OnDisable()
	{
		// Releases forward and brake, so disabling the controls leaves accel at 0 and both flags
		// false.
		OnUpPressed();
		OnBrakeUpPressed();
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Re-applies full throttle every frame while forward is held; pressing brake clears speed
		// and stops this.
		if(speed == true)
		{
			Debug.Log("Speed update");
			InputHandler.accel =1f; 
		}

		if(ReverseBool == true)
		{
		
		}

	}
}
