using System.Globalization;
using Autodesk.Inventor.Mcp.Tools;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Inventor;
using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// The property work of the property tools: a property as the tools return it, the property set a request
/// names (a document's custom set, an occurrence's instance set, or a standard set), and an update request.
/// Runs on the host thread.
/// </summary>
internal static class PropertyUtil
{
    private const string CustomPropertySetName = "Inventor User Defined Properties";

    public static PropertyItem CreatePropertyItem(Application invApp, Document doc, PropertySet propertySet, Property prop)
    {
        return new PropertyItem
        {
            ID = prop.PropId,
            Name = prop.Name,
            DisplayName = prop.DisplayName,
            Value = Convert.ToString(prop.Value, CultureInfo.InvariantCulture),
            SetInternalName = propertySet.InternalName,
            SetDisplayName = propertySet.DisplayName,
        };
    }

    /// <summary>
    /// The property set that the request works on: the document's custom set, the occurrence's instance set
    /// (turned on when it was off), or for a standard property the set that <paramref name="item"/> names.
    /// Null, with the reason logged, when there is none.
    /// </summary>
    public static PropertySet? GetPropertySetForRequest(PropertyRequest request, Document doc, PropertyItem? item, out ComponentOccurrence? occurrence)
    {
        occurrence = null;
        var log = LoggerService.Get("PropertyTools");
        switch (request.PropertyType)
        {
            case PropertyRequestType.CustomDocumentProperty:
                return doc.PropertySets[CustomPropertySetName];
            case PropertyRequestType.InstanceProperty:
                if (doc is not AssemblyDocument assembly)
                {
                    log.LogError($"Instance properties need an assembly document: {doc.DisplayName}");
                    return null;
                }
                occurrence = ComponentUtil.FindOccurrenceByPath(assembly.ComponentDefinition.Occurrences, request.OccurrencePath);
                if (occurrence == null)
                {
                    log.LogError($"Occurrence not found: {request.OccurrencePath}");
                    return null;
                }
                if (!occurrence.OccurrencePropertySetsEnabled)
                {
                    occurrence.OccurrencePropertySetsEnabled = true;
                }
                return occurrence.OccurrencePropertySets[1];
            default:
                if (string.IsNullOrEmpty(item?.SetInternalName))
                {
                    log.LogError("A standard property needs the internal name of its property set.");
                    return null;
                }
                return doc.PropertySets[item!.SetInternalName!];
        }
    }

    /// <summary>
    /// Sets each property of the request, adding a custom or instance property that does not exist yet.
    /// Returns the properties as they are afterwards, or null when one of them could not be set.
    /// </summary>
    public static List<PropertyItem>? HandleUpdatePropertiesRequest(Application invApp, PropertyRequest request)
    {
        var log = LoggerService.Get("PropertyTools");
        if (request?.Properties == null || request.Properties.Count == 0)
        {
            log.LogWarning("No properties specified in update request");
            return null;
        }
        var doc = DocumentScope.Resolve(request.Document, out string error, out _);
        if (doc == null)
        {
            log.LogError(error);
            return null;
        }
        var results = new List<PropertyItem>();
        foreach (var item in request.Properties)
        {
            try
            {
                var propertySet = GetPropertySetForRequest(request, doc, item, out _);
                if (propertySet == null)
                {
                    return null;
                }
                Property? prop = null;
                if (request.PropertyType == PropertyRequestType.StandardDocumentProperty && item.ID.HasValue)
                {
                    prop = propertySet.get_ItemByPropId(item.ID.Value);
                }
                else if (!string.IsNullOrEmpty(item.DisplayName))
                {
                    prop = propertySet.Cast<Property>().FirstOrDefault(p => p.DisplayName == item.DisplayName || p.Name == item.DisplayName);
                }
                else
                {
                    log.LogError("A property needs its DisplayName (or, for a standard property, its ID).");
                    return null;
                }
                if (prop == null)
                {
                    if (request.PropertyType == PropertyRequestType.StandardDocumentProperty)
                    {
                        log.LogError($"No property {item.DisplayName ?? item.ID?.ToString()} in {propertySet.DisplayName}");
                        return null;
                    }
                    prop = propertySet.Add(item.Value ?? "", item.DisplayName!);
                }
                else if (item.Value != null)
                {
                    prop.Value = item.Value;
                }
                results.Add(CreatePropertyItem(invApp, doc, propertySet, prop));
            }
            catch (Exception ex)
            {
                log.LogError(ex, $"Error updating property {item.DisplayName}");
                return null;
            }
        }
        return results;
    }
}
