// Stand-in for Zenject's attributes and exception (the library is not served by any registry).
using System;

namespace Zenject
{
    /// <summary>Marks a constructor, field, property, method or parameter for injection.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property
        | AttributeTargets.Method | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
        public bool Optional { get; set; }
    }

    /// <summary>Thrown when the container cannot satisfy a request (missing binding, circular constructor chain).</summary>
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
        public ZenjectException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>Called once by the scene context after all injection is done.</summary>
    public interface IInitializable { void Initialize(); }

    /// <summary>Called by the scene context every Update.</summary>
    public interface ITickable { void Tick(); }

    /// <summary>Called by the scene context every LateUpdate.</summary>
    public interface ILateTickable { void LateTick(); }

    /// <summary>Called by the scene context every FixedUpdate.</summary>
    public interface IFixedTickable { void FixedTick(); }
}
