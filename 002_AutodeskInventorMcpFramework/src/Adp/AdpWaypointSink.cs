namespace Autodesk.Inventor.McpFramework.Adp;

using Inventor = global::Inventor;

/// <summary>
/// Routes framework telemetry to the Autodesk Data Platform by writing CIP
/// waypoints through the Inventor API. ADP aggregates waypoints by type +
/// subtype, with dimensions as attributes, so every MCP tool rolls up under
/// its own subtype.
/// </summary>
internal sealed class AdpWaypointSink : IMcpTelemetrySink
{
    private const string LOG_CATEGORY = "McpAdpTelemetry";

    /// <summary>
    /// Formats and emits one CIP waypoint. The serialized CIP XML is traced to
    /// the log, and the <c>WriteCIPWaypoint</c> call is passed to
    /// <see cref="InventorContext.Invoke"/>.
    /// </summary>
    public void Send(string waypointName, string subtype, Dictionary<string, string> attributes)
    {
        string cipString = _BuildCipString(waypointName, subtype, attributes);
        LoggerService.Trace(LOG_CATEGORY, cipString);

        // The text is built on the calling thread and logged, then written through
        // InventorContext.Invoke.
        InventorContext.Invoke((Inventor.Application app) => app.WriteCIPWaypoint(cipString));
    }

    private static string _BuildCipString(
        string waypointName,
        string subtype,
        Dictionary<string, string> attributes)
    {
        // Keys and values are inserted without escaping, so a quote in one would end the attribute
        // early. Tool names are limited to a safe set of characters before they get here.
        var builder = new System.Text.StringBuilder("<CIPWaypoint type ='")
            .Append(waypointName)
            .Append("' subtype='")
            .Append(subtype)
            .Append('\'');

        foreach (KeyValuePair<string, string> attribute in attributes)
            builder.Append(' ')
                .Append(attribute.Key)
                .Append("='")
                .Append(attribute.Value)
                .Append('\'');

        return builder.Append("/>").ToString();
    }
}
