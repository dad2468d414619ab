// Stand-in for UnityEngine.Touch (Unity engine): one finger on the screen. The host makes them
// (constructor or setters) and hands them to Input.SetTouches.
namespace UnityEngine
{
    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default(Vector2),
            float deltaTime = 0f, int tapCount = 1)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
            this.deltaPosition = deltaPosition;
            this.deltaTime = deltaTime;
            this.tapCount = tapCount;
        }

        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }
}
