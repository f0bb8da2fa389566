/*
 * Wraps an Inventor browser node and resolves the model object behind it. Client node definitions
 * become the object themselves, and native definitions yield their NativeObject plus its object
 * type. The rule editor queries the wrapper to decide which nodes to show, expand, or treat as
 * interesting. Deciding on container nodes means wrapping each child node in turn, so building one
 * wrapper can build many more.
 */
using Inventor;
using iLogic.Utility;

namespace iLogic;

internal class NativeObjectFromBrowser
{
    /// <summary>
    /// The wrapped node, kept so that child nodes and visibility can be read later.
    /// </summary>
    public readonly BrowserNode BrowserNode;
    /// <summary>
    /// The definition itself for client nodes, the resolved object for native nodes, or null when
    /// resolving failed or the definition is of another type.
    /// </summary>
    public readonly object NativeObject;
    /// <summary>
    /// Set only when a native object was resolved. For client nodes and null objects it keeps the
    /// enum's default value, and all the type checks below see that value.
    /// </summary>
    public readonly ObjectTypeEnum InventorType;

    /// <summary>
    /// Initializes a new instance of the <see cref="NativeObjectFromBrowser"/> class.
    /// </summary>
    public NativeObjectFromBrowser(BrowserNode node)
    {
        BrowserNode = node;

        BrowserNodeDefinition def = node.BrowserNodeDefinition;

        if (def.Type == ObjectTypeEnum.kClientBrowserNodeDefinitionObject)
        {
            NativeObject = def;
        }
        else if (def.Type == ObjectTypeEnum.kNativeBrowserNodeDefinitionObject)
        {
            NativeBrowserNodeDefinition nativeDef = (NativeBrowserNodeDefinition)def;
            try
            {
                NativeObject = nativeDef.NativeObject;
            }
            catch (Exception)
            {
                //Inventor bugs out at times on this line
                //would rather have null native than fatal error
                NativeObject = null;
            }

            // Without an object there is no type to read, so InventorType stays at its default.
            if (NativeObject is null)
                return;

            InventorType = CadObjectUtil.GetObjectType(NativeObject);
        }
    }

    #region IsSuppressed
    /// <summary>
    /// Determines whether this instance is suppressed.
    /// </summary>
    private bool? isSuppressed;
    /// <summary>
    /// Computed once on first read and cached in the nullable field. Objects that are not a part
    /// feature, occurrence or assembly constraint report false.
    /// </summary>
    public bool IsSuppressed
    {
        get
        {
            if (isSuppressed is null)
            {
                isSuppressed = false;
                if (NativeObject is not null)
                {
                    if (NativeObject is PartFeature suppressFeat)
                        isSuppressed = suppressFeat.Suppressed;
                    else if (NativeObject is ComponentOccurrence suppressedComp)
                        isSuppressed = suppressedComp.Suppressed;
                    else if (NativeObject is AssemblyConstraint suppressConstraint)
                        isSuppressed = suppressConstraint.Suppressed;
                }
            }
            return isSuppressed.GetValueOrDefault();
        }
    }
    #endregion

