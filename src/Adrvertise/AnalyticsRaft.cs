using System.Collections.Generic;
using Acme.Analytics;
using Survival.Controllers;

namespace Adrvertise
{
    /// <summary>
    /// The game's own analytics events, sent through AnalyticsManager.
    /// </summary>
    public class AnalyticsRaft
    {
        /// <summary>
        /// Member names are sent as the "type" value, so renaming a member changes the reported
        /// data.
        /// </summary>
        public enum TypeNewYearPurchases
        {
            Video,
            Small,
            Big,
            Hook,
            Skin
        }

        private readonly AnalyticsManager _analytics;

        public AnalyticsRaft(AnalyticsManager analytics)
        {
            _analytics = analytics;
        }

        public void NewYearBallsPurchases(TypeNewYearPurchases type)
        {
            _analytics.Event("newyear.balls.purchase", new Dictionary<string, object> {{"type", type.ToString()}});
        }

        public void NewYearPurchases(TypeNewYearPurchases type)
        {
            _analytics.Event("newyear.purchase", new Dictionary<string, object> {{"type", type.ToString()}});
        }

        public void OnBuildingUpgrade(string name, int level)
        {
            _analytics.Event("building.upgrade", new Dictionary<string, object> {{"building", name}, {"level", level}});
        }

        public void OnTutorialEvent(string step)
        {
            // The step becomes part of the event name: "intro" is sent as "tutorial.intro".
            _analytics.Event("tutorial." + step);
        }

        public void SendDeathEvent(string death, RespawnType respawnType)
        {
            // The respawn type's member name is sent, as with the purchase types.
            _analytics.Event("player.death", new Dictionary<string, object> {{"death", death}, {"respawn", respawnType.ToString()}});
        }
    }
}
