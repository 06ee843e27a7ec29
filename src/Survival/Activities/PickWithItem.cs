/*
 * Lets the player mine a resource on the island with a tool of the ItemForPick kind taken from the
 * belt or the backpack. Check requires such a tool in either container and caches the first one
 * found, belt before backpack. It then asks HelperRaycastForPickRes whether the aimed target wants
 * that tool. Act hits at once when the helper reports "None"; otherwise it starts the arms
 * animation and passes PickResOnIsland as its callback. The hit fires the PickaxeHit signal at the
 * aimed collider, shows a spark, plays a sound and wears the tool by one use, and _isUse blocks a
 * new Act until that hit ends or Disable clears it.
 */
using Containers.Controllers;
using Other;
using Survival.Drawers;
using Survival.Interfaces;
using Survival.Islands.ResOnIsland;
using Survival.Models;
using System;
using Things;
using Things.Enums;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Activities
{
    public class PickWithItem : AudioActivity, IActivityNonThing, IActivityWithDurability
    {
        private readonly StackContainer _backpack;
        private readonly StackContainer _belt;
        private readonly SpawingResOnIslandManager.PickaxeHit _pickaxeHit;
        private readonly ArmsDrawer _arms;
        private readonly HelperRaycastForPickRes _helperRaycast;

        private float _distance;
        private bool _isCheck;
        private bool _isUse;
        private Item _checkedItem;

        public virtual ThingUse ItemForPick { get { return ThingUse.NonThing; } }
        public virtual string Icon { get { return "icon_axe"; } }
        public ThingUse Type { get { return ThingUse.NonThing; } }
        public int Priority { get { return 300; } }

        public PickWithItem(ArmsData armsData, AudioPlayer audioPlayer,
            [Inject(Id = "Backpack")] StackContainer backpack,
            [Inject(Id = "Belt")] StackContainer belt,
            SpawingResOnIslandManager.PickaxeHit pickaxeHit,
            ArmsDrawer arms,
            HelperRaycastForPickRes helperRaycast) : base(armsData, audioPlayer)
        {
            _backpack = backpack;
            _belt = belt;
            _pickaxeHit = pickaxeHit;
            _arms = arms;
            _helperRaycast = helperRaycast;
        }

        public bool Check()
        {
            // check conditions for use the Action
            // true - can use, false - can't use this action
            if (!_backpack.ContainsThingUse(ItemForPick) && !_belt.ContainsThingUse(ItemForPick))
            {
                return false;
            }

            // The belt is searched before the backpack, the same order FindUsedCell uses, so the
            // drawn tool and the worn cell are looked up alike.
            _checkedItem = _belt.GetFirstItem(ItemForPick) ?? _backpack.GetFirstItem(ItemForPick);

            // Both conditions must hold: the helper must report a hit, and the target's tool name
            // must equal the enum name of ItemForPick, e.g. "PickAxe" for the pickaxe subclass.
            return _helperRaycast.IsRayCast() && _helperRaycast.GetUseItem() == ItemForPick.ToString();
        }

        private void PickResOnIsland()
        {
            // Runs either straight from Act or when the arms drawer invokes it as a callback, so
            // the collider is read at that moment; with nothing aimed at, no signal, sound or wear
            // happens.
            Collider collider = _helperRaycast.GetCollider();
            if (collider != null)
            {
                _pickaxeHit.Fire(collider.gameObject);
                Spark spark = collider.GetComponentInChildren<Spark>();
                if (spark != null)
                {
                    spark.Show(_helperRaycast.GetHitPoint());
                }

                PlaySoundOnPickup();

                UseItem();
            }

            // Cleared even when nothing was hit, so a missed swing does not lock Act.
            _isUse = false;
        }

        private void UseItem()
        {
            var cell = FindUsedCell();
            if (cell != null)
            {
                cell.UseItem(1);
            }
        }

        public float GetDurability()
        {
            var cell = FindUsedCell();
            // Reports 0 when no matching tool is left in either container.
            return cell != null ? cell.DurabilityPercent : 0;
        }

        private Containers.Models.Cell FindUsedCell()
        {
            // An index of -1 means no matching item in that container, and the belt is tried
            // first.
            var index = _belt.GetFirstIndex(ItemForPick);
            if (index != -1)
            {
                return _belt.Storage.Cells[index];
            }

            index = _backpack.GetFirstIndex(ItemForPick);
            if (index == -1)
            {
                return null;
            }

            return _backpack.Storage.Cells[index];
        }

        public void Act(Item item = null)
        {
            if (_isUse)
            {
                return;
            }

            // _checkedItem is set only in Check, so Act does nothing until Check has found a tool
            // at least once.
            if (_checkedItem == null)
            {
                return;
            }

            // Set before either branch so a second Act during the animation returns early;
            // PickResOnIsland or Disable clears it.
            _isUse = true;

            if (_helperRaycast.GetUseItem() == "None")
            {
                PickResOnIsland();
                return;
            }

            // Audio and the arms model are keyed by the tool's uid; the arms are disabled and
            // redrawn with that tool before Use plays the swing.
            UpdateAudioData(_checkedItem.Uid.Uid);
            _arms.Disable();
            _arms.Draw(_checkedItem.Uid.Uid);
            _arms.Use(ItemForPick, PickResOnIsland, PlayRandomInAudio);
        }

        public bool IsUse() { return _isUse; }

        public void Disable()
        {
            _isUse = false;
        }

        public void Step()
        {
            // do nothing
        }

        protected void PlaySoundOnPickup()
        {
            PlayRandomOutAudio();
        }
    }
}
