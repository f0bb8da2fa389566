using Autodesk.Inventor.McpFramework;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;
using System;
using System.Reflection;
using System.Threading.Tasks;

using Autodesk.Inventor.McpDefinition;
using Autodesk.Inventor.Mcp.Protocol;

namespace Autodesk.iLogic.Mcp
{
    /// <summary>
    /// Wraps an McpServer built from the static tool methods of the given classes, and passes
    /// framework messages to it through an InvTransport.
    /// </summary>
    internal class ILogicMcpServer : ICustomMcpAbstraction
    {
        private McpServer _InvMcp;
        private InvTransport _Transport;

        private Type[] _ToolsCollection;

        // use this constructor to create/initialize server using own InvTransport instance
        public ILogicMcpServer(Type[] toolsCollection) => _ToolsCollection = toolsCollection;

        // use this constructor to create/initialize server using transport InvTransport instance from framework
        public ILogicMcpServer(InvTransport transport, Type[] toolsCollection)
        {
            _Transport = transport;
            _ToolsCollection = toolsCollection;
        }

        // create/initialize McpServer object and associate with transport created here or externally.
        private void _CreateActualMcpServer()
        {
            // do nothing if the server is already running
            if (_InvMcp != null)
                return;

            // use transport created outside or create new one.
            if (_Transport == null)
                _Transport = new InvTransport();

            // create actual transport instance the mcp server will use for all communication with the mcp host
            var StrTransport = new StringTransport("ilogic-mcp-transport", _Transport);

            // The tool list is built from the type array here, so a null array throws at this
            // point; an empty array gives a server with no tools.
            _InvMcp = McpServer.Create(StrTransport, _BuildServerOptions());

            // if server was created provide necessary communication with the framework via stringtransport instance
            if (_InvMcp != null)
                _Transport.ActualTransport = StrTransport;
        }

        public bool Start()
        {
            // Start can be called again after Stop; only the McpServer is created again, while the
            // same transport is kept and gets a new StringTransport.
            LoggerService.Trace($"{nameof(ILogicMcpServer)}", $"{nameof(Start)}()");

            _CreateActualMcpServer();

            if (_InvMcp != null)
            {
                // MUST call asynchronously or will block inventor's UI thread
                _InvMcp.RunAsync();
                // True only means the run loop was started; failures inside RunAsync are not seen
                // here.
                return true;
            }

            LoggerService.Trace($"{nameof(ILogicMcpServer)}", $"{nameof(Start)}() failed");
            return false;
        }

        public void Stop()
        {
            // signal the server to shut down
            if (_InvMcp != null)
            {
                // The dispose task is not awaited, so a Start right after Stop can create a new
                // server while the old one is still shutting down.
                _InvMcp.DisposeAsync();
                _InvMcp = null;
            }
        }

        /// <summary>
        /// This needs only a transport, so with a framework-supplied transport it does not throw
        /// before Start; the message then goes to a transport with no server attached yet.
        /// </summary>
        public Task HandleMessageAsync(string messageId, string jsonPayload, out string outResult)
        {
            if (_Transport == null)
            {
                throw new System.InvalidOperationException("ILogicMcpServer has not been started. Call Start() first.");
            }

            return _Transport.WriteMessageAsync(messageId, jsonPayload, out outResult);
        }

        // register static methods marked with the tool attribute in the given class as tools
        private static void _RegisterInvMcpServerToolsFrom(McpServerPrimitiveCollection<McpServerTool> collection, Type toolClassType)
        {
            // Instance methods are enumerated too but dropped below, because McpServerTool.Create
            // here gets no target object to call them on.
            var methods = toolClassType.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (var m in methods)
            {
                var attrribute = m.GetCustomAttribute<McpServerToolAttribute>();
                // A method needs both the attribute and the static modifier; either one alone is
                // ignored.
                if (attrribute != null && m.IsStatic)
                {
                    collection.Add(McpServerTool.Create(m));
                }
            }
        }

        // build the tool collection for the actual mcp server from the classes passed in the server constructor
        private McpServerOptions _BuildServerOptions()
        {
            McpServerPrimitiveCollection<McpServerTool> temp_unibump = new();

            foreach (var t in _ToolsCollection)
            {
                _RegisterInvMcpServerToolsFrom(temp_unibump, t);
            }

            return new McpServerOptions
            {
                ToolCollection = temp_unibump
            };
        }

    }
}
