namespace iLogic.EntityNameStorage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.Core;
    using Inventor;

    /// <summary>
    /// The names that the user gives a part's faces, edges and vertices (named geometry): each named entity carries the
    /// attribute set "iLogicEntityNameSet" with its name; the document's set "iLogicEntityNamesOrdered" keeps the names'
    /// order, whether they are sorted, the names whose labels are hidden and whether label graphics were made. Each change
    /// is one host transaction under the name given by SetTransactionName.
    /// </summary>
    public class EntityNameListAttributeSet
    {
        internal const string EntitySetName = "iLogicEntityNameSet";
        internal const string EntityAttributeName = "iLogicEntityName";
        private const string ListSetName = "iLogicEntityNamesOrdered";
        private const string OrderAttribute = "Names";
        private const string SortedAttribute = "Sorted";
        private const string HiddenAttribute = "HiddenLabels";
        private const string GraphicsAttribute = "LabelsGraphics";
        // Names of the older (ETO) kind: a set of this name on the entity, the name in its attribute "Name".
        private const string EtoSetName = "ETO_EntityName";

        private readonly Document m_doc;
        private readonly Application m_app;
        private readonly GraphicsNode m_labelNode;
        private string m_transactionName = "";

        public enum UpdateStatus
        {
            NameWasNotModified,
            NameWasModified,
        }

        public EntityNameListAttributeSet(Document doc)
            : this(doc, null, null)
        {
        }

        public EntityNameListAttributeSet(Document doc, Application app)
            : this(doc, app, null)
        {
        }

        /// <summary>For a part edited in place in an assembly (its entities are then reached from the assembly).</summary>
        public EntityNameListAttributeSet(Document doc, bool isEditedInPlace)
            : this(doc, null, null)
        {
        }

        /// <summary>labelNode: the label graphics through which the entity was picked, if it was.</summary>
        public EntityNameListAttributeSet(Document doc, Application app, GraphicsNode labelNode)
        {
            m_doc = doc;
            m_app = app ?? iLogicCentral.Instance?.Application;
            m_labelNode = labelNode;
        }

        internal Document Document => m_doc;

        public void SetTransactionName(string name) => m_transactionName = name ?? "";

        /// <summary>Whether label graphics were made for the document's names.</summary>
        public bool LabelsGraphicsInitialized => GetListAttribute(GraphicsAttribute) == "1";

        /// <summary>Every name, sorted when the document's names are sorted, else in the order they were given.</summary>
        public List<string> GetNames()
        {
            var named = NamedEntities().Select(p => p.Key).ToList();
            var order = OrderedNames();
            var names = order.Where(named.Contains).Concat(named.Where(n => !order.Contains(n))).ToList();
            if (IsOrdered())
                names.Sort(StringComparer.OrdinalIgnoreCase);
            return names;
        }

        /// <summary>The names kept in the document's list whose entity is gone (deleted geometry).</summary>
        public HashSet<string> GetLeakedNames()
        {
            var named = new HashSet<string>(NamedEntities().Select(p => p.Key));
            var leaked = new HashSet<string>(OrderedNames().Where(n => !named.Contains(n)));
            return leaked.Count == 0 ? null : leaked;
        }

        public object GetEntity(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return NamedEntities().Where(p => p.Key == name).Select(p => p.Value).FirstOrDefault();
        }

        public string GetEntityName(object entity) => EntityNameUtil.GetEntityName(entity);

        /// <summary>Gives the entity the name (an empty name removes its name); says whether anything changed.</summary>
        public UpdateStatus Update(string newName, object entity)
        {
            string oldName = GetEntityName(entity) ?? "";
            newName = newName ?? "";
            if (oldName == newName)
                return UpdateStatus.NameWasNotModified;
            InTransaction(() =>
            {
                AttributeSets sets = EntityNameUtil.GetAttributeSets(entity);
                if (sets.get_NameIsUsed(EntitySetName))
                    sets[EntitySetName].Delete();
                var order = OrderedNames();
                order.Remove(oldName);
                var hidden = HiddenNames();
                bool wasHidden = hidden.Remove(oldName);
                if (newName.Length != 0)
                {
                    sets.Add(EntitySetName).Add(EntityAttributeName, ValueTypeEnum.kStringType, newName);
                    order.Add(newName);
                    if (wasHidden)
                        hidden.Add(newName);
                }
                SetListAttribute(OrderAttribute, string.Join("\n", order));
                SetListAttribute(HiddenAttribute, string.Join("\n", hidden));
            });
            if (LabelsGraphicsInitialized)
                UpdateLabelsGraphics();
            return UpdateStatus.NameWasModified;
        }

        /// <summary>Removes a name whose entity is gone from the document's list.</summary>
        public void DeleteLeakedName(string name)
        {
            var order = OrderedNames();
            if (order.Remove(name))
                InTransaction(() => SetListAttribute(OrderAttribute, string.Join("\n", order)));
        }

        /// <summary>Removes the names of entities that are gone (the deleted feature's, when one is given) and rebuilds the labels.</summary>
        public void ClearDeletedNamesAndRebuild(PartFeature deletedFeature)
        {
            foreach (string name in GetLeakedNames() ?? new HashSet<string>())
                DeleteLeakedName(name);
            if (LabelsGraphicsInitialized)
                UpdateLabelsGraphics();
        }

        public bool IsOrdered() => GetListAttribute(SortedAttribute) == "1";

        public void SetOrdered(bool ordered, object unused)
        {
            if (IsOrdered() != ordered)
                InTransaction(() => SetListAttribute(SortedAttribute, ordered ? "1" : "0"));
        }

        /// <summary>Whether the label of the entity (or of the name, when no entity is given) is shown.</summary>
        public bool IsLabelVisible(object entity, string name)
        {
            name = name ?? GetEntityName(entity);
            return !string.IsNullOrEmpty(name) && !HiddenNames().Contains(name);
        }

        /// <summary>True when no label is shown.</summary>
        public bool LabelsHidden() => !GetNames().Any(n => IsLabelVisible(null, n));

        public void FlipVisibility(object entity)
        {
            string name = GetEntityName(entity);
            if (string.IsNullOrEmpty(name))
                return;
            var hidden = HiddenNames();
            if (!hidden.Remove(name))
                hidden.Add(name);
            InTransaction(() => SetListAttribute(HiddenAttribute, string.Join("\n", hidden)));
            UpdateLabelsGraphics();
        }

        public void ShowHideAll(bool visible)
        {
            InTransaction(() =>
            {
                SetListAttribute(HiddenAttribute, visible ? "" : string.Join("\n", GetNames()));
                SetListAttribute(GraphicsAttribute, "1");
            });
            UpdateLabelsGraphics();
        }

        /// <summary>Moves names of the older kind into iLogic's own attribute; true when there were any.</summary>
        public bool MigrateETONames(bool showMessage = false)
        {
            var old = EntityNameUtil.AllEntities(m_doc).Where(e => EntityNameUtil.GetAttributeSets(e).get_NameIsUsed(EtoSetName)).ToList();
            if (old.Count == 0)
                return false;
            foreach (object entity in old)
            {
                AttributeSet etoSet = EntityNameUtil.GetAttributeSets(entity)[EtoSetName];
                string name = Convert.ToString(etoSet["Name"].Value);
                etoSet.Delete();
                Update(name, entity);
            }
            return true;
        }

        public void GenerateVisibleNamesGraphics() => UpdateLabelsGraphics();

        /// <summary>A label (a graphics node showing the name) for each name whose label is shown.</summary>
        public void UpdateLabelsGraphics()
        {
            if (!(m_doc is PartDocument part))
                return;
            var graphics = new NamedEntityGraphics(part);
            graphics.Clear();
            foreach (string name in GetNames().Where(n => IsLabelVisible(null, n)))
                graphics.AddLabel(name);
        }

        public void DeleteAllNamesGraphics()
        {
            if (m_doc is PartDocument part)
                new NamedEntityGraphics(part).Clear();
        }

        private IEnumerable<KeyValuePair<string, object>> NamedEntities() =>
            EntityNameUtil.AllEntities(m_doc).Select(e => new KeyValuePair<string, object>(EntityNameUtil.GetEntityName(e), e))
                .Where(p => !string.IsNullOrEmpty(p.Key));

        private List<string> OrderedNames() => SplitList(GetListAttribute(OrderAttribute));

        private List<string> HiddenNames() => SplitList(GetListAttribute(HiddenAttribute));

        private static List<string> SplitList(string text) =>
            (text ?? "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        private string GetListAttribute(string attributeName)
        {
            AttributeSets sets = m_doc.AttributeSets;
            if (!sets.get_NameIsUsed(ListSetName) || !sets[ListSetName].get_NameIsUsed(attributeName))
                return null;
            return Convert.ToString(sets[ListSetName][attributeName].Value);
        }

        private void SetListAttribute(string attributeName, string value)
        {
            AttributeSets sets = m_doc.AttributeSets;
            AttributeSet set = sets.get_NameIsUsed(ListSetName) ? sets[ListSetName] : sets.Add(ListSetName);
            if (set.get_NameIsUsed(attributeName))
                set[attributeName].Value = value;
            else
                set.Add(attributeName, ValueTypeEnum.kStringType, value);
        }

        private void InTransaction(Action change)
        {
            Transaction transaction = m_app == null ? null : m_app.TransactionManager.StartTransaction((_Document)m_doc, m_transactionName);
            try
            {
                change();
            }
            catch
            {
                transaction?.Abort();
                throw;
            }
            transaction?.End();
        }
    }
}
