/*
 * Serializable settings for one shop cell: layout type, purchase uid, display line and ribbon.
 */
using System;
using UnityEngine;

namespace DefaultNamespace.ModernShop
{
    [Serializable]
    public class ModernShopCell
    {
        public TypeModernShopCell Type;
        public string Uid;
        public int Line;
        public TypeRibbon Ribbon;
    }
}
