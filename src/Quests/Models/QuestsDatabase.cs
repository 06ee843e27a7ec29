using System.Collections.Generic;
using UnityEngine;

namespace Quests.Models
{
    /// <summary>
    /// The quest line in order: Resources "QuestsDatabase".
    /// </summary>
    public class QuestsDatabase : ScriptableObject
    {
        public List<Quest> Quests = new List<Quest>();
    }
}
