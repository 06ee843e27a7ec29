// Stand-in for Zenject's fluent binders (ConcreteIdArgConditionCopyNonLazyBinder and friends), folded into one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    internal enum BindSource { New, Instance, Method, Hierarchy }

    internal enum BindScope { Transient, Cached, Single }

    /// <summary>One Bind statement: its contracts and how and how often the instance is made.</summary>
    internal class BindInfo
    {
        public readonly List<Type> Contracts;
        /// <summary>Instances kept by AsCached (and by AsSingle for methods and hierarchy lookups), per concrete type.</summary>
        public readonly Dictionary<Type, object> Cache = new Dictionary<Type, object>();
        public Type Concrete;
        public object Id;
        public BindSource Source;
        public object Instance;
        public Func<DiContainer, object> Method;
        public BindScope Scope;
        public bool NonLazy;

        public BindInfo(IEnumerable<Type> contracts)
        {
            Contracts = contracts.ToList();
        }
    }

    public class ConcreteBinder
    {
        private readonly BindInfo _info;

        internal ConcreteBinder(BindInfo info)
        {
            _info = info;
        }

        public ConcreteBinder To<TConcrete>()
        {
            _info.Concrete = typeof(TConcrete);
            return this;
        }

        public ConcreteBinder FromInstance(object instance)
        {
            _info.Source = BindSource.Instance;
            _info.Instance = instance;
            return this;
        }

        public ConcreteBinder FromMethod<T>(Func<DiContainer, T> method)
        {
            _info.Source = BindSource.Method;
            _info.Method = c => method(c);
            return this;
        }

        /// <summary>Finds a live component of the concrete type in the scene (inactive ones too).</summary>
        public ConcreteBinder FromComponentInHierarchy()
        {
            _info.Source = BindSource.Hierarchy;
            return this;
        }

        public ConcreteBinder WithId(object id)
        {
            _info.Id = id;
            return this;
        }

        public ConcreteBinder AsSingle() => Scoped(BindScope.Single);

        public ConcreteBinder AsCached() => Scoped(BindScope.Cached);

        public ConcreteBinder AsTransient() => Scoped(BindScope.Transient);

        public ConcreteBinder NonLazy()
        {
            _info.NonLazy = true;
            return this;
        }

        private ConcreteBinder Scoped(BindScope scope)
        {
            _info.Scope = scope;
            return this;
        }
    }
}
