using UnityEngine;

namespace Extentons.Bridge
{
    /// <summary>
    /// No native side in the editor: each call is written to the log.
    /// </summary>
    public class EditorBridge : INativeBridge
    {
        public void Invoke(string method, params object[] args)
        {
            Debug.Log($"[EditorBridge] {method}({string.Join(", ", args)})");
        }
    }
}
