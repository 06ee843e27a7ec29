using System;
using System.Reflection;
using DefaultNamespace.ModernShop;
using DefaultNamespace.ModernShop.Mail;
using DefaultNamespace.ModernShop.ShopInCraft;
using ModernShop.Cells;
using UnityEngine;
using UnityEngine.UI;

namespace Installers
{
    /// <summary>
    /// Fills the shop view's table of cell prefabs, one plainest prefab per cell type.
    /// </summary>
    public static class ShopPrefabs
    {
        public static ModernShopView Cells(ModernShopView view)
        {
            var field = typeof(ModernShopView).GetField("_typeAndCells", BindingFlags.Instance | BindingFlags.NonPublic);
            var entry = field.FieldType.GetElementType();
            var cells = new ModernShopBaseCellView[]
            {
                Cell<ModernShopSmallCellView>(), Cell<ModernShopSmallCellView>(), Cell<ModernShopBigCellView>(),
                Cell<ModernShopOneItemCellView>(), Cell<ModernShopTimerCellView>(), Cell<ModernShopAppwallCellView>(),
                Cell<MailCell>(), Cell<ModernShopBaseCellView>()
            };
            var table = Array.CreateInstance(entry, cells.Length);
            for (var i = 0; i < cells.Length; i++)
            {
                var pair = Activator.CreateInstance(entry);
                entry.GetField("Type").SetValue(pair, (TypeModernShopCell) i);
                entry.GetField("Cell").SetValue(pair, cells[i]);
                table.SetValue(pair, i);
            }
            field.SetValue(view, table);
            return view;
        }

        /// <summary>
        /// The shop inside crafting holds two big cells.
        /// </summary>
        public static void CraftCells(ShopInCraftView view)
        {
            var cells = new ModernShopBaseCellView[2];
            for (var i = 0; i < cells.Length; i++)
            {
                cells[i] = UnityEngine.Object.Instantiate(Cell<ModernShopBigCellView>(), view.transform, false);
            }
            Prefabs.Set(view, "_cells", cells);
        }

        /// <summary>
        /// A cell prefab (an asset out of the scene); a UI object (its background image),
        /// whose ribbon gets the image and text it looks up.
        /// </summary>
        public static T Cell<T>() where T : ModernShopBaseCellView
        {
            var cell = Prefabs.View<T>(typeof(T).Name, true);
            cell.gameObject.AddComponent<Image>();
            foreach (var ribbon in cell.GetComponentsInChildren<ModernShopRibbon>(true))
            {
                new GameObject("Image").AddComponent<Image>().transform.SetParent(ribbon.transform, false);
                new GameObject("Text").AddComponent<Text>().transform.SetParent(ribbon.transform, false);
            }
            FrameDriver.RegisterResource("Prefabs/" + typeof(T).Name, cell.gameObject);
            return cell;
        }
    }
}
