// Stand-in for Zenject's fluent binders (ConcreteIdArgConditionCopyNonLazyBinder and friends), folded into one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    internal enum BindSource { New, Instance, Method }

    internal enum BindScope { Transient, Single }

    /// <summary>One Bind statement: its contracts and how and how often the instance is made.</summary>
    internal class BindInfo
    {
        public readonly List<Type> Contracts;
        /// <summary>Instances kept by AsSingle for methods, per concrete type.</summary>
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

        public ConcreteBinder WithId(object id)
        {
            _info.Id = id;
            return this;
        }

        public ConcreteBinder AsSingle()
        {
            _info.Scope = BindScope.Single;
            return this;
        }

        public ConcreteBinder NonLazy()
        {
            _info.NonLazy = true;
            return this;
        }
    }
}
