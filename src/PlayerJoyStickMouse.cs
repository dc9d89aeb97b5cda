/*
 * Steers the player from an on-screen joystick knob using either touches on iOS and Android or the
 * left mouse button elsewhere. On mobile, the held state is rebuilt each frame from touches that
 * hit the knob's guiTexture, and the hitting touch's position is stored. On other platforms, a
 * press on the knob starts the hold and aligns the player's yaw with the camera once, and release
 * recentres it. While held, moveJoyStick places the knob and picks forward or reverse speed plus a
 * turn-speed tier from its distance from rest, and movePlayerWithRotation turns the player. The
 * release paths clear the shared StaticVariables.isPlayerMoving flag.
 */
using UnityEngine;

public class PlayerJoyStickMouse : MonoBehaviour {
	public Transform player ;
	public Transform MainCamera;
	public GameObject Pivot;
	public bool isMovingBackWard = false;
    public bool isMovingForward = false;
	private Vector3 joystickOrigionalpos;
	private Vector3 joyDelta;
	private Transform joyTrans;
	
	private bool isJoyStickTouched;
	private bool isonetimeonly = false;
	public float playerSpeed = 0.5f;
	float speed = 1f;
	
	public float maxJoyDelta = 0.05f;
	private float distanceSpeed ;

	public TPSA_PlayerController PlayerMove;
	

	/// <summary>
	/// Position of the touch that last hit the knob; on mobile, moveJoyStick reads it instead of
	/// the mouse position.
	/// </summary>
	private Vector3 TouchPosition;
	
	CharacterController controller;
	/// <summary>
	/// Finger holding the knob on mobile; set to -1 once that finger's touch ends.
	/// </summary>
	int fingerId;
	int animIndex = 3;
	AudioScript mAudioScript;
	
	void Start()
	{
		PlayerMove  = FindObjectOfType(typeof(TPSA_PlayerController)) as TPSA_PlayerController;
		Pivot = GameObject.FindWithTag("Pivot");
		joyTrans = transform;
		joystickOrigionalpos = transform.position;
	}
	
	void Update()
	{	
		controller = player.GetComponent<CharacterController>();
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				 // Cleared each frame, so on mobile the knob stays held only while some touch hits
				 // its texture.
				 isJoyStickTouched =false;
			
			   for( int i=0;i<Input.touchCount;i++)
					{
						if( guiTexture != null)
			            {
			              // Only the first touch that hits the knob this frame is taken.
			              if( guiTexture.HitTest(Input.GetTouch(i).position) && !isJoyStickTouched)
			               {
			                  TouchPosition = Input.GetTouch(i).position;	
			                  isJoyStickTouched=true;
			                   fingerId = Input.GetTouch(i).fingerId;
			                }
			            }
					
					
						
					
					// This runs after the hit test in the same pass, so a touch that ends on the
					// frame it hits the knob sets the hold and then clears it.
					if(Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						if(Input.GetTouch(i).fingerId == fingerId)
						{
							isJoyStickTouched = false;
							joyTrans.position = joystickOrigionalpos;
							fingerId = -1;
							StaticVariables.isPlayerMoving = false;
		            		runIdleAnim();
						}
					}
					
					
						
			    }
			}
		else if( Input.GetMouseButtonDown(0) )
		{
			if( guiTexture != null)
            {
              if( guiTexture.HitTest(Input.mousePosition) )
               {
                  isJoyStickTouched=true;
					if( isJoyStickTouched && !isonetimeonly)
					{
					isonetimeonly = true;
					player.transform.localEulerAngles = new Vector3(0,MainCamera.transform.localEulerAngles.y, 0);
					MainCamera.transform.localEulerAngles = new Vector3(0, player.transform.localEulerAngles.y, 0);
					MainCamera.GetComponent<SmoothFollowOld>().angle_offsetX = 0;
					}
                }
            }
			
		}
		else if( Input.GetMouseButtonUp(0) )
		{
			isJoyStickTouched = false;
			isonetimeonly = false;
			joyTrans.position = joystickOrigionalpos;
			StaticVariables.isPlayerMoving = false;	
			runIdleAnim();
		}
		
		if(isJoyStickTouched)
		{
				joyTrans.position = moveJoyStick();
		   		movePlayerWithRotation();
		}
		
		
	}
	
	
	Vector3 moveJoyStick()
	{
				float joyX = Input.mousePosition.x/Screen.width;
				float joyY = Input.mousePosition.y/Screen.height;
				
				if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				{
					joyX = TouchPosition.x/Screen.width;
				    joyY = TouchPosition.y/Screen.height;
				}
				
				Vector3 joyPos = Vector3.ClampMagnitude(new Vector3(joyX - joystickOrigionalpos.x, joyY - joystickOrigionalpos.y, 0.0f), maxJoyDelta) + joystickOrigionalpos;
				joyDelta = new Vector3(-1*(joyPos.y - joystickOrigionalpos.y), 0.0f, joyPos.x - joystickOrigionalpos.x);
				distanceSpeed = Vector3.Distance(joyPos, joystickOrigionalpos);
				
				
				// Here the forward or reverse split is at 0.11, and reverse uses -1 while forward
				// uses 2.
				if( joyPos.y < 0.11)
				{
					PlayerMove.CurrentSpeed = -1f;
					PlayerMove.IsAimed = false;
				}
				if( joyPos.y > 0.11)
			   {
					PlayerMove.IsAimed = false;
					PlayerMove.CurrentSpeed = 2f;
			   }
				
				
		// The distance picks a turn speed and walk index. Below 0.04, or while isMovingBackWard is
		// set, the controller speed is overwritten with 0. Example: distance 0.05 gives speed 1.5
		// and index 0. With the default maxJoyDelta of 0.05, the clamp keeps the distance at or
		// below 0.05, so the 0.07 tier needs a larger maxJoyDelta.
		if(distanceSpeed < 0.04 || isMovingBackWard)
		{
			speed = 0.5f;
			runWalkAnim(1);
			PlayerMove.CurrentSpeed = 0;
		}
		else if(distanceSpeed >= 0.04 && distanceSpeed <= 0.07)
		{
			speed = 1.5f;
			runWalkAnim(0);
		}    
		else if(distanceSpeed > 0.07)
		{
			speed = 3f;
			runWalkAnim(2);
		}
			return joyPos;
	}
	public void runIdleAnim()
	{
			// The shared jump or rear-up flag skips the cycle.
			if( StaticVariables.isHorseAnimatingJumporRearUp)
			   return;
			
		    // animIndex cycles through 1 to 5: starting from 3 it goes 4, 5, then wraps 6 to 1.
		    animIndex++;
			if(animIndex > 5)
			   animIndex = 1;
	}
	public void runWalkAnim(int animIndexX)
	{
	      if( StaticVariables.isHorseAnimatingJumporRearUp)
			   return;
	}
	public void movePlayerWithRotation()
	{
	    // While the shared stand-animation flag is set, the player neither turns nor is marked as
	    // moving.
	    if(!StaticVariables.isStandAnimRunning)
	  	{				
		player.Rotate(player.up * joyDelta.z * speed * 10);
		StaticVariables.isPlayerMoving = true;
			}
	}
	
}
