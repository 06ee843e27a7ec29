/*
 * Serializable rubric definition: a uid for lookup and localization, a type, an icon and its
 * cells; the constructor starts with an empty cell list.
 */
using System;
using System.Collections.Generic;

namespace DefaultNamespace.ModernShop
{
    [Serializable]
    public class ModernShopRubric
    {
        public string Uid;
        public TypeModernShopRubric Type;
        public string Icon;
        public List<ModernShopCell> Cells;

        public ModernShopRubric(string uid, string icon, TypeModernShopRubric type)
        {
            Uid = uid;
            Icon = icon;
            Type = type;
            Cells = new List<ModernShopCell>();
        }
    }
}
