// Stand-in for the engine's Handheld (used by GameSettings): no device here, so a vibration is logged.
namespace UnityEngine
{
    public static partial class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("[device] vibrate");
        }
    }
}
