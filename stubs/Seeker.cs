// Stand-in for the pathfinding asset's Seeker component: in the open stand-in world the route is the
// straight one from start to end, handed back to the object's SetPoints.
using UnityEngine;

public class Seeker : MonoBehaviour
{
	public void StartPath(Vector3 start, Vector3 end)
	{
		SendMessage("SetPoints", new Vector3[] { start, end });
	}
}
