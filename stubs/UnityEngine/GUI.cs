// Stand-in for Unity's immediate-mode GUI: nothing is drawn; a button label pressed by the start
// with Press is reported by Pressed during the next frame only.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        private static string pressedLabel;
        private static int pressedFrame = -1;

        static GUI()
        {
            Engine.resetters.Add(() =>
            {
                pressedLabel = null;
                pressedFrame = -1;
            });
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
        }

        public static void Press(string label)
        {
            pressedLabel = label;
            pressedFrame = Engine.frame + 1;
        }

        public static bool Pressed(string label)
        {
            return Engine.frame == pressedFrame && label == pressedLabel;
        }
    }
}
