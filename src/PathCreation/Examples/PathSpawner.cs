/*
 * For each spawn point, creates a path at that point and a follower bound to it, then parents the
 * path under the point.
 */
using System.Linq;
using UnityEngine;

namespace PathCreation.Examples
{
    // Example of creating a path at runtime from a set of points
    public class PathSpawner : MonoBehaviour
    {

        public PathCreator pathPrefab;
        public PathFollower followerPrefab;

        public Transform[] spawnPoints;

        void Start()
        {
            foreach (Transform point in spawnPoints)
            {
                PathCreator creator = Instantiate(pathPrefab, point.position, point.rotation);
                PathFollower follower = Instantiate(followerPrefab);
                // Set before the follower's Start runs, so the follower subscribes to path
                // changes.
                follower.pathCreator = creator;
                creator.transform.parent = point;
            }
        }

    }
}
