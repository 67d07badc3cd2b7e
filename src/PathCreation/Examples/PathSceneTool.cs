/*
 * Base for tools that rebuild scene objects from a PathCreator. TriggerUpdate forwards to the
 * subclass's PathUpdated, and destruction raises onDestroyed for any listeners.
 */
using UnityEngine;

namespace PathCreation.Examples
{
    // Base class to be used for with example scripts that place objects along a path.
    [ExecuteInEditMode]
    public abstract class PathSceneTool : MonoBehaviour
    {
        public PathCreator pathCreator;
        public event System.Action onDestroyed;

        public bool autoUpdate = true;

        protected VertexPath path
        {
            get
            {
                // No null check, so callers must have pathCreator set.
                return pathCreator.path;
            }
        }

        // Call update from inspector (used by editor scripts)
        public void TriggerUpdate()
        {
            PathUpdated();
        }

        protected abstract void PathUpdated();

        /// <summary>
        /// Subclasses that override this must call the base to keep raising onDestroyed.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (onDestroyed != null)
            {
                onDestroyed();
            }
        }
    }
}
