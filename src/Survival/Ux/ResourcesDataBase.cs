/*
 * Asset holding resource settings that are looked up by Uid. Find uses Single, so a missing or
 * duplicated Uid throws.
 */
using System.Linq;
using Things.Enums;
using UnityEngine;

namespace Survival.Ux
{
    [CreateAssetMenu(menuName = "Survival/ResourcesData", fileName = "Data")]
    public class ResourcesDataBase : ScriptableObject
    {
        [SerializeField] private Resource[] _resources;

        public Resource Find(string uid)
        {
            return _resources.Single(x => x.Uid == uid);
        }
    }
}
