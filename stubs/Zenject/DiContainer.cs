// Stand-in for Zenject's DiContainer: a small working container (bindings, constructor/member injection,
// scopes) covering what the game and its installers call. Our own implementation of Zenject's public shape.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
            | BindingFlags.DeclaredOnly;

        private readonly List<BindInfo> _bindings = new List<BindInfo>();
        /// <summary>AsSingle instances, one per concrete type whatever contract asked for it.</summary>
        private readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();
        private readonly HashSet<Type> _constructing = new HashSet<Type>();

        public DiContainer()
        {
            BindInstance(this);
        }

        #region Bindings

        public ConcreteBinder Bind<T>() => Bind(typeof(T));

        public ConcreteBinder Bind(params Type[] contracts)
        {
            var info = new BindInfo(contracts);
            _bindings.Add(info);
            return new ConcreteBinder(info);
        }

        public ConcreteBinder BindInterfacesTo<T>() => Bind(typeof(T).GetInterfaces()).To<T>();

        public ConcreteBinder BindInterfacesAndSelfTo<T>() =>
            Bind(typeof(T).GetInterfaces().Append(typeof(T)).ToArray()).To<T>();

        public ConcreteBinder BindInstance<T>(T instance) => Bind<T>().FromInstance(instance);

        internal IEnumerable<BindInfo> NonLazyBindings => _bindings.Where(b => b.NonLazy).ToList();

        #endregion

        #region Resolving

        public T Resolve<T>() => (T)Resolve(typeof(T), null, false, null);

        public List<T> ResolveAll<T>() => ResolveAll(typeof(T), null).Cast<T>().ToList();

        internal void ResolveNonLazy(BindInfo info)
        {
            foreach (Type contract in info.Concrete != null ? info.Contracts.Take(1) : info.Contracts) GetInstance(info, contract);
        }

        private IEnumerable<BindInfo> Find(Type contract, object id) =>
            _bindings.Where(b => b.Contracts.Contains(contract) && Equals(b.Id, id));

        private IEnumerable<object> ResolveAll(Type contract, object id) =>
            Find(contract, id).ToList().Select(b => GetInstance(b, contract)).ToList();

        private object Resolve(Type contract, object id, bool optional, Type into)
        {
            List<BindInfo> matches = Find(contract, id).ToList();
            if (matches.Count == 1) return GetInstance(matches[0], contract);
            if (matches.Count == 0 && contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(List<>))
            {
                // As Zenject does: a List<T> gets every binding of T, empty when there is none.
                var list = (IList)Activator.CreateInstance(contract);
                foreach (object item in ResolveAll(contract.GetGenericArguments()[0], id)) list.Add(item);
                return list;
            }
            if (matches.Count == 0 && optional) return null;
            string what = $"'{contract.FullName}'" + (id != null ? $" with id '{id}'" : "")
                + (into != null ? $" while injecting into '{into.FullName}'" : "");
            throw new ZenjectException(matches.Count == 0
                ? $"Unable to resolve {what}: no binding"
                : $"Found {matches.Count} bindings for {what} when only one was expected");
        }

        private object GetInstance(BindInfo info, Type contract)
        {
            if (info.Source == BindSource.Instance) return info.Instance;
            Type concrete = info.Concrete ?? contract;
            bool shared = info.Scope == BindScope.Single && info.Source == BindSource.New;
            Dictionary<Type, object> cache = shared ? _singles : info.Cache;
            if (info.Scope != BindScope.Transient && cache.TryGetValue(concrete, out object cached)) return cached;

            object instance;
            if (info.Source == BindSource.Method) instance = info.Method(this);
            else instance = Construct(concrete);
            // Stored before member injection, so circular field injection finds the instance.
            if (info.Scope != BindScope.Transient) cache[concrete] = instance;
            if (info.Source == BindSource.New) Inject(instance);
            return instance;
        }

        #endregion

        #region Creating and injecting

        /// <summary>Fields and properties with [Inject] (base classes first, private ones too), then [Inject] methods.</summary>
        public void Inject(object obj)
        {
            var types = new List<Type>();
            for (Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType) types.Insert(0, t);
            foreach (Type t in types)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    var attr = field.GetCustomAttribute<InjectAttribute>();
                    if (attr == null) continue;
                    object value = Resolve(field.FieldType, attr.Id, false, t);
                    if (value != null) field.SetValue(obj, value);
                }
                foreach (PropertyInfo property in t.GetProperties(Declared))
                {
                    var attr = property.GetCustomAttribute<InjectAttribute>();
                    if (attr == null || !property.CanWrite) continue;
                    object value = Resolve(property.PropertyType, attr.Id, false, t);
                    if (value != null) property.SetValue(obj, value);
                }
            }
            foreach (Type t in types)
            {
                foreach (MethodInfo method in t.GetMethods(Declared).Where(m => m.IsDefined(typeof(InjectAttribute))))
                {
                    Invoke(() => method.Invoke(obj, Arguments(method.GetParameters(), t)));
                }
            }
        }

        private object Construct(Type concrete)
        {
            if (typeof(Object).IsAssignableFrom(concrete))
                throw new ZenjectException($"'{concrete.FullName}' is an engine object: bind it FromInstance");
            ConstructorInfo[] ctors = concrete.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? ctors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null || concrete.IsAbstract)
                throw new ZenjectException($"Unable to construct '{concrete.FullName}': no public constructor or not a concrete class");
            if (!_constructing.Add(concrete))
                throw new ZenjectException($"Circular dependency: constructing '{concrete.FullName}' requires '{concrete.FullName}' through constructors");
            try
            {
                return Invoke(() => ctor.Invoke(Arguments(ctor.GetParameters(), concrete)));
            }
            finally
            {
                _constructing.Remove(concrete);
            }
        }

        /// <summary>The bindings for the parameters (honouring [Inject(Id)]); a parameter with a default may go unbound.</summary>
        private object[] Arguments(ParameterInfo[] parameters, Type into) =>
            parameters.Select(p =>
            {
                object value = Resolve(p.ParameterType, p.GetCustomAttribute<InjectAttribute>()?.Id, p.HasDefaultValue, into);
                return value == null && p.HasDefaultValue ? p.DefaultValue : value;
            }).ToArray();

        /// <summary>Rethrows what the invoked constructor or method threw, not the reflection wrapper.</summary>
        private static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        #endregion
    }
}
