using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Parks the car when it enters a CarDrop trigger. It halts the car, hides the car camera and
/// button, and starts the Animator on the AnimCam-tagged camera. Ten seconds later it switches to
/// the on-foot player with its camera, joystick, buttons and health display.
/// </summary>
public class CarParkingScript : MonoBehaviour
{

    public GameObject AnimCamera;
    public GameObject CarCamera;
    public GameObject PlayerCamera;
    public GameObject HealthBg;
    public GameObject Buttons;
    public GameObject PlayerHealth;
    public GameObject CarButton;
    public GameObject joyStick;
    public GameObject ZoomButton;
    public GameObject player;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // FindWithTag returns only active objects, so this reference is refreshed every frame and
        // is null whenever no AnimCam-tagged object is active.
        AnimCamera = GameObject.FindWithTag("AnimCam");
    }
    void OnTriggerEnter(Collider Col)
    {
        if (Col.gameObject.tag == "CarDrop")
        {
            print("Come");
            CarCamera.SetActive(false);
            AnimCamera.GetComponent<Animator>().enabled = true;
        
            CarButton.SetActive(false);
            // Zero throttle, the brake and a kinematic body keep the car still while the animation
            // plays.
            this.gameObject.GetComponent<VehicleControl>().accel = 0;
            this.gameObject.GetComponent<VehicleControl>().brake = true;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            // Disabling the trigger object stops the handover from running a second time.
            Col.gameObject.SetActive(false);
            Invoke("AfterAnimFunc", 10.0f);
        }
    }
    void AfterAnimFunc()
    {

        player.SetActive(true);
        AnimCamera.SetActive(false);
        PlayerCamera.SetActive(true);
        PlayerHealth.SetActive(true);
        joyStick.SetActive(true);
        ZoomButton.SetActive(true);
        Buttons.SetActive(true);
        HealthBg.SetActive(true);
        // Hides the car's first child once the player is on foot.
        this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
    }
}
