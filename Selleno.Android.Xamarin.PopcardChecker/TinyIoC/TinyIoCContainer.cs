using System;
using System.Collections.Generic;

namespace TinyIoC
{
    /// <summary>
    /// The app's service container: each interface registered with its implementation, which is
    /// created on first resolution and shared from then on.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        private static readonly TinyIoCContainer _current = new TinyIoCContainer();

        private readonly Dictionary<Type, Lazy<object>> _registrations = new Dictionary<Type, Lazy<object>>();

        public static TinyIoCContainer Current
        {
            get { return _current; }
        }

        public void Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType, new()
        {
            lock (_registrations)
                _registrations[typeof(RegisterType)] = new Lazy<object>(() => new RegisterImplementation());
        }

        public ResolveType Resolve<ResolveType>() where ResolveType : class
        {
            Lazy<object> registration;
            lock (_registrations)
            {
                if (!_registrations.TryGetValue(typeof(ResolveType), out registration))
                    throw new InvalidOperationException("No implementation of " + typeof(ResolveType).FullName + " is registered");
            }
            return (ResolveType)registration.Value;
        }
    }
}
