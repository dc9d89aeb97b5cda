/*
 * Wanders a NavMeshAgent between random waypoints, which are the children of PathParent. Start
 * gathers them once, and Update steers toward the current one and picks another once this object
 * is within one unit of it.
 */
using UnityEngine;
public class AIGaldelor : MonoBehaviour
{

    public Transform PathParent;
    Transform[] Path;
    public NavMeshAgent AIPlayer;
    Vector3 TargetPosition;
    int Num;
    void Start()
    {

        GetPath();
        PathSelection();
    }

    // Update is called once per frame
    void Update()
    {
        AIPlayer.SetDestination(TargetPosition);
        if (Vector3.Distance(transform.position, Path[Num].position) < 1.0f)
        {
            PathSelection();
        }
    }
    void GetPath()
    {
        Path = new Transform[PathParent.childCount];
        for (int i = 0; i < PathParent.childCount; i++)
        {
            Path[i] = PathParent.GetChild(i);
        }
    }

    public void PathSelection()
    {
        // The integer Random.Range excludes its upper bound, so with 4 waypoints Num is 0 to 3,
        // and the current waypoint can be drawn again.
        Num = Random.Range(0, Path.Length);
        TargetPosition = Path[Num].position;
    }
}
