/*
 * Exposes four MCP tools that read, create, edit and delete Inventor parameters in a part,
 * assembly or drawing document. Each tool resolves its target through DocumentScope.Resolve, then
 * picks the Parameters collection by document type: the component definition's for parts and
 * assemblies, the document's own for drawings. The read tool runs through InventorContext.Invoke,
 * while the three writing tools run through InventorContext.InvokeTransaction and return a status
 * with their result: Cancel when validation stops them before any Inventor change, Rollback when
 * an Inventor call has failed, Commit on success. Every tool reports failure as Success false with
 * null Data, and ObjectInfoUtil.CreateParameterInfo turns parameters into returned data.
 */
using System.ComponentModel;
using System.Globalization;
using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.Inventor.McpFramework;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Inventor;
using ModelContextProtocol.Server;
using Microsoft.Extensions.Logging;
using Result = Autodesk.Inventor.McpFramework.Utilities.Result<System.Collections.Generic.List<Autodesk.Inventor.Mcp.Utilities.ParameterInfo>>;
using ParameterInfo = Autodesk.Inventor.Mcp.Utilities.ParameterInfo;

namespace Autodesk.Inventor.Mcp.Tools;

using Autodesk.Inventor.McpFramework.Utilities;

/// <summary>
/// Holds no state, so each static tool method works only from its arguments and the document that
/// DocumentScope resolves at call time.
/// </summary>
[McpServerToolType]
internal sealed class ParameterTools
{
    /// <summary>
    /// Lists parameters as ParameterInfo records, either all of them or only the one named by
    /// paramName, sorted by name ignoring case.
    /// </summary>
    [McpServerTool(Name = "get_document_parameters", ReadOnly = true)]
    [Description("Gets all parameters from an Inventor document, or a specific parameter if paramName is provided.")]
    public static Result GetDocumentParameters(
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null,
        [Description("The name of the parameter to retrieve. If empty, returns all parameters.")]
        string paramName = "")
    {
        // Read-only, so it runs through Invoke without a transaction status; the lambda's Result
        // is returned directly to the caller.
        return InventorContext.Invoke(invApp =>
        {
            try
            {
                // A null document scope resolves to the active document; when resolution fails,
                // stateMessage carries the reason and is returned as the failure message.
                var invDoc = DocumentScope.Resolve(document, out string stateMessage, out _);
                if (invDoc == null)
                {
                    return new Result
                    {
                        Success = false,
                        Message = stateMessage,
                        Data = null
                    };
                }
                // Get parameters from PartDocument, AssemblyDocument or DrawingDocument
                Parameters? parameters = null;

                // Parts and assemblies keep their parameters on the component definition, so the
                // collection comes from there rather than from the document.
                if (invDoc is PartDocument partDoc)
                {
                    parameters = partDoc.ComponentDefinition.Parameters;
                }
                else if (invDoc is AssemblyDocument asmDoc)
                {
                    parameters = asmDoc.ComponentDefinition.Parameters;
                }
                else if (invDoc is DrawingDocument drawDoc)
                {
                    // Any other document type is rejected here, so the loop below always has a
                    // non-null collection.
                    parameters = drawDoc.Parameters;
                }
                else
                {
                    return new Result
                    {
                        Success = false,
                        Message = $"Unsupported document type: {invDoc.DocumentType}",
                        Data = null
                    };
                }

                // An empty or whitespace-only name means "all parameters"; for example, "  " lists
                // everything instead of looking for a parameter named with spaces.
                bool getAllParams = string.IsNullOrWhiteSpace(paramName);
                var parametersList = new List<ParameterInfo>();

                // Iterate through parameters
                foreach (global::Inventor.Parameter param in parameters)
                {
                    // The name test is an exact, case-sensitive ordinal comparison, so "length"
                    // does not match a parameter named "Length".
                    if (getAllParams || param.Name == paramName)
                    {
                        // CreateParameterInfo may return null; such a parameter is left out of the
                        // list without failing the call.
                        var paramInfo = ObjectInfoUtil.CreateParameterInfo(param);
                        if (paramInfo != null)
                        {
                            parametersList.Add(paramInfo);
                        }
                        // Stops at the first match when a single name is requested; if that match
                        // gave no info, the result is an empty list rather than a search for
                        // another match.
                        if (!getAllParams)
                            break; // Found the requested parameter
                    }
                }

                // Sort parameters by name for consistent ordering (case-insensitive)
                if (parametersList.Count > 1)
                {
                    // Orders by ordinal comparison ignoring case, so "a2", "B1", "c" come out in
                    // that order whatever the collection order was; lists of zero or one item need
                    // no sort.
                    parametersList.Sort((a, b) => String.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
                }

                // A requested name that matches nothing still returns Success true with an empty
                // list, so callers must check Data.Count to see whether a parameter was found.
                return new Result
                {
                    Success = true,
                    Message = "Success",
                    Data = parametersList
                };
            }
            catch (Exception ex)
            {
                // Any exception from resolving the document, walking the collection or building
                // info ends up here and is logged with its stack before being returned as a failed
                // Result.
                string errorMessage = $"Exception while getting parameters: {ex.Message}";
                LoggerService.Get(nameof(ParameterTools)).LogError(ex, errorMessage);
                return new Result
                {
                    Success = false,
                    Message = errorMessage,
                    Data = null
                };
            }
        });
    }

    /// <summary>
    /// Adds one user parameter: the value string is stored as a boolean, as a numeric value
    /// converted with the units, or as an expression, in that order of tests.
    /// </summary>
    [McpServerTool(Name = "create_user_parameter", Destructive = false, Idempotent = false, OpenWorld = false)]
    [Description(@"Creates a new user parameter in an Inventor document and returns the operation result. The value parameter accepts a string that can be a number (e.g., '10', '3.14'), a boolean (e.g., 'true', 'false'), or an expression (e.g., 'd0 * 2', 'Length + Width'). Units must be specified (e.g., 'in', 'mm', 'deg'). If parameter name is not provided, a default name will be generated (e.g., 'UserParam1', 'UserParam2'). Returns a Result<ParameterInfo> with success status, message, and the created parameter information if successful.")]
    public static Result<ParameterInfo?> CreateUserParameter(
        [Description("The value for the parameter as a string. Can be a number (e.g., '10', '3.14'), a boolean (e.g., 'true', 'false'), or an expression (e.g., 'd0 * 2', 'Length + Width').")]
        string value,
        [Description("The units for the parameter (e.g., 'in', 'mm', 'deg'). Required - must not be empty.")]
        string units,
        [Description("The name of the parameter. If empty or not provided, a default name will be generated (e.g., 'UserParam1', 'UserParam2').")]
        string parameterName = "",
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null)
    {
        // GetCurrentMethod is evaluated here in the tool method's body, not inside the lambda, so
        // the transaction name is derived from CreateUserParameter itself.
        return InventorContext.InvokeTransaction(
            invApp =>
            {
                try
                {
                    // Inputs are checked before any document access, and a failure returns Cancel
                    // because nothing has been changed yet.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        const string emptyValueError = "Value parameter cannot be empty";
                        LoggerService.Get(nameof(ParameterTools)).LogError(emptyValueError);
                        return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = emptyValueError,
                            Data = null
                        });
                    }

                    // Units are required even for boolean values, though the boolean branch below
                    // ignores them and uses boolean units.
                    if (string.IsNullOrWhiteSpace(units))
                    {
                        const string emptyUnitsError = "Units parameter cannot be empty";
                        LoggerService.Get(nameof(ParameterTools)).LogError(emptyUnitsError);
                        return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = emptyUnitsError,
                            Data = null
                        });
                    }

