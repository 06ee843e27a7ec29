using System;
using Dublons.Signals;
using Survival.Controllers;

namespace Dublons
{
    /// <summary>
    /// The player's dublons, kept in the player's save: adds and charges them on DublonSignals.
    /// </summary>
    public class DublonWallet
    {
        private readonly PlayerManager _player;

        public DublonWallet(DublonSignals signals, PlayerManager player)
        {
            _player = player;
            signals.DublonAdd.Listen(OnAdd);
            signals.DublonDelayedSubtract.Listen(OnDelayedSubtract);
        }

        public int Balance => _player.GetPlayerJson().Dublon;

        private void OnAdd(int amount, string placement)
        {
            Change(amount);
        }

        /// <summary>
        /// With too few dublons nothing happens; otherwise onEnough gets the action that charges.
        /// </summary>
        private void OnDelayedSubtract(int cost, Action<Action> onEnough, Action onSubtracted, string placement)
        {
            if (Balance < cost) return;
            onEnough(() =>
            {
                Change(-cost);
                onSubtracted?.Invoke();
            });
        }

        private void Change(int amount)
        {
            _player.GetPlayerJson().Dublon += amount;
            _player.Save();
        }
    }
}
