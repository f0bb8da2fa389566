// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): the base of a language: its services by type.
namespace ActiproSoftware.Text.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SyntaxLanguage : ISyntaxLanguage
    {
        private readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        public SyntaxLanguage(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public void RegisterService<T>(T service) where T : class => m_services[typeof(T)] = service;

        public void RegisterService(object service) => m_services[service.GetType()] = service;

        public void UnregisterService<T>() where T : class => m_services.Remove(typeof(T));

        // The service registered under the type, or the first one that is of the type.
        public T GetService<T>() where T : class =>
            m_services.TryGetValue(typeof(T), out object service) ? (T)service : m_services.Values.OfType<T>().FirstOrDefault();

        public IEnumerable<T> GetServices<T>() where T : class => m_services.Values.OfType<T>();
    }
}
