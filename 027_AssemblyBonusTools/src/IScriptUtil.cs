/*
 * Base for a scripted change: registers a change definition with the host's change manager under a
 * client ID, creates a change processor from it, and keeps the script data as a string.
 * CreateChangeDefinition must run before CreateChangeProcessor, because the processor is made from
 * m_ChangeDefinition. Subclasses fill the empty hooks SetDatafromXML, CreateXMLData and
 * RunRequest. The ChangeProcessor_ handlers write the saved string out as script input, call
 * RunRequest on execute and reset the replay flag on terminate. GetOccPathString records an
 * occurrence as a ' | '-separated name path, and BindOccWithPathString resolves that path again.
 */
using Inventor;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;

namespace AssemblyBonusTools;

public partial class IScriptUtil
{
    /// <summary>
    /// Set by CreateChangeDefinition; while it is null, CreateChangeProcessor does nothing and
    /// DeleteChangeDefinition throws to its caller.
    /// </summary>
    internal Inventor.ChangeDefinition m_ChangeDefinition;

    internal Inventor.ChangeProcessor m_ChangeProcessor;

    /// <summary>
    /// Script data shared by SaveXMLData, GetXMLData and ChangeProcessor_OnWriteToScript; null
    /// until SaveXMLData is first called.
    /// </summary>
    private string m_DataString;

    protected string m_DisplayName;

    protected string m_InternalName;

    protected string m_strClientID;

    /// <summary>
    /// Cleared by the constructor and again by ChangeProcessor_OnTerminate.
    /// </summary>
    protected bool m_bReplay;

    public Inventor.ChangeDefinition ChangeDefinition => m_ChangeDefinition;

    public Inventor.ChangeProcessor ChangeProcessor => m_ChangeProcessor;

