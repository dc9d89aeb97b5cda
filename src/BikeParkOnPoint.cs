/*
 * Switches the scene from bike to car when the bike enters a CarDrop trigger. The trigger stops
 * the bike, shows the cutscene camera and makes CharacterBike walk toward its car. A coroutine
 * then ends the walk and, 2 s later, enables the car, its controls and camera, and MoveCar's
 * waypoint AI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BikeParkOnPoint : MonoBehaviour
{

    public GameObject BikeCamera;
    public GameObject AnimCamera;
    public GameObject CarControl;
    public GameObject Car;
    public GameObject BikeControl;
    public GameObject MoveBike;
    public GameObject CarCamera;
    public GameObject CharacterBike;
    public GameObject MoveCar;
    public GameObject PlayerBike;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider Col)
    {
        if (Col.gameObject.tag == "CarDrop")
        {
            AnimCamera.SetActive(true);

            BikeControl.SetActive(false);

            // Hides the third child of MoveBike, which is child index 2.
            MoveBike.transform.GetChild(2).gameObject.SetActive(false);
            MoveBike.GetComponent<NavMeshAgent>().enabled = false;
            BikeCamera.SetActive(false);
            CharacterBike.SetActive(true);
            // While Check is true, CharacterMoveTowordCar moves the character forward at 2 units
            // per second and keeps it facing its car.
            CharacterBike.GetComponent<CharacterMoveTowordCar>().Check = true;
            StartCoroutine(wait());

        }
    }
    /// <summary>
    /// The walk lasts 3.5 s, and the car takes over 2 s later, 5.5 s after the trigger.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(3.5f);
        CharacterBike.GetComponent<CharacterMoveTowordCar>().Check = false;
        CharacterBike.SetActive(false);
        yield return new WaitForSeconds(2.0f);

        Car.SetActive(true);
        BikeControl.SetActive(false);
        AnimCamera.SetActive(false);
        CarControl.SetActive(true);
        CarCamera.SetActive(true);
        PlayerBike.SetActive(false);
        // AIGaldelor calls SetDestination on MoveCar's NavMeshAgent every frame, so the agent is
        // enabled together with it.
        MoveCar.GetComponent<NavMeshAgent>().enabled = true;
        MoveCar.GetComponent<AIGaldelor>().enabled = true;
        MoveCar.transform.GetChild(0).gameObject.SetActive(true);

    }
}
