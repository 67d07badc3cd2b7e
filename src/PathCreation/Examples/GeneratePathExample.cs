/*
 * At start, replaces the attached PathCreator's path with a Bezier path through the waypoint
 * transforms, closed into a loop if closedLoop is set.
 */
using UnityEngine;

namespace PathCreation.Examples
{
    /// <summary>
    /// Guarantees the PathCreator that Start fetches with GetComponent.
    /// </summary>
    [RequireComponent(typeof(PathCreator))]
    public class GeneratePathExample : MonoBehaviour
    {

        public Transform[] waypoints;
        public bool closedLoop = true;

        void Start()
        {
            // Build a path through the waypoints if any are set
            if (waypoints.Length > 0)
            {
                BezierPath bezierPath = new BezierPath(waypoints, closedLoop, PathSpace.xyz);
                GetComponent<PathCreator>().bezierPath = bezierPath;
            }

        }

    }

}
