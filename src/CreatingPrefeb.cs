/*
 * At start, places one copy of Enemy at the position and rotation of each child of the object
 * tagged "Positions".
 */
using UnityEngine;

public class CreatingPrefeb : MonoBehaviour
{
    public GameObject TargetPoint;
    public GameObject Enemy;
    int count;
    // Use this for initialization
    void Start()
    {
        count = 0;


        Invoke("RatInitialize", 5.0f);
        // The tag lookup replaces any TargetPoint set in the Inspector.
        TargetPoint = GameObject.FindGameObjectWithTag("Positions");
        Debug.Log("number of child " + TargetPoint.transform.childCount);

        // A Positions object with no children spawns nothing.
        for (int i = 0; i < TargetPoint.transform.childCount; i++)
        {

            GameObject.Instantiate(Enemy, TargetPoint.transform.GetChild(i).transform.position, TargetPoint.transform.GetChild(i).transform.rotation);
        }

    }
    // Update is called once per frame
    void Update()
    {

    }

}
