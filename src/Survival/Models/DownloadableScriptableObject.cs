using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// Data asset whose content can be replaced by a downloaded copy; Clear empties it first.
    /// </summary>
    public abstract class DownloadableScriptableObject : ScriptableObject
    {
        public virtual void Clear()
        {
        }
    }
}
