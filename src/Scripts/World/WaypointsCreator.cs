/*
 * Editor helper that runs whenever gizmos are drawn. It keeps a set number of Waypoint objects
 * spread evenly over an arc around a center, and links them in order with green debug lines. When
 * generation is on and the count differs, all old waypoints are destroyed and new ones are created
 * under the parent. Each pass then renumbers, renames, reorders and repositions them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class WaypointsCreator : MonoBehaviour
    {
        [SerializeField]
        private List<Waypoint> waypoints = new List<Waypoint>();
        [SerializeField]
        private int points = 8;
        [SerializeField]
        private float radius = 3.5f;
        [SerializeField]
        private int startIndex;
        [SerializeField]
        private Transform center;
        [SerializeField]
        private Transform parent;
        [SerializeField]
        private Clamper angles = new Clamper(0f, 0f, -90f);
        [SerializeField]
        private bool enableGenerator = true;

        private void OnDrawGizmos()
        {
            if (center == null)
            {
                center = transform;
            }
            if (parent == null)
            {
                parent = transform;
            }
            if (enableGenerator)
            {
                // A count mismatch rebuilds every waypoint rather than adding or removing the
                // difference, so manual edits to existing waypoints are lost.
                if (waypoints == null || waypoints.Count != points)
                {
                    foreach (var waypoint in waypoints)
                    {
                        DestroyImmediate(waypoint.gameObject);
                    }
                    waypoints = new List<Waypoint>();

                    for (int i = 0; i < points; i++)
                    {
                        var wp = new GameObject("Waypoint (" + (startIndex + i) + ")");
                        var newWaypoint = wp.AddComponent<Waypoint>();
                        newWaypoint.transform.SetParent(parent);
                        waypoints.Add(newWaypoint);
                    }
                }
            }

            for (int i = 0; i < waypoints.Count; i++)
            {
                if (enableGenerator)
                {
                    waypoints[i].Index = startIndex + i;
                    waypoints[i].name = "Waypoint (" + waypoints[i].Index + ")";
                    // Sibling order follows Index, so with startIndex 2 the first waypoint is
                    // moved to child position 2 under its parent.
                    waypoints[i].transform.SetSiblingIndex(waypoints[i].Index);
                    // Angles run from angles.min to angles.Max in points - 1 equal steps. For
                    // example, from 0 to 90 with 8 points, each step is 90 / 7 ≈ 12.86 degrees,
                    // and the last waypoint sits at 90.
                    float angle = angles.min + ((angles.Max - angles.min) / (points - 1) * i);
                    float x = Mathf.Cos((Mathf.PI / 180) * angle) * radius;
                    // Degrees are converted to radians with PI/180, and z is negated. With radius
                    // 3.5, an angle of 0 gives an offset of (3.5, 0, 0), and 90 gives (0, 0,
                    // -3.5).
                    float z = -Mathf.Sin((Mathf.PI / 180) * angle) * radius;
                    waypoints[i].transform.position = center.transform.position + new Vector3(x, 0f, z);
                }

                // Green lines connect each waypoint to the previous one; the lines are drawn even
                // when generation is off.
                if (i > 0)
                {
                    Debug.DrawLine(waypoints[i].transform.position, waypoints[i - 1].transform.position, Color.green);
                }
            }
        }
    }
}
