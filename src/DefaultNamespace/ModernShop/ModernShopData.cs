/*
 * Asset describing the shop: an ordered list of rubrics, each with cells, and ribbon colors. A
 * rubric's index is its position in _modernShop, and the name, icon and type lists returned here
 * line up by that index, which the manager relies on when it builds buttons and opens rubrics.
 * Cells carry a line number, from which the number of lines in a rubric is derived. Ribbon colors
 * are looked up by ribbon type.
 */
using System;
using System.Collections.Generic;
using Survival;
using Survival.Models;
using UnityEngine;
using UnityEngine.Serialization;

namespace DefaultNamespace.ModernShop
{
    [CreateAssetMenu(menuName = "IAPs/ModernShop", fileName = "ModernShop")]
    public class ModernShopData : DownloadableScriptableObject
    {
        [SerializeField] private List<RibbonColors> _ribbonColorses;
        [SerializeField] [FormerlySerializedAs("_modernShop")] private List<ModernShopRubric> _modernShop;
        /// <summary>
        /// Uids are returned in rubric order; the manager uses them both as button names and as
        /// localization keys.
        /// </summary>
        public List<string> GetRubricNames()
        {
            List<string> list = new List<string>();
            foreach (ModernShopRubric modernShopRubric in _modernShop)
            {
                list.Add(modernShopRubric.Uid);
            }
            return list;
        }

        /// <summary>
        /// Same order as GetRubricNames, so index i is the icon of rubric i.
        /// </summary>
        public List<string> GetRubricIcons()
        {
            List<string> list = new List<string>();
            foreach (ModernShopRubric modernShopRubric in _modernShop)
            {
                list.Add(modernShopRubric.Icon);
            }
            return list;
        }

        /// <summary>
        /// Same order as the other two lists; the manager keeps this list to check rubric types by
        /// index.
        /// </summary>
        public List<TypeModernShopRubric> GetRubricTypes()
        {
            List<TypeModernShopRubric> list = new List<TypeModernShopRubric>();
            foreach (ModernShopRubric modernShopRubric in _modernShop)
            {
                list.Add(modernShopRubric.Type);
            }
            return list;
        }
        
        /// <summary>
        /// Returns -1 when no rubric has that uid.
        /// </summary>
        public int GetRubricPosition(string uid)
        {
            return _modernShop.FindIndex(x => x.Uid == uid);
        }

        public int GetAmountLinesInRubric(int index)
        {
            var rubric = _modernShop[index];
            var amountLines = 0;
            for (int i = 0; i < rubric.Cells.Count; i++)
            {
                if (rubric.Cells[i].Line > amountLines)
                {
                    amountLines = rubric.Cells[i].Line;
                }
            }

            return amountLines + 1;
        }

        /// <summary>
        /// Returns a new list of the cells on that line, empty if none, in their stored order.
        /// </summary>
        public List<ModernShopCell> GetCells(int indexRubric, int line)
        {
            return _modernShop[indexRubric].Cells.FindAll(x => x.Line == line);
        }

        public List<ModernShopCell> GetCellsInRubric(TypeModernShopRubric rubricType)
        {
            // Returns the cell list of the first rubric with that type, not a copy.
            return _modernShop.Find(x => x.Type == rubricType).Cells;
        }

        public Color GetRibbonColor(TypeRibbon type)
        {
            RibbonColors ribbonColor = _ribbonColorses.Find(x => x.Type == type);
            // Ribbon types with no configured color are drawn in black.
            return ribbonColor == null ? Color.black : ribbonColor.Color;
        }

        [Serializable]
        public class RibbonColors
        {
            public TypeRibbon Type;
            public Color Color;
        }
    }
}
