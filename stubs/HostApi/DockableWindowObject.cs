// Stand-in for the CAD host's API: a dockable window; it keeps its state and the native windows added to it.
namespace Inventor
{
    using System;
    using System.Collections.Generic;

    public partial class DockableWindowObject : DockableWindow
    {
        private readonly List<DockableWindowObject> m_owner;

        internal DockableWindowObject(string clientId, string internalName, string title, List<DockableWindowObject> owner)
        {
            ClientId = clientId;
            InternalName = internalName;
            Title = title;
            m_owner = owner;
        }

        public string ClientId { get; }
        public string InternalName { get; }
        public string Title { get; set; }
        public bool Visible { get; set; }
        public int Width { get; set; } = 300;
        public int Height { get; set; } = 300;
        public int MinimumWidth { get; private set; } = -1;
        public int MinimumHeight { get; private set; } = -1;
        public DockingStateEnum DockingState { get; set; } = DockingStateEnum.kFloat;
        public DockingStateEnum DisabledDockingStates { get; set; }
        // The user never moves or sizes a window here.
        public bool IsCustomized => false;
        public bool ShowTitleBar { get; set; } = true;
        public bool ShowVisibilityCheckBox { get; set; } = true;
        public List<IntPtr> Children { get; } = new List<IntPtr>();

        /// <summary>
        /// In this stub the handle is only recorded, whereas Inventor places that native window
        /// inside the dockable window.
        /// </summary>
        public void AddChild(IntPtr HWND) => Children.Add(HWND);

        public void Clear() => Children.Clear();

        /// <summary>-1 leaves that side as it is.</summary>
        public void SetMinimumSize(int Height, int Width)
        {
            if (Height >= 0) MinimumHeight = Height;
            if (Width >= 0) MinimumWidth = Width;
        }

        public void Delete() => m_owner.Remove(this);

        public string Caption
        {
            get => Title;
            set => Title = value;
        }

        /// <summary>The window's check box in the host's window list.</summary>
        public ControlDefinition VisibilityControl => m_visibilityControl ?? (m_visibilityControl = new ButtonDefinitionObject(Title, InternalName));

        private ControlDefinition m_visibilityControl;

        public int Left { get; private set; }
        public int Top { get; private set; }

        /// <summary>
        /// Here the numbers are only stored; no window moves on screen.
        /// </summary>
        public void Move(int Left, int Top, int Height, int Width)
        {
            this.Left = Left;
            this.Top = Top;
            this.Height = Height;
            this.Width = Width;
        }
        public object Application { get; internal set; }
    }
}
