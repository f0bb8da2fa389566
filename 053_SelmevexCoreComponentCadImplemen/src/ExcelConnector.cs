/*
 * Reads one Excel worksheet into a DataTable and exposes it as dynamic attributes in one of three
 * layouts: per-component or per-instance columns matched by a key column, one workspace attribute
 * holding the whole table, or workspace name-value pairs. InitializeSupportedAttributes drives
 * everything: it resets the cached key attribute ids, loads the workbook, builds an empty mirror
 * table for set values, and then registers attributes. If the file is missing or fails to load, it
 * goes offline and rebuilds the attributes from persisted records. Getters read the set values
 * first, then the workbook, then a default. Setters and reverts write only to the mirror table.
 */
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.CommandSets;
using Selmevex.Core.Framework.Constants;
using Selmevex.Core.Framework.DynamicObjectModel;
using Selmevex.Core.Framework.Logging;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Globalization;

namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors
{
	public class ExcelConnector : AttributeDataConnector
	{
		#region private fields

		/// <summary>
		/// Worksheet contents as loaded; reset to null at every initialization and still null when
		/// loading fails.
		/// </summary>
		private DataTable table;
		/// <summary>
		/// Holds values written through the attribute setters, with the same columns as table. It
		/// is created only in the ComponentAttributes format, so in the other formats the getter
		/// returns null.
		/// </summary>
		private DataTable tableOfSetValues;
		/// <summary>
		/// Maps each attribute to the value in the row whose key equals Prefs.DefaultValueMarker;
		/// filled only when table has a primary key.
		/// </summary>
		private readonly Dictionary<DynamicAttributeId, object> defaultValues = new Dictionary<DynamicAttributeId, object>();
		/// <summary>
		/// Cached ids of the attributes that hold an entity's key, kept separately for components
		/// and instances; reset to InvalidId on each initialization and set on first lookup.
		/// </summary>
		private DynamicAttributeId componentAttributeId;
		private DynamicAttributeId instanceAttributeId;

		#endregion

		#region construction

		public ExcelConnector(AttributeDataConnectorModel dataModel)
			: base(KnownDataConnectorIds.Excel, dataModel)
		{
		}

		#endregion

		public override bool MultipleInstancesAllowed
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// For Filename "C:\data\parts.xlsx" and Worksheet "Sheet1", Table gives "Excel Table
		/// (parts)" and NameValue gives "Excel Name-Value Pairs (parts; Sheet1)". Any other format
		/// value throws.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				if (string.IsNullOrEmpty(Prefs.Filename))
					return "Excel Spreadsheet";

				string dataFormat;
				switch (Prefs.DataFormatSimple)
				{
					case ExcelDataFormatSimple.Table:
						dataFormat = "Table";
						break;
					case ExcelDataFormatSimple.ComponentAttributes:
						dataFormat = "CAD Attributes";
						break;
					case ExcelDataFormatSimple.NameValue:
						dataFormat = "Name-Value Pairs";
						break;

					default:
						throw new ArgumentOutOfRangeException();
				}


				return Prefs.DataFormatSimple == ExcelDataFormatSimple.Table
					? string.Format(CultureInfo.InvariantCulture, "Excel {0} ({1})", dataFormat, Path.GetFileNameWithoutExtension(Prefs.Filename))
					: string.Format(CultureInfo.InvariantCulture, "Excel {0} ({1}; {2})", dataFormat, Path.GetFileNameWithoutExtension(Prefs.Filename), Prefs.Worksheet);
			}
		}

		public override string SimpleDisplayName
		{
			get
			{
				return "Excel File";
			}
		}

		#region private properties

		/// <summary>
		/// Casts the base Preferences, which CreatePreferences supplies as an
		/// ExcelConnectorPreferences.
		/// </summary>
		private ExcelConnectorPreferences Prefs
		{
			get { return (ExcelConnectorPreferences)Preferences; }
		}

		#endregion

		protected override ICoreApplicationSettings CreatePreferences()
		{
			return new ExcelConnectorPreferences();
		}

		/// <summary>
		/// Registers attributes from the loaded table for the current format. With no table it
		/// registers nothing; any exception is logged and swallowed, so attributes added before it
		/// stay registered.
		/// </summary>
		private void AddSupportedAttributesFromExcelData(IEnumerable<AttributeSettingsRecord> existingAttributeRecords)
		{
			// Note this attribute will be able to get and set data from/in any dynamic object, whether it be a component or an instance.
			// That said, if the attribute create dialog is used to define this attribute as instance-only, the new attribute is added to the data definition, 
			// but only managed by this attribute for instance-type dynamic objects.  Subsequent refreshes use the persisted attribute record 
			// rather than reading and attempting to add supported attribute definitions from the workbook.
			var componentOrInstance = new CoreDynamicObjectTypeCollection
			{
				StandardDynamicObjectTypes.ComponentType,
				StandardDynamicObjectTypes.InstanceType,
			};

			var workspaceOnly = new CoreDynamicObjectTypeCollection
			{
				StandardDynamicObjectTypes.WorkspaceType
			};

			if (table == null)
				return;


			defaultValues.Clear();
			try
			{
				if (Prefs.DataFormatSimple == ExcelDataFormatSimple.ComponentAttributes)
				{
					// A primary key exists only after InitializeSupportedAttributes set one, and
					// setters need it because they find rows by key.
					var setter = table.PrimaryKey.Length > 0;

					foreach (DataColumn column in table.Columns)
					{
						// Sanitized names become attribute names, so the key column is matched
						// after sanitizing.
						var attributeName = SanitizeForAttributePath(column.ColumnName);
						// This must be a unique name.

						// Ignore the designated key column.
						if (string.Compare(attributeName, Prefs.Key, StringComparison.OrdinalIgnoreCase) == 0)
							continue;

						var attributeType = new DynamicAttributeType(this, new DynamicAttributeId(Guid.Empty, attributeName), attributeName, column.DataType);
						var attribute = new AttributeWiring(attributeType, componentOrInstance)
						{
							GetValueDelegate = GetComponentOrInstanceAttributeValue,
						};

						if (setter)
						{
							attribute.SetValueDelegate = SetComponentOrInstanceAttributeValue;
							attribute.RevertValueDelegate = RevertComponentOrInstanceAttributeValue;
						}

						AddSupportedAttribute(attribute);

						if (setter)
						{
							// Default values come from the row whose key equals the configured
							// marker.
							var defaultValue = table.GetAttributeValue(Prefs.DefaultValueMarker, attributeType.Id);
							if (defaultValue != null)
								defaultValues.Add(attributeType.Id, defaultValue);
						}
					}
				}

				if (Prefs.DataFormatSimple == ExcelDataFormatSimple.Table)
				{
					var existingDataTable = existingAttributeRecords
						.Where(r => r.HasObjectType(StandardDynamicObjectTypes.WorkspaceType.Id) && r.DataType == typeof(DataTable))
						.Select(r => r.AttributeId);

					// Reusing the single persisted workspace DataTable id keeps project work bound
					// to it; with zero or several such records a fresh Guid is used.
					var newTableId = existingDataTable.Count() == 1 ? existingDataTable.First() : new DynamicAttributeId(Guid.NewGuid(), $"Excel ({Path.GetFileNameWithoutExtension(Prefs.Filename)}; {Prefs.Worksheet})");

					// If the file name / data table relationship persists from a version before this update,
					// we don't update the actual data table name, but definitely keep any other work intact.
					var tableName = $"Excel ({Path.GetFileNameWithoutExtension(Prefs.Filename)}; {Prefs.Worksheet})";
					// A persisted id whose name ends in " Table" keeps that name as the display
					// name.
					if (newTableId.Name.EndsWith(" Table"))
						tableName = newTableId.Name;

					var attributeType = new DynamicAttributeType(this, newTableId, tableName, typeof(DataTable), AttributeOfflineRequirement.UseIfOffline, DynamicObjectValueModificationRights.None, table);
					var attribute = new AttributeWiring(attributeType, workspaceOnly)
					{
						GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) => { return table; }
					};
					AddSupportedAttribute(attribute);
				}

				if (Prefs.DataFormatSimple == ExcelDataFormatSimple.NameValue)
				{
					// Names run across row 0 with values in row 1 when there are exactly two rows,
					// or more than one row and not exactly two columns. Otherwise each row is a
					// name/value pair. Example: 2 columns by 5 rows gives pairs; 6 columns by 2
					// rows gives a row layout.
					if (table.Rows.Count == 2 || (table.Columns.Count != 2 && table.Rows.Count > 1))
					{
						var nameRow = table.Rows[0];
						var valueRow = table.Rows[1];
						AddNameValuePairs(
							from DataColumn column in table.Columns
							select new KeyValuePair<object, object>(nameRow[column], valueRow[column]),
							workspaceOnly);
					}
					else
					{
						AddNameValuePairs(
							from DataRow row in table.Rows
							select new KeyValuePair<object, object>(row[0], row[1]),
							workspaceOnly);
					}
				}

			}
			catch (Exception ex)
			{
				Console.WriteLine(ex); ;
				LoggingDocument.Instance.Log(LoggingLevel.Error, "error", ex.StackTrace);
			}
		}

		/// <summary>
		/// Adds one workspace attribute per pair. Pairs with a DBNull name, or a name that
		/// sanitizes to empty, are skipped.
		/// </summary>
		private void AddNameValuePairs(IEnumerable<KeyValuePair<object, object>> pairs, CoreDynamicObjectTypeCollection workspaceObjectTypes)
		{
			foreach (var pair in pairs)
			{
				if (pair.Key == DBNull.Value)
					continue;

				var attributeName = SanitizeForAttributePath(pair.Key.ToString());
				if (string.IsNullOrEmpty(attributeName))
					continue;

				var attributeValue = pair.Value;
				if (attributeValue == DBNull.Value)
					attributeValue = null;
				// The attribute type is the value's runtime type, or object when the cell was
				// empty.
				var attributeDataType = (attributeValue == null || attributeValue is DBNull) ? typeof(object) : attributeValue.GetType();

				var attributeType = new DynamicAttributeType(this, new DynamicAttributeId(Guid.Empty, attributeName), attributeName, attributeDataType);
				var attribute = new AttributeWiring(attributeType, workspaceObjectTypes)
				{
					GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) => { return attributeValue; },
				};

				AddSupportedAttribute(attribute);
			}
		}

		/// <summary>
		/// Offline rebuild from persisted records; records without a data type are skipped. On both
		/// offline paths table is null, so DataTable attributes carry a null table and the getter
		/// returns null. No setters are wired.
		/// </summary>
		private void AddSupportedAttributesFromProjectData(IEnumerable<AttributeSettingsRecord> records)
		{
			defaultValues.Clear();
			foreach (var rec in records)
			{
				if (rec.DataType == null)
					continue;

				var attributeType = rec.DataType == typeof(DataTable)
					? new DynamicAttributeType(this, rec.AttributeId, rec.AttributeId.Name, typeof(DataTable), AttributeOfflineRequirement.UseIfOffline, DynamicObjectValueModificationRights.None, table)
					: new DynamicAttributeType(this, rec.AttributeId, rec.AttributeId.Name, rec.DataType);

				var ots = new CoreDynamicObjectTypeCollection();
				// Each record's tuples give the object types the attribute was registered for.
				foreach (var t in rec.ToTuples())
					ots.Add(StandardDynamicObjectTypes.TypeById(t.ObjectTypeId));

				var attribute = new AttributeWiring(attributeType, ots)
				{
					GetValueDelegate = GetComponentOrInstanceAttributeValue,
				};

				AddSupportedAttribute(attribute);
			}
		}

		/// <summary>
		/// Returns the entity's key as text, or null when no key attribute can be found.
		/// </summary>
		private string GetAttributeKeyValue(ICadDagBase entity)
		{
			var attributeId = entity is ICadDagComponent ? componentAttributeId : instanceAttributeId;

			if (entity.HasAttribute(attributeId))
				return entity.GetAttributeValueAsText(attributeId);

			// Looks for an attribute whose display name is Prefs.KeyAttribute, excluding this
			// connector's own attributes, and caches its id per component or instance.
			var keyAttribute = entity.ObjectType.Attributes.FirstOrDefault(a => a.DisplayName == Prefs.KeyAttribute && SupportedAttributes.All(sa => sa.AttributeType.Id != a.Id));
			if (keyAttribute == null)
				return null;

			attributeId = keyAttribute.Id;

			if (entity is ICadDagComponent)
				componentAttributeId = attributeId;
			else
				instanceAttributeId = attributeId;

			return entity.GetAttributeValueAsText(attributeId);
		}

		/// <summary>
		/// Looks values up by the entity's key in three steps: set values, then workbook values,
		/// then defaults.
		/// </summary>
		private object GetComponentOrInstanceAttributeValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
		{
			var entity = nativeAndDynamicObjectContext as ICadDagBase;
			if (entity == null)
				return null;

			// If there was no key specified, or attribute 'name' is bogus, then don't bother trying.
			if (table == null || tableOfSetValues == null || table.PrimaryKey.Length == 0 || tableOfSetValues.PrimaryKey.Length == 0)
				return null;

			// Instance is not necessarily a CadDagComponent here.
			var key = GetAttributeKeyValue(entity);

			var value = tableOfSetValues.GetAttributeValue(key, attributeId);
			if (value != null && value != DBNull.Value)
				return value;

			value = table.GetAttributeValue(key, attributeId);
			if (value != null && value != DBNull.Value)
				return value;

			// An empty workbook cell with no marker configured yields null instead of a default.
			if (value == DBNull.Value && string.IsNullOrEmpty(Prefs.DefaultValueMarker))
				return null;

			defaultValues.TryGetValue(attributeId, out value);
			return value;
		}

		/// <summary>
		/// Writes the value into the set-values row for the entity's key, creating that row with
		/// its key column filled when absent. The workbook table is left unchanged. Exceptions are
		/// logged and swallowed.
		/// </summary>
		private void SetComponentOrInstanceAttributeValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
		{
			var entity = nativeAndDynamicObjectContext as ICadDagBase;
			if (entity == null)
				return;

			try
			{
				// Note: This table works against ICadDagComponent, ICadDagInstance, or any other item marked with a Key attribute!
				var key = GetAttributeKeyValue(entity);

				var row = tableOfSetValues.Rows.Find(key);
				if (row == null)
				{
					row = tableOfSetValues.NewRow();
					row[Prefs.Key] = key;
					tableOfSetValues.Rows.Add(row);
				}

				// The attribute id's name is the column name, matching how the attributes were
				// built from the column headings.
				row[attributeId.Name] = value;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex); ;
				LoggingDocument.Instance.Log(LoggingLevel.Error, "error", ex.StackTrace);
			}
		}

		/// <summary>
		/// Clears just this attribute's cell to DBNull, so the getter falls back to the workbook
		/// value and then the default.
		/// </summary>
		private void RevertComponentOrInstanceAttributeValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
		{
			var entity = nativeAndDynamicObjectContext as ICadDagBase;
			if (entity == null)
				return;

			try
			{
				// Note: This table works against ICadDagComponent, ICadDagInstance, or any other item marked with a Key attribute!
				var key = GetAttributeKeyValue(entity);

				var row = tableOfSetValues.Rows.Find(key);

				// Removing the whole row would remove all set values. We only want to remove the one value.
				row[attributeId.Name] = DBNull.Value;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex); ;
				LoggingDocument.Instance.Log(LoggingLevel.Error, "error", ex.StackTrace);
			}
		}

		#region AttributeDataConnector override

		/// <summary>
		/// Without a file name it returns before going online or clearing attributes, so previously
		/// registered attributes stay.
		/// </summary>
		public override void InitializeSupportedAttributes(IList<AttributeSettingsRecord> existingAttributeRecords, ICommandOutputArgs outputArgs)
		{
			componentAttributeId = DynamicAttributeId.InvalidId;
			instanceAttributeId = DynamicAttributeId.InvalidId;

			var fileName = Prefs.Filename;
			if (string.IsNullOrEmpty(fileName))
				return;

			GoOnline();
			ClearSupportedAttributes();

			table = null;
			tableOfSetValues = null;
			try
			{
				// The && binds tighter than ||, so this reads as missing file, or an extension
				// that is none of .xls, .xlsx and .xlsm.
				if (!File.Exists(fileName) || !fileName.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) && !fileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) && !fileName.EndsWith(".xlsm", StringComparison.OrdinalIgnoreCase))
				{
					// The same message covers both a missing file and an unsupported extension.
					outputArgs.ErrorMessage = "Workbook file is missing.";
					GoOfflineAndUseCachedProjectData(existingAttributeRecords, outputArgs.ErrorMessage);
					return;
				}

				string statusMessage;
				// The NameValue format treats the first row as data rather than headings.
				var useHeadingsAsAttributeKeys = Prefs.DataFormatSimple != ExcelDataFormatSimple.NameValue;
				table = ExcelClientHelpers.GetDataTable(fileName, Prefs.NumberOfRowsToSkip, useHeadingsAsAttributeKeys, Prefs.Worksheet, false, out statusMessage);
				if (!string.IsNullOrEmpty(statusMessage))
					outputArgs.ErrorMessage = statusMessage;

				// Set up stuff for setting attributes.
				if (table != null && Prefs.DataFormatSimple == ExcelDataFormatSimple.ComponentAttributes)
				{
					// The mirror table copies column names and types. Both tables get Prefs.Key as
					// primary key, so Rows.Find can match the string keys from
					// GetAttributeKeyValue.
					tableOfSetValues = new DataTable();
					foreach (DataColumn column in table.Columns)
						tableOfSetValues.Columns.Add(new DataColumn(column.ColumnName, column.DataType));

					table.SetPrimaryKeyAndConvertColumnToStringIfNeeded(Prefs.Key);
					tableOfSetValues.SetPrimaryKeyAndConvertColumnToStringIfNeeded(Prefs.Key);
				}

				AddSupportedAttributesFromExcelData(existingAttributeRecords);

				// A load that returned no table but reported a status falls back to cached
				// records. With no table and no status, no attributes are registered.
				if (table == null && !string.IsNullOrEmpty(statusMessage))
					GoOfflineAndUseCachedProjectData(existingAttributeRecords, statusMessage);
			}
			catch (Exception ex)
			{
				// Failures are reported through outputArgs and logged, not rethrown.
				outputArgs.ErrorMessage = string.Format("A problem occurred when loading Excel file '{0}' and worksheet {1}. {2}", Prefs.Filename, Prefs.Worksheet, ex.Message);
				LoggingDocument.Instance.Log(LoggingLevel.Error, "error", ex.Message + " " + ex.StackTrace);
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// Marks the connector offline with the given reason, then rebuilds attributes from
		/// persisted records instead of the workbook.
		/// </summary>
		private void GoOfflineAndUseCachedProjectData(IEnumerable<AttributeSettingsRecord> existingAttributeRecords, string reason)
		{
			GoOffline(long.MaxValue, reason);
			AddSupportedAttributesFromProjectData(existingAttributeRecords);
		}

		/// <summary>
		/// Preference key under which the workbook path is stored.
		/// </summary>
		public override string GetPrimaryFilePreferenceKey()
		{
			return "Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.Filename";
		}

		#endregion
	}
}
