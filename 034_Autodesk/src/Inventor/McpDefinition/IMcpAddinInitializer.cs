/*
 * Contract for an add-in's startup and shutdown with the host application.
 */
using System;

namespace Autodesk.Inventor.McpDefinition
{
    public interface IMcpAddinInitializer
    {
        bool Initialize(Object inventorApplication);
        void Uninitialize();
    }
}
