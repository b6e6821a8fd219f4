/*
 * Base component that switches its own GameObject on and off and turns grid cell indices, plus
 * optional fine offsets, into world positions measured from a stored base point.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class BaseEditor : MonoBehaviour
    {
        protected float xBasePosition;
        protected float yBasePosition;
        protected float zBasePosition;

        protected float gridSize = 4f;
        protected float gridOffset = .25f;

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Empty virtual hook, so calling it on this base class does nothing unless a subclass
        /// overrides it.
        /// </summary>
        protected virtual void ShowTray()
        {
            
        }

        protected Vector3 WorldCoordinate(int xInd, int zInd, int xOffset = 0, int zOffset = 0)
        {
            // Each whole cell is gridSize (4) units and each offset step is gridOffset (0.25), so
            // with a base X of 0, xInd 2 and xOffset 3 the X value is 8.75, while Y stays at the
            // base height.
            var convertedCoordinate = new Vector3(xBasePosition + (xInd * gridSize) + (xOffset * gridOffset), yBasePosition, zBasePosition + (zInd * gridSize) + (zOffset * gridOffset));
            return convertedCoordinate;
        }
    }
}
