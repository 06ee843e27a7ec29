/*
 * Schedules notifications whose text is a random "LocalPush" localization entry, indexed from 0 to
 * PushCount - 1, with the product name as the title. The prime-time methods act only when the
 * current hour lies in the inclusive MinHour to MaxHour window from Settings, which the settings
 * installer binds. Sends go through LocalPushController, and CreatePushByIndex cancels the id
 * first so a new send replaces the old one.
 */
using System;
using Acme.Localization.Controllers;
using UnityEngine;
using Random = System.Random;

namespace Push.Local
{
    public class LocalPushManager
    {
        /// <summary>
        /// Serializable so the values can be edited on the installer asset; MinHour and MaxHour are
        /// whole clock hours compared with DateTime.Hour.
        /// </summary>
        [Serializable]
        public class Settings
        {
            [Header("Прайм-тайм")]
            [SerializeField] public int MaxHour;
            [SerializeField] public int MinHour;
            [SerializeField][Header("Количество случайных пушей")] public int PushCount;
            [SerializeField][Header("Индекс пуша для путешествия на остров")] public int JourneyPushIndex;
        }
        
        private readonly LocalPushController _controller;
        private readonly LocalizationManager _localizationManager;
        private readonly Settings _settings;

        public LocalPushManager(Settings settings, LocalPushController controller, LocalizationManager localizationManager)
        {
            _controller = controller;
            _localizationManager = localizationManager;
            _settings = settings;
        }

        public void CreatePushByIndex(int id, int pushIndex, long delay)
        {
            _controller.CancelPush(id);
            _controller.SendPush(id, Application.productName, _localizationManager.Get("LocalPush", pushIndex.ToString()), delay );
        }
        
        public void CreateRandomPush(int id, long delay)
        {
            var random = new Random();
            // Random.Next(PushCount) returns 0 to PushCount - 1, returns 0 when PushCount is 0,
            // and throws when it is negative.
            var pushIndex = random.Next(_settings.PushCount);
            CreatePushByIndex(id, pushIndex, delay);
        }
        
        public void CreateRandomPushInHour(int id, int hour)
        {
            // The window is tested against the current hour, not the target hour; outside it
            // nothing is sent.
            if (CheckPrimeTimeInHour())
            {
                var random = new Random();
                var pushIndex = random.Next(_settings.PushCount);
                
                _controller.SendPushInHour(id, Application.productName, _localizationManager.Get("LocalPush", pushIndex.ToString()), hour);
            }
        }

        /// <summary>
        /// Uses the fixed id 500 and a delay of 86400 seconds, one day ahead, so a repeat call
        /// replaces the pending push.
        /// </summary>
        public void SendPushOnceDay()
        {
            if (!CheckPrimeTimeInHour())
            {
                return;
            }
            
            var random = new Random();
            var pushIndex = random.Next(_settings.PushCount);
            Debug.Log($"[Raft] create push {pushIndex}");
            CreatePushByIndex(500, pushIndex, 1 * 24 * 60 * 60);
        }
        
        public void CancelPush(int id)
        {
            _controller.CancelPush(id);
        }

        public void CancelAllPush()
        {
            _controller.CancelAllPush();
        }
        
        /// <summary>
        /// Adds delay as minutes to now and tests the resulting hour against the same window.
        /// </summary>
        private bool CheckPrimeTime(long delay)
        {
            var pushTime = DateTime.Now.AddMinutes(delay);
            return pushTime.Hour <= _settings.MaxHour && pushTime.Hour >= _settings.MinHour;
        } 
        
        /// <summary>
        /// Both bounds are inclusive: MinHour 10 and MaxHour 21 accept 10:00 through 21:59.
        /// </summary>
        private bool CheckPrimeTimeInHour()
        {
            var currentHour = DateTime.Now.Hour;
            return currentHour <= _settings.MaxHour && currentHour >= _settings.MinHour;
        }
    }
}
