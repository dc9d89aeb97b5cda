/*
 * Turns pointer presses on tagged UI buttons into input on one VehicleControl. "Speed" sets
 * throttle, "Left" and "Right" set steering, and "Back" reverses. Reverse goes through the shared
 * flag StaticVariables.IsReverse, and while that flag is set, FixedUpdate keeps accel at -0.3.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ButtonHandle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    private bool SpeedCheck;
    private bool BreakCheck;
	 private bool StillSpeed;
    private bool Back;
	private VehicleControl ButtonControl;
    public GameObject[] Cars;
	// Use this for initialization
	void Start () {
        // Every active car overwrites ButtonControl, so the last active entry in Cars wins. If
        // none is active, ButtonControl stays null.
        if (Cars != null)
        {
            foreach (GameObject Cr in Cars)
            {
                if (Cr.gameObject.activeInHierarchy == true)
                {
                    ButtonControl = Cr.GetComponent<VehicleControl>();
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
     
		if (BreakCheck)
		{
			ButtonControl.brake = true;
		}
		if (StillSpeed)
		{
			ButtonControl.accel = 0;
		}
        if (Back)
        {
            StaticVariables.IsReverse = true;
        }

	}
	
	public void OnPointerDown(PointerEventData eventData)
    {
		if (this.gameObject.tag == "Speed")
        {


            SpeedCheck = true;
			// Pressing Speed gives half throttle, and releasing it sets accel back to zero.
			ButtonControl.accel = 0.5f;
            
        }
		
		if (this.gameObject.tag == "Left")
        {
			ButtonControl.steer = -0.5f;
        }
		if (this.gameObject.tag == "Right")
        {
			ButtonControl.steer = 0.5f;
        }
        if (this.gameObject.tag == "Back")
        {
            // IsReverse is static, so the -0.5 set here becomes -0.3 at the next FixedUpdate.
            // Every ButtonHandle instance applies the same flag to its own car.
            StaticVariables.IsReverse =true;
            ButtonControl.accel = -0.5f;
			ButtonControl.brake = false;
           
        }

    }

    public void OnPointerUp(PointerEventData eventData)
    {
			if (this.gameObject.tag == "Left")
        {
			ButtonControl.steer = 0f;
        }
		if (this.gameObject.tag == "Right")
        {
			ButtonControl.steer = 0f;
        }
        if (this.gameObject.tag == "Speed")
        {

            SpeedCheck = false;
			ButtonControl.accel = 0f;
        }
        if (this.gameObject.tag == "Back")
        {
            // Clearing the shared flag ends the FixedUpdate override for all buttons.
            StaticVariables.IsReverse = false;
            Back = false;
            ButtonControl.accel = 0;

        }

    }
    void FixedUpdate()
    {


        if (StaticVariables.IsReverse)
        {
  
            ButtonControl.accel = -0.3f;

        }

    }
}
