// Stand-in for Unity's Screen and Handheld: a 1920 x 1080 screen that tests may resize, and a
// vibration motor that only counts.
namespace UnityEngine
{
    public static class Screen
    {
        static Screen()
        {
            Engine.resetters.Add(() =>
            {
                width = 1920;
                height = 1080;
            });
        }

        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Handheld
    {
        public static int vibrations;

        static Handheld()
        {
            Engine.resetters.Add(() => vibrations = 0);
        }

        public static void Vibrate()
        {
            vibrations++;
        }
    }
}
