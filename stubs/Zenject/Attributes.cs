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
    }

    /// <summary>Thrown when the container cannot satisfy a request (missing binding, circular constructor chain).</summary>
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    /// <summary>Called once by the scene context after all injection is done.</summary>
    public interface IInitializable { void Initialize(); }

    /// <summary>Called by the scene context every Update.</summary>
    public interface ITickable { void Tick(); }

    /// <summary>Called by the scene context every LateUpdate.</summary>
    public interface ILateTickable { void LateTick(); }
}
