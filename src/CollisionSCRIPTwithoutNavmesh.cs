/*
 * Pauses this object's NavMeshAgent for 3.5 seconds. The agent is disabled with speed and
 * acceleration zeroed, then a coroutine re-enables it with both set to 10.
 */
using UnityEngine;
using System.Collections;

public class CollisionSCRIPTwithoutNavmesh : MonoBehaviour 
{

	private NavMeshAgent mNavMeshAgent;
	// Use this for initialization
	void Start () 
	{
		mNavMeshAgent=GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}



	public void PoliceCarAgentSuspension()
	{
		Debug.Log("in police car agent suspension");
		mNavMeshAgent.enabled=false;
		mNavMeshAgent.speed=0;
		mNavMeshAgent.acceleration=0;
		StartCoroutine(Wait());

	}

IEnumerator  Wait() 
	{
		yield return new WaitForSeconds (3.5F);
		mNavMeshAgent.enabled=true;
		mNavMeshAgent.speed=10;
		mNavMeshAgent.acceleration=10;
	}

}
