// Stand-in for the LeanTouch input library (namespace Lean): one finger read from Input's pointer
// each frame; drag while it moves, swipe on release past a threshold. Not LeanTouch's code.
using System;
using UnityEngine;

namespace Lean
{
    public sealed class LeanFinger
    {
        public Vector2 StartScreenPosition;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;

        public Vector2 SwipeDelta { get { return ScreenPosition - StartScreenPosition; } }

        /// <summary>The finger's point at the given distance in front of the camera (Camera.main when null).</summary>
        public Vector3 GetWorldPosition(float distance, Camera camera = null)
        {
            if (camera == null) camera = Camera.main;
            return camera.ScreenToWorldPoint(new Vector3(ScreenPosition.x, ScreenPosition.y, distance));
        }
    }

    public class LeanTouch : MonoBehaviour
    {
        public static LeanTouch Instance;
        public static Action<LeanFinger> OnFingerDrag;
        public static Action<LeanFinger> OnFingerSwipe;

        LeanFinger _finger;

        public float HeldThreshold = 0.5f;
        public float SwipeThreshold = 50;

        void OnEnable()
        {
            Instance = this;
        }

        void Update()
        {
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButton(0))
            {
                if (_finger == null)
                {
                    _finger = new LeanFinger { StartScreenPosition = position, LastScreenPosition = position, ScreenPosition = position };
                    return;
                }
                _finger.LastScreenPosition = _finger.ScreenPosition;
                _finger.ScreenPosition = position;
                if (Vector2.Distance(_finger.LastScreenPosition, position) > 0) OnFingerDrag?.Invoke(_finger);
            }
            else if (_finger != null)
            {
                LeanFinger released = _finger;
                _finger = null;
                if (released.SwipeDelta.magnitude > SwipeThreshold) OnFingerSwipe?.Invoke(released);
            }
        }
    }
}