    #region Wanted native objects
    public bool WantedInRuleEditor(bool wantComponents)
    {
        // These folder and constraint types are always hidden, whatever wantComponents is.
        if (InventorType == ObjectTypeEnum.kGroundConstraintObject ||
            InventorType == ObjectTypeEnum.kAssemblyConstraintProxyFolderObject ||
            InventorType == ObjectTypeEnum.kFeaturesDimensionsFolderObject ||
            InventorType == ObjectTypeEnum.kHoleFeatureNotesFolderObject ||
            InventorType == ObjectTypeEnum.kNativeBrowserNodeDefinitionObject)
        {
            return false;
        }

        // Model states whose owning document is an AIP document, as judged by AipDocumentCheck,
        // are hidden.
        if ( InventorType == ObjectTypeEnum.kModelStateObject && 
            NativeObject is ModelState mdlState &&
            AipDocumentCheck.IsAipDocument(mdlState.Parent.Document as Document))
        {
            return false;
        }

        // Occurrence and occurrence-proxy types are hidden only when the caller doesn't want
        // components.
        if (!wantComponents)
        {
            if (InventorType == ObjectTypeEnum.kOccurrenceProxyFolderObject ||
                InventorType == ObjectTypeEnum.kComponentOccurrenceObject ||
                InventorType == ObjectTypeEnum.kComponentOccurrenceProxyObject ||
                InventorType == ObjectTypeEnum.kWorkFeaturesProxyFolderObject)
            {
                return false;
            }
        }

        // Document and folder nodes are shown only if at least one child node resolves to a
        // non-null object. For example, a folder whose children all failed to resolve is hidden.
        if (InventorType == ObjectTypeEnum.kPartDocumentObject ||
            InventorType == ObjectTypeEnum.kNativeBrowserFolderObject ||
            InventorType == ObjectTypeEnum.kAssemblyDocumentObject ||
            InventorType == ObjectTypeEnum.kNonParametricReferencePartFolderObject)
        {
            BrowserNodesEnumerator enumerator = BrowserNode.BrowserNodes;
            if (enumerator.Count == 0)
                return false;
            foreach (BrowserNode subNode in enumerator)
            {
                NativeObjectFromBrowser myNativeObject = 
                    new(subNode);
                if (myNativeObject.NativeObject is not null)
                    return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Gets a value indicating whether [want expand in rule editor].
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [want expand in rule editor]; otherwise, <c>false</c>.
    /// </value>
    internal bool WantExpandInRuleEditor
    {
        get
        {
            // A model state node with exactly one child that is invisible is not expanded. The
            // enumerator is 1-based, so [1] is that only child.
            if (InventorType == ObjectTypeEnum.kModelStateObject)
            {
                BrowserNodesEnumerator enumerator = BrowserNode.BrowserNodes;
                if (enumerator.Count == 1)
                {
                    if (!enumerator[1].Visible)
                        return false;
                }
            }
            return InventorType != ObjectTypeEnum.kRefExplorerFolderObject &&
                InventorType != ObjectTypeEnum.kGlassObject3 &&
                InventorType != ObjectTypeEnum.kGlassObject2;
        }
    }
    #endregion

    #region Utilities
    /// <summary>
    /// A node with an object is interesting at once. Without one, a visible node is checked only
    /// when checkChildren is true. Any child with a null object or an unlisted type makes the node
    /// not interesting. Constraints, joints and iMate results are skipped, and the first finish
    /// feature decides in favour at once. For example, children [constraint, joint] give
    /// NativeNullButChildrenNotNull, while [constraint, sketch] give NotInteresting.
    /// </summary>
    internal BrowserNodeInterest IsInteresting(bool checkChildren)
    {
        if (NativeObject is not null)
            return BrowserNodeInterest.NativeNotNull;

        if (checkChildren &&
            BrowserNode.Visible)
        {
            if (BrowserNode.BrowserNodes.Count == 0)
                return BrowserNodeInterest.NotInteresting;

            foreach (BrowserNode node in BrowserNode.BrowserNodes)
            {
                NativeObjectFromBrowser browserNode = 
                    new(node);
                if (browserNode.NativeObject is null)
                    return BrowserNodeInterest.NotInteresting;

                if (browserNode.NativeObject is AssemblyConstraint)
                    continue;
                else if (browserNode.NativeObject is FinishFeature)
                    return BrowserNodeInterest.NativeNullButChildrenNotNull;
                else if (browserNode.NativeObject is AssemblyJoint)
                    continue;
                else if (browserNode.NativeObject is iMateResult)
                    continue;
                else
                    return BrowserNodeInterest.NotInteresting;
            }
            return BrowserNodeInterest.NativeNullButChildrenNotNull;
        }
        return BrowserNodeInterest.NotInteresting;
    }

    /// <summary>
    /// Runs the callback once per direct child of a visible node, wrapping each child as a
    /// NativeObjectFromBrowserWithComponent. Hidden or childless nodes get no calls.
    /// </summary>
    internal void InvokeOnChildren(Action<NativeObjectFromBrowserWithComponent> functionToInvoke)
    {
        if (BrowserNode.Visible)
        {
            if (BrowserNode.BrowserNodes.Count == 0)
                return;

            foreach (BrowserNode node in BrowserNode.BrowserNodes)
            {
                NativeObjectFromBrowserWithComponent theNativeObj = 
                    new(node);
                functionToInvoke(theNativeObj);
            }
        }
    }
    #endregion
}
