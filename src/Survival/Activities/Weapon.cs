/*
 * Melee attack with the weapon item passed to Act. Act loads the weapon's range, damage bounds and
 * attack time by uid and starts a swing unless one is running. The arms drawer plays the swing and
 * is given HitEnemy as its callback; HitEnemy raycasts from the screen centre, applies random
 * damage through DamageManager and wears the belt copy of the weapon. A game timer as long as the
 * attack time gates the next swing, and EndAttack clears the state when it ends. Disable only
 * stops a pending hit from landing.
 */
using System;
using Survival.Drawers;
using Survival.Interfaces;
using Survival.Models;
using Things.Enums;
using UnityEngine;
using Zenject;
using DamageSystem;
using Acme.Utils;
using Things.Models;
using Installers;
using Survival.Signals;
using Cell = Containers.Models.Cell;
using Containers.Controllers;
using Survival.Weapon.Models;

namespace Survival.Activities
{
    public class Weapon : AudioActivity, IActivity
    {
        private readonly WeaponModels _weaponsDB;
        private readonly DamageManager _damageManager;
        protected readonly ArmsDrawer _arms;
        private readonly GameTimer _gameTimer;
        private readonly EndGameTimer _endGameTimer;
        private readonly StackContainer _belt;

        protected float _range;
        private float _damageMin;
        private float _damageMax;
        private float _timeForAttack;
        private Collider _coll;

        private int _layerMask;
        private int _timerId;
        protected string _useItem;
        protected bool _isUse;
        protected bool _isDisable;

        public Weapon(ArmsData armsData, AudioPlayer audioPlayer,
            WeaponModels weaponModels, DamageManager damageManager, ArmsDrawer arms, GameTimer gameTimer, EndGameTimer endGameTimer, [Inject(Id = "Belt")] StackContainer belt) : base(armsData, audioPlayer)
        {
            _weaponsDB = weaponModels;
            _damageManager = damageManager;
            _arms = arms;
            _gameTimer = gameTimer;
            _endGameTimer = endGameTimer;
            _belt = belt;
            // Only colliders on these two layers can be hit by the ray in CheckEnemyNear.
            _layerMask = LayerMask.GetMask(new string[] { "Enemy", "Default" });
            // EndAttack compares ids so that only the timer started in Hit ends the swing.
            _endGameTimer.Listen(EndAttack);
        }

        public virtual ThingUse Type { get { return ThingUse.Weapon; } }

        public virtual void Act(Item item = null)
        {
            if (!GetWeapon(item.Uid.Uid))
            {
                return;
            }

            Hit(item);
        }

        protected void Hit(Item item)
        {
            // A _timerId of 0 stands for no timer running; either guard blocks a second swing
            // until EndAttack resets both.
            if (_timerId != 0 || _isUse)
            {
                return;
            }

            // Clears a Disable left from an earlier swing so this swing's callback can deal
            // damage.
            _isDisable = false;

            DoActual(item);

            _timerId = _gameTimer.StartWithoutSave(_timeForAttack, true);
            UpdateAudioData(item.Uid.Uid);
            _arms.UseWeapon(item.Uid.Uid, HitEnemy, PlayRandomInAudio);
            _useItem = item.Uid.Uid;
            _isUse = true;
        }
        
        private void HitEnemy()
        {
            if (_isDisable)
            {
                return;
            }

            CheckEnemyNear();

            if (_coll == null)
            {
                return;
            }

            // The float Random.Range includes both ends, e.g. bounds 5 and 8 give any value from 5
            // to 8.
            float damage = UnityEngine.Random.Range(_damageMin, _damageMax);

            _damageManager.DoDamage(_coll.gameObject, damage);
            UseItem();
            PlayRandomActionAudio();
        }

        protected void UseItem()
        {
            if (_useItem == null)
            {
                return;
            }

            // Finds the weapon by the uid recorded in Hit, on the belt only; if it is no longer
            // there, nothing wears.
            var usedCellId = _belt.GetFirstIndex(_useItem);
            if (usedCellId < 0 || usedCellId >= _belt.Storage.Cells.Length)
            {
                return;
            }

            _belt.Storage.Cells[usedCellId].UseItem(1);
        }

        private void EndAttack(int id)
        {
            if (id == _timerId)
            {
                _isUse = false;
                _timerId = 0;
            }
        }
        
        protected bool GetWeapon(string uid)
        {
            WeaponModel weapon = _weaponsDB.Get(uid);

            if (weapon == null)
            {
                return false;
            }

            _range = weapon.Range;
            _damageMin = weapon.MinDamage;
            _damageMax = weapon.MaxDamage;
            _timeForAttack = weapon.TimeForAttack;
            return true;
        }

        private void DoActual(Item item)
        {
            // A nonzero range means the stats are already loaded, e.g. by the GetWeapon call in
            // Act, so the lookup is skipped.
            if (_range != 0)
            {
                return;
            }

            GetWeapon(item.Uid.Uid);
            UpdateAudioData(item.Uid.Uid);
        }

        private void CheckEnemyNear()
        {
            _coll = null;

            // Casts from the screen centre; _coll stays null when nothing within _range is hit.
            Ray ray = Camera.main.ScreenPointToRay(
                new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, _range, _layerMask))
            {
                _coll = hit.collider;
            }
        }

        public virtual bool IsUse()
        {
            return _isUse;
        }

        public virtual void Disable()
        {
            _isDisable = true;
        }
    }
}
