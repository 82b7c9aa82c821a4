// Small stand-in for Ninject, written for this project: a reflection-based container. Bound services follow
// their binding (transient or one instance per binding); an unbound concrete class resolves to itself. The
// public constructor with the most parameters it can supply is used, then [Inject] properties are filled.
using System.Reflection;
using System.Runtime.ExceptionServices;
using Ninject.Parameters;
using Ninject.Syntax;

namespace Ninject
{
    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, List<Binding>> bindings = new Dictionary<Type, List<Binding>>();
        private readonly object singletonLock = new object();

        public IBindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding(typeof(T));
            lock (bindings)
            {
                if (!bindings.TryGetValue(typeof(T), out var list))
                    bindings[typeof(T)] = list = new List<Binding>();
                list.Add(binding);
            }
            return new BindingBuilder<T>(binding);
        }

        public object Resolve(Type service, IEnumerable<IParameter> parameters)
        {
            var supplied = parameters?.ToArray() ?? new IParameter[0];
            var matches = BindingsFor(service);
            if (matches.Length > 1)
                throw new ActivationException("More than one matching binding is available for " + service.FullName + ".");
            if (matches.Length == 0)
            {
                if (!IsSelfBindable(service))
                    throw new ActivationException("No matching binding is available, and the type is not self-bindable: " + service.FullName + ".");
                return Create(service, supplied);
            }

            var binding = matches[0];
            if (!binding.Singleton)
                return Create(binding.Implementation, supplied);
            var ready = binding.Ready;
            if (ready != null)
                return ready;
            lock (singletonLock)
            {
                if (binding.Instance != null)
                    return binding.Instance;
                binding.Instance = Construct(binding.Implementation, supplied);
                try
                {
                    InjectProperties(binding.Instance);
                }
                catch
                {
                    binding.Instance = null;
                    throw;
                }
                binding.Ready = binding.Instance;
                return binding.Instance;
            }
        }

        private Binding[] BindingsFor(Type service)
        {
            lock (bindings)
                return bindings.TryGetValue(service, out var list) ? list.ToArray() : new Binding[0];
        }

        private static bool IsSelfBindable(Type type)
        {
            return !type.IsInterface && !type.IsAbstract && !type.IsValueType && !type.IsArray
                && type != typeof(string) && !type.ContainsGenericParameters;
        }

        private object Create(Type type, IParameter[] supplied)
        {
            var instance = Construct(type, supplied);
            InjectProperties(instance);
            return instance;
        }

        private object Construct(Type type, IParameter[] supplied)
        {
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var ps = ctor.GetParameters();
                // A constructor dependency that leads back to a type already being built recurses
                // through Resolve here until the stack overflows, whereas Ninject detects the
                // cyclical dependency and throws an ActivationException.
                if (!ps.All(p => Supplied(p, supplied) != null || CanResolve(p.ParameterType) || p.HasDefaultValue))
                    continue;
                var args = ps.Select(p =>
                {
                    var given = Supplied(p, supplied);
                    if (given != null)
                        return given.GetValue(p.ParameterType);
                    return CanResolve(p.ParameterType) ? Resolve(p.ParameterType, null) : p.DefaultValue;
                }).ToArray();
                try
                {
                    return ctor.Invoke(args);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }
            }
            throw new ActivationException("No public constructor of " + type.FullName + " can be satisfied.");
        }

        private static IParameter Supplied(ParameterInfo parameter, IParameter[] supplied)
        {
            return supplied.FirstOrDefault(s => s.Name == parameter.Name);
        }

        private bool CanResolve(Type type)
        {
            return BindingsFor(type).Length > 0 || IsSelfBindable(type);
        }

        private void InjectProperties(object instance)
        {
            // NonPublic lets this stub fill non-public [Inject] properties and [Inject] properties
            // with private setters; Ninject by default (InjectNonPublic off) injects only [Inject]
            // properties that have a public setter.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var property in type.GetProperties(flags))
                {
                    var setter = property.GetSetMethod(true);
                    if (setter == null || property.GetIndexParameters().Length > 0 || !property.IsDefined(typeof(InjectAttribute), true))
                        continue;
                    setter.Invoke(instance, new[] { Resolve(property.PropertyType, null) });
                }
            }
        }
    }
}
