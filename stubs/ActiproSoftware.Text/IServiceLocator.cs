// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): what holds services by type (a language).
namespace ActiproSoftware.Text.Utility
{
    using System.Collections.Generic;

    public interface IServiceLocator
    {
        void RegisterService<T>(T service) where T : class;

        void RegisterService(object service);

        void UnregisterService<T>() where T : class;

        T GetService<T>() where T : class;

        IEnumerable<T> GetServices<T>() where T : class;
    }
}
