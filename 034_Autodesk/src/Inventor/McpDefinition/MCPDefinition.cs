/*
 * Definitions of MCP servers are kept in one shared registry, keyed by Id, that is created on
 * first access. A definition is either an in-process server object (custom transport) or a URL
 * (HTTP transport). Adding or removing a definition raises an event on the caller's thread.
 * Lookups return a definition by Id, the custom server object behind an Id, or the first custom
 * server that accepts before-execute callbacks from a given HTTP definition Id.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Autodesk.Inventor.McpDefinition
{
    /// <summary>
    /// ECustom is 1 and EHttp is 2 by implicit increment, and Custom and Http are aliases with the
    /// same values, so ToString may print either name. No member is 0, so an unset value has no
    /// name.
    /// </summary>
    public enum ETransportType
    {
        ECustom = 1,
        EHttp,
        Custom = ECustom,
        Http = EHttp,
    }

    /// <summary>
    /// TransportType has a protected setter that only the subclass constructors assign, so a plain
    /// McpDefinition keeps the unnamed value 0.
    /// </summary>
    public class McpDefinition
    {
        //mcp id
        public string Id { get; set; }
        //mcp name
        public string Name { get; set; }
        //transport type
        public ETransportType TransportType { get; protected set; }
    }

    public class McpDefinitionCustomTransport : McpDefinition
    {
        public McpDefinitionCustomTransport()
        {
            TransportType = ETransportType.ECustom;
        }

        //custom transport implementation
        public ICustomMcpAbstraction McpServer { get; set; }

        // Restricts which external HTTP MCP definitions may trigger this custom server's callbacks.
        // Use the HTTP MCP definition's Id; null means no callbacks are accepted.
        public string[] AcceptCallbackFrom { get; set; }

        /// <summary>
        /// When true, the tools exposed through this MCP server are also visible on the public MCP server.
        /// </summary>
        public bool VisibleInPublicMcp { get; set; }
    }

    public class McpDefinitionHttpTransport : McpDefinition
    {
        public McpDefinitionHttpTransport()
        {
            TransportType = ETransportType.EHttp;
        }

        //http mcp url
        public string Url { get; set; }

        //preferred option here HTTP MCP will need id token (true/false/null)
        //default value is null
        public bool? NeedIdToken { get; set; }

        // When true, the plugin must process the external HTTP MCP callback first.
        public bool? CallbackBeforeExecute { get; set; }
    }

    public class McpDefinitions
    {
        private static McpDefinitions _instance;

        public static McpDefinitions Instance
        {
            get { return _instance ?? (_instance = new McpDefinitions()); }
        }

        #region declaration

        /// <summary>
        /// Keyed by McpDefinition.Id, compared exactly, so Ids differing only in case are separate
        /// entries.
        /// </summary>
        private ConcurrentDictionary<string, McpDefinition> _mcpDefinitions = new ConcurrentDictionary<string, McpDefinition>();

        private McpDefinitions()
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns false, with no event, when the Id is already registered. A null definition or
        /// null Id throws rather than returning false.
        /// </summary>
        public bool AddMcpDefinition(McpDefinition mcpDefinition)
        {
            if (_mcpDefinitions.ContainsKey (mcpDefinition.Id))
            {
                return false;
            }

            _mcpDefinitions.TryAdd (mcpDefinition.Id, mcpDefinition);

            // The event fires after the insert, so handlers can already Find the new definition.
            if (OnMcpDefinitionAdded != null)
            {
                OnMcpDefinitionAdded.Invoke (mcpDefinition);
            }

            return true;
        }

        public void RemoveMCPDefinition (string id)
        {
            McpDefinition mcp = null;

            // The event fires only when an entry was actually removed; an unknown Id is a silent
            // no-op.
            if (_mcpDefinitions.TryRemove (id, out mcp) && mcp != null)
            {
                if (OnMcpDefinitionRemoved != null)
                {
                    OnMcpDefinitionRemoved.Invoke(mcp);
                }
            }
        }

        public McpDefinition Find (string id)
        {
            McpDefinition mcp;

            if (_mcpDefinitions.TryGetValue (id, out mcp))
            {
                return mcp;
            }

            return null;
        }

        //iterate all mcp server definitions
        public void ForEach(Action<McpDefinition> action)
        {
            // Values is a snapshot, so an action that adds or removes definitions does not disturb
            // this loop; the order is not defined.
            foreach (var mcpDefinition in _mcpDefinitions.Values)
            {
                action.Invoke(mcpDefinition);
            }
        }

        public ICustomMcpAbstraction FindCustomMcp(string id)
        {
            // Null covers both an unknown Id and an Id that belongs to an HTTP definition.
            var mcpDefinition = Find(id) as McpDefinitionCustomTransport;
            return mcpDefinition?.McpServer;
        }

        /// <summary>
        /// Only custom definitions with a non-null AcceptCallbackFrom and a server that implements
        /// IMcpBeforeExecuteHandler are considered; an empty array accepts nothing. For example,
        /// AcceptCallbackFrom {"a","b"} with a CustomMcpBase server matches "b" but not "B". When
        /// several definitions match, the one returned depends on dictionary enumeration order.
        /// </summary>
        public IMcpBeforeExecuteHandler FindBeforeExecuteHandler(string httpMcpServerName)
        {
            if (string.IsNullOrEmpty(httpMcpServerName))
            {
                return null;
            }

            foreach (var val in _mcpDefinitions.Values)
            {
                var defin = val as McpDefinitionCustomTransport;
                if (defin?.AcceptCallbackFrom == null || defin.McpServer == null)
                {
                    continue;
                }

                var handler = defin.McpServer as IMcpBeforeExecuteHandler;
                if (handler == null)
                {
                    continue;
                }

                if (!defin.AcceptCallbackFrom.Contains(httpMcpServerName))
                {
                    continue;
                }

                return handler;
            }

            return null;
        }

        #endregion

        #region events

        public event Action<McpDefinition> OnMcpDefinitionAdded;
        public event Action<McpDefinition> OnMcpDefinitionRemoved;

        #endregion
    }
}
