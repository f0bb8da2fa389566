/*
 * Base for CAD format adapters that wraps format-specific reading and writing in one shared
 * pipeline. Callers first pass a ListDictionary to SetNamedOptions, which keeps it and copies the
 * keys it recognises onto this object's ImportOptions and ExportOptions. ReadDocument and
 * WriteDocument then merge the same dictionary into preference objects and call the OnReadDocument
 * or OnWriteDocument hooks, which derived formats override. ReadHoopsFile is the shared import
 * route: it picks a PRC model type for the format, reads the file into the document while logging
 * into that action's import report, then refreshes the occurrence tree. Both public entry points
 * turn any exception into a logged, failed IOutputArgs instead of throwing.
 */
using System;
using Selmevex.Core.Framework.Formats;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Kernel;
using Selmevex.Core.Component.Cad.Prc;
using Selmevex.Core.Framework.Factory;
using Selmevex.Core.Framework.Utility.Math;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Component.Cad.Implementation.Documents;
using Selmevex.Core.Component.Cad.Implementation.FormatUtility;
using ListDictionary = System.Collections.Specialized.ListDictionary;
using Selmevex.Core.Framework.TranslationLogging;

namespace Selmevex.Core.Component.Cad.Implementation.Formats
{
/// <summary>
/// Derived formats must override OnReadDocument and/or OnWriteDocument, because the base versions
/// throw. Each instance owns one ImportOptions and one ExportOptions, and these persist across
/// calls.
/// </summary>
[NoAutoLoad]
public abstract class CadFileFormat : CoreFormat, ICadFileFormat
{
    /// <summary>
    /// Created once per format object and changed in place by SetNamedOptions. ReadHoopsFile later
    /// reads it through GetImportOptions, so options set earlier carry into every later import on
    /// this instance.
    /// </summary>
    readonly ImportOptions importOptions = new ImportOptions();
    readonly ExportOptions exportOptions = new ExportOptions();

    protected CadFileFormat()
    {
    }

    #region Public Functionality

    // We may want to return sub options for derived types. As is,
    // namedOptions should be looked at, if provided.
    public ICommandOptions OptionsToCopyBackToCommandArgs { get; protected set; }

    /// <summary>
    /// namedOptions stays null until SetNamedOptions has run, so call this only after it.
    /// ListDictionary.Contains compares keys with Equals, so the key string must match exactly,
    /// including case.
    /// </summary>
    protected bool IsOptionPresent(string optionKey)
    {
        return namedOptions.Contains(optionKey);
    }

