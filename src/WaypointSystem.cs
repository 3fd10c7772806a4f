using UnityEngine;

/// <summary>
/// The base map's path for invading monsters and the points they spawn at.
/// </summary>
public class WaypointSystem : MonoBehaviour
{
	public Transform[] waypoints;
	public GameObject[] Spawners;
}