    public IScriptUtil(string DisplayName, string InternalName, string strClientID)
    {
        try
        {
            m_DisplayName = DisplayName;
            m_InternalName = InternalName;
            m_strClientID = strClientID;
            m_bReplay = false;
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    //
    // Summary:
    //     create a change procedure
    public void CreateChangeDefinition()
    {
        // Filter helper: it records the error and returns true, so the null check in the same
        // filter decides whether the catch runs.
        static bool SetProjectError(Exception exception)
        {
            ProjectData.SetProjectError(exception);
            return true;
        }
        try
        {
            checked
            {
                Inventor.ChangeManager changeManager = StandardAddInServer.InventorApplication.ChangeManager;
                Inventor.ChangeDefinitions changeDefinitions = null;
                try
                {
                    // The indexer throws when no definitions exist yet for this client ID; the
                    // filter then catches the exception and the collection is created with Add.
                    changeDefinitions = changeManager[m_strClientID];
                }
                catch (Exception ex) when (SetProjectError(ex) && changeDefinitions == null)
                {
                    changeDefinitions = changeManager.Add(m_strClientID);
                    ProjectData.ClearProjectError();
                }
                // Adds this command's definition under its internal and display names; a failure
                // here is swallowed, and m_ChangeDefinition keeps its previous value.
                m_ChangeDefinition = changeDefinitions.Add(m_InternalName, m_DisplayName);
            }
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    //
    // Summary:
    //     clear created definition ..
    public void DeleteChangeDefinition()
    {
        // No guard here: calling this before a successful CreateChangeDefinition lets the
        // exception reach the caller.
        m_ChangeDefinition.Delete();
    }

    public void CreateChangeProcessor()
    {
        try
        {
            // Needs CreateChangeDefinition first; with a null definition the exception is
            // swallowed, and m_ChangeProcessor keeps its previous value.
            m_ChangeProcessor = m_ChangeDefinition.CreateChangeProcessor();
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    //
    // Summary:
    //     package for saving scripting xml data ..
    protected void SaveXMLData(string strScriptString)
    {
        try
        {
            m_DataString = strScriptString;
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    //
    // Summary:
    //     package for reading scripting xml data ..
    protected string GetXMLData()
    {
        string result;
        try
        {
            result = "";
            // Returns null, not an empty string, when SaveXMLData has never been called.
            result = m_DataString;
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            result = "";
            ProjectData.ClearProjectError();
        }
        return result;
    }

    /// <summary>
    /// Empty hooks for subclasses; of the three, only RunRequest is called in this class, from
    /// ChangeProcessor_OnExecute.
    /// </summary>
    protected virtual void SetDatafromXML()
    {
    }

    protected virtual void CreateXMLData()
    {
    }

    protected virtual void RunRequest()
    {
    }

    //
    // Summary:
    //     Create Path in Component sperate by |
    //
    // Parameters:
    //   sourceOcc:
    //     Source Occurrence'
    protected string GetOccPathString(ComponentOccurrence sourceOcc)
    {
        string text = "";
        try
        {
            IEnumerator enumerator = default;
            try
            {
                // OccurrencePath lists the occurrences from the top level down to sourceOcc
                // itself.
                enumerator = sourceOcc.OccurrencePath.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ComponentOccurrence componentOccurrence = (ComponentOccurrence)enumerator.Current;
                    text = text + " | " + componentOccurrence.Name;
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
            // Drops the leading separator: a path A:1 then B:1 builds ' | A:1 | B:1' and becomes
            // 'A:1 | B:1'. An empty path makes Remove throw, and the catch returns the empty
            // string.
            text = text.Remove(0, 3);
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
        return text;
    }

    //
    // Summary:
    //     This is a critial method .. to get corrected occurrence
    protected ComponentOccurrence BindOccWithPathString(ComponentOccurrences oCCs, string strName)
    {
        // Resolves one level per call. For 'A:1 | B:1 | C:1' it finds A:1 among oCCs without deep
        // search, then recurses into its sub-occurrences with 'B:1 | C:1', and so on until no
        // separator is left.
        int num = strName.IndexOf(" | ");
        ComponentOccurrence result = null;
        try
        {
            if (num == -1)
            {
                result = FindTargetOcc(oCCs, strName, bDeepResearch: false);
            }
            else
            {
                ComponentOccurrence componentOccurrence = FindTargetOcc(oCCs, strName.Substring(0, num), bDeepResearch: false);
                DocumentTypeEnum? documentTypeEnum = componentOccurrence?.DefinitionDocumentType;
                // If the head name is missing or is not an assembly, the rest of the path cannot
                // be followed, and null is returned.
                if (documentTypeEnum == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    result = BindOccWithPathString((ComponentOccurrences)(object)componentOccurrence!.SubOccurrences, strName.Substring(checked(num + 3)));
                }
            }
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            result = null;
            ProjectData.ClearProjectError();
        }
        return result;
    }

    //
    // Summary:
    //     Find target occur .. deepresearch is not job .. because of occurrence path can
    //     use to solve this problem
    protected ComponentOccurrence FindTargetOcc(ComponentOccurrences oCCs, string strName, bool bDeepResearch = true)
    {
        try
        {
            IEnumerator enumerator = default;
            try
            {
                enumerator = oCCs.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ComponentOccurrence componentOccurrence = (ComponentOccurrence)enumerator.Current;
                    // Names are compared case-sensitively, and each occurrence is tested before
                    // its children, so the first match in depth-first order wins.
                    if (Operators.CompareString(componentOccurrence.Name, strName, false) == 0)
                    {
                        return componentOccurrence;
                    }
                    DocumentTypeEnum? documentTypeEnum = componentOccurrence.DefinitionDocumentType;
                    // Descends into sub-assemblies only when bDeepResearch is true; both calls
                    // from BindOccWithPathString pass false.
                    if (documentTypeEnum == DocumentTypeEnum.kAssemblyDocumentObject && bDeepResearch)
                    {
                        ComponentOccurrence componentOccurrence2 = FindTargetOcc((ComponentOccurrences)(object)componentOccurrence.SubOccurrences, strName, bDeepResearch);
                        if (componentOccurrence2 != null)
                        {
                            return componentOccurrence2;
                        }
                    }
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
            return null;
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
            return null;
        }
    }

    protected virtual void ChangeProcessor_OnWriteToScript(_Document Document, NameValueMap Context, ref string ResultInputs)
    {
        try
        {
            // Hands the string stored by SaveXMLData to the caller as the script's inputs.
            ResultInputs = m_DataString;
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }

    protected virtual void ChangeProcessor_OnExecute(_Document Document, NameValueMap Context, ref bool Succeeded)
    {
        try
        {
            RunRequest();
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            // Unlike the other ChangeProcessor handlers here, this one rethrows errors from
            // RunRequest to its caller.
            throw;
        }
    }

    protected virtual void ChangeProcessor_OnTerminate()
    {
        try
        {
            // If DisConnectProcessorHandler throws, the catch skips the next line, and m_bReplay
            // keeps its value.
            DisConnectProcessorHandler();
            m_bReplay = false;
        }
        catch (Exception exception)
        {
            ProjectData.SetProjectError(exception);
            ProjectData.ClearProjectError();
        }
    }
}
