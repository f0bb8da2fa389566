using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Inventor;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// Tools for managing document and occurrence properties.
/// </summary>
[McpServerToolType]
internal class PropertyTools
{
	/// <summary>
	/// Retrieves properties from one or more Inventor documents.
	/// </summary>
	/// <param name="documents">Optional list of document requests.\nExample (single): [{ filePathOrName: 'C:\\\\Parts\\\\Part1.ipt' }]\nExample (batch): [{ filePathOrName: 'C:\\\\Parts\\\\Part1.ipt' }, { filePathOrName: 'C:\\\\Parts\\\\Part2.ipt', modelStateOrMemberName: 'Compact' }]</param>
	/// <param name="propertyNames">Optional list of property name patterns to filter. Patterns are matched case-insensitively against property DisplayName. Supports regex patterns.\nExamples:\n- ['Material', 'Mass'] - exact matches for Material and Mass\n- ['^Material.*'] - regex pattern for names starting with 'Material'\n- ['.*Cost.*'] - regex pattern for names containing 'Cost'\nIf empty or not provided, returns all properties.</param>
	/// <param name="propertySetNames">Optional list of property set names to filter. Matched case-insensitively.\nCommon property sets:\n- 'Design Tracking Properties' - Material, Mass, Part Number, Description, Density, etc.\n- 'Summary Information' - Title, Author, Keywords, Comments\n- 'Document Summary Information' - Category, Manager, Company\n- 'User Defined Properties' - Custom properties\nIf empty or not provided, returns properties from all sets.</param>
	/// <returns>Result containing BatchPropertyQueryResult with results for each document.</returns>
	[McpServerTool(Name = "get_document_properties", ReadOnly = true)]
	[Description("Retrieves properties from one or more Inventor documents.\r\n\r\nDOCUMENT SELECTION:\r\n• Use documents to query one or more documents in a single call\r\n\r\nBATCH SIZE GUIDANCE:\r\n• You can query 50-100 documents in a single call for efficiency\r\n• For assemblies with many components, prefer larger batches to minimize round-trips\r\n• Using propertyNames or propertySetNames filter is strongly recommended when querying multiple documents\r\n• Without filters, each document returns 50+ properties which can result in very large responses\r\n\r\nFILTERING (applies to all documents):\r\n• Use propertyNames to filter by property name patterns (regex supported)\r\n• Use propertySetNames to filter by property set names\r\n\r\nCOMMON PROPERTY SETS:\r\n• 'Design Tracking Properties' - Material, Mass, Part Number, Description, Density, etc.\r\n• 'Summary Information' - Title, Author, Keywords, Comments\r\n• 'User Defined Properties' - Custom properties\r\n\r\nEXAMPLES:\r\n• Active: get_document_properties(propertyNames: ['Material'])\r\n• Single: get_document_properties(documents: [{ filePathOrName: 'Part.ipt' }], propertyNames: ['Material'])\r\n• Batch: get_document_properties(documents: [{ filePathOrName: 'Part1.ipt' }, { filePathOrName: 'Part2.ipt', modelStateOrMemberName: 'Compact' }], propertyNames: ['Material'])")]
	public static Result<BatchPropertyQueryResult> GetDocumentProperties(
		[Description("Optional list of document requests.\r\nExample (single): [{ filePathOrName: 'C:\\\\Parts\\\\Part1.ipt' }]\r\nExample (batch): [{ filePathOrName: 'C:\\\\Parts\\\\Part1.ipt' }, { filePathOrName: 'C:\\\\Parts\\\\Part2.ipt', modelStateOrMemberName: 'Compact' }]")]
		List<DocumentScope>? documents = null,
		[Description("Optional list of property name patterns to filter. Patterns are matched case-insensitively against property DisplayName. Supports regex patterns.\r\nExamples:\r\n- ['Material', 'Mass'] - exact matches for Material and Mass\r\n- ['^Material.*'] - regex pattern for names starting with 'Material'\r\n- ['.*Cost.*'] - regex pattern for names containing 'Cost'\r\nIf empty or not provided, returns all properties.")]
		List<string>? propertyNames = null,
		[Description("Optional list of property set names to filter. Matched case-insensitively.\r\nCommon property sets:\r\n- 'Design Tracking Properties' - Material, Mass, Part Number, Description, Density, etc.\r\n- 'Summary Information' - Title, Author, Keywords, Comments\r\n- 'Document Summary Information' - Category, Manager, Company\r\n- 'User Defined Properties' - Custom properties\r\nIf empty or not provided, returns properties from all sets.")]
		List<string>? propertySetNames = null)
	{
		return InventorContext.Invoke(invApp =>
		{
			try
			{
				// Default to active document if no documents specified
				var docsToQuery = (documents == null || documents.Count == 0) ? new List<DocumentScope> { DocumentScope.Active } : documents;

				// Prepare filters
				var compiledPatterns = propertyNames == null ? null : ObjectFinderUtil.CompileNamePatterns(propertyNames);

				HashSet<string>? propertySetNamesSet = null;
				// Blank names are dropped and the rest are trimmed. A list of only blanks
				// therefore gives an empty set, which matches no property set at all.
				if (propertySetNames != null && propertySetNames.Count > 0)
				{
					propertySetNamesSet = new HashSet<string>(
						propertySetNames.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim()),
						StringComparer.OrdinalIgnoreCase);
				}

				var batchResult = new BatchPropertyQueryResult
				{
					TotalDocuments = docsToQuery.Count,
					Results = new List<DocumentPropertyResult>()
				};

				// Process each document
				foreach (var documentScope in docsToQuery)
				{
					var singleDocResult = new DocumentPropertyResult
					{
						FilePath = documentScope?.FilePathOrName ?? "",
						Properties = new List<PropertyItem>()
					};

					try
					{
						var doc = DocumentScope.Resolve(documentScope, out string resolveError, out _);
						if (doc == null)
						{
							singleDocResult.Success = false;
							singleDocResult.Error = resolveError;
							batchResult.FailureCount++;
							batchResult.Results.Add(singleDocResult);
							continue;
						}

						// Update actual file path if we opened a document
						singleDocResult.FilePath = doc.FullFileName;

						// Iterate through all property sets
						foreach (PropertySet propertySet in doc.PropertySets)
						{
							// Filter by property set name if specified
							if (propertySetNamesSet != null &&
								!propertySetNamesSet.Contains(propertySet.DisplayName) &&
								!propertySetNamesSet.Contains(propertySet.Name))
							{
								continue;
							}

							foreach (global::Inventor.Property prop in propertySet)
							{
								try
								{
									// Filter by property name if patterns are specified
									if (compiledPatterns != null && compiledPatterns.Count > 0)
									{
										// A property is kept when any pattern matches its
										// DisplayName or its Name.
										if (!compiledPatterns.Any(pattern =>
											pattern.IsMatch(prop.DisplayName) || pattern.IsMatch(prop.Name)))
										{
											continue;
										}
									}

									var propertyItem = PropertyUtil.CreatePropertyItem(invApp, doc, propertySet, prop);
									singleDocResult.Properties.Add(propertyItem);
								}
								catch (Exception propEx)
								{
									// A single unreadable property is logged and skipped, so one
									// bad value does not fail the whole document.
									LoggerService.Get("PropertyTools").LogWarning(propEx,
										$"Error accessing property {prop.Name} in {documentScope?.FilePathOrName}");
									continue;
								}
							}
						}

						singleDocResult.Success = true;
						batchResult.SuccessCount++;
					}
					catch (Exception ex)
					{
						// A failure in one document is recorded on that entry only, and the loop
						// goes on with the next document.
						singleDocResult.Success = false;
						singleDocResult.Error = ex.Message;
						batchResult.FailureCount++;
						LoggerService.Get("PropertyTools").LogError(ex,
							$"Error querying properties from {documentScope?.FilePathOrName}");
					}

					batchResult.Results.Add(singleDocResult);
				}

				// Build message
				string filterInfo = "";
				if (compiledPatterns != null || propertySetNamesSet != null)
				{
					var filters = new List<string>();
					if (compiledPatterns != null)
						filters.Add($"propertyNames: {propertyNames.Count} pattern(s)");
					if (propertySetNamesSet != null)
						filters.Add($"propertySetNames: {propertySetNamesSet.Count} set(s)");
					filterInfo = $" (filtered by {string.Join(", ", filters)})";
				}

				// For one document the message is that document's own error or its property count.
				// For several documents it is a tally, for example "Queried 3 documents: 2
				// succeeded, 1 failed".
				string resultMessage = batchResult.TotalDocuments == 1
					? (batchResult.Results[0].Success
						? $"Retrieved {batchResult.Results[0].Properties.Count} properties from {batchResult.Results[0].FilePath}{filterInfo}"
						: batchResult.Results[0].Error!)
					: $"Queried {batchResult.TotalDocuments} documents: {batchResult.SuccessCount} succeeded, {batchResult.FailureCount} failed{filterInfo}";

				return new Result<BatchPropertyQueryResult>
				{
					Success = batchResult.SuccessCount > 0 || batchResult.TotalDocuments == 0,
					Message = resultMessage,
					Data = batchResult
				};
			}
			catch (Exception ex)
			{
				string errorMessage = $"Exception while getting document properties: {ex.Message}";
				LoggerService.Get("PropertyTools").LogError(ex, errorMessage);
				return new Result<BatchPropertyQueryResult>
				{
					Success = false,
					Message = errorMessage,
					Data = null
				};
			}
		});
	}

	/// <summary>
	/// Retrieves all iProperty sets available in an Inventor document.
	/// </summary>
	/// <param name="document">Indicates the target Inventor document. If omitted, uses the active document.</param>
	/// <returns>Result containing list of PropertySetItem with set information.</returns>
	[McpServerTool(Name = "get_document_property_sets", ReadOnly = true)]
	[Description("Retrieves all iProperty sets available in an Inventor document. Property sets do not differ between model states.")]
	public static Result<List<PropertySetItem>> GetDocumentPropertySets(
		[Description("Indicates the target Inventor document. If omitted, uses the active document.")]
		DocumentScope? document = null)
	{
		return InventorContext.Invoke(invApp =>
		{
			try
			{
				// Resolve Document using centralized method
				var doc = DocumentScope.Resolve(document, out string error, out _);
				if (doc == null)
				{
					return new Result<List<PropertySetItem>>
					{
						Success = false,
						Message = error,
						Data = null
					};
				}

				var propertySets = new List<PropertySetItem>();

				// Every set is listed, including empty ones, with both its internal and display
				// names. The edit tools use those names to pick a set.
				foreach (PropertySet propSet in doc.PropertySets)
				{
					propertySets.Add(new PropertySetItem
					{
						Name = propSet.Name,
						InternalName = propSet.InternalName,
						DisplayName = propSet.DisplayName
					});
				}

				return new Result<List<PropertySetItem>>
				{
					Success = true,
					Message = "Success",
					Data = propertySets
				};
			}
			catch (Exception ex)
			{
				string errorMessage = $"Exception while getting document property sets: {ex.Message}";
				LoggerService.Get("PropertyTools").LogError(ex, errorMessage);
				return new Result<List<PropertySetItem>>
				{
					Success = false,
					Message = errorMessage,
					Data = null
				};
			}
		});
	}

	/// <summary>
	/// Retrieves all instance properties for a component occurrence. Instance Properties can differ from the document properties.
	/// Property values may vary by Model State, so you can optionally query properties using a specific Model State.
	/// IMPORTANT: The document parameter must refer to the TOP-LEVEL ASSEMBLY document (.iam file) containing the occurrence, NOT the component's own document file. Example: To get instance properties for a component 'Part1.ipt' that is used in assembly 'MainAssembly.iam', use document={ filePathOrName: 'C:\\Projects\\MainAssembly.iam' } (not 'C:\\Projects\\Part1.ipt').
	/// </summary>
	/// <param name="occurrencePath">The path of the component occurrence to query. This should come from OccurrencePath, as defined in OccurrenceInfo.</param>
	/// <param name="document">The Inventor assembly document (.iam file) containing the occurrence. This MUST be the TOP-LEVEL ASSEMBLY document (.iam file) containing the occurrence, NOT the component's own document file. Example: If 'Part1.ipt' is used in 'MainAssembly.iam', use document={ filePathOrName: 'C:\\Projects\\MainAssembly.iam' } (NOT 'C:\\Projects\\Part1.ipt'). Optionally provide Model State name to query. This should be the Model State of the TOP-LEVEL ASSEMBLY document where the component is found, NOT the Model State of the component's own document. Example: If 'MainAssembly.iam' has Model State 'Configuration1' and contains 'Part1.ipt', use modelStateName='Configuration1' (from the assembly, not from the part). If provided, returns properties for the specified Model State. If empty or not provided, uses the currently active Model State. Model States allow different property values in the same assembly.</param>
	/// <returns>Result containing list of PropertyItem with instance property information.</returns>
	[McpServerTool(Name = "get_occurrence_properties", ReadOnly = true)]
	[Description("Retrieves all instance properties for a component occurrence. Instance Properties can differ from the document properties. Property values may vary by Model State, so you can optionally query properties using a specific Model State. IMPORTANT: The document parameter must refer to the TOP-LEVEL ASSEMBLY document (.iam file) containing the occurrence, NOT the component's own document file. Example: To get instance properties for a component 'Part1.ipt' that is used in assembly 'MainAssembly.iam', use document={ filePathOrName: 'C:\\Projects\\MainAssembly.iam' } (not 'C:\\Projects\\Part1.ipt').")]
	public static Result<List<PropertyItem>> GetOccurrenceProperties(
		[Description("The path of the component occurrence to query. This should come from OccurrencePath, as defined in OccurrenceInfo.")]
		string occurrencePath,
		[Description("The Inventor assembly document (.iam file) containing the occurrence. This MUST be the TOP-LEVEL ASSEMBLY document (.iam file) containing the occurrence, NOT the component's own document file. Example: If 'Part1.ipt' is used in 'MainAssembly.iam', use document={ filePathOrName: 'C:\\Projects\\MainAssembly.iam' } (NOT 'C:\\Projects\\Part1.ipt'). Optionally provide Model State name to query. This should be the Model State of the TOP-LEVEL ASSEMBLY document where the component is found, NOT the Model State of the component's own document. Example: If 'MainAssembly.iam' has Model State 'Configuration1' and contains 'Part1.ipt', use modelStateName='Configuration1' (from the assembly, not from the part). If provided, returns properties for the specified Model State. If empty or not provided, uses the currently active Model State. Model States allow different property values in the same assembly.")]
		DocumentScope? document = null)
	{
		return InventorContext.Invoke(invApp =>
		{
			try
			{
				// Resolve Document using centralized method
				var doc = DocumentScope.Resolve(document, out string error, out _);
				if (doc == null)
				{
					return new Result<List<PropertyItem>>
					{
						Success = false,
						Message = error,
						Data = null
					};
				}

				// Occurrences exist only in assemblies. A part or drawing path is rejected here
				// rather than failing later on the AssemblyDocument cast.
				if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
				{
					string errorMessage = $"Document is not an assembly: {document?.FilePathOrName}";
					LoggerService.Get("PropertyTools").LogWarning(errorMessage);
					return new Result<List<PropertyItem>>
					{
						Success = false,
						Message = errorMessage,
						Data = null
					};
				}

				var asm = (AssemblyDocument)doc;

				// Find the occurrence by path
				var occurrence = ComponentUtil.FindOccurrenceByPath(asm.ComponentDefinition.Occurrences, occurrencePath);
				if (occurrence == null)
				{
					string notFoundError = $"Occurrence not found: {occurrencePath} in assembly: {document?.FilePathOrName}";
					LoggerService.Get("PropertyTools").LogWarning(notFoundError);
					return new Result<List<PropertyItem>>
					{
						Success = false,
						Message = notFoundError,
						Data = null
					};
				}

				// Unwrap proxy to native object
				if (occurrence is ComponentOccurrenceProxy proxy)
				{
					// Instance property sets are read from and written to the native occurrence
					// rather than a proxy in the assembly's context.
					occurrence = proxy.NativeObject;
				}

				// Check if occurrence property sets are enabled
				if (!occurrence.OccurrencePropertySetsEnabled)
				{
					string disabledError = $"Occurrence property sets are not enabled for: {occurrencePath}";
					return new Result<List<PropertyItem>>
					{
						Success = false,
						Message = disabledError,
						Data = null
					};
				}

				// Get occurrence property sets
				var propertyItems = new List<PropertyItem>();

				foreach (PropertySet propertySet in occurrence.OccurrencePropertySets)
				{
					foreach (global::Inventor.Property prop in propertySet)
					{
						try
						{
							// The owning document passed here is the assembly, not the component's
							// document.
							propertyItems.Add(PropertyUtil.CreatePropertyItem(invApp, doc, propertySet, prop));
						}
						catch (Exception propEx)
						{
							// A property that fails to read is logged and skipped. The rest of the
							// occurrence's properties are still returned.
							LoggerService.Get("PropertyTools").LogError(propEx, $"Error accessing property {prop.Name} on occurrence {occurrencePath}");
							continue;
						}
					}
				}

				return new Result<List<PropertyItem>>
				{
					Success = true,
					Message = "Success",
					Data = propertyItems
				};
			}
			catch (Exception ex)
			{
				string error = $"Exception while getting occurrence properties: {ex.Message}";
				LoggerService.Get("PropertyTools").LogError(ex, error);
				return new Result<List<PropertyItem>>
				{
					Success = false,
					Message = error,
					Data = null
				};
			}
		});
	}

	/// <summary>
	/// Edits one or more properties in Inventor documents or component occurrences.
	/// PROPERTY TYPES:
	/// • CustomDocumentProperty: Custom properties stored in the document itself. Apply to the document as a whole and are the same for all instances.
	/// • InstanceProperty: Properties stored on specific component occurrences within assemblies. Can have different values for each occurrence of the same component.
	/// • StandardDocumentProperty: Standard document properties (e.g., author, title, material, mass) from any property set. Identified by property set internal name (SetInternalName) and property ID or DisplayName.
	/// PHYSICAL PROPERTY OVERRIDES:
	/// When editing StandardDocumentProperty types, certain physical properties can be overridden to set manual values instead of calculated values:
	/// • Mass: Can be overridden by providing a value. Use PropertyType=StandardDocumentProperty with SetInternalName='Design Tracking Properties' and identify by ID (kMassDesignTrackingProperties) or DisplayName='Mass'.
	/// • Volume: Can be overridden by providing a value. Use PropertyType=StandardDocumentProperty with SetInternalName='Design Tracking Properties' and identify by ID (kVolumeDesignTrackingProperties) or DisplayName='Volume'.
	/// • Values are automatically parsed and converted to the document's units.
	/// • Note: Surface Area is detected as a physical property but override is not currently supported.
	/// 
	/// BATCH OPERATIONS:
	/// This method accepts an array of requests, allowing you to edit properties across multiple documents, occurrences, or property types in a single call. Each request can target different documents, Model States, PropertyTypes, or occurrences.
	/// Example: Edit custom properties in 'Part1.ipt', instance properties for 'Part2:1' in 'Assembly.iam', and standard properties in 'Part3.ipt' all in one call.
	/// 
	/// PROPERTY IDENTIFICATION:
	/// • CustomDocumentProperty and InstanceProperty: Properties identified by DisplayName. If the property exists, its value is changed; otherwise, a new property is added. DisplayName is required, Value is optional.
	/// • StandardDocumentProperty: Properties identified by ID or DisplayName. SetInternalName is required in PropertyItem to identify which property set to use.
	/// 
	/// INSTANCE PROPERTIES - IMPORTANT:
	/// When PropertyType is InstanceProperty:
	/// • The document must refer to the TOP-LEVEL ASSEMBLY document (.iam file) where the component occurrence is located, NOT the component's own document file.
	/// • The modelStateOrMemberName must refer to the Model State of the TOP-LEVEL ASSEMBLY, not the component's document.
	/// • OccurrencePath identifies which specific occurrence to edit (e.g., 'Part1:1' or 'SubAssembly1:1/Part1:1').
	/// Example: To edit instance properties for 'Part1.ipt' used in 'MainAssembly.iam', use document={ filePathOrName: 'C:\\Projects\\MainAssembly.iam' } (NOT 'C:\\Projects\\Part1.ipt').
	/// 
	/// ERROR HANDLING:
	/// If ANY request fails, the entire operation fails and returns null. All requests are processed, but if one fails, no changes are committed.
	/// 
	/// PERFORMANCE TIP:
	/// Group multiple property edits that target the same document, Model State, PropertyType, and OccurrencePath (if applicable) into a single request object with multiple Properties, rather than creating separate requests for each property.
	/// Example: Instead of 3 separate requests for 'Part1.ipt' custom properties, create 1 request with 3 properties in the Properties array.
	/// 
	/// RETURNS:
	/// A list of PropertyItem objects representing the edited or added properties from all requests.
	/// </summary>
	/// <param name="requests">Array of request objects, each containing all parameters for editing properties: PropertyType, Properties, OccurrencePath, and Document. You can provide multiple requests to edit properties across different documents, Model States, PropertyTypes, or occurrences in a single call. Each request should group properties that share the same Document, PropertyType, and OccurrencePath (if applicable). Example: [Request1: CustomDocumentProperty for 'Part1.ipt', Request2: InstanceProperty for 'Part2:1' in 'Assembly.iam', Request3: StandardDocumentProperty for 'Part3.ipt']. For optimal performance, minimize the number of requests by grouping properties that target the same document/ModelState/PropertyType/OccurrencePath into a single request with multiple Properties.</param>
	/// <returns>List of PropertyItem objects representing all edited or added properties from all requests, or null if any request fails.</returns>
	[McpServerTool(Name = "edit_properties", Destructive = false, Idempotent = true, OpenWorld = false)]
	[Description("Edits one or more properties in Inventor documents or component occurrences.\r\n\r\nPROPERTY TYPES:\r\n• CustomDocumentProperty: Custom properties stored in the document itself. Apply to the document as a whole and are the same for all instances.\r\n• InstanceProperty: Properties stored on specific component occurrences within assemblies. Can have different values for each occurrence of the same component.\r\n• StandardDocumentProperty: Standard document properties (e.g., author, title, material, mass) from any property set. Identified by property set internal name (SetInternalName) and property ID or DisplayName.\r\n\r\nPHYSICAL PROPERTY OVERRIDES:\r\nWhen editing StandardDocumentProperty types, certain physical properties can be overridden to set manual values instead of calculated values:\r\n• Mass: Can be overridden by providing a value. Use PropertyType=StandardDocumentProperty with SetInternalName='Design Tracking Properties' and identify by ID (kMassDesignTrackingProperties) or DisplayName='Mass'.\r\n• Volume: Can be overridden by providing a value. Use PropertyType=StandardDocumentProperty with SetInternalName='Design Tracking Properties' and identify by ID (kVolumeDesignTrackingProperties) or DisplayName='Volume'.\r\n• Values are automatically parsed and converted to the document's units.\r\n• Note: Surface Area is detected as a physical property but override is not currently supported.\r\n\r\nBATCH OPERATIONS:\r\nThis method accepts an array of requests, allowing you to edit properties across multiple documents, occurrences, or property types in a single call. Each request can target different documents, Model States, PropertyTypes, or occurrences.\r\nExample: Edit custom properties in 'Part1.ipt', instance properties for 'Part2:1' in 'Assembly.iam', and standard properties in 'Part3.ipt' all in one call.\r\n\r\nPROPERTY IDENTIFICATION:\r\n• CustomDocumentProperty and InstanceProperty: Properties identified by DisplayName. If the property exists, its value is changed; otherwise, a new property is added. DisplayName is required, Value is optional.\r\n• StandardDocumentProperty: Properties identified by ID or DisplayName. SetInternalName is required in PropertyItem to identify which property set to use.\r\n\r\nINSTANCE PROPERTIES - IMPORTANT:\r\nWhen PropertyType is InstanceProperty:\r\n• The document must refer to the TOP-LEVEL ASSEMBLY document (.iam file) where the component occurrence is located, NOT the component's own document file.\r\n• The modelStateOrMemberName must refer to the Model State of the TOP-LEVEL ASSEMBLY, not the component's document.\r\n• OccurrencePath identifies which specific occurrence to edit (e.g., 'Part1:1' or 'SubAssembly1:1/Part1:1').\r\nExample: To edit instance properties for 'Part1.ipt' used in 'MainAssembly.iam', use document={ filePathOrName: 'C:\\\\Projects\\\\MainAssembly.iam' } (NOT 'C:\\\\Projects\\\\Part1.ipt').\r\n\r\nERROR HANDLING:\r\nIf ANY request fails, the entire operation fails and returns null. All requests are processed, but if one fails, no changes are committed.\r\n\r\nPERFORMANCE TIP:\r\nGroup multiple property edits that target the same document, Model State, PropertyType, and OccurrencePath (if applicable) into a single request object with multiple Properties, rather than creating separate requests for each property.\r\nExample: Instead of 3 separate requests for 'Part1.ipt' custom properties, create 1 request with 3 properties in the Properties array.\r\n\r\nRETURNS:\r\nA list of PropertyItem objects representing the edited or added properties from all requests.")]
	public static Result<List<PropertyItem>> EditProperties(
		[Description("Array of request objects, each containing all parameters for editing properties: PropertyType, Properties, OccurrencePath, and Document. You can provide multiple requests to edit properties across different documents, Model States, PropertyTypes, or occurrences in a single call. Each request should group properties that share the same Document, PropertyType, and OccurrencePath (if applicable). Example: [Request1: CustomDocumentProperty for 'Part1.ipt', Request2: InstanceProperty for 'Part2:1' in 'Assembly.iam', Request3: StandardDocumentProperty for 'Part3.ipt']. For optimal performance, minimize the number of requests by grouping properties that target the same document/ModelState/PropertyType/OccurrencePath into a single request with multiple Properties.")]
		List<PropertyRequest> requests)
	{
		// All requests run inside one named transaction, so the edits from a whole batch form a
		// single undo step. The transaction name comes from this method via reflection.
		return InventorContext.InvokeTransaction(invApp =>
		{
			try
			{
				if (requests == null || requests.Count == 0)
				{
					string error = "No update requests provided";
					LoggerService.Get("PropertyTools").LogWarning(error);
					// An empty or null request list asks for Rollback explicitly, because nothing
					// was changed inside the transaction. This is a different outcome from Status,
					// which is used after work may already have been done.
					return (ETxnStatus.Rollback, new Result<List<PropertyItem>>
					{
						Success = false,
						Message = error,
						Data = null
					});
				}

				var allResults = new List<PropertyItem>();

				foreach (var request in requests)
				{
					var result = PropertyUtil.HandleUpdatePropertiesRequest(invApp, request);
					if (result != null)
					{
						allResults.AddRange(result);
					}
					else
					{
						string error = "One or more property update requests failed";
						// ETxnStatus.Status is returned rather than None when a request fails. The
						// enclosing transaction then does not commit, so the whole batch fails
						// together. Requests after the failing one are not processed. Any edits
						// already made by earlier requests in the batch are not kept as a success.
						return (ETxnStatus.Status, new Result<List<PropertyItem>>
						{
							Success = false,
							Message = error,
							Data = null
						});
					}
				}

				// ETxnStatus.None is returned only when every request yielded a non-null result.
				// allResults concatenates the per-request items in request order.
				return (ETxnStatus.None, new Result<List<PropertyItem>>
				{
					Success = true,
					Message = "Success",
					Data = allResults
				});
			}
			catch (Exception ex)
			{
				string error = $"Exception while editing properties: {ex.Message}";
				LoggerService.Get("PropertyTools").LogError(ex, error);
				return (ETxnStatus.Status, new Result<List<PropertyItem>>
				{
					Success = false,
					Message = error,
					Data = null
				});
			}
		}, InvMcpToolsUtil.GetToolTxnName(System.Reflection.MethodBase.GetCurrentMethod()));
	}

	/// <summary>
	/// Deletes one or more properties from Inventor documents or component occurrences.
	/// Supports two types of properties: Custom document properties are stored in the document itself and apply to the document as a whole. Instance properties are stored on specific component occurrences within assemblies and are distinct from custom properties - they can have different values for each occurrence of the same component.
	/// BATCH OPERATIONS: This method accepts an array of requests, allowing you to delete properties across multiple documents, occurrences, or property types in a single call. Each request in the array can target different documents, Model States, PropertyTypes, or occurrences. Example: You can delete custom properties from 'Part1.ipt' and instance properties from 'Part2:1' in 'Assembly.iam' all in one call by providing multiple requests.
	/// IMPORTANT - Error Handling: If ANY request fails, the entire operation fails and returns false. All requests are processed, but if one fails, no deletions are committed.
	/// Each property requires a DisplayName to delete.
	/// Returns true if all requests were successfully processed and all properties were deleted. Returns false if any request fails.
	/// Supports optional Model State parameter.
	/// IMPORTANT - Instance Properties Document: When PropertyType is InstanceProperty, The document must refer to the TOP-LEVEL ASSEMBLY document (.iam file) where the component occurrence is located, NOT the component's own document file. Example: To delete instance properties for a component 'Part1.ipt' that is used in assembly 'MainAssembly.iam', use document={ filePathOrName: 'C:\\Projects\\MainAssembly.iam' } (not 'C:\\Projects\\Part1.ipt'). If the assembly has Model States, use modelStateOrMemberName from the assembly (e.g., 'Default' or 'Configuration1'), not from the part. The OccurrencePath identifies which specific occurrence in the assembly to delete from (e.g., 'Part1:1' or 'SubAssembly1:1/Part1:1').
	/// PERFORMANCE TIP: Group multiple property deletions that target the same document, Model State, PropertyType, and OccurrencePath (if applicable) into a single request object with multiple Properties, rather than creating separate requests for each property. Example: Instead of 3 separate requests for 'Part1.ipt' custom properties, create 1 request with 3 properties in the Properties array.
	/// </summary>
	/// <param name="requests">Array of request objects, each containing all parameters for deleting properties: PropertyType, Properties, OccurrencePath, and Document. You can provide multiple requests to delete properties across different documents, Model States, PropertyTypes, or occurrences in a single call. Each request should group properties that share the same Document, PropertyType, and OccurrencePath (if applicable). Example: [Request1: CustomDocumentProperty for 'Part1.ipt', Request2: InstanceProperty for 'Part2:1' in 'Assembly.iam']. For optimal performance, minimize the number of requests by grouping properties that target the same document/ModelState/PropertyType/OccurrencePath into a single request with multiple Properties.</param>
	/// <returns>True if all requests were successfully processed and all properties were deleted, false if any request fails.</returns>
	[McpServerTool(Name = "delete_properties", Destructive = true, Idempotent = false, OpenWorld = false)]
	[Description("Deletes one or more properties from Inventor documents or component occurrences. Supports two types of properties: Custom document properties are stored in the document itself and apply to the document as a whole. Instance properties are stored on specific component occurrences within assemblies and are distinct from custom properties - they can have different values for each occurrence of the same component. BATCH OPERATIONS: This method accepts an array of requests, allowing you to delete properties across multiple documents, occurrences, or property types in a single call. Each request in the array can target different documents, Model States, PropertyTypes, or occurrences. Example: You can delete custom properties from 'Part1.ipt' and instance properties from 'Part2:1' in 'Assembly.iam' all in one call by providing multiple requests. IMPORTANT - Error Handling: If ANY request fails, the entire operation fails and returns false. All requests are processed, but if one fails, no deletions are committed. Each property requires a DisplayName to delete. Returns true if all requests were successfully processed and all properties were deleted. Returns false if any request fails. Supports optional Model State parameter. IMPORTANT - Instance Properties Document: When PropertyType is InstanceProperty, The document must refer to the TOP-LEVEL ASSEMBLY document (.iam file) where the component occurrence is located, NOT the component's own document file. Example: To delete instance properties for a component 'Part1.ipt' that is used in assembly 'MainAssembly.iam', use document={ filePathOrName: 'C:\\Projects\\MainAssembly.iam' } (not 'C:\\Projects\\Part1.ipt'). If the assembly has Model States, use modelStateOrMemberName from the assembly (e.g., 'Default' or 'Configuration1'), not from the part. The OccurrencePath identifies which specific occurrence in the assembly to delete from (e.g., 'Part1:1' or 'SubAssembly1:1/Part1:1'). PERFORMANCE TIP: Group multiple property deletions that target the same document, Model State, PropertyType, and OccurrencePath (if applicable) into a single request object with multiple Properties, rather than creating separate requests for each property. Example: Instead of 3 separate requests for 'Part1.ipt' custom properties, create 1 request with 3 properties in the Properties array.")]
	public static Result<bool> DeleteProperties(
		[Description("Array of request objects, each containing all parameters for deleting properties: PropertyType, Properties, OccurrencePath, and Document. You can provide multiple requests to delete properties across different documents, Model States, PropertyTypes, or occurrences in a single call. Each request should group properties that share the same Document, PropertyType, and OccurrencePath (if applicable). Example: [Request1: CustomDocumentProperty for 'Part1.ipt', Request2: InstanceProperty for 'Part2:1' in 'Assembly.iam']. For optimal performance, minimize the number of requests by grouping properties that target the same document/ModelState/PropertyType/OccurrencePath into a single request with multiple Properties.")]
		List<PropertyRequest> requests)
	{
		// Deletes run in one named transaction, so every property removed in the batch is undone
		// or kept as one unit.
		return InventorContext.InvokeTransaction(invApp =>
		{
			try
			{
				if (requests == null || requests.Count == 0)
				{
					string error = "No delete requests provided";
					LoggerService.Get("PropertyTools").LogWarning(error);
					return (ETxnStatus.Rollback, new Result<bool>
					{
						Success = false,
						Message = error,
						Data = false
					});
				}

				foreach (var request in requests)
				{
					if (!HandleDeletePropertiesRequest(request))
					{
						string error = "One or more property delete requests failed";
						// The first failed request stops the loop, and Status keeps the
						// transaction from committing. Deletions that earlier requests already
						// made are therefore not treated as a success.
						return (ETxnStatus.Status, new Result<bool>
						{
							Success = false,
							Message = error,
							Data = false
						});
					}
				}

				return (ETxnStatus.None, new Result<bool>
				{
					Success = true,
					Message = "Success",
					Data = true
				});
			}
			catch (Exception ex)
			{
				string error = $"Exception while deleting properties: {ex.Message}";
				LoggerService.Get("PropertyTools").LogError(ex, error);
				return (ETxnStatus.Status, new Result<bool>
				{
					Success = false,
					Message = error,
					Data = false
				});
			}
		}, InvMcpToolsUtil.GetToolTxnName(System.Reflection.MethodBase.GetCurrentMethod()));
	}

	private static bool HandleDeletePropertiesRequest(PropertyRequest request)
	{
		if (request == null)
		{
			LoggerService.Get("PropertyTools").LogError("PropertyRequest is null");
			return false;
		}

		// Validate that StandardDocumentProperty is not used for delete
		if (request.PropertyType == PropertyRequestType.StandardDocumentProperty)
		{
			LoggerService.Get("PropertyTools").LogError("StandardDocumentProperty type is not supported for delete operations. Use CustomDocumentProperty or InstanceProperty instead.");
			return false;
		}

		if (request.Properties == null || request.Properties.Count == 0)
		{
			LoggerService.Get("PropertyTools").LogWarning("No properties specified in delete request");
			return false;
		}

		var doc = DocumentScope.Resolve(request.Document, out string error, out _);
		if (doc == null)
		{
			LoggerService.Get("PropertyTools").LogError(error);
			return false;
		}

		// This also resolves the occurrence when the request is an instance request. That
		// occurrence is what the cleanup step at the end needs.
		var propertySet = PropertyUtil.GetPropertySetForRequest(request, doc, null, out ComponentOccurrence? occurrence);
		if (propertySet == null)
		{
			return false;
		}

		// Now delete the properties
		foreach (var propItem in request.Properties)
		{
			if (string.IsNullOrEmpty(propItem.DisplayName))
			{
				LoggerService.Get("PropertyTools").LogWarning($"Skipping property with empty DisplayName in document: {request.Document?.FilePathOrName}");
				// An empty DisplayName is only skipped. The request can still succeed if every
				// other name in it deletes cleanly.
				continue;
			}

			try
			{
				// Get the property by name and delete it
				var prop = propertySet[propItem.DisplayName];
				prop.Delete();
			}
			catch (Exception ex)
			{
				string occurrenceInfo = request.PropertyType == PropertyRequestType.InstanceProperty ? $" on occurrence: {request.OccurrencePath}" : "";
				LoggerService.Get("PropertyTools").LogError(ex, $"Error retrieving or deleting property: {propItem.DisplayName}{occurrenceInfo}");
				// A missing name or a failed Delete fails the whole request. The caller then drops
				// the transaction, so names that do not exist are never silently ignored.
				return false;
			}
		}

		// Clean up: if this is an occurrence and it has no more properties, disable occurrence property sets
		if (occurrence != null && propertySet.Count == 0)
		{
			// Turning occurrence property sets off once the last property is gone returns the
			// occurrence to its plain state. Without this step an emptied but still enabled set
			// would stay on the component. This only runs for instance requests, since occurrence
			// is null for document property sets. It runs after every listed property is deleted,
			// so a failed delete returns early and skips it.
			occurrence.OccurrencePropertySetsEnabled = false;
		}

		return true;
	}
}
