/*
 * Serializable struct of five public fields, so a field-based serializer can fill it.
 */
using System;

namespace Survival.MapEvents
{
    [Serializable]
    public struct EventJson
    {
        public string U;
        public bool S;
        public long T;
        public string[] R;
        public int D;
    }
}
