/*
 * Holds one saved preset value for a control, with a status that tells whether it was loaded. It
 * moves that value between persistence depots, the control (through its PresetDefinition) and
 * other items. PresetItem runs the common flow and leaves reading, writing, comparing, copying and
 * migration to subclasses. PresetItem_Primitive reads a value parsed from one Value attribute and
 * has boolean, int and string variants. PresetItem_RVEC adds an optional Tolerance child node with
 * seven named fields. Items that are not Valid are skipped on write and count as equal when
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.UIModel.Preset
{
    internal abstract class PresetItem : IPersistable, IMigratable
    {
        #region [ Definition ]
        /// <summary>
        /// Valid means a value was read or saved. Invalid means text was present but failed to
        /// parse. NotLoaded means nothing was read, the text was missing or blank, or a save
        /// failed.
        /// </summary>
        public enum ItemStatus
        {
            Valid,
            Invalid,
            NotLoaded
        }

        #endregion

        #region [ Field ]
        public const string DEF_PERSIST_PROPERTY = "Value";
        #endregion

        #region [ Properties ]

        public ItemStatus Status { get; protected set; } = ItemStatus.NotLoaded;

        public PresetDefinition Definition { get; private set; }

        /// <summary>
        /// When set, Read marks the item Valid without touching the depot. SelectorPreset_Id uses
        /// this flag to fall back to the first selector entry.
        /// </summary>
        internal bool IsNoPreset { get; set; }

        #endregion

        #region [ Constructor ]
        protected PresetItem(PresetDefinition def)
        {
            Definition = def;
        }
        #endregion

        #region [ method - IPersistable ]
        public void Read(IPersistDepot depot)
        {
            if (IsNoPreset)
            {
                Status = ItemStatus.Valid;
                return;
            }
            _ReadCore(depot);
        }

        public void Write(IPersistDepot depot)
        {
            // Only Valid items are written. The value goes into a new child depot named by the
            // definition's PersistKey, whereas Read reads from the depot it is handed.
            if (Status != ItemStatus.Valid)
            {
                return;
            }

            IPersistDepot child = depot.CreateChild(Definition.PersistKey);
            // If the depot returns no child, nothing is written.
            if (child != null)
            {
                _WriteCore(child);
                child = null;
            }
        }
        #endregion

        #region [ method - Preset ]
        /// <summary>
        /// Copies the value, then the status, from another item. PresetItem_Primitive casts that
        /// item to its own type, so an item of a different type throws InvalidCastException.
        /// </summary>
        internal void Flush(PresetItem item)
        {
            _FlushCore(item);
            Status = item.Status;
        }

        public bool ValueEqual(PresetItem item)
        {
            // The pair counts as equal whenever comparing would mean nothing: the definition
            // reports its value invalid, or either item is not Valid. Only otherwise is the
            // subclass comparison reached.
            if (!Definition.IsValueValid())
            {
                return true;
            }

            if (Status != ItemStatus.Valid || item.Status != ItemStatus.Valid)
            {
                return true;
            }

            return ValueEqualCore(item);
        }


        /// <summary>
        /// Invoke preset definition to apply the preset to the corresponding control.
        /// </summary>
        public bool ApplyToControl()
        {
            // Any exception from the definition is swallowed and reported as false, whereas
            // CompareToControl lets exceptions through.
            try
            {
                return Definition.ApplyToControl(this);
            }
            catch (System.Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Invoke preset definition to compare control with the current item.
        /// </summary>
        public bool CompareToControl()
        {
            return Definition.CompareToControl(this);
        }

        /// <summary>
        /// Invoke preset definition to save control state into the current item.
        /// </summary>
        public virtual void SaveToPreset()
        {
            // Reset first so that a failed save leaves NotLoaded rather than the previous status.
            Status = ItemStatus.NotLoaded;
            if (Definition.SaveToPreset(this))
            {
                Status = ItemStatus.Valid;
            }
        }

        #endregion

        #region [ method - IMigratable ]
        public bool MigrateUp(MigrateContext context)
        {
            return _MigrateCore(Definition.Migrators, context);
        }

        #endregion

        #region [ disposer ]

        /// <summary>
        /// After this, most members that use Definition throw NullReferenceException;
        /// ApplyToControl catches it and returns false.
        /// </summary>
        public void DisposeCore()
        {
            Definition = null;
        }

        #endregion

        #region [ abstract method ]
        protected abstract bool _ReadCore(IPersistDepot depot);
        protected abstract bool _WriteCore(IPersistDepot depot);
        protected abstract bool ValueEqualCore(PresetItem item);
        protected abstract void _FlushCore(PresetItem item);
        protected abstract bool _MigrateCore(List<MigratorBase> migrators, MigrateContext context);
        #endregion

        #region [ static utility function ]
        /// <summary>
        /// Runs each migrator whose TargetVersion is above the current version, passing each output
        /// into the next and raising the version to that target. Example: file version 2 with
        /// targets 1, 2, 3, 4 skips the first two, then applies 3 and 4. A migrator whose target is
        /// not above the last one applied is skipped, so list order decides which migrators run.
        /// </summary>
        protected static bool _MigrateUp(List<MigratorBase> migrators, MigrateContext context, object input, out object output)
        {
            output = null;
            int fileVersion = context.FileVersion;
            bool success = migrators.TrueForAll(x =>
            {
                if (x.TargetVersion <= fileVersion)
                {
                    return true;
                }
                object tmp = x.Up(input);
                if (tmp == null)
                {
                    // A null result fails the whole chain: TrueForAll stops here and output stays
                    // null.
                    return false;
                }
                input = tmp;
                fileVersion = x.TargetVersion;
                return true;
            });

            // If no migrator needs to run, success is true and output is the unchanged input.
            if (success)
            {
                output = input;
            }
            return success;
        }

        #endregion
    }

    /// <summary>
    /// Stores one value of type T in the Value attribute, using the parser to turn the attribute
    /// text into T.
    /// </summary>
    internal class PresetItem_Primitive<T> : PresetItem
    {
        public PresetItem_Primitive(PresetDefinition def, Func<string, T> parser)
            : base(def)
        {
            _Parser = parser;
        }

        protected override bool _ReadCore(IPersistDepot depot)
        {
            string v = depot.GetProperty(PresetItem.DEF_PERSIST_PROPERTY);
            // Missing text, or blank text when empty values are not allowed, leaves NotLoaded. A
            // parser exception gives Invalid; for example the int parser throws on "abc".
            if (CheckValueForRead(v))
            {
                try
                {
                    _Value = _Parser(v);
                    this.Status = ItemStatus.Valid;
                }
                catch
                {
                    this.Status = ItemStatus.Invalid;
                }
            }
            else
            {
                this.Status = ItemStatus.NotLoaded;
            }

            // Always reports success; the outcome is carried by Status.
            return true;
        }
        protected override bool _WriteCore(IPersistDepot depot)
        {
            // A null value writes no attribute, so reading it back gives NotLoaded.
            if (_Value != null)
            {
                depot.SetProperty(PresetItem.DEF_PERSIST_PROPERTY, _Value.ToString());
            }
            return true;
        }

        protected override bool _MigrateCore(List<MigratorBase> migrators, MigrateContext context)
        {
            object output;
            if (_MigrateUp(migrators, context, _Value, out output))
            {
                // A migrator that returns a different type throws InvalidCastException here.
                _Value = (T)output;
                return true;
            }
            return false;
        }

        protected override bool ValueEqualCore(PresetItem item)
        {
            // This base comparison never matches. The boolean, int and string subclasses override
            // it.
            return false;
        }

        protected override void _FlushCore(PresetItem item)
        {
            _Value = ((PresetItem_Primitive<T>)item)._Value;
        }

        public T Value { get => _Value; set => _Value = value; }

        protected bool CheckValueForRead(string v)
        {
            // When empty values are allowed, only null fails, so "" and "  " pass. Otherwise null,
            // empty and whitespace-only text all fail.
            if (!_AllowEmptyValue)
            {
                return !String.IsNullOrWhiteSpace(v);
            }
            else
            {
                return v != null;
            }
        }

        private T _Value = default(T);
        private readonly Func<string, T> _Parser = null;
        /// <summary>
        /// Set by subclass constructors: the string item turns it on and the RVEC item turns it
        /// back off.
        /// </summary>
        protected bool _AllowEmptyValue = false;
    }

    internal class PresetItem_Boolean : PresetItem_Primitive<Boolean>
    {
        public PresetItem_Boolean(PresetDefinition def)
            : base(def, x => Boolean.Parse(x))
        { }

        protected override bool ValueEqualCore(PresetItem item)
        {
            return this.Value == ((PresetItem_Boolean)item).Value;
        }
    }

    internal class PresetItem_Int : PresetItem_Primitive<int>
    {
        public PresetItem_Int(PresetDefinition def)
            : base(def, x => Int32.Parse(x))
        { }
        protected override bool ValueEqualCore(PresetItem item)
        {
            return this.Value == ((PresetItem_Int)item).Value;
        }
    }

    internal class PresetItem_String : PresetItem_Primitive<String>
    {
        public PresetItem_String(PresetDefinition def)
            : base(def, x => x)
        {
            // An empty Value attribute reads as a Valid empty string; only a missing attribute
            // leaves NotLoaded.
            _AllowEmptyValue = true;
        }
        protected override bool ValueEqualCore(PresetItem item)
        {
            return this.Value == ((PresetItem_String)item).Value;
        }
    }

    /// <summary>
    /// A string value plus an optional Tolerance child node. Its seven fields start as empty
    /// strings.
    /// </summary>
    internal class PresetItem_RVEC : PresetItem_String
    {
        public PresetItem_RVEC(PresetDefinition def) : base(def)
        {
            ToleranceValues.Add(DEF_TOLERANCE_SETTING_PROPERTY, "");
            ToleranceValues.Add(DEF_TOLERANCE_DISPLAY_TYPE_PROPERTY, "");
            ToleranceValues.Add(DEF_TOLERANCE_PRECISION_PROPERTY, "");
            ToleranceValues.Add(DEF_HOLE_TOLERANCE_PROPERTY, "");
            ToleranceValues.Add(DEF_SHAFT_TOLERANCE_PROPERTY, "");
            ToleranceValues.Add(DEF_UPPER_TOLERANCE_PROPERTY, "");
            ToleranceValues.Add(DEF_LOWER_TOLERANCE_PROPERTY, "");
            // Blank main values and blank tolerance fields are treated as missing.
            _AllowEmptyValue = false;
        }

        #region [ Field ]
        public const string DEF_TOLERANCED_NODE_NAME = "Tolerance";
        public const string DEF_TOLERANCE_SETTING_PROPERTY = "Setting";
        public const string DEF_TOLERANCE_DISPLAY_TYPE_PROPERTY = "DisplayType";
        public const string DEF_TOLERANCE_PRECISION_PROPERTY = "Precision";
        public const string DEF_HOLE_TOLERANCE_PROPERTY = "HoleTolerance";
        public const string DEF_SHAFT_TOLERANCE_PROPERTY = "ShaftTolerance";
        public const string DEF_UPPER_TOLERANCE_PROPERTY = "UpperTolerance";
        public const string DEF_LOWER_TOLERANCE_PROPERTY = "LowerTolerance";
        #endregion

        public Dictionary<string, string> ToleranceValues { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// True when a Tolerance node was read or copied in. Only then is the node written.
        /// </summary>
        public bool Toleranced { get; set; } = false;
        protected override bool _ReadCore(IPersistDepot depot)
        {
            if (!base._ReadCore(depot))
            {
                return false;
            }

            IPersistDepot childNode = depot.GetChild(DEF_TOLERANCED_NODE_NAME);
            // When the node is absent, Toleranced and the fields keep their current values.
            if (childNode != null)
            {
                Toleranced = true;
                // Read from tolerance node
                for (int count = 0; count < ToleranceValues.Count; count++)
                {
                    // The keys come from the constructor, so only those seven fields are read and
                    // any other attribute on the node is ignored.
                    KeyValuePair<string, string> value = ToleranceValues.ElementAt(count);
                    string v = childNode.GetProperty(value.Key);
                    if (CheckValueForRead(v))
                    {
                        ToleranceValues[value.Key] = v;
                        // A tolerance field that is read marks the item valid; an empty field
                        // keeps the status of the main value.
                        this.Status = PresetItem.ItemStatus.Valid;
                    }
                }
            }
            return true;
        }

        protected override bool _WriteCore(IPersistDepot depot)
        {
            if (!base._WriteCore(depot))
            {
                return false;
            }

            // Marks the item Valid once the main value has been written.
            Status = PresetItem.ItemStatus.Valid;

            if (Toleranced)
            {
                // Every field is written, empty ones included.
                IPersistDepot subNode = depot.CreateChild(DEF_TOLERANCED_NODE_NAME);
                foreach (KeyValuePair<string, string> entry in ToleranceValues)
                {
                    subNode.SetProperty(entry.Key, entry.Value);
                }
            }

            return true;
        }

        protected override bool ValueEqualCore(PresetItem item)
        {
            // Compare first node.
            if (!base.ValueEqualCore(item))
            {
                return false;
            }

            // Compare tolerance node.
            bool isCurrentItemToleranced = Toleranced == ((PresetItem_RVEC)item).Toleranced;
            // Both items must agree on Toleranced; when they differ, the result is false.
            if (!isCurrentItemToleranced)
            {
                return isCurrentItemToleranced;
            }

            // Pairs are compared in enumeration order, so the same entries in a different order
            // count as different. This check also runs when neither item is toleranced.
            return ToleranceValues.SequenceEqual(((PresetItem_RVEC)item).ToleranceValues);
        }

        protected override void _FlushCore(PresetItem item)
        {
            base._FlushCore(item);
            PresetItem_RVEC rvecItem = item as PresetItem_RVEC;
            if (rvecItem != null)
            {
                Toleranced = rvecItem.Toleranced;
                // Takes a new dictionary built from the other item's entries, so a later change to
                // either item's dictionary does not affect the other.
                this.ToleranceValues = rvecItem.ToleranceValues.ToDictionary(entry => entry.Key,
                                           entry => entry.Value);
            }
        }

        public void SetToleranceValues(ICollection<string> tempCollection)
        {
            // Assigns the first seven elements by position, in the order Setting, DisplayType,
            // Precision, HoleTolerance, ShaftTolerance, UpperTolerance, LowerTolerance. Fewer than
            // seven throws ArgumentOutOfRangeException; extra elements are ignored.
            this.ToleranceValues[DEF_TOLERANCE_SETTING_PROPERTY] = tempCollection.ElementAt(0);
            this.ToleranceValues[DEF_TOLERANCE_DISPLAY_TYPE_PROPERTY] = tempCollection.ElementAt(1);
            this.ToleranceValues[DEF_TOLERANCE_PRECISION_PROPERTY] = tempCollection.ElementAt(2);
            this.ToleranceValues[DEF_HOLE_TOLERANCE_PROPERTY] = tempCollection.ElementAt(3);
            this.ToleranceValues[DEF_SHAFT_TOLERANCE_PROPERTY] = tempCollection.ElementAt(4);
            this.ToleranceValues[DEF_UPPER_TOLERANCE_PROPERTY] = tempCollection.ElementAt(5);
            this.ToleranceValues[DEF_LOWER_TOLERANCE_PROPERTY] = tempCollection.ElementAt(6);
        }

        public ICollection<string> SetToleranceValuesToCollection()
        {
            // Returns only the field values, in the dictionary's enumeration order, without their
            // keys.
            ICollection<string> tempCollection = new Collection<string>();
            foreach (var item in ToleranceValues)
            {
                tempCollection.Add(item.Value);
            }

            return tempCollection;
        }

        // For RVEC, preset value should only live in preset definition if RVEC value is not empty
        // Unlike other PresetItem, RVEC::SaveToPreset() handles the work of setting the property value
        public override void SaveToPreset()
        {
            // The definition's save decides validity. On failure the value is cleared to null and
            // the status reset, so Write skips the item.
            if (Definition.SaveToPreset(this))
            {
                this.Status = PresetItem.ItemStatus.Valid;
            }
            else
            {
                this.Value = null;
                this.Status = PresetItem.ItemStatus.NotLoaded;
            }
        }
    }
}