                    // Resolution failures are logged as well as returned, unlike in the read tool.
                    var invDoc = DocumentScope.Resolve(document, out string stateMessage, out _);
                    if (invDoc == null)
                    {
                        LoggerService.Get(nameof(ParameterTools)).LogError(stateMessage);
                        return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = stateMessage,
                            Data = null
                        });
                    }

                    // Get parameters from PartDocument, AssemblyDocument or DrawingDocument
                    Parameters? parameters = null;

                    // Same selection by document type as in the read tool; an unsupported type
                    // cancels the transaction before anything is added.
                    if (invDoc is PartDocument partDoc)
                    {
                        parameters = partDoc.ComponentDefinition.Parameters;
                    }
                    else if (invDoc is AssemblyDocument asmDoc)
                    {
                        parameters = asmDoc.ComponentDefinition.Parameters;
                    }
                    else if (invDoc is DrawingDocument drawDoc)
                    {
                        parameters = drawDoc.Parameters;
                    }
                    else
                    {
                        string errorMessage = $"Document type does not support parameters: {invDoc.DocumentType}";
                        LoggerService.Get(nameof(ParameterTools)).LogError(errorMessage);
                        return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = errorMessage,
                            Data = null
                        });
                    }

                    // Get UserParameters collection
                    if (parameters.UserParameters == null)
                    {
                        // Without a UserParameters collection there is nowhere to add the new
                        // parameter, so the call cancels.
                        const string noUserParamsError = "UserParameters collection is not available";
                        LoggerService.Get(nameof(ParameterTools)).LogError(noUserParamsError);
                        return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = noUserParamsError,
                            Data = null
                        });
                    }

                    // If parameter name is not provided, generate a default name
                    if (string.IsNullOrWhiteSpace(parameterName))
                    {
                        // Starts the default suffix at one more than the number of existing
                        // parameters of all kinds; for example, with 5 parameters it tries
                        // "UserParam6" first, then "UserParam7" if that name is taken, and so on.
                        int index = parameters.Count + 1;
                        const string prefix = "UserParam";
                        global::Inventor.Parameter existingParam = null;
                        do
                        {
                            // The post-increment means the next pass tries the following number if
                            // this name already exists.
                            parameterName = $"{prefix}{index++}";
                            try
                            {
                                // The name indexer is used as an existence test; any exception it
                                // throws counts as "name is free" and ends the loop with that
                                // name.
                                existingParam = parameters[parameterName];
                            }
                            catch
                            {
                                existingParam = null;
                            }
                        } while (existingParam != null);
                    }
                    else
                    {
                        // Check if parameter already exists
                        global::Inventor.Parameter existingParam = null;
                        try
                        {
                            // The lookup covers all parameter kinds, so a name used by a model or
                            // reference parameter also blocks creation.
                            existingParam = parameters[parameterName];
                        }
                        catch
                        {
                            existingParam = null;
                        }

                        // An explicit name that already exists is rejected with Cancel instead of
                        // being replaced or given a suffix.
                        if (existingParam != null)
                        {
                            string errorMessage = $"Parameter with name already exists: {parameterName}";
                            LoggerService.Get(nameof(ParameterTools)).LogError(errorMessage);
                            return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                            {
                                Success = false,
                                Message = errorMessage,
                                Data = null
                            });
                        }
                    }

                    // Parse value - can be a number, boolean, or expression
                    global::Inventor.UserParameter? createdParam = null;

                    // This inner try separates failures of the Inventor add calls, which roll
                    // back, from the validation failures above, which cancel.
                    try
                    {
                        // Try to parse as boolean first
                        if (bool.TryParse(value, out bool boolValue))
                        {
                            // Boolean values use the boolean units type
                            createdParam = parameters.UserParameters.AddByValue(parameterName, boolValue, UnitsTypeEnum.kBooleanUnits);
                        }
                        // Try to parse as numeric value (with culture-insensitive parsing)
                        else if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double numValue))
                        {
                            // Use GetValueFromExpression to convert numeric value with units
                            var convertedValue = parameters.GetValueFromExpression(value, units);
                            // The parsed double only selects this branch; the original string is
                            // evaluated with the units by GetValueFromExpression, and that
                            // evaluated value is what AddByValue stores with the given units.
                            createdParam = parameters.UserParameters.AddByValue(parameterName, convertedValue, units);
                        }
                        else
                        {
                            // Treat as expression
                            createdParam = parameters.UserParameters.AddByExpression(parameterName, value, units);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception message goes back to the caller, while the log gets the
                        // name, value and units as structured fields for diagnosis.
                        string errorMessage = $"Failed to add user parameter: {ex.Message}";
                        LoggerService.Get(nameof(ParameterTools)).LogError(ex, "Failed to add user parameter: ParameterName={ParameterName}, Value={Value}, Units={Units}", parameterName, value, units);
                        return (ETxnStatus.Rollback, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = errorMessage,
                            Data = null
                        });
                    }

                    // A null return from the add call is treated as a failure and rolled back, so
                    // Commit is only reached with a created parameter.
                    if (createdParam == null)
                    {
                        string errorMessage = $"Created parameter is null: {parameterName}";
                        LoggerService.Get(nameof(ParameterTools)).LogError(errorMessage);
                        return (ETxnStatus.Rollback, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = errorMessage,
                            Data = null
                        });
                    }

                    // The info is built from the created object, so the returned name is the one
                    // actually used, including a generated default.
                    var paramInfo = ObjectInfoUtil.CreateParameterInfo(createdParam);
                    return (ETxnStatus.Commit, new Result<ParameterInfo?>
                    {
                        Success = true,
                        Message = "Success",
                        Data = paramInfo
                    });
                }
                catch (Exception ex)
                {
                    // Catches anything outside the add step, such as a failing Resolve or
                    // collection access, and rolls back.
                    string errorMessage = $"Exception while creating user parameter: {ex.Message}";
                    LoggerService.Get(nameof(ParameterTools)).LogError(ex, errorMessage);
                    return (ETxnStatus.Rollback, new Result<ParameterInfo?>
                    {
                        Success = false,
                        Message = errorMessage,
                        Data = null
                    });
                }
            },
            InvMcpToolsUtil.GetToolTxnName(MethodInfo.GetCurrentMethod()));
    }

    /// <summary>
    /// Changes only the properties whose arguments were supplied on one existing parameter,
    /// collecting notes for skipped changes into the returned message.
    /// </summary>
    [McpServerTool(Name = "edit_parameter", Destructive = false, Idempotent = true, OpenWorld = false)]
    [Description(@"Edits properties of an existing parameter in an Inventor document.
    NOTES:
    - Only the specified properties are changed; unspecified properties remain unchanged. 
    - Supports editing name, expression, value, units, comment, precision, IsKey flag, ExposedAsProperty flag, ModelValueType, DisplayFormat, and DisabledActionTypes. 
    - Some properties may not be settable on certain parameter types (e.g., model parameters, derived parameters). 

    RETURN VALUE:
    A Result<ParameterInfo> with success status, message, and the changed parameter information if successful. ")]
    public static Result<ParameterInfo?> EditParameter(
        [Description("The name of the parameter to edit. Required - must match an existing parameter name.")]
        string parameterName,
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null,
        [Description("New name for the parameter. If provided, the parameter will be renamed. Must be unique if specified.")]
        string newName = "",
        [Description("New expression for the parameter. Can be a number, boolean, or expression string (e.g., '10', 'true', 'd0 * 2'). Setting this is equivalent to setting the Value with a constant string. May not be allowed on some parameter types.")]
        string expression = "",
        [Description("New units for the parameter (e.g., 'in', 'mm', 'deg'). May not be allowed on some parameter types.")]
        string? units = null,
        [Description("New comment for the parameter. Use an empty string to clean the comment")]
        string? comment = null,
        [Description("New precision (number of decimal places) for the parameter. Used when applying standard tolerance.")]
        int? precision = null,
        [Description("Whether this parameter is a key parameter. Key parameters are typically those that need to be easily accessed and are designated as key to be filtered out from the rest of the parameters.")]
        bool? isKey = null,
        [Description("Whether this parameter is exposed as a property of the document.")]
        bool? exposedAsProperty = null,
        [Description("The method used to compute the model value. Only applicable for numeric unit types.")]
        ModelValueTypeEnum? modelValueType = null,
        [Description("The display format for the parameter.")]
        ParameterDisplayFormatEnum? displayFormat = null,
        [Description("The action types that are disabled for this parameter.")]
        ActionTypeEnum? disabledActionTypes = null)
    {
        // For this tool "not supplied" means an empty or whitespace newName or expression, and
        // null for every other argument.
        return InventorContext.InvokeTransaction(
            invApp =>
            {
                try
                {
                    // The target name is required; without it there is nothing to look up, so the
                    // call cancels.
                    if (string.IsNullOrWhiteSpace(parameterName))
                    {
                        const string emptyNameError = "Parameter name cannot be empty";
                        LoggerService.Get(nameof(ParameterTools)).LogError(emptyNameError);
                        return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = emptyNameError,
                            Data = null
                        });
                    }

                    // Resolution failures cancel the transaction before any parameter is touched.
                    var invDoc = DocumentScope.Resolve(document, out string stateMessage, out _);
                    if (invDoc == null)
                    {
                        LoggerService.Get(nameof(ParameterTools)).LogError(stateMessage);
                        return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = stateMessage,
                            Data = null
                        });
                    }

                    // Get parameters from PartDocument, AssemblyDocument or DrawingDocument
                    Parameters? parameters = null;

                    // Same selection by document type as the other tools; unsupported types
                    // cancel.
                    if (invDoc is PartDocument partDoc)
                    {
                        parameters = partDoc.ComponentDefinition.Parameters;
                    }
                    else if (invDoc is AssemblyDocument asmDoc)
                    {
                        parameters = asmDoc.ComponentDefinition.Parameters;
                    }
                    else if (invDoc is DrawingDocument drawDoc)
                    {
                        parameters = drawDoc.Parameters;
                    }
                    else
                    {
                        string errorMessage = $"Document type does not support parameters: {invDoc.DocumentType}";
                        LoggerService.Get(nameof(ParameterTools)).LogError(errorMessage);
                        return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = errorMessage,
                            Data = null
                        });
                    }

                    // Find the parameter directly by name
                    global::Inventor.Parameter? parameter = null;
                    try
                    {
                        // A failed lookup by name becomes null, so a missing parameter is reported
                        // as "not found" rather than as an exception.
                        parameter = parameters[parameterName];
                    }
                    catch
                    {
                        parameter = null;
                    }

                    // Lookups here span all parameter kinds, so model, reference and user
                    // parameters can all be edited.
                    if (parameter == null)
                    {
                        string errorMessage = $"Parameter not found: {parameterName}";
                        LoggerService.Get(nameof(ParameterTools)).LogError(errorMessage);
                        return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = errorMessage,
                            Data = null
                        });
                    }

                    // Collects notes for skipped updates, each ending in CRLF, which come before
                    // the final out-of-date note.
                    string message = "";

                    try
                    {
                        // Update name
                        if (!string.IsNullOrWhiteSpace(newName) && newName != parameterName)
                        {
                            // Check if new name is already used by another parameter
                            global::Inventor.Parameter existingParam = null;
                            try
                            {
                                // A rename that matches the current name is skipped by the
                                // condition above, so this check only runs for a real change of
                                // name.
                                existingParam = parameters[newName];
                            }
                            catch
                            {
                                existingParam = null;
                            }

                            // Only an existing parameter that is a different object blocks the
                            // rename; because the rename is the first change made, cancelling here
                            // leaves the parameter unchanged.
                            if (existingParam != null && existingParam != parameter)
                            {
                                string errorMessage = $"Parameter with new name already exists: {newName}";
                                LoggerService.Get(nameof(ParameterTools)).LogError(errorMessage);
                                return (ETxnStatus.Cancel, new Result<ParameterInfo?>
                                {
                                    Success = false,
                                    Message = errorMessage,
                                    Data = null
                                });
                            }
                            // Renaming first means later changes and the log in the catch below
                            // refer to the parameter by its new name.
                            parameter.Name = newName;
                            // Keeps the failure log below in line with the parameter's current
                            // name after a rename.
                            parameterName = newName; // Update for message
                        }

                        // Update expression
                        if (!string.IsNullOrWhiteSpace(expression))
                        {
                            // Reference parameters keep their expression; the skip is reported in
                            // the message and the remaining changes still apply.
                            if (parameter is ReferenceParameter)
                            {
                                message += "Expression update skipped: ReferenceParameters cannot be updated\r\n";
                            }
                            else
                            {
                                parameter.Expression = expression;
                            }
                        }

                        // Update units (only for UserParameter)
                        if (units != null)
                        {
                            // Units can only be set on user parameters; for any other kind the
                            // request is noted and skipped, not treated as an error.
                            if (parameter is global::Inventor.UserParameter userParam)
                            {
                                userParam.Units = units;
                            }
                            else
                            {
                                message += "Units update skipped: only UserParameters support unit changes\r\n";
                            }
                        }

                        // Update comment
                        if (comment != null)
                        {
                            // An empty string is applied as is, which clears the comment; only
                            // null leaves it untouched.
                            parameter.Comment = comment;
                        }

                        // Update precision
                        if (precision.HasValue)
                        {
                            // Precision, flags, model value type, display format and disabled
                            // actions are applied as given; if Inventor refuses one, the catch
                            // below rolls back every change made so far.
                            parameter.Precision = precision.Value;
                        }

                        // Update IsKey flag
                        if (isKey.HasValue)
                        {
                            parameter.IsKey = isKey.Value;
                        }

                        // Update ExposedAsProperty flag
                        if (exposedAsProperty.HasValue)
                        {
                            parameter.ExposedAsProperty = exposedAsProperty.Value;
                        }

                        // Update ModelValueType
                        if (modelValueType.HasValue)
                        {
                            parameter.ModelValueType = modelValueType.Value;
                        }

                        // Update DisplayFormat
                        if (displayFormat.HasValue)
                        {
                            parameter.DisplayFormat = displayFormat.Value;
                        }

                        // Update DisabledActionTypes
                        if (disabledActionTypes.HasValue)
                        {
                            parameter.DisabledActionTypes = disabledActionTypes.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reached when Inventor rejects a property set, for example on a kind of
                        // parameter that does not allow it; the transaction is rolled back so a
                        // partial edit is not kept.
                        string errorMessage = $"Failed to update parameter: {ex.Message}";
                        LoggerService.Get(nameof(ParameterTools)).LogError(ex, "Failed to update parameter: ParameterName={ParameterName}", parameterName);
                        return (ETxnStatus.Rollback, new Result<ParameterInfo?>
                        {
                            Success = false,
                            Message = errorMessage,
                            Data = null
                        });
                    }

                    // Info is built after all changes, so it shows the edited state and the new
                    // name.
                    var paramInfo = ObjectInfoUtil.CreateParameterInfo(parameter);

                    // Appended on every successful edit, even when only the comment or flags
                    // changed; the caller is left to update the document.
                    message += "The model is out of date due to parameter changes. Update the document to reflect the changes.";
                    return (ETxnStatus.Commit, new Result<ParameterInfo?>
                    {
                        Success = true,
                        Message = message,
                        Data = paramInfo
                    });
                }
                catch (Exception ex)
                {
                    // Catches failures outside the property updates and rolls back, so nothing
                    // from this call is kept.
                    string errorMessage = $"Exception while updating parameter: {ex.Message}";
                    LoggerService.Get(nameof(ParameterTools)).LogError(ex, errorMessage);
                    return (ETxnStatus.Rollback, new Result<ParameterInfo?>
                    {
                        Success = false,
                        Message = errorMessage,
                        Data = null
                    });
                }
            },
            InvMcpToolsUtil.GetToolTxnName(MethodInfo.GetCurrentMethod()));
    }

    /// <summary>
    /// Deletes a batch of user parameters in two passes: every name is first resolved and checked,
    /// and only if all pass are the deletions run.
    /// </summary>
    [McpServerTool(Name = "delete_parameters", Destructive = true, Idempotent = false, OpenWorld = false)]
    [Description(@"Deletes one or more user parameters from an Inventor document. Only user parameters can be deleted; model parameters, reference parameters,
            and derived parameters are owned by features or external references and cannot be deleted directly.
            BATCH OPERATIONS: Accepts an array of parameter names, allowing you to delete multiple parameters in a single call. 
            IMPORTANT - Error Handling: If ANY parameter fails to delete (not found, not a user parameter, or referenced by other expressions/features), 
            the entire operation fails and no deletions are committed. All parameter names are validated before any deletion begins. 
            IMPORTANT - Dependencies: If a parameter is referenced by other expressions or features, the delete will fail. 
            Use get_document_parameters first to check parameter dependents before attempting deletion. 
            Returns a list of deleted parameter names if all were successfully deleted.")]
    public static Result<List<String>> DeleteParameters(
        [Description("Array of parameter names to delete. All must be existing user parameters. At least one name is required.")]
        List<string> parameterNames,
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null)
    {
        // As with the other writing tools, the transaction name comes from the tool method,
        // because GetCurrentMethod is evaluated outside the lambda.
        return InventorContext.InvokeTransaction(invApp =>
            {
                try
                {
                    // A null or empty list is treated as a caller mistake, logged as a warning,
                    // and cancels before the document is resolved.
                    if (parameterNames == null || parameterNames.Count == 0)
                    {
                        const string noNamesError = "No parameter names provided for deletion";
                        LoggerService.Get(nameof(ParameterTools)).LogWarning(noNamesError);
                        return (ETxnStatus.Cancel, new Result<List<String>>
                        {
                            Success = false,
                            Message = noNamesError,
                            Data = null
                        });
                    }

                    // Resolution failures cancel before any parameter is looked up.
                    var invDoc = DocumentScope.Resolve(document, out string stateMessage, out _);
                    if (invDoc == null)
                    {
                        LoggerService.Get(nameof(ParameterTools)).LogError(stateMessage);
                        return (ETxnStatus.Cancel, new Result<List<String>>
                        {
                            Success = false,
                            Message = stateMessage,
                            Data = null
                        });
                    }

                    // Get parameters from PartDocument, AssemblyDocument or DrawingDocument
                    Parameters? parameters = null;

                    // Same selection by document type as the other tools; unsupported types
                    // cancel.
                    if (invDoc is PartDocument partDoc)
                    {
                        parameters = partDoc.ComponentDefinition.Parameters;
                    }
                    else if (invDoc is AssemblyDocument asmDoc)
                    {
                        parameters = asmDoc.ComponentDefinition.Parameters;
                    }
                    else if (invDoc is DrawingDocument drawDoc)
                    {
                        parameters = drawDoc.Parameters;
                    }
                    else
                    {
                        string errorMessage = $"Document type does not support parameters: {invDoc.DocumentType}";
                        LoggerService.Get(nameof(ParameterTools)).LogError(errorMessage);
                        
                        return (ETxnStatus.Cancel, new Result<List<String>>
                        {
                            Success = false,
                            Message = errorMessage,
                            Data = null
                        });
                    }

                    // Validate all parameter names first
                    var deletedParams = new List<UserParameter>();
                    // The first pass only resolves names, so any invalid entry cancels the whole
                    // call with nothing deleted.
                    foreach (string paramName in parameterNames)
                    {
                        // A single blank entry fails the whole batch, even when the other names
                        // are valid.
                        if (string.IsNullOrWhiteSpace(paramName))
                        {
                            const string emptyNameError = "Parameter name cannot be empty or whitespace";
                            LoggerService.Get(nameof(ParameterTools)).LogError(emptyNameError);
                            return (ETxnStatus.Cancel, new Result<List<String>>
                            {
                                Success = false,
                                Message = emptyNameError,
                                Data = null
                            });
                        }

                        UserParameter paramToDelete = null;
                        try
                        {
                            // Looking up in UserParameters rather than all Parameters ensures that
                            // only user parameters get past this check.
                            paramToDelete = parameters.UserParameters[paramName];
                        }
                        catch
                        {
                            paramToDelete = null;
                        }

                        // A second lookup in the full collection decides which error to report:
                        // wrong kind of parameter or no such name.
                        if (paramToDelete == null)
                        {
                            global::Inventor.Parameter existingParam = null;
                            try
                            {
                                existingParam = parameters[paramName];
                            }
                            catch
                            {
                                existingParam = null;
                            }

                            string errorMessage;
                            // For example, a name used by a model parameter gives the "not a user
                            // parameter" error, while an unknown name gives "not found".
                            if (existingParam != null)
                            {
                                errorMessage = $"Parameter '{paramName}' is not a user parameter and cannot be deleted. Only user parameters can be deleted.";
                            }
                            else
                            {
                                errorMessage = $"Parameter not found: {paramName}";
                            }
                            LoggerService.Get(nameof(ParameterTools)).LogError(errorMessage);
                            return (ETxnStatus.Cancel, new Result<List<String>>
                            {
                                Success = false,
                                Message = errorMessage,
                                Data = null
                            });
                        }

                        // The list is in request order, so deletions run in the order the caller
                        // gave; a name listed twice is added twice.
                        deletedParams.Add(paramToDelete);
                    }

                    // All validation passed, now delete all parameters
                    var deletedNames = new List<string>();
                    // Second pass: the names were all checked, but a deletion can still fail, for
                    // example when other expressions or features depend on the parameter.
                    foreach (global::Inventor.UserParameter param in deletedParams)
                    {
                        string paramName = param.Name;
                        try
                        {
                            // The name is read before Delete, because after deletion it would be
                            // read from an object that was removed.
                            param.Delete();
                            deletedNames.Add(paramName);
                        }
                        catch (Exception ex)
                        {
                            string errorMessage = $"Failed to delete parameter '{paramName}': {ex.Message}";
                            LoggerService.Get(nameof(ParameterTools)).LogError(ex, "Failed to delete parameter: ParameterName={ParameterName}", paramName);
                            // Rollback undoes the deletions that already succeeded in this batch,
                            // so on failure Data is null rather than a partial list.
                            return (ETxnStatus.Rollback, new Result<List<String>>
                            {
                                Success = false,
                                Message = errorMessage,
                                Data = null
                            });
                        }
                    }

                    // On success this always equals the number of names requested, since any
                    // failure returns earlier.
                    int deletedCount = deletedNames.Count;

                    // The plural suffix is added only when more than one name was deleted; for
                    // example, 1 gives "parameter" and 3 gives "parameters".
                    return (ETxnStatus.Commit, new Result<List<String>>
                    {
                        Success = true,
                        Message = $"Successfully deleted {deletedCount} parameter{(deletedCount > 1 ? "s" : "")}",
                        Data = deletedNames
                    });
                }
                catch (Exception ex)
                {
                    // Covers failures outside both loops, such as an error while reaching the
                    // parameter collections, and rolls back.
                    string errorMessage = $"Exception while deleting parameters: {ex.Message}";
                    LoggerService.Get(nameof(ParameterTools)).LogError(ex, errorMessage);
                    return (ETxnStatus.Rollback, new Result<List<String>>
                    {
                        Success = false,
                        Message = errorMessage,
                        Data = null
                    });
                }
            },
            InvMcpToolsUtil.GetToolTxnName(MethodInfo.GetCurrentMethod()));
    }
}
