// Stand-in for the NaughtyAttributes inspector library (imported by the game, no type of it used).
using System;

namespace NaughtyAttributes
{
    /// <summary>Shows a method as a button in the inspector; here it only marks the method.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
    }
}
