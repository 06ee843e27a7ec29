/*
 * Serializable set of respawn kinds, with None first as the zero default value.
 */
using System;

namespace Survival.Controllers
{
    [Serializable]
    public enum RespawnType
    {
        None,
        NewGame,
        Free,
        Video,
        Dublon,
        OneWay
    }
}
