/*
 * Defines a panel with a world position and an on/off state, plus the kinds of map location.
 */
using Acme.Gui.Interfaces;
using UnityEngine;

namespace Survival.Map
{
    public interface ILocation : IPanel
    {
        Vector3 GetPosition();

        void SetState(bool state);
    }

    public enum MapLocation
    {
        Raft,
        House,
        Temple,
        Boat,
        Islands
    }
}
