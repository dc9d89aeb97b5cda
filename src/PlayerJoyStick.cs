/*
 * Steers the player from an on-screen touch joystick knob. Each unpaused frame, Update looks for a
 * touch that hits the knob's guiTexture and remembers its finger. While the knob is held,
 * moveJoyStick moves the knob toward that finger within maxJoyDelta, sets the controller's forward
 * or reverse speed from the knob's height, and movePlayerWithRotation turns the player by the
 * knob's sideways offset. On the first held frame, the player's yaw is snapped to the camera's.
 * Lifting every finger recentres the knob and clears the shared StaticVariables.isPlayerMoving
 * flag.
 */
using UnityEngine;

public class PlayerJoyStick : MonoBehaviour {
	
	public Transform player;
	public Transform MainCamera;
	public Transform PlayerCamera;
	public GameObject Pivot;
	/// <summary>
	/// Rest position of the knob, recorded in Start; every offset and the recentring on release use
	/// it.
	/// </summary>
	private Vector3 joystickOrigionalpos;
	/// <summary>
	/// Knob offset from rest, with its z holding the horizontal offset that movePlayerWithRotation
	/// turns by.
	/// </summary>
	private Vector3 joyDelta;
	private Transform joyTrans;
	/// <summary>
	/// Makes the camera alignment in Update run once per hold; it is cleared when all touches end.
	/// </summary>
	private bool isonetimeonly = false;
	
	private bool isJoyStickTouched;

	float speed = 1f;
	public float playerSpeed = 0.5f;
	
	public float maxJoyDelta = 0.05f;
	private float distanceSpeed ;

	public TPSA_PlayerController PlayerMove;
	/// <summary>
	/// Finger id of the touch that holds the knob, so it stays with that finger when earlier
	/// touches end.
	/// </summary>
	private int touchToWatch = -1;
	int animIndex = 3;
	private string[] AnimationClipsIdle;
	private string[] AnimationClipsWalk;
	private bool isMovingBackWard = false;
	AudioScript mAudioScript;
	
	CharacterController controller;
	
	void Start()
	{
		PlayerMove  = FindObjectOfType(typeof(TPSA_PlayerController)) as TPSA_PlayerController;
		joyTrans = transform;
		joystickOrigionalpos = transform.position;
		Pivot = GameObject.FindWithTag("Pivot");
	}
	
	void Update()
	{
	controller = player.gameObject.GetComponent<CharacterController>();
		
		// On the first held frame the player takes the camera's yaw, the camera copies it back,
		// and the follow script's X offset is zeroed, so steering starts from the camera's view.
		if( isJoyStickTouched && !isonetimeonly)
			{
				isonetimeonly = true;
				player.transform.localEulerAngles = new Vector3(0,MainCamera.transform.localEulerAngles.y, 0);
				MainCamera .transform.localEulerAngles = new Vector3(0, player.transform.localEulerAngles.y, 0);
				MainCamera.GetComponent<SmoothFollowOld>().angle_offsetX = 0;
			}
		if( !StaticVariables.game_Pause )
		{
			// A new knob touch is searched for only while none is held, so a second finger cannot
			// take the knob.
			if( Input.touchCount > 0 &&  !isJoyStickTouched)
			{
				for( int i=0;i<Input.touchCount;i++)
				{
					if( guiTexture != null)
					{
						if( guiTexture.HitTest(Input.GetTouch(i).position))
						{
							isJoyStickTouched=true;
							touchToWatch = Input.GetTouch(i).fingerId;
							break;
						}
					}
				}
			}
			else if(Input.touchCount == 0  && isJoyStickTouched)
			{
				isJoyStickTouched = false;
				isonetimeonly = false;
				// The knob returns only when no touches remain, not when just the watched finger
				// lifts.
				joyTrans.position = joystickOrigionalpos;
				touchToWatch = -1;
				StaticVariables.isPlayerMoving = false;	
				runIdleAnim();
			}
            
			if(isJoyStickTouched  && Input.touchCount > 0)
			{
					if( Input.GetTouch(0).position.x < Screen.width )
					{
						joyTrans.position = moveJoyStick();
						 movePlayerWithRotation();
					   
						}
					else
						{
							isJoyStickTouched = false;
							joyTrans.position = joystickOrigionalpos;
							runIdleAnim();
						}
			}
		}
	}
	
	Vector3 moveJoyStick()
	{
				// The first touch stands in once the watched finger has lifted.
				Touch watched = Input.GetTouch(0);
				for( int i=0;i<Input.touchCount;i++)
					if( Input.GetTouch(i).fingerId == touchToWatch)
						watched = Input.GetTouch(i);
				float joyX = watched.position.x/Screen.width;
				float joyY = watched.position.y/Screen.height;
				// The finger's position is scaled into 0..1 screen units, and its offset from rest
				// is clamped. Example: rest (0.1, 0.1), finger at (0.2, 0.1), offset 0.1 clamped
				// to 0.05, giving knob (0.15, 0.1).
				Vector3 joyPos = Vector3.ClampMagnitude(new Vector3(joyX - joystickOrigionalpos.x, joyY - joystickOrigionalpos.y, 0.0f), maxJoyDelta) + joystickOrigionalpos;
				joyDelta = new Vector3(-1*(joyPos.y - joystickOrigionalpos.y), 0.0f, joyPos.x - joystickOrigionalpos.x);
				distanceSpeed = Vector3.Distance(joyPos, joystickOrigionalpos);
				
				
				// Below 0.08 the player reverses; above it the player goes forward; at exactly
				// 0.08 the speed is left unchanged.
				if( joyPos.y < 0.08 && Input.touchCount > 0) 
				{
					PlayerMove.CurrentSpeed = -1.5f;
					PlayerMove.IsAimed = false;
				}
				if( joyPos.y > 0.08 && Input.touchCount > 0)
			   {
					PlayerMove.IsAimed = false;
					PlayerMove.CurrentSpeed = 1.5f;
			   }
				
        
			return joyPos;
	}
	public void runIdleAnim()
	{
		if( StaticVariables.isHorseAnimatingJumporRearUp)
		   return;
	}
	
	public void movePlayerWithRotation()
	{
		if(!StaticVariables.isStandAnimRunning)
			{
			// With joyDelta.z 0.05 and speed 1, this turns the player 0.5 degrees about its up
			// axis each frame.
			player.Rotate(player.up * joyDelta.z * speed * 10);
			StaticVariables.isPlayerMoving = true;
	    	}
	}

}
