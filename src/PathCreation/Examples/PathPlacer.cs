/*
 * Fills holder with prefab copies spaced evenly along the path, rebuilding them whenever the path
 * update hook fires, including in edit mode.
 */
using UnityEngine;

namespace PathCreation.Examples
{
    // Places copies of a prefab at regular spacing along a path
    [ExecuteInEditMode]
    public class PathPlacer : PathSceneTool
    {

        public GameObject prefab;
        public GameObject holder;
        public float spacing = 3;
        const float minSpacing = .1f;

        void Generate()
        {
            if (pathCreator != null && prefab != null && holder != null)
            {
                // Clearing first keeps copies from piling up across regenerations.
                DestroyObjects();

                VertexPath path = pathCreator.path;

                // A floor of 0.1 keeps the loop finite; zero or negative spacing would never
                // advance dst.
                spacing = Mathf.Max(minSpacing, spacing);
                float dst = 0;

                // With a length of 10 and a spacing of 3, copies go at 0, 3, 6 and 9.
                while (dst < path.length)
                {
                    Vector3 point = path.GetPointAtDistance(dst);
                    Quaternion rot = path.GetRotationAtDistance(dst);
                    Instantiate(prefab, point, rot, holder.transform);
                    dst += spacing;
                }
            }
        }

        void DestroyObjects()
        {
            int numChildren = holder.transform.childCount;
            // Runs backwards because each removal shifts the indices of later children.
            for (int i = numChildren - 1; i >= 0; i--)
            {
                DestroyImmediate(holder.transform.GetChild(i).gameObject, false);
            }
        }

        protected override void PathUpdated()
        {
            if (pathCreator != null)
            {
                Generate();
            }
        }
    }
}
