using UnityEngine;

namespace Survival
{
    /// <summary>
    /// Development log.
    /// </summary>
    public static class D
    {
        public static void Log(string message)
        {
            // The prefix marks these lines in the Unity console.
            Debug.Log("[D] " + message);
        }
    }
}
