// Stand-in for Unity's Input: the pointer position and one tap, set by the start or a test with
// Tap and reported during the next frame only.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        private static int tapFrame = -1;

        static Input()
        {
            Engine.resetters.Add(() =>
            {
                tapFrame = -1;
                mousePosition = new Vector3(0f, 0f, 0f);
            });
        }

        public static Vector3 mousePosition { get; set; }

        public static void Tap(Vector3 position)
        {
            mousePosition = position;
            tapFrame = Engine.frame + 1;
        }

        private static bool Tapped
        {
            get { return Engine.frame == tapFrame; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Tapped;
        }

        // Touches exist only on a phone, and only in the tap's frame.
        public static Touch[] touches
        {
            get
            {
                if (!Tapped || Application.platform != RuntimePlatform.IPhonePlayer)
                    return new Touch[0];
                return new[] { new Touch { phase = TouchPhase.Began, position = mousePosition } };
            }
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }
    }
}
