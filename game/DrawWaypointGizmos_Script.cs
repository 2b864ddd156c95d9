/*
 * Draws a unit-radius sphere gizmo at every child transform, including this object's own, in the
 * scene view.
 */
using UnityEngine;
 [System.Serializable]
public class DrawWaypointGizmos_Script : MonoBehaviour{
public  DrawWaypointGizmos_Script ()
    {
    }
public virtual void OnDrawGizmos() {
Component[] waypoints = gameObject.GetComponentsInChildren(typeof(Transform));
foreach (Transform waypoint in waypoints)
Gizmos.DrawSphere(waypoint.position, 1);
}
}