    /// <summary>
    /// Holds the last dictionary passed to SetNamedOptions. ReadDocument, WriteDocument and
    /// IsOptionPresent all read it, and it is held by reference, so later changes the caller makes
    /// to that dictionary are seen by them.
    /// </summary>
    protected ListDictionary namedOptions = null;
    /// <summary>
    /// A key is applied only when it is present with a non-null value; absent keys leave the
    /// current option unchanged. Values are unboxed with direct casts, so a value of another boxed
    /// type (for example a double under a float key) throws InvalidCastException. Scope and
    /// save-version strings go through Enum.Parse, which throws on an unknown name. Keys are
    /// applied top to bottom, so when two keys target the same option the later one wins.
    /// </summary>
    public virtual IOutputArgs SetNamedOptions(ListDictionary optionSettings)
    {
        // set the named options.Used to set preferences.
        namedOptions = optionSettings;

        if (optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreSuppressedEntities"] != null)
        {
            GetImportOptions().IgnoreSuppressedEntities = (bool) optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreSuppressedEntities"];
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreSurfaces"] != null)
        {
            GetImportOptions().IgnoreSurfaces = (bool) optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreSurfaces"];
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreWireframes"] != null)
        {
            GetImportOptions().IgnoreWireframes = (bool)optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreWireframes"];
        }

        // The Ignore flags only narrow a scope to None, and only when true; a false value changes
        // nothing. The explicit scope keys further down overwrite them, so IgnoreConstructions
        // true together with SupplementalGeometryScope "All" ends with scope All.
        if (optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreConstructions"] != null &&
            (bool) optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreConstructions"])
        {
            GetImportOptions().ImportSupplementalGeometryScope = EScope.None;
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreAttributes"] != null &&
            (bool) optionSettings["Selmevex.Core.CadAdapter.Import.IgnoreAttributes"])
        {
            // ImportAttributesScope will overwrite this
            GetImportOptions().ImportAttributesScope = EScope.None;
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.IgnorePmi"] != null &&
            (bool) optionSettings["Selmevex.Core.CadAdapter.Import.IgnorePmi"])
        {
            // ImportPmiScope will overwrite this
            GetImportOptions().ImportPmiScope = EScope.None;
        }

        // The value must be a string; a boxed EScope under this key fails the string cast.
        // Enum.Parse here is case-sensitive.
        if (optionSettings["Selmevex.Core.CadAdapter.Import.PmiScope"] != null)
        {
            EScope pmiScope = (EScope) Enum.Parse(typeof(EScope),
                (string) optionSettings["Selmevex.Core.CadAdapter.Import.PmiScope"]);
            GetImportOptions().ImportPmiScope = pmiScope;
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.AttributesScope"] != null)
        {
            EScope importAttributes = (EScope) Enum.Parse(typeof(EScope),
                (string) optionSettings["Selmevex.Core.CadAdapter.Import.AttributesScope"]);
            GetImportOptions().ImportAttributesScope = importAttributes;
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.SupplementalGeometryScope"] != null)
        {
            EScope supplemental = (EScope) Enum.Parse(typeof(EScope),
                (string) optionSettings["Selmevex.Core.CadAdapter.Import.SupplementalGeometryScope"]);
            GetImportOptions().ImportSupplementalGeometryScope = supplemental;
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.FitViewsToVisibleGDT"] != null)
        {
            bool fitViews = (bool) (optionSettings["Selmevex.Core.CadAdapter.Import.FitViewsToVisibleGDT"]);
            GetImportOptions().FitViewsToVisibleGDT = fitViews;
        }

        // The colour is replaced only when all three components are present; one or two of them
        // alone leave DefaultPartColor as it was.
        if (optionSettings["Selmevex.Core.CadAdapter.Import.DefaultPartColor.R"] != null &&
            optionSettings["Selmevex.Core.CadAdapter.Import.DefaultPartColor.G"] != null &&
            optionSettings["Selmevex.Core.CadAdapter.Import.DefaultPartColor.B"] != null)
        {
            GetImportOptions().DefaultPartColor = new Selmevex.Core.Framework.Utility.Math.Color4f(
                (float) optionSettings["Selmevex.Core.CadAdapter.Import.DefaultPartColor.R"],
                (float) optionSettings["Selmevex.Core.CadAdapter.Import.DefaultPartColor.G"],
                (float) optionSettings["Selmevex.Core.CadAdapter.Import.DefaultPartColor.B"]);
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.CombineDisjointBodies"] != null)
        {
            GetImportOptions().CombineDisjointBodies = (bool) optionSettings["Selmevex.Core.CadAdapter.Import.CombineDisjointBodies"];
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.RepairMeshData"] != null)
        {
            GetImportOptions().RepairMeshData = (bool) optionSettings["Selmevex.Core.CadAdapter.Import.RepairMeshData"];
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.DifferentiateMeshFacesByFeature"] != null)
        {
            GetImportOptions().DifferentiateMeshFacesByFeature = (bool) optionSettings["Selmevex.Core.CadAdapter.Import.DifferentiateMeshFacesByFeature"];
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.ExpandAssembliesToTree"] != null)
        {
            GetImportOptions().ExpandAssembliesToTree = (bool) optionSettings["Selmevex.Core.CadAdapter.Import.ExpandAssembliesToTree"];
        }

        // Two key families feed the mesh settings. This prefixed key sets the height in
        // millimetres, but the unprefixed MaxChordHeight below writes the same field and wins when
        // both are given.
        if (optionSettings["Selmevex.Core.CadAdapter.Import.ChordHeight"] != null)
        {
            GetImportOptions().MeshChordHeightInMm = (float) optionSettings["Selmevex.Core.CadAdapter.Import.ChordHeight"];
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Import.AngleTolerance"] != null)
        {
            // Tolerance and angle control both receive the same value; the unprefixed
            // AngleTolerance key below overwrites both.
            GetImportOptions().MeshAngleTolerance = (float) optionSettings["Selmevex.Core.CadAdapter.Import.AngleTolerance"];
            GetImportOptions().MeshAngleControl = (float) optionSettings["Selmevex.Core.CadAdapter.Import.AngleTolerance"];
        }

        // Unlike the prefixed key, this unprefixed ChordHeight sets the ratio, not the millimetre
        // height.
        if (optionSettings["ChordHeight"] != null)
        {
            GetImportOptions().MeshChordHeightRatio = (float) optionSettings["ChordHeight"];
        }

        if (optionSettings["AngleTolerance"] != null)
        {
            GetImportOptions().MeshAngleTolerance = (float) optionSettings["AngleTolerance"];
            GetImportOptions().MeshAngleControl = (float) optionSettings["AngleTolerance"];
        }

        if (optionSettings["UseExactChordHeight"] != null)
        {
            GetImportOptions().UseExactChordHeight = (bool) optionSettings["UseExactChordHeight"];
        }

        if (optionSettings["MaxChordHeight"] != null)
        {
            GetImportOptions().MeshChordHeightInMm = (float) optionSettings["MaxChordHeight"];
        }

        // Accepts either an enum name string or a boxed HoopsLOD. A failed TryParse, or a value of
        // any other type, stores 5 instead of throwing. For example, "Custom" stores the numeric
        // value of HoopsLOD.Custom, while "bogus" stores 5.
        if (optionSettings["LevelOfDetail"] != null)
        {
            HoopsLOD lod = HoopsLOD.Custom;
            bool lodParsed = false;
            string lodString = optionSettings["LevelOfDetail"] as string;
            if (null != lodString)
            {
                lodParsed = Enum.TryParse<HoopsLOD>(lodString, out lod);
            }
            else if (optionSettings["LevelOfDetail"] is HoopsLOD hoopsLod)
            {
                lodParsed = true;
                lod = hoopsLod;
            }
            GetImportOptions().HoopsLevelOfDetail = lodParsed ? (int)lod : 5;
        }

        if (optionSettings["PMIRepair"] != null)
        {
            GetImportOptions().Repair3dxStepPMI = (bool)optionSettings["PMIRepair"];
        }

        if (optionSettings["AnalyticalTessellation"] != null)
        {
            GetImportOptions().AnalyticalTessellation = (bool)optionSettings["AnalyticalTessellation"];
        }

        if (optionSettings["TessellationWithGrid"] != null)
        {
            GetImportOptions().TessellationWithGrid = (bool)optionSettings["TessellationWithGrid"];
        }

        if (optionSettings["MaximumGridStitchLength"] != null)
        {
            // The field is a double, so the boxed value must be a double; a boxed float here
            // throws on unboxing.
            GetImportOptions().MaximumGridStitchLength = (double)optionSettings["MaximumGridStitchLength"];
        }

        if (optionSettings["MaximumTriangleEdgeLength"] != null)
        {
            GetImportOptions().MaximumTriangleEdgeLength = (double)optionSettings["MaximumTriangleEdgeLength"];
        }

        // Export Options

        if (optionSettings["Selmevex.Core.CadAdapter.Export.ConcealNames"] != null)
        {
            GetExportOptions().ConcealNames = (bool) optionSettings["Selmevex.Core.CadAdapter.Export.ConcealNames"];
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Export.ConcealColors"] != null)
        {
            GetExportOptions().ConcealColors = (bool) optionSettings["Selmevex.Core.CadAdapter.Export.ConcealColors"];
        }

        if (optionSettings["Selmevex.Core.CadAdapter.Export.DivideDisconnectedParts"] != null)
        {
            GetExportOptions().DivideDisconnectedParts = (bool) optionSettings["Selmevex.Core.CadAdapter.Export.DivideDisconnectedParts"];
        }
        
        // The parsed EParasolidSaveVersion member is stored as its underlying int value.
        if (optionSettings["Selmevex.Core.CadAdapter.Export.Parasolid.SaveVersion"] != null)
        {
            GetExportOptions().PSKernelVersionNumber = (int) Enum.Parse(typeof(EParasolidSaveVersion),
                (string) optionSettings["Selmevex.Core.CadAdapter.Export.Parasolid.SaveVersion"]);
        }

        return CoreOutputArgs.Succeed();
    }

    /// <summary>
    /// Import entry point. It merges namedOptions into ImportPreferences, creates a CadDocument
    /// when the caller passes null (handed back through ref), and delegates to OnReadDocument. It
    /// then fills the report for importActionId. The report is written only on the normal path; if
    /// anything throws, the result is a failure and nothing is added to the report.
    /// </summary>
    public IOutputArgs ReadDocument(
        string fileName, 
        ref ICadDocument cadDocument, 
        int importActionId,
        ProgressTracker progressTracker)
    {
        try
        {
            // 1) Read importPreferences
            var preferences = ImportPreferences;

            // 2) Apply Named Options by squishing the importPreferences with the named options, if present.
            // The named options argument will be null if not set by caller, in which case this method will pass through
            // the importPreferences untouched.
            PreferenceOptionMapper.SetPreferencesFromOptions(namedOptions, preferences);

            // 3) Create Document
            if (cadDocument == null)
            {
                // Created before reading so the hook always gets a document to fill.
                cadDocument = new CadDocument();
            }

            // 4) Read the file
            IOutputArgs outputArgs = OnReadDocument(
                fileName, cadDocument, importActionId, preferences, progressTracker);

            // 5) ImportReport: Write settings from the applicationSettings into report.Settings.
            AppendReportDetails(preferences, fileName, cadDocument, importActionId, outputArgs);

            return outputArgs;
        }
        catch (Exception e)
        {
            // An AggregateException with inner messages A and B gives "Unhandled exception when
            // reading 'f':  <outer message>  Error detail:  A  Error detail:  B".
            string msg = "Unhandled exception when reading '" + fileName + "':  " + e.Message;

            var aggEx = e as AggregateException;
            if (aggEx != null)
            {
                foreach (var innerEx in aggEx.InnerExceptions)
                {
                    msg = msg + "  Error detail:  " + innerEx.Message;
                }
            }

            LoggingDocument.LogError(msg);

            return CoreOutputArgs.Fail(msg);
        }
    }

    /// <summary>
    /// Hook for the actual parse. The base throws, so every readable derived format must override
    /// it. It receives the merged preferences rather than namedOptions.
    /// </summary>
    protected virtual IOutputArgs OnReadDocument(
        string fileName, 
        ICadDocument cadDocument, 
        int importActionId, 
        ICoreApplicationSettings importPreferences,
        ProgressTracker progressTracker)
    {
        throw new Exception("Must be implemented by derived class");
    }

    /// <summary>
    /// Returns early for a null document. Otherwise it gets or creates the report for this action
    /// id and sets a description from the format's popular name and a user-facing file name. It
    /// then records each user-visible preference, writing null values as empty strings, before the
    /// outcome lines.
    /// </summary>
    private void AppendReportDetails(ICoreApplicationSettings preferences, string fileName, ICadDocument cadDocument,
        int importActionId, IOutputArgs outputArgs)
    {
        if (cadDocument == null)
        {
            return;
        }

        var report = cadDocument.GetOrCreateImportExportReport(importActionId);

        string filenameTextForUserPresentation = MultiFilenameHelpers.GetFilenameTextForUserPresentation(fileName);

        report.Description = "Import (" + GetPopularName() + "):  " + filenameTextForUserPresentation;

        var displayPreferenceValues = PreferenceOptionMapper.GetUserVisiblePreferenceValues(preferences);
        foreach (var kv in displayPreferenceValues)
        {
            var value = kv.Value;
            report.AddSetting(kv.Key, value != null ? value.ToString() : "");
        }

        // The blank line separates the settings from the outcome lines.
        report.AddLogLine("");

        if (!outputArgs.Success)
        {
            report.AddLogLine(@"Import failure.");
        }

        // The error message is logged as a warning even when Success is true, so a successful read
        // can still carry a warning.
        if (!string.IsNullOrEmpty(outputArgs.ErrorMessage))
        {
            report.AddLogLine(@"Warning:  " + outputArgs.ErrorMessage);
        }
    }

    /// <summary>
    /// Exports the document provided and saves the file to the disk.
    /// </summary>
    /// <param name="inFileName">Name of the file to publish.</param>
    /// <param name="cadDocument">The cadDocument.</param>
    /// <param name="exportActionId">The transaction Id for this file format saving.</param>
    public IOutputArgs WriteDocument(string inFileName, ICadDocument cadDocument, int exportActionId, ProgressTracker progressTracker)
    {
        // The documentId produced by the full overload is discarded.
        string documentId;
        return WriteDocument(inFileName, cadDocument, exportActionId, progressTracker, out documentId);
    }

    /// <summary>
    /// Export entry point. Export preferences are merged with namedOptions as for import, and the
    /// document may be swapped for a collapsed one. OnWriteDocument then writes the file and
    /// supplies documentId. On failure the error is logged and returned, and documentId is set to
    /// null because an out parameter must be assigned on every path.
    /// </summary>
    public virtual IOutputArgs WriteDocument(string fileName, ICadDocument cadDocument, int exportActionId, ProgressTracker progressTracker, out string documentId)
    {
        try
        {
            // 1) Read importPreferences
            var exportPreferences = ExportPreferences;

            // 2) Apply Named Options by squishing the importPreferences with the named options, if present.
            // The named options argument will be null if not set by caller, in which case this method will pass through
            // the importPreferences untouched.
            PreferenceOptionMapper.SetPreferencesFromOptions(namedOptions, exportPreferences);

            // True only when this format does not handle part bodies, the document is its own
            // original (its Id equals OriginalCadDocument's Id) and the product has part bodies.
            bool exportingPartBodiesButFormatDoesNotSupport =
                !CanHandlePartBodies() &&
                cadDocument.OriginalCadDocument.Id == cadDocument.Id && 
                cadDocument.GetProduct().HasPartBodies;

            // Reassigns only the local parameter, so OnWriteDocument receives the collapsed
            // document while the caller's reference still points at the one passed in.
            if (cadDocument.GetProduct().HasCollapsedAssemblies || exportingPartBodiesButFormatDoesNotSupport)
            {
                progressTracker.SetStatus("Collapsing assemblies...");
                cadDocument = FormatHelpers.CopyAndCollapseAssemblies(cadDocument);
            }

            progressTracker.SetStatus("Writing " + fileName);

            // 3) Write the file
            IOutputArgs outputArgs = OnWriteDocument(
                fileName, 
                cadDocument, 
                exportPreferences, 
                exportActionId,
                progressTracker,
                out documentId);

            return outputArgs;
        }
        catch (Exception e)
        {
            string msg = "Unhandled exception when publishing to '" + fileName + "':  " + e.Message;

            var aggEx = e as AggregateException;
            if (aggEx != null)
            {
                foreach (var innerEx in aggEx.InnerExceptions)
                {
                    msg = msg + "  Error detail:  " + innerEx.Message;
                }
            }

            LoggingDocument.LogError(msg);

            documentId = null;
            return CoreOutputArgs.Fail(msg);
        }
    }

    /// <summary>
    /// Returns false unless a derived format overrides it.
    /// </summary>
    protected virtual bool MustHaveBrep
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Write hook. The base throws, so any format that exports must override it and assign
    /// documentId.
    /// </summary>
    protected virtual IOutputArgs OnWriteDocument(
        string fileName, 
        ICadDocument cadDocument,
        ICoreApplicationSettings exportPreferences,
        int exportActionId,
        ProgressTracker progressTracker, 
        out string documentId)
    {
        throw new Exception("Must be implemented by derived class");
    }

    /// <summary>
    /// Returns true unless a derived format overrides it.
    /// </summary>
    public virtual bool IsReadyForUse()
    {
        return true;
    }

    #endregion

    #region Protected Functionality

    /// <summary>
    /// Empty by default; concrete formats override this to list their extensions.
    /// </summary>
    public override string[] GetImportSupportedFileExtensions()
    {
        return Array.Empty<string>();
    }

    public override string[] GetExportSupportedFileExtensions()
    {
        return Array.Empty<string>();
    }

    /// <summary>
    /// Picks a PRC model type from the format type and starts the model. It reads the file into
    /// cadDocument with a logger that writes Debug and above to the console and Information and
    /// above into report. The model is shut down afterwards.
    /// </summary>
    private static IOutputArgs ImportFileUsingHoopsTranslator(
        string inFilePath, 
        EInteropFormats inFormatType,
        ImportOptions inImportOptions, 
        ICadDocument cadDocument,
        ImportExportReport report, 
        int importActionId)
    {
        // The uncompressed PRC-with-PMI format type selects the first specialised model unless the
        // path ends in .cgr, compared in any case. A .cgr file of that type falls through to the
        // plain CPrcModel.
        bool inputIsCatiaPRCFormat = inFormatType == EInteropFormats.CATIA_PRC_UNCOMPRESSED_FORMAT_WITH_PMI &&
                                     false == inFilePath.EndsWith(".cgr", StringComparison.OrdinalIgnoreCase);

        bool inputIsSTEPFormat = inFormatType == EInteropFormats.STEP_3DXPM_FORMAT_WITH_PMI;
        CPrcModel prcModel = null;

        if (inputIsCatiaPRCFormat)
        {
            prcModel = new CatiaPrcModel();
        }
        else if (inputIsSTEPFormat)
        {
            prcModel = new STEPPrcModel();
        }
        else
        {
            prcModel = new CPrcModel();
        }

        // A non-zero start-up code fails with the code as its text. This return comes before the
        // try, so ShutDown is not called for a model that did not start.
        int startUp = prcModel.StartUp();
        if (startUp != 0)
        {
            return CoreOutputArgs.Fail(startUp.ToString());
        }

        try
        {
            // The logger is disposed as soon as ReadCadFile returns or throws, before the finally
            // block shuts the model down.
            using (TranslationLogger translationLogger = new TranslationLoggerBuilder()
                         .Console(Microsoft.Extensions.Logging.LogLevel.Debug)
                         .Report(Microsoft.Extensions.Logging.LogLevel.Information, report)
                         .Build())
            {
                return prcModel.ReadCadFile(inFilePath, inImportOptions, inFormatType, cadDocument, importActionId, translationLogger);
            }
        }
        catch (Exception e)
        {
            // Exceptions from reading are reduced to their message text.
            return CoreOutputArgs.Fail(e.Message);
        }
        finally
        {
            prcModel.ShutDown();
        }
    }

    /// <summary>
    /// Imports through ImportFileUsingHoopsTranslator using this instance's ImportOptions, as set
    /// earlier by SetNamedOptions. Translation messages are logged into the report for
    /// importActionId, the same id ReadDocument passes to AppendReportDetails.
    /// </summary>
    protected IOutputArgs ReadHoopsFile(string fileName, EInteropFormats translator, ICadDocument cadDocument, int importActionId)
    {
        IOutputArgs outputArgs = new CoreOutputArgs();
        // Captured before importing: true when the document had no assemblies beforehand. It later
        // decides whether a default view is assigned.
        bool assemblyIsFlat = cadDocument.GetProduct().AssemblyCount == 0;

        // Mantis 14517: Eat exception caused by failed exchange license.
        if (!ReadLicensed)
        {
            outputArgs.Success = false;
            outputArgs.ErrorMessage = "Required license to read " + GetPopularName() + " files could not be obtained";
        }

        ImportExportReport report = cadDocument.GetOrCreateImportExportReport(importActionId);

        ImportOptions importOptions = GetImportOptions();
        outputArgs = ImportFileUsingHoopsTranslator(
            inFilePath: fileName, 
            inFormatType: translator, 
            inImportOptions: importOptions, 
            cadDocument: cadDocument,
            report: report,
            importActionId: importActionId);

        // Runs whether or not the import succeeded.
        cadDocument.GetProduct().RefreshOccurrenceTree();
        
        // The default view is assigned only after a successful import into a document that had no
        // assemblies beforehand.
        if (outputArgs.Success && assemblyIsFlat)
        {
            // Mantis 17092:  Trying to get a user-friendly view in.
            cadDocument.GetProduct().AutoAssignDefaultView();
        }

        return outputArgs;
    }

    public override uint GetFormatGroupType()
    {
        return 24u;
    }

    /// <summary>
    /// Get the ImportOptions for this format object.
    /// </summary>
    /// <returns> An <b>ImportOptions</b> that will determine how this file format object performs its work</returns>
    /// <remarks> This does not follow SMB naming conventions for ease of use</remarks>
    public virtual ImportOptions GetImportOptions()
    {
        // Returns the same instance on every call unless overridden. SetNamedOptions writes
        // through this method, so an override that returns a different object receives those
        // settings instead.
        return importOptions;
    }

    /// <summary>
    /// Get the ExportOptions for this format object.
    /// </summary>
    /// <returns> An <b>ExportOptions</b> that will determine how this file format object performs its work</returns>
    /// <remarks> This does not follow SMB naming conventions for ease of use</remarks>
    public virtual ExportOptions GetExportOptions()
    {
        // Returns the same instance on every call unless overridden; the export keys in
        // SetNamedOptions are written through it.
        return exportOptions;
    }

    #endregion

    #region Conversion functions

    /// <summary>
    /// Takes the currently save preference settings and puts them in the ImportArgs.
    /// </summary>
    /// <param name="importArgs">The import arguments.</param>
    /// <param name="applicationSettings">The application settings.</param>
    public void SetImportOptionsFromApplicationSettings(IArgsWithOptions importArgs, ICoreApplicationSettings applicationSettings)
    {
        PreferenceOptionMapper.SetOptionsFromPreferences(importArgs, applicationSettings);
    }

    /// <summary>
    /// Takes the currently save preference settings and puts them in the ExportArgs.
    /// </summary>
    /// <param name="exportArgs">The export arguments.</param>
    /// <param name="applicationSettings">The application settings.</param>
    public void SetExportOptionsFromApplicationSettings(IArgsWithOptions exportArgs, ICoreApplicationSettings applicationSettings)
    {
        PreferenceOptionMapper.SetOptionsFromPreferences(exportArgs, applicationSettings);
    }

    public ICoreApplicationSettings GetApplicationSettingsFromImportOptions(IArgsWithOptions importArgs)
    {
        // Starts from a newly created preferences object rather than ImportPreferences, so the
        // result holds that object's values overlaid with importArgs.
        var settings = CreateImportPreferences();
        PreferenceOptionMapper.SetPreferencesFromOptions(importArgs, settings);
        return settings;
    }

    public ICoreApplicationSettings GetApplicationSettingsFromExportOptions(IArgsWithOptions exportArgs)
    {
        // Same pattern as the import conversion, starting from a newly created export preferences
        // object.
        var settings = CreateExportPreferences();
        PreferenceOptionMapper.SetPreferencesFromOptions(exportArgs, settings);
        return settings;
    }
    #endregion

    /// <summary>
    /// While this returns false, WriteDocument collapses an original document that has part bodies
    /// before writing. Formats that write part bodies override it to return true.
    /// </summary>
    public virtual bool CanHandlePartBodies()
    {
        return false;
    }
}
}
