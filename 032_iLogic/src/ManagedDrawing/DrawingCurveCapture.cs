/*
 * Resolves drawing geometry into a ModelEntityFinder that names the model entity behind it, so
 * annotation captures can reference it in GetIntent statements. When the entity has no name in its
 * part, CaptureEntity asks the user and then writes a default name into the part. Each file it
 * names is remembered, so the modification prompt appears once per file. EntityCanBeCaptured
 * decides which drawing objects qualify, and CaptureEntityIfPossible applies it first. The
 * returned flag is true only when the user cancelled a prompt, meaning capture should be skipped
 * rather than reported as failed.
 */
using iLogic.CaptureCurrentState;
using iLogic.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.iLogic.Core.ManagedDrawing;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Runtime;
using iLogic.My.Resources;

using Inventor;

namespace iLogic.ManagedDrawing
{
    internal class DrawingCurveCapture
    {
        /// <summary>
        /// Part files already given a name by this instance, compared ignoring case; a listed file
        /// is named again without prompting.
        /// </summary>
        private readonly HashSet<String> _modifiedFiles = new HashSet<String>(StringComparer.OrdinalIgnoreCase);

        internal (ModelEntityFinder, bool) CaptureEntity(object entity)
        {
            ModelEntityFinder modelEntityFinder = null;
            // If a finder cannot be built for this entity it stays null, and the method returns
            // (null, false).
            try
            {
                modelEntityFinder = new ModelEntityFinder(entity);
            }
            catch (Exception)
            {
            }

            if (modelEntityFinder != null && string.IsNullOrEmpty(modelEntityFinder.ModelEntityName))
            {
                // If the entity doesn't have a native entity in the file where its belongs
                // to, we will have to capture its DrawingCurve.
                object nativeEntity = modelEntityFinder.ModelNativeEntity;
                // Geometry that comes only from an assembly feature has no native entity to name,
                // so the user is warned and capture fails.
                if (nativeEntity == null && modelEntityFinder.AffectedByAssemblyFeature)
                {
                    PromptUtil.ShowPrompt(StringsA1.GeometryIsResultOfAssemblyFeature,
                        StringsA1.NamedGeometry,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button1,
                        PromptMessageRestrictionsEnum.kSuppressFutureMsgs);
                    return (null, false);
                }

                Document doc = modelEntityFinder.ModelEntityContext.ContainingDocument;
                // Naming is attempted only for native entities in part documents; anything else
                // returns the finder with its empty name.
                if (nativeEntity != null && doc != null && doc is PartDocument)
                {
                    // The file name is read from the original document before a model state member
                    // is swapped for its factory document; prompts and tracking use that name.
                    string docFileName = doc.FullFileName;
                    if (ModelStateUtils.IsModelStateMember(doc))
                    {
                        doc = ModelStateUtils.GetFactoryDocument(doc);
                    }

                    bool isReadOnly = false;
                    // Prompts run only for a saved file not yet named; an unsaved part with an
                    // empty file name is named without prompting and is never tracked.
                    if (!String.IsNullOrEmpty(docFileName) && !_modifiedFiles.Contains(docFileName))
                    {
                        if (PromptUtil.ShowPrompt(StringsA1.GeometryNameModifiesPart,
                            StringsA1.NamedGeometry,
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button2,
                            PromptMessageRestrictionsEnum.kSuppressFutureMsgs,
                            new[] { docFileName }) != DialogResult.OK)
                        {
                            // instead of failing the call let iLogic only skip capturing the current state and continue.
                            return (null, true);
                        }

                        // Files that cannot be modified, or that are standard Content Center
                        // members, are refused outright.
                        if (!doc.IsModifiable || CadDocUtil.IsStandardContentCenterMember(doc))
                        {
                            PromptUtil.ShowPrompt(StringsA1.GeometryNameFileIsLibraryOrCC,
                                StringsA1.NamedGeometry,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1,
                                PromptMessageRestrictionsEnum.kSuppressFutureMsgs,
                                new[] { docFileName });
                            return (null, false);
                        }

                        if ((new FileInfo(docFileName)).IsReadOnly)
                        {
                            // For a read-only file, the warning gains a Vault checkout hint when
                            // the project is a Vault project.
                            isReadOnly = VaultCheck.ProjectIsVault(iLogicCentral.Instance.InventorServerObject);
                            string message = StringsA1.GeometryNameFileIsReadOnly;
                            if (isReadOnly)
                            {
                                message += "\n" + StringsA1.MayBeVaultCheckoutPrompt;
                            }
                            if (PromptUtil.ShowPrompt(message,
                                StringsA1.NamedGeometry,
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button2,
                                PromptMessageRestrictionsEnum.kSuppressFutureMsgs,
                                new[] { docFileName }) != DialogResult.OK)
                            {
                                // instead of failing the call let iLogic only skip capturing the current state and continue.
                                return (null, true);
                            }
                        }
                    }

                    string addName = iLogic.CaptureCurrentState.CaptureDrawingCurveState.AddDefaultNameToEntity(nativeEntity);
                    // After naming, if the project is a Vault project and the file is still
                    // read-only, the name is discarded. The finder is left with an empty name,
                    // which callers treat as unresolved.
                    if (isReadOnly && (new FileInfo(docFileName)).IsReadOnly)
                    {
                        // if iLogic didn't change the file and the file is read-only, don't add the name
                        addName = String.Empty;
                    }

                    if (!String.IsNullOrEmpty(docFileName) && !String.IsNullOrEmpty(addName))
                    {
                        // A file is recorded only when a name was actually added, so a failed
                        // attempt prompts again next time.
                        _modifiedFiles.Add(docFileName);
                    }

                    modelEntityFinder.ModelEntityName = addName;
                }
            }

            return (modelEntityFinder, false);
        }

        internal (ModelEntityFinder, bool) CaptureEntityIfPossible(object entity)
        {
            if (EntityCanBeCaptured(entity))
            {
                return CaptureEntity(entity);
            }

            return (null, false);
        }

        /// <summary>
        /// Accepts drawing curve segments whose view is up to date and not a flat pattern, and
        /// whose model geometry is not from a drawing sketch. Also accepts 2D centerlines and
        /// centermarks. Null and all other objects are rejected, as is any segment whose checks
        /// throw.
        /// </summary>
        internal static bool EntityCanBeCaptured(object entity)
        {
            DrawingCurveSegment drawingCurveSegment = entity as DrawingCurveSegment;
            if (drawingCurveSegment != null)
            {
                try
                {
                    DrawingCurve drawingCurve = drawingCurveSegment.Parent;
                    DrawingView drawingView = drawingCurve.Parent;
                    if (drawingView.IsFlatPatternView || !drawingView.IsUpdateComplete)
                    {
                        // If the drawing curve belongs to a Flat Pattern View or the
                        // drawing view is not updated try to select the model entity.
                        return false;
                    }

                    dynamic modelGeometry = drawingCurve.ModelGeometry;

                    if (modelGeometry.Parent is DrawingSketch)
                    {
                        // curve belongs to a drawing sketch
                        return false;
                    }
                }
                catch
                {
                    return false;
                }

                return true;
            }

            Centerline centerline = entity as Centerline;
            if (centerline != null)
            {
                if (centerline.CenterlineType == CenterlineTypeEnum.kCenterlineType2D)
                {
                    return true;
                }
            }

            Centermark centermark = entity as Centermark;
            if (centermark != null)
            {
                if (centermark.CentermarkType == CentermarkTypeEnum.kCentermarkType2D)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
