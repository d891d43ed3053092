/*
 * Holds an ordered path of Waypoint components and finds the point nearest a position. The
 * Waypoints property fills its cache lazily: if unset it takes Waypoint components under this
 * object, and if none are found it wraps every direct child transform as a Waypoint and numbers
 * them in order. The editor draws the path, and a destroyed entry clears the cache so that it is
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class Way : MonoBehaviour
    {
        [SerializeField] private Waypoint[] waypoints;
        [SerializeField] private PatrolMode mode = PatrolMode.Cycle;
        public Waypoint[] Waypoints
        {
            get
            {
                // A serialized but empty array skips the component search and goes straight to the
                // child-transform fallback.
                if (waypoints == null || waypoints.Length == 0)
                {
                    if (waypoints == null)
                        waypoints = GetComponentsInChildren<Waypoint>();
                    // GetComponentsInChildren also returns a Waypoint on this object itself.
                    if (waypoints == null || waypoints.Length == 0)
                    {
                        List<Transform> points = new List<Transform>(transform.childCount);
                        for (int i = 0; i < transform.childCount; i++)
                        {
                            points.Add(transform.GetChild(i));
                        }
                        SetWaypoints(points);
                    }
                }
                return waypoints;
            }
        }

        public void Smooth()
        {
        }

        /// <summary>
        /// Each point gets a Waypoint, added if missing, and its Index becomes its position in the
        /// list, so index 0 is the first child.
        /// </summary>
        public void SetWaypoints(List<Transform> points)
        {
            waypoints = new Waypoint[points.Count];
            for (int i = 0; i < waypoints.Length; i++)
            {
                waypoints[i] = points[i].gameObject.GetOrAdd<Waypoint>();
            }
            for (int i = 0; i < waypoints.Length; i++)
            {
                waypoints[i].Index = i;
            }
        }

        public PatrolMode Mode => mode;

        public int GetNearIndex(Vector3 position)
        {
            // Returns 0 when there are no waypoints, so callers always get a usable index.
            if (GetNear(position) == null)
                return 0;
            return GetNear(position).Index;
        }

        public Waypoint GetNear(Vector3 position)
        {
            if (Waypoints.Length == 0)
                return null;
            // Linear scan seeded with the first point; the strict comparison keeps the earlier
            // point on ties, e.g. two points both 2 units away yield the lower index.
            Waypoint result = Waypoints[0];
            float minDistance = Vector3.Distance(position, result.Position);
            // Reading Waypoints above has already filled the field this loop bound uses.
            for (int j = 0; j < waypoints.Length; j++)
            {
                Waypoint waypoint = Waypoints[j];
                float distance2 = Vector3.Distance(waypoint.Position, position);
                if (distance2 < minDistance)
                {
                    minDistance = distance2;
                    result = waypoint;
                }
            }
            return result;
        }

        void OnDrawGizmos()
        {
            if (Waypoints == null) return;
            for (int i = 0; i < Waypoints.Length; i++)
            {
                // A missing entry clears the cache so the next read of Waypoints rebuilds it.
                if (Waypoints[i] == null)
                {
                    waypoints = null;
                    break;
                }
                // The start point is cyan and the rest yellow, each joined to the one before it.
                Gizmos.color = i == 0 ? Color.cyan : Color.yellow;
                Gizmos.DrawSphere(Waypoints[i].transform.position, 0.5f);
                if (i > 0)
                    Debug.DrawLine(Waypoints[i].transform.position, Waypoints[i - 1].transform.position, Color.yellow);
            }
            // Cycle mode closes the loop with a line from the last point back to the first.
            if (mode == PatrolMode.Cycle)
                Debug.DrawLine(Waypoints[0].transform.position, Waypoints[Waypoints.Length - 1].transform.position, Color.yellow);
        }

        public override string ToString()
        {
            // Gives the name and point count, e.g. "Way(4)".
            return name + "(" + Waypoints.Length + ")";
        }
    }

    public class Waypoint : MonoBehaviour
    {
        /// <summary>
        /// Stays at -1 until SetWaypoints numbers the point.
        /// </summary>
        [SerializeField] private int index = -1;
        [SerializeField] private WaypointType type;
        public Vector3 Position { get; set; }

        public WaypointType Type => type;

        public int Index { get => index; set => index = value; }

        void Awake()
        {
            // Position is the world position captured at Awake and does not follow later movement
            // unless set again.
            Position = transform.position;
        }
    }
}
