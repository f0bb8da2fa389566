using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Autodesk.Inventor.McpDefinition
{
    /// <summary>
    /// Contract for an MCP server handled in-process rather than over HTTP.
    /// </summary>
    public interface ICustomMcpAbstraction
    {
        bool Start();
        void Stop();

        /// <summary>
        /// Called when messages arrive for this MCP server.
        /// </summary>
        Task HandleMessageAsync(string messageId, string jsonPayload, out string outResult);
    }

    /// <summary>
    /// Implemented by custom MCP servers registered on the plugin MCP SDK.
    /// </summary>
    public interface IMcpBeforeExecuteHandler
    {
        /// <summary>
        /// Invoked BEFORE the external HTTP MCP call.
        /// </summary>
        /// <param name="httpMcpServerName">The definition Id of the caller HTTP MCP server.</param>
        /// <param name="jsonPayload">Body of the external HTTP callback.</param>
        /// <returns>The result to return when the plugin consumes the callback; return null to let the callback through to the target HTTP MCP server.</returns>
        string HandleMcpBeforeExecute(string httpMcpServerName, string jsonPayload);
    }

    /// <summary>
    /// Implemented by custom MCP servers registered on the plugin MCP SDK.
    /// 
    /// Public MCP server only
    /// </summary>
    public interface IToolFilter
    {
        /// <summary>
        /// Names listed here stay off the public MCP server only; other servers still expose them.
        /// </summary>
        IReadOnlyCollection<string> PublicExcludedToolNames { get; }
    }


    /// <summary>
    /// Optional base class to ease implementing additional MCP servers on the Inventor side.
    /// </summary>
    public abstract class CustomMcpBase : ICustomMcpAbstraction, IMcpBeforeExecuteHandler, IToolFilter
    {
        public abstract bool Start();

        public abstract void Stop();

        /// <summary>
        /// Declared with an out parameter, so overrides cannot be async methods; the result must be
        /// assigned before the returned task is handed back.
        /// </summary>
        public abstract Task HandleMessageAsync(string messageId, string jsonPayload, out string outResult);

        /// <summary>
        /// Hook invoked before an external HTTP MCP callback for the target tools.
        /// </summary>
        public virtual string HandleMcpBeforeExecute(string httpMcpServerName, string jsonPayload)
        {
            // Null means the plugin does not consume the callback, so by default every callback
            // passes through to the target HTTP MCP server.
            return null;
        }

        public virtual IReadOnlyCollection<string> PublicExcludedToolNames
        {
            get { return Array.Empty<string>(); }
        }
    }

    /// <summary>
    /// Mark a method with this attribute to prevent it from being exposed via the public MCP server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class ExcludeFromPublicMcpAttribute : Attribute
    {
        public ExcludeFromPublicMcpAttribute()
        {
        }
    }

}
