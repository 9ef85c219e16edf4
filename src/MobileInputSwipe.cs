using UnityEngine;

namespace DefaultNamespace
{
    /// <summary>
    /// Turns a drag of a finger (or the mouse) past a dead zone into one frame's swipe, read by
    /// PlayerMotor's LateUpdate.
    /// </summary>
    public class MobileInputSwipe : MonoBehaviour
    {
        /// <summary>
        /// Drags shorter than this many pixels are not swipes.
        /// </summary>
        private const float DEADZONE = 100f;

        public static MobileInputSwipe Instance { set; get; }

        public bool SwipeLeft, SwipeRight, SwipeUp, SwipeDown;

        private bool isDraging;
        private Vector3 startTouch;

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            SwipeLeft = SwipeRight = SwipeUp = SwipeDown = false;
            if (Input.GetMouseButtonDown(0))
            {
                isDraging = true;
                startTouch = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                isDraging = false;
            }
            if (!isDraging)
                return;

            // The larger of the two directions wins, and a drag counts once.
            Vector3 delta = Input.mousePosition - startTouch;
            if (delta.magnitude < DEADZONE)
                return;
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                SwipeLeft = delta.x < 0;
                SwipeRight = delta.x > 0;
            }
            else
            {
                SwipeDown = delta.y < 0;
                SwipeUp = delta.y > 0;
            }
            isDraging = false;
        }
    }
}
