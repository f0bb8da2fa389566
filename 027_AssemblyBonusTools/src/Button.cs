/*
 * Wraps one Inventor button definition for the add-in. The constructor loads optional icons from
 * resources, registers the definition with the command manager, hooks its OnExecute to the
 * abstract handler each subclass supplies, and then calls CreateChangeDefinition. While a command
 * runs, StartCommand creates and starts an Interaction named after the definition's internal name
 * and shows the button pressed; StopCommand stops it and clears the pressed state. Because the
 * Interaction property hooks InteractionTerminated, an interaction that ends on its own also
 * reaches StopCommand. Dispose deletes the button definition and the change definition once,
 * guarded by the disposed flag.
 */
using System;
using AssemblyBonusTools;
using System.Runtime.Versioning;


namespace AssemblyBonusTools {
    /// <summary>
    /// Marked as abstract class.In this way,all inherited class must override those virtual functions.
    /// </summary>
    abstract class Button : IScriptUtil, System.IDisposable {
        private Inventor.ButtonDefinition m_ButtonDefinition;
        private Interaction _m_Interaction;
        /// <summary>
        /// Set true by StartCommand and false by StopCommand, so a subclass can stop a
        /// still-running command before starting a new one.
        /// </summary>
        protected bool m_CommandIsRunning;
        /// <summary>
        /// Nothing in this class sets or clears this flag; subclasses use it to report a failed run
        /// back to their caller.
        /// </summary>
        public bool m_bErrorInRunRequest;
        protected bool disposed;
        


        protected virtual Interaction m_Interaction {
            get {
                return _m_Interaction;
            }
            set {
                // Delegates made from the same instance methods compare equal, so the -= calls
                // below remove exactly the handlers an earlier set added; assigning null only
                // unhooks.
                Interaction.InteractionTerminatedEventHandler TermHdl = InteractionTerminated;
                Interaction.ObjectSelectedEventHandler SelHdl = ObjectSelected;
                Interaction.ObjectUnSelectedEventHandler UnSelHdl = ObjectUnSelected;

                if (_m_Interaction != null) {
                    _m_Interaction.InteractionTerminated -= TermHdl;
                    _m_Interaction.ObjectSelected -= SelHdl;
                    _m_Interaction.ObjectUnSelected -= UnSelHdl;
                }
                _m_Interaction = value;
                if (_m_Interaction != null) {
                    _m_Interaction.InteractionTerminated += TermHdl;
                    _m_Interaction.ObjectSelected += SelHdl;
                    _m_Interaction.ObjectUnSelected += UnSelHdl;
                }
            }
        }

        public Inventor.ButtonDefinition ButtonDefinition {
            get {
                Inventor.ButtonDefinition result = m_ButtonDefinition;
                return result;
            }
        }

        /// <summary>
        /// Makes the button definition (the icons are the add-in's images of those names) and the change definition
        /// of the command, and handles the button's clicks.
        /// </summary>
        protected Button(string DisplayName, string InternalName, Inventor.CommandTypesEnum CommandType, string ClientId,
            string Description, string Tooltip, string StandardIconName, string LargeIconName, Inventor.ButtonDisplayEnum ButtonDisplayType)
            : base(DisplayName, InternalName, ClientId) {
            object standardIcon = null;
            object largeIcon = null;
            try {
                // A null name leaves that icon null; if loading or converting throws, the catch
                // leaves the icon being built, and any after it, null.
                standardIcon = StandardIconName == null ? null : ImageToPictureConverter.Convert((System.Drawing.Image)My.Resources.Resources.ResourceManager.GetObject(StandardIconName));
                largeIcon = LargeIconName == null ? null : ImageToPictureConverter.Convert((System.Drawing.Image)My.Resources.Resources.ResourceManager.GetObject(LargeIconName));
            } catch (System.Exception e) {
            }
            m_ButtonDefinition = StandardAddInServer.InventorApplication.CommandManager.ControlDefinitions.AddButtonDefinition(DisplayName, InternalName,
                CommandType, ClientId, Description, Tooltip, standardIcon, largeIcon, ButtonDisplayType);
            // Every click on the button reaches the subclass through this handler.
            m_ButtonDefinition.OnExecute += ButtonDefinition_OnExecute;
            CreateChangeDefinition();
        }

        protected abstract void ButtonDefinition_OnExecute(Inventor.NameValueMap context);

        protected virtual void Dispose(bool bDisposing) {
            // The flag makes any Dispose call after the first do nothing; bDisposing is not
            // consulted.
            if (!disposed) {
                m_ButtonDefinition.Delete();
                DeleteChangeDefinition();
                //' Indicate that the instance has been disposed.
                disposed = true;
            }
        }

        public void Dispose() {
            //'Clean up.
            Dispose(true);
            //'Ask the system not to call the destructor because dispose will have done all our cleanup.
            GC.SuppressFinalize(this);
        }

        // ' Called when the command starts.
        protected virtual void StartCommand() {
            try {
                m_CommandIsRunning = true;
                // The property setter moves the handlers off any previous Interaction onto this
                // new one.
                m_Interaction = new Interaction(this.m_ButtonDefinition.InternalName);
                m_Interaction.Start();
                m_ButtonDefinition.Pressed = true;
            } catch (System.Exception e) {
            }
        }

        // ' Called when the command ends.
        protected virtual void StopCommand() {
            try {
                m_CommandIsRunning = false;
                // If no Interaction was ever set, Stop throws and the catch skips the Pressed
                // reset.
                m_Interaction.Stop();
                m_ButtonDefinition.Pressed = false;
            } catch (System.Exception e) {
            }
        }

        // ' See Interaction.InteractionTerminated
        protected void InteractionTerminated() {
            try {
                StopCommand();
            } catch (System.Exception e) {
            }
        }

        protected virtual void ObjectSelected(object SelObject) {
        }

        protected virtual void ObjectUnSelected(Inventor.ObjectsEnumerator UnSelectedEntities) {
        }


        protected abstract void ExecuteCommand();

        protected virtual void InteractionOnHelp(Inventor.EventTimingEnum beforeOrAfter, Inventor.NameValueMap context, ref Inventor.HandlingCodeEnum handlingCode) {
        }
    }

}
