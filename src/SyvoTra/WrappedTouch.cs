using UnityEngine;

namespace SyvoTra
{
    public class WrappedTouch
    {
        public WrappedTouch()
        {
        }

        public Vector3 Position
        {
            get;
            set;
        }

        /// <summary>
        /// Copies only the touch position; the 2D position becomes a Vector3 with z = 0.
        /// </summary>
        public static WrappedTouch FromTouch(Touch touch)
        {
            // A lot more translated properties from Touch will 
            // be needed to replicate the class more fully, but
            // this would suffice for a quick UnityTouch replacement
            // that simply uses touch coordinates

            WrappedTouch newWrappedTouch = new WrappedTouch { Position = touch.position };

            return newWrappedTouch;
        }
    }
}
