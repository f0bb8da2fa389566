/*
 * Runs a two-pane Windows Forms window that compares the styles of one style collection across two
 * style libraries and lets the user copy, delete, rename and migrate them. Choosing a collection
 * in the list view, or a library in either combo box, goes through the SelectedStyleCollection,
 * StyleLibrary1 and StyleLibrary2 setters. Those setters call StyleLibrary.DetermineDifferences to
 * set each style's MatchStatus, then call RefreshLibraryListBoxes to refill both lists under the
 * active filter. The refresh ends in UpdateControls, which enables buttons and menu items from the
 * selection, the match states and each library's version and access status. Every command that
 * changes a library ends with the same steps: DetermineDifferences, write both library references
 * back through their setters, then refresh. The owner-drawn lists style and colour each entry by
 * MatchStatus through GetFont and DrawItemHelper, and before a copy PromptForDeepStyles asks which
 * unmatched substyles to bring along.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutodeskInventor.StyleManager;
using Microsoft.VisualBasic.CompilerServices;
using StyleControlLibrary;
using NetColors = global::System.Drawing.Color;

namespace StyleLibraryManager
{
    public partial class StyleLibraryManager : Form
    {
        /// <summary>
        /// Container for the ImageList and ToolTip created in InitializeComponent; Dispose releases
        /// it, and with it those two components.
        /// </summary>
        private IContainer components;

        internal virtual GroupBox FilterGroupBox { get; set; } = null;

        /// <summary>
        /// Every wrapped control property follows one pattern: the setter detaches its handlers
        /// from the control it held and attaches them to the new one. Assigning the control in
        /// InitializeComponent is what wires its events, and reassigning the same control leaves
        /// exactly one subscription. This radio button's Click refills both lists with every style
        /// of the selected collection.
        /// </summary>
        internal virtual RadioButton NoFilterButton
        {
            get => field;
            // Synchronized locks on the form instance while the setter runs, so two threads cannot
            // interleave the detach and the attach.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Delegates compare equal when they wrap the same method on the same target, so
                // this freshly built handler removes the one added by an earlier assignment.
                EventHandler value2 = NoFilterButton_Click;
                RadioButton noFilterButton = field;
                if (noFilterButton != null)
                {
                    noFilterButton.Click -= value2;
                }
                field = value;
                noFilterButton = field;
                if (noFilterButton != null)
                {
                    noFilterButton.Click += value2;
                }
            }
        }

        /// <summary>
        /// Click refills both lists with only the styles whose MatchStatus is kSourceHasNoMatch
        /// (see RefreshLibraryListBoxes).
        /// </summary>
        internal virtual RadioButton MismatchFilterButton
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = MismatchFilterButton_Click;
                RadioButton mismatchFilterButton = field;
                if (mismatchFilterButton != null)
                {
                    mismatchFilterButton.Click -= value2;
                }
                field = value;
                mismatchFilterButton = field;
                if (mismatchFilterButton != null)
                {
                    mismatchFilterButton.Click += value2;
                }
            }
        }

        /// <summary>
        /// Click refills both lists with only the styles whose MatchStatus is
        /// kDestinationHasNoMatch.
        /// </summary>
        internal virtual RadioButton UniqueFilterButton
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = UniqueFilterButton_Click;
                RadioButton uniqueFilterButton = field;
                if (uniqueFilterButton != null)
                {
                    uniqueFilterButton.Click -= value2;
                }
                field = value;
                uniqueFilterButton = field;
                if (uniqueFilterButton != null)
                {
                    uniqueFilterButton.Click += value2;
                }
            }
        }

        /// <summary>
        /// Click opens the help topic named by _helpPage, as the F1 handler MyBase_HelpRequested
        /// does.
        /// </summary>
        internal virtual Button HelpButton
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = HelpButton_Click;
                Button helpButton = field;
                if (helpButton != null)
                {
                    helpButton.Click -= value2;
                }
                field = value;
                helpButton = field;
                if (helpButton != null)
                {
                    helpButton.Click += value2;
                }
            }
        }

        /// <summary>
        /// Click copies the styles selected in list 2, plus the substyles confirmed in the
        /// deep-styles dialog, into library 1; UpdateControls decides when it is enabled.
        /// </summary>
        internal virtual Button Copy2To1Button
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = Copy2To1Button_Click;
                Button copy2To1Button = field;
                if (copy2To1Button != null)
                {
                    copy2To1Button.Click -= value2;
                }
                field = value;
                copy2To1Button = field;
                if (copy2To1Button != null)
                {
                    copy2To1Button.Click += value2;
                }
            }
        }

        /// <summary>
        /// Click copies the styles selected in list 1, plus the confirmed substyles, into library
        /// 2; UpdateControls decides when it is enabled.
        /// </summary>
        internal virtual Button Copy1To2Button
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = Copy1To2Button_Click;
                Button copy1To2Button = field;
                if (copy1To2Button != null)
                {
                    copy1To2Button.Click -= value2;
                }
                field = value;
                copy1To2Button = field;
                if (copy1To2Button != null)
                {
                    copy1To2Button.Click += value2;
                }
            }
        }

        internal virtual GroupBox Library1GroupBox { get; set; } = null;

        /// <summary>
        /// Click browses for a library folder, registers it, and selects it in the left combo box
        /// through OpenLibraryHelper.
        /// </summary>
        internal virtual Button OpenLibrary1Button
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = OpenLibrary1Button_Click;
                Button openLibrary1Button = field;
                if (openLibrary1Button != null)
                {
                    openLibrary1Button.Click -= value2;
                }
                field = value;
                openLibrary1Button = field;
                if (openLibrary1Button != null)
                {
                    openLibrary1Button.Click += value2;
                }
            }
        }

        internal virtual GroupBox Library2GroupBox { get; set; } = null;

        /// <summary>
        /// Only the right side can create a new library; the new entry is then selected in
        /// Library2ComboBox.
        /// </summary>
        internal virtual Button NewLibrary2Button
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = NewLibrary2Button_Click;
                Button newLibrary2Button = field;
                if (newLibrary2Button != null)
                {
                    newLibrary2Button.Click -= value2;
                }
                field = value;
                newLibrary2Button = field;
                if (newLibrary2Button != null)
                {
                    newLibrary2Button.Click += value2;
                }
            }
        }

        /// <summary>
        /// Click browses for a library folder, registers it, and selects it in the right combo box
        /// through OpenLibraryHelper.
        /// </summary>
        internal virtual Button OpenLibrary2Button
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = OpenLibrary2Button_Click;
                Button openLibrary2Button = field;
                if (openLibrary2Button != null)
                {
                    openLibrary2Button.Click -= value2;
                }
                field = value;
                openLibrary2Button = field;
                if (openLibrary2Button != null)
                {
                    openLibrary2Button.Click += value2;
                }
            }
        }

        internal virtual Button ExitButton
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = ExitButton_Click;
                Button exitButton = field;
                if (exitButton != null)
                {
                    exitButton.Click -= value2;
                }
                field = value;
                exitButton = field;
                if (exitButton != null)
                {
                    exitButton.Click += value2;
                }
            }
        }

        /// <summary>
        /// Wires four handlers: MouseDown fixes the selection before the context menu opens,
        /// MouseMove updates the tooltip, SelectedIndexChanged re-evaluates command states, and
        /// DrawItem paints each owner-drawn entry.
        /// </summary>
        internal virtual ListBox Library1ListBox
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // All four delegates are built first, so the same instances serve both the detach
                // from the old list and the attach to the new one.
                MouseEventHandler value2 = Library1ListBox_MouseDown;
                MouseEventHandler value3 = Library1ListBox_MouseMove;
                EventHandler value4 = Library1ListBox_SelectedIndexChanged;
                DrawItemEventHandler value5 = Library1ListBox_DrawItem;
                ListBox library1ListBox = field;
                if (library1ListBox != null)
                {
                    library1ListBox.MouseDown -= value2;
                    library1ListBox.MouseMove -= value3;
                    library1ListBox.SelectedIndexChanged -= value4;
                    library1ListBox.DrawItem -= value5;
                }
                field = value;
                library1ListBox = field;
                if (library1ListBox != null)
                {
                    library1ListBox.MouseDown += value2;
                    library1ListBox.MouseMove += value3;
                    library1ListBox.SelectedIndexChanged += value4;
                    library1ListBox.DrawItem += value5;
                }
            }
        }

        /// <summary>
        /// Mirror of Library1ListBox, with the same four handlers bound to the right-hand list.
        /// </summary>
        internal virtual ListBox Library2ListBox
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MouseEventHandler value2 = Library2ListBox_MouseDown;
                MouseEventHandler value3 = Library2ListBox_MouseMove;
                EventHandler value4 = Library2ListBox_SelectedIndexChanged;
                DrawItemEventHandler value5 = Library2ListBox_DrawItem;
                ListBox library2ListBox = field;
                if (library2ListBox != null)
                {
                    library2ListBox.MouseDown -= value2;
                    library2ListBox.MouseMove -= value3;
                    library2ListBox.SelectedIndexChanged -= value4;
                    library2ListBox.DrawItem -= value5;
                }
                field = value;
                library2ListBox = field;
                if (library2ListBox != null)
                {
                    library2ListBox.MouseDown += value2;
                    library2ListBox.MouseMove += value3;
                    library2ListBox.SelectedIndexChanged += value4;
                    library2ListBox.DrawItem += value5;
                }
            }
        }

        /// <summary>
        /// One tooltip serves every control; the combo box and list box handlers overwrite its text
        /// for their own control while the pointer hovers.
        /// </summary>
        internal virtual ToolTip ToolTip1 { get; set; } = null;

        /// <summary>
        /// Selecting a row here sets SelectedStyleCollection, which recomputes the differences and
        /// refreshes both lists.
        /// </summary>
        internal virtual ListView StyleCollectionListView
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = StyleCollectionListView_SelectedIndexChanged;
                ListView styleCollectionListView = field;
                if (styleCollectionListView != null)
                {
                    styleCollectionListView.SelectedIndexChanged -= value2;
                }
                field = value;
                styleCollectionListView = field;
                if (styleCollectionListView != null)
                {
                    styleCollectionListView.SelectedIndexChanged += value2;
                }
            }
        }

        internal virtual Label ChooseStyleCollectionLabel { get; set; } = null;

        internal virtual ImageList StyleCollectionIcons { get; set; } = null;

        internal virtual ColumnHeader StyleCollectionListViewColumnHeader { get; set; } = null;

        internal virtual FolderBrowserDialog OpenLibraryBrowser { get; set; } = null;

        internal virtual ContextMenuStrip Library1ContextMenu { get; set; } = null;

        /// <summary>
        /// UpdateControls enables this only when exactly one entry is selected in list 1 and
        /// library 1 is read-write and at the current version.
        /// </summary>
        internal virtual ToolStripMenuItem Rename1MenuItem
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = Rename1MenuItem_Click;
                ToolStripMenuItem rename1MenuItem = field;
                if (rename1MenuItem != null)
                {
                    rename1MenuItem.Click -= value2;
                }
                field = value;
                rename1MenuItem = field;
                if (rename1MenuItem != null)
                {
                    rename1MenuItem.Click += value2;
                }
            }
        }

        /// <summary>
        /// UpdateControls enables this when at least one entry is selected in list 1 and library 1
        /// is read-write and at the current version.
        /// </summary>
        internal virtual ToolStripMenuItem Delete1MenuItem
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = Delete1MenuItem_Click;
                ToolStripMenuItem delete1MenuItem = field;
                if (delete1MenuItem != null)
                {
                    delete1MenuItem.Click -= value2;
                }
                field = value;
                delete1MenuItem = field;
                if (delete1MenuItem != null)
                {
                    delete1MenuItem.Click += value2;
                }
            }
        }

        internal virtual ContextMenuStrip Library2ContextMenu { get; set; } = null;

        /// <summary>
        /// Same enabling rule as Rename1MenuItem, checked against list 2 and library 2.
        /// </summary>
        internal virtual ToolStripMenuItem Rename2MenuItem
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = Rename2MenuItem_Click;
                ToolStripMenuItem rename2MenuItem = field;
                if (rename2MenuItem != null)
                {
                    rename2MenuItem.Click -= value2;
                }
                field = value;
                rename2MenuItem = field;
                if (rename2MenuItem != null)
                {
                    rename2MenuItem.Click += value2;
                }
            }
        }

        /// <summary>
        /// Same enabling rule as Delete1MenuItem, checked against list 2 and library 2.
        /// </summary>
        internal virtual ToolStripMenuItem Delete2MenuItem
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = Delete2MenuItem_Click;
                ToolStripMenuItem delete2MenuItem = field;
                if (delete2MenuItem != null)
                {
                    delete2MenuItem.Click -= value2;
                }
                field = value;
                delete2MenuItem = field;
                if (delete2MenuItem != null)
                {
                    delete2MenuItem.Click += value2;
                }
            }
        }

        /// <summary>
        /// SelectedIndexChanged loads the chosen library into StyleLibrary1; MouseEnter sets a
        /// tooltip showing the entry's name and path.
        /// </summary>
        internal virtual StyleLibraryComboBox Library1ComboBox
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = Library1ComboBox_SelectedIndexChanged;
                EventHandler value3 = Library1ComboBox_MouseEnter;
                StyleLibraryComboBox library1ComboBox = field;
                if (library1ComboBox != null)
                {
                    library1ComboBox.SelectedIndexChanged -= value2;
                    library1ComboBox.MouseEnter -= value3;
                }
                field = value;
                library1ComboBox = field;
                if (library1ComboBox != null)
                {
                    library1ComboBox.SelectedIndexChanged += value2;
                    library1ComboBox.MouseEnter += value3;
                }
            }
        }

        /// <summary>
        /// Mirror of Library1ComboBox; its selection feeds StyleLibrary2.
        /// </summary>
        internal virtual StyleLibraryComboBox Library2ComboBox
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = Library2ComboBox_SelectedIndexChanged;
                EventHandler value3 = Library2ComboBox_MouseEnter;
                StyleLibraryComboBox library2ComboBox = field;
                if (library2ComboBox != null)
                {
                    library2ComboBox.SelectedIndexChanged -= value2;
                    library2ComboBox.MouseEnter -= value3;
                }

                field = value;
                library2ComboBox = field;
                if (library2ComboBox != null)
                {
                    library2ComboBox.SelectedIndexChanged += value2;
                    library2ComboBox.MouseEnter += value3;
                }
            }
        }

        /// <summary>
        /// UpdateControls enables this from StyleLibrary1.MigrationAllowed; Click migrates library
        /// 1 and recomputes the differences.
        /// </summary>
        internal virtual Button MigrateButton1
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = MigrateButton1_Click;
                Button migrateButton = field;
                if (migrateButton != null)
                {
                    migrateButton.Click -= value2;
                }
                field = value;
                migrateButton = field;
                if (migrateButton != null)
                {
                    migrateButton.Click += value2;
                }
            }
        }

        /// <summary>
        /// UpdateControls enables this from StyleLibrary2.MigrationAllowed; Click migrates library
        /// 2 and recomputes the differences.
        /// </summary>
        internal virtual Button MigrateButton2
        {
            get => field;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = MigrateButton2_Click;
                Button migrateButton = field;
                if (migrateButton != null)
                {
                    migrateButton.Click -= value2;
                }
                field = value;
                migrateButton = field;
                if (migrateButton != null)
                {
                    migrateButton.Click += value2;
                }
            }
        }

        /// <summary>
        /// Read-only, multiline box that UpdateControls and the rename loop fill from
        /// StyleLibrary1.StatusText.
        /// </summary>
        internal virtual TextBox StatusText1 { get; set; } = null;

        /// <summary>
        /// Read-only, multiline box filled from StyleLibrary2.StatusText.
        /// </summary>
        internal virtual TextBox StatusText2 { get; set; } = null;

        /// <summary>
        /// Builds every control, then uses ApplyResources to pull text, layout and images from the
        /// form's resources for the current UI culture, so the constructor must set that culture
        /// before calling it. Layout is suspended on the three group boxes and the form while
        /// children are added, and resumed at the end in one pass. Assigning each wrapped property
        /// here runs its setter, which attaches its event handlers. Both lists are owner-drawn,
        /// sorted and allow extended multi-selection, and both combo boxes are owner-drawn
        /// drop-down lists. NoFilterButton starts checked, so the first refresh shows all styles.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StyleLibraryManager));
            ChooseStyleCollectionLabel = new Label();
            StyleCollectionIcons = new ImageList(components);
            Library1GroupBox = new GroupBox();
            MigrateButton1 = new Button();
            OpenLibrary1Button = new Button();
            Library1ListBox = new ListBox();
            Library1ContextMenu = new ContextMenuStrip();
            Rename1MenuItem = new ToolStripMenuItem();
            Delete1MenuItem = new ToolStripMenuItem();
            Library1ComboBox = new StyleLibraryComboBox();
            StatusText1 = new TextBox();
            FilterGroupBox = new GroupBox();
            UniqueFilterButton = new RadioButton();
            MismatchFilterButton = new RadioButton();
            NoFilterButton = new RadioButton();
            Library2GroupBox = new GroupBox();
            MigrateButton2 = new Button();
            Library2ListBox = new ListBox();
            Library2ContextMenu = new ContextMenuStrip();
            Rename2MenuItem = new ToolStripMenuItem();
            Delete2MenuItem = new ToolStripMenuItem();
            OpenLibrary2Button = new Button();
            NewLibrary2Button = new Button();
            Library2ComboBox = new StyleLibraryComboBox();
            StatusText2 = new TextBox();
            HelpButton = new Button();
            ExitButton = new Button();
            Copy2To1Button = new Button();
            Copy1To2Button = new Button();
            StyleCollectionListView = new ListView();
            StyleCollectionListViewColumnHeader = new ColumnHeader();
            ToolTip1 = new ToolTip(components);
            OpenLibraryBrowser = new FolderBrowserDialog();
            Library1GroupBox.SuspendLayout();
            FilterGroupBox.SuspendLayout();
            Library2GroupBox.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(ChooseStyleCollectionLabel, "ChooseStyleCollectionLabel");
            ChooseStyleCollectionLabel.CausesValidation = false;
            ChooseStyleCollectionLabel.Name = "ChooseStyleCollectionLabel";
            ToolTip1.SetToolTip(ChooseStyleCollectionLabel, resources.GetString("ChooseStyleCollectionLabel.ToolTip"));
            StyleCollectionIcons.ImageSize = (Size)resources.GetObject("StyleCollectionIcons.ImageSize");
            StyleCollectionIcons.ImageStream = (ImageListStreamer)resources.GetObject("StyleCollectionIcons.ImageStream");
            StyleCollectionIcons.TransparentColor = NetColors.Magenta;
            resources.ApplyResources(Library1GroupBox, "Library1GroupBox");
            Library1GroupBox.CausesValidation = false;
            Library1GroupBox.Name = "Library1GroupBox";
            Library1GroupBox.TabStop = false;
            ToolTip1.SetToolTip(Library1GroupBox, resources.GetString("Library1GroupBox.ToolTip"));
            Library1GroupBox.Controls.Add(MigrateButton1);
            Library1GroupBox.Controls.Add(OpenLibrary1Button);
            Library1GroupBox.Controls.Add(Library1ListBox);
            Library1GroupBox.Controls.Add(Library1ComboBox);
            Library1GroupBox.Controls.Add(StatusText1);
            resources.ApplyResources(MigrateButton1, "MigrateButton1");
            MigrateButton1.Name = "MigrateButton1";
            ToolTip1.SetToolTip(MigrateButton1, resources.GetString("MigrateButton1.ToolTip"));
            resources.ApplyResources(OpenLibrary1Button, "OpenLibrary1Button");
            OpenLibrary1Button.Name = "OpenLibrary1Button";
            ToolTip1.SetToolTip(OpenLibrary1Button, resources.GetString("OpenLibrary1Button.ToolTip"));
            resources.ApplyResources(Library1ListBox, "Library1ListBox");
            Library1ListBox.CausesValidation = false;
            Library1ListBox.ContextMenuStrip = Library1ContextMenu;
            Library1ListBox.DrawMode = DrawMode.OwnerDrawFixed;
            Library1ListBox.Name = "Library1ListBox";
            Library1ListBox.SelectionMode = SelectionMode.MultiExtended;
            Library1ListBox.Sorted = true;
            ToolTip1.SetToolTip(Library1ListBox, resources.GetString("Library1ListBox.ToolTip"));
            Library1ContextMenu.Items.AddRange(new ToolStripItem[2] { Rename1MenuItem, Delete1MenuItem });
            resources.ApplyResources(Library1ContextMenu, "Library1ContextMenu");
            resources.ApplyResources(Rename1MenuItem, "Rename1MenuItem");
            Rename1MenuItem.ShortcutKeys = (Keys)Conversions.ToInteger(resources.GetObject("Rename1MenuItem.Shortcut"));
            Rename1MenuItem.ShowShortcutKeys = Conversions.ToBoolean(resources.GetObject("Rename1MenuItem.ShowShortcut"));
            resources.ApplyResources(Delete1MenuItem, "Delete1MenuItem");
            Delete1MenuItem.ShortcutKeys = (Keys)Conversions.ToInteger(resources.GetObject("Delete1MenuItem.Shortcut"));
            Delete1MenuItem.ShowShortcutKeys = Conversions.ToBoolean(resources.GetObject("Delete1MenuItem.ShowShortcut"));
            resources.ApplyResources(Library1ComboBox, "Library1ComboBox");
            Library1ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            Library1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Library1ComboBox.DropDownWidth = 600;
            Library1ComboBox.Name = "Library1ComboBox";
            ToolTip1.SetToolTip(Library1ComboBox, resources.GetString("Library1ComboBox.ToolTip"));
            resources.ApplyResources(StatusText1, "StatusText1");
            StatusText1.Name = "StatusText1";
            ToolTip1.SetToolTip(StatusText1, resources.GetString("StatusText1.ToolTip"));
            StatusText1.ScrollBars = ScrollBars.Vertical;
            StatusText1.WordWrap = true;
            StatusText1.ReadOnly = true;
            StatusText1.Multiline = true;
            resources.ApplyResources(FilterGroupBox, "FilterGroupBox");
            FilterGroupBox.CausesValidation = false;
            FilterGroupBox.Name = "FilterGroupBox";
            FilterGroupBox.TabStop = false;
            ToolTip1.SetToolTip(FilterGroupBox, resources.GetString("FilterGroupBox.ToolTip"));
            FilterGroupBox.Controls.Add(UniqueFilterButton);
            FilterGroupBox.Controls.Add(MismatchFilterButton);
            FilterGroupBox.Controls.Add(NoFilterButton);
            resources.ApplyResources(UniqueFilterButton, "UniqueFilterButton");
            UniqueFilterButton.CausesValidation = false;
            UniqueFilterButton.Name = "UniqueFilterButton";
            ToolTip1.SetToolTip(UniqueFilterButton, resources.GetString("UniqueFilterButton.ToolTip"));
            resources.ApplyResources(MismatchFilterButton, "MismatchFilterButton");
            MismatchFilterButton.CausesValidation = false;
            MismatchFilterButton.Name = "MismatchFilterButton";
            ToolTip1.SetToolTip(MismatchFilterButton, resources.GetString("MismatchFilterButton.ToolTip"));
            resources.ApplyResources(NoFilterButton, "NoFilterButton");
            NoFilterButton.CausesValidation = false;
            NoFilterButton.Checked = true;
            NoFilterButton.Name = "NoFilterButton";
            NoFilterButton.TabStop = true;
            ToolTip1.SetToolTip(NoFilterButton, resources.GetString("NoFilterButton.ToolTip"));
            resources.ApplyResources(Library2GroupBox, "Library2GroupBox");
            Library2GroupBox.CausesValidation = false;
            Library2GroupBox.Name = "Library2GroupBox";
            Library2GroupBox.TabStop = false;
            ToolTip1.SetToolTip(Library2GroupBox, resources.GetString("Library2GroupBox.ToolTip"));
            Library2GroupBox.Controls.Add(MigrateButton2);
            Library2GroupBox.Controls.Add(Library2ListBox);
            Library2GroupBox.Controls.Add(OpenLibrary2Button);
            Library2GroupBox.Controls.Add(NewLibrary2Button);
            Library2GroupBox.Controls.Add(Library2ComboBox);
            Library2GroupBox.Controls.Add(StatusText2);
            resources.ApplyResources(MigrateButton2, "MigrateButton2");
            MigrateButton2.Name = "MigrateButton2";
            ToolTip1.SetToolTip(MigrateButton2, resources.GetString("MigrateButton2.ToolTip"));
            resources.ApplyResources(Library2ListBox, "Library2ListBox");
            Library2ListBox.CausesValidation = false;
            Library2ListBox.ContextMenuStrip = Library2ContextMenu;
            Library2ListBox.DrawMode = DrawMode.OwnerDrawFixed;
            Library2ListBox.Name = "Library2ListBox";
            Library2ListBox.SelectionMode = SelectionMode.MultiExtended;
            Library2ListBox.Sorted = true;
            ToolTip1.SetToolTip(Library2ListBox, resources.GetString("Library2ListBox.ToolTip"));
            Library2ContextMenu.Items.AddRange(new ToolStripItem[2] { Rename2MenuItem, Delete2MenuItem });
            resources.ApplyResources(Library2ContextMenu, "Library2ContextMenu");
            resources.ApplyResources(Rename2MenuItem, "Rename2MenuItem");
            Rename2MenuItem.ShortcutKeys = (Keys)Conversions.ToInteger(resources.GetObject("Rename2MenuItem.Shortcut"));
            Rename2MenuItem.ShowShortcutKeys = Conversions.ToBoolean(resources.GetObject("Rename2MenuItem.ShowShortcut"));
            resources.ApplyResources(Delete2MenuItem, "Delete2MenuItem");
            Delete2MenuItem.ShortcutKeys = (Keys)Conversions.ToInteger(resources.GetObject("Delete2MenuItem.Shortcut"));
            Delete2MenuItem.ShowShortcutKeys = Conversions.ToBoolean(resources.GetObject("Delete2MenuItem.ShowShortcut"));
            resources.ApplyResources(OpenLibrary2Button, "OpenLibrary2Button");
            OpenLibrary2Button.Name = "OpenLibrary2Button";
            ToolTip1.SetToolTip(OpenLibrary2Button, resources.GetString("OpenLibrary2Button.ToolTip"));
            resources.ApplyResources(NewLibrary2Button, "NewLibrary2Button");
            NewLibrary2Button.Name = "NewLibrary2Button";
            ToolTip1.SetToolTip(NewLibrary2Button, resources.GetString("NewLibrary2Button.ToolTip"));
            resources.ApplyResources(Library2ComboBox, "Library2ComboBox");
            Library2ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            Library2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            Library2ComboBox.DropDownWidth = 600;
            Library2ComboBox.Name = "Library2ComboBox";
            ToolTip1.SetToolTip(Library2ComboBox, resources.GetString("Library2ComboBox.ToolTip"));
            resources.ApplyResources(StatusText2, "StatusText2");
            StatusText2.Name = "StatusText2";
            ToolTip1.SetToolTip(StatusText2, resources.GetString("StatusText2.ToolTip"));
            StatusText2.ScrollBars = ScrollBars.Vertical;
            StatusText2.WordWrap = true;
            StatusText2.ReadOnly = true;
            StatusText2.Multiline = true;
            resources.ApplyResources(HelpButton, "HelpButton");
            HelpButton.CausesValidation = false;
            HelpButton.Name = "HelpButton";
            ToolTip1.SetToolTip(HelpButton, resources.GetString("HelpButton.ToolTip"));
            resources.ApplyResources(ExitButton, "ExitButton");
            ExitButton.CausesValidation = false;
            ExitButton.DialogResult = DialogResult.OK;
            ExitButton.Name = "ExitButton";
            ToolTip1.SetToolTip(ExitButton, resources.GetString("ExitButton.ToolTip"));
            resources.ApplyResources(Copy2To1Button, "Copy2To1Button");
            Copy2To1Button.CausesValidation = false;
            Copy2To1Button.DialogResult = DialogResult.Cancel;
            Copy2To1Button.Name = "Copy2To1Button";
            ToolTip1.SetToolTip(Copy2To1Button, resources.GetString("Copy2To1Button.ToolTip"));
            resources.ApplyResources(Copy1To2Button, "Copy1To2Button");
            Copy1To2Button.CausesValidation = false;
            Copy1To2Button.DialogResult = DialogResult.Cancel;
            Copy1To2Button.Name = "Copy1To2Button";
            ToolTip1.SetToolTip(Copy1To2Button, resources.GetString("Copy1To2Button.ToolTip"));
            resources.ApplyResources(StyleCollectionListView, "StyleCollectionListView");
            StyleCollectionListView.CausesValidation = false;
            StyleCollectionListView.Name = "StyleCollectionListView";
            ToolTip1.SetToolTip(StyleCollectionListView, resources.GetString("StyleCollectionListView.ToolTip"));
            StyleCollectionListView.Columns.AddRange(new ColumnHeader[1] { StyleCollectionListViewColumnHeader });
            StyleCollectionListView.FullRowSelect = true;
            StyleCollectionListView.HeaderStyle = ColumnHeaderStyle.None;
            StyleCollectionListView.HideSelection = false;
            StyleCollectionListView.LargeImageList = StyleCollectionIcons;
            StyleCollectionListView.MultiSelect = false;
            StyleCollectionListView.SmallImageList = StyleCollectionIcons;
            StyleCollectionListView.Sorting = SortOrder.Ascending;
            StyleCollectionListView.View = View.Details;
            resources.ApplyResources(StyleCollectionListViewColumnHeader, "StyleCollectionListViewColumnHeader");
            resources.ApplyResources(OpenLibraryBrowser, "OpenLibraryBrowser");
            OpenLibraryBrowser.ShowNewFolderButton = false;
            AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            AccessibleName = resources.GetString("$this.AccessibleName");
            AutoScaleBaseSize = (Size)resources.GetObject("$this.AutoScaleBaseSize");
            AutoScroll = (bool)resources.GetObject("$this.AutoScroll");
            AutoScrollMargin = (Size)resources.GetObject("$this.AutoScrollMargin");
            AutoScrollMinSize = (Size)resources.GetObject("$this.AutoScrollMinSize");
            BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
            ClientSize = (Size)resources.GetObject("$this.ClientSize");
            Controls.Add(StyleCollectionListView);
            Controls.Add(ExitButton);
            Controls.Add(HelpButton);
            Controls.Add(Library2GroupBox);
            Controls.Add(FilterGroupBox);
            Controls.Add(Library1GroupBox);
            Controls.Add(ChooseStyleCollectionLabel);
            Controls.Add(Copy1To2Button);
            Controls.Add(Copy2To1Button);
            Enabled = (bool)resources.GetObject("$this.Enabled");
            Font = (Font)resources.GetObject("$this.Font");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            ImeMode = (ImeMode)resources.GetObject("$this.ImeMode");
            Location = (Point)resources.GetObject("$this.Location");
            MaximizeBox = false;
            MaximumSize = (Size)resources.GetObject("$this.MaximumSize");
            MinimumSize = (Size)resources.GetObject("$this.MinimumSize");
            Name = "StyleLibraryManager";
            RightToLeft = (RightToLeft)resources.GetObject("$this.RightToLeft");
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = (FormStartPosition)resources.GetObject("$this.StartPosition");
            Text = resources.GetString("$this.Text");
            ToolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));

            Library1GroupBox.ResumeLayout(false);
            FilterGroupBox.ResumeLayout(false);
            Library2GroupBox.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Shared accessor for the resource manager over this assembly's
        /// StyleLibraryManager.Resources, created once by the static initializer of _slmResources.
        /// </summary>
        public static ResourceManager SlmResources => _slmResources;

        /// <summary>
        /// Changing the collection recomputes the match status in both libraries for that
        /// collection and refills both lists; assigning the current value again does nothing.
        /// </summary>
        private StyleLibraryInfo SelectedStyleCollection
        {
            get => _selectedStyleCollection;
            set
            {
                // The new value must be non-null, because its InternalName is read right after the
                // assignment.
                if (value != _selectedStyleCollection)
                {
                    _selectedStyleCollection = value;
                    string internalName = SelectedStyleCollection.InternalName;
                    // DetermineDifferences takes the libraries by reference, so copies go in and
                    // the results come back through the setters below. When the references come
                    // back unchanged those setters do nothing; otherwise each runs its own
                    // comparison and refresh.
                    StyleLibrary styleLibrary1 = StyleLibrary1;
                    StyleLibrary styleLibrary2 = StyleLibrary2;
                    StyleLibrary.DetermineDifferences(ref internalName, ref styleLibrary1, ref styleLibrary2);
                    StyleLibrary2 = styleLibrary2;
                    StyleLibrary1 = styleLibrary1;
                    bool recursing = default;
                    RefreshLibraryListBoxes(ref recursing);
                }
            }
        }

        /// <summary>
        /// Setting a different library recomputes the differences against StyleLibrary2 for the
        /// selected collection and refreshes both lists. The backing fields themselves are passed
        /// by reference, so whatever DetermineDifferences writes lands directly, without running
        /// the setters again. A collection must already be selected, because its InternalName is
        /// read.
        /// </summary>
        private StyleLibrary StyleLibrary1
        {
            get => _styleLibrary1;
            set
            {
                if (value != _styleLibrary1)
                {
                    _styleLibrary1 = value;
                    string internalName = SelectedStyleCollection.InternalName;
                    StyleLibrary.DetermineDifferences(ref internalName, ref _styleLibrary1, ref _styleLibrary2);
                    bool recursing = default;
                    RefreshLibraryListBoxes(ref recursing);
                }
            }
        }

        /// <summary>
        /// Same as StyleLibrary1 for the right side. Both setters make the same
        /// DetermineDifferences call, so a change on either side updates the match status shown in
        /// both lists.
        /// </summary>
        private StyleLibrary StyleLibrary2
        {
            get => _styleLibrary2;
            set
            {
                if (value != _styleLibrary2)
                {
                    _styleLibrary2 = value;
                    string internalName = SelectedStyleCollection.InternalName;
                    StyleLibrary.DetermineDifferences(ref internalName, ref _styleLibrary1, ref _styleLibrary2);
                    bool recursing = default;
                    RefreshLibraryListBoxes(ref recursing);
                }
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its common dialogs and clipboard.
        /// Application.Run shows the form and pumps messages until the form closes.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.Run(new StyleLibraryManager());
        }

        /// <summary>
        /// The handlers for Load and HelpRequested are attached, and m_DeepStylesArray is created,
        /// before anything else. The thread's culture and UI culture are set from the style
        /// manager's locale before InitializeComponent, because ApplyResources reads localized text
        /// and layout for the current UI culture.
        /// </summary>
        public StyleLibraryManager()
        {
            base.Load += Main_Load;
            base.HelpRequested += MyBase_HelpRequested;
            m_DeepStylesArray = new ArrayList();
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Autodesk.AutodeskInventor.StyleManager.Utilities.CurrentLocaleName);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Autodesk.AutodeskInventor.StyleManager.Utilities.CurrentLocaleName);
            InitializeComponent();
        }

        /// <summary>
        /// When disposing explicitly, releases the components container (the image list and the
        /// tooltip), then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the style manager, fills the collection list, points both sides at the first
        /// library and selects the first collection, which triggers the first comparison and
        /// refresh. Only the StyleManager construction is guarded: on failure it shows a localized
        /// error, closes the form and ends the application through ProjectData.EndApp.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private void Main_Load(object sender, EventArgs e)
        {
            // The AppStarting cursor marks the form busy while it loads; it is reset to Default at
            // the end.
            Cursor.Current = Cursors.AppStarting;
            string theVersion = "2027";
            // Any {0} placeholder in the resource title receives theVersion; a title without a
            // placeholder is left unchanged.
            Text = string.Format(Text, theVersion);
            try
            {
                _styleManager = new Autodesk.AutodeskInventor.StyleManager.StyleManager();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                string strName = "StyleManagerInitializationFailedMessage";
                string item = "";
                string item2 = "";
                string item3 = "";
                // SafeLoadString looks the text up by resource name in the style manager's
                // resources; the empty strings fill its optional arguments.
                string strName2 = SafeLoadString(ref strName, ref item, ref item2, ref item3);
                strName = "StyleManagerErrorCaption";
                item3 = "";
                item2 = "";
                item = "";
                string strName3 = SafeLoadString(ref strName, ref item3, ref item2, ref item);
                MessageBox.Show(strName2, strName3, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Close();
                ProjectData.EndApp();
                ProjectData.ClearProjectError();
            }

            // Replaces the designer's image list with the style manager's icons, so each
            // StyleLibraryInfo.IconIndex indexes into that list.
            StyleCollectionListView.LargeImageList = Autodesk.AutodeskInventor.StyleManager.StyleManager.Icons;
            StyleCollectionListView.SmallImageList = Autodesk.AutodeskInventor.StyleManager.StyleManager.Icons;
            foreach (StyleLibraryInfo item4 in Autodesk.AutodeskInventor.StyleManager.StyleLibrary.StyleLibraryInfos)
            {
                // Only collections with a file name get a row; those with a null or empty FileName
                // are skipped.
                if (!string.IsNullOrEmpty(item4.FileName))
                {
                    // Tag keeps the StyleLibraryInfo so the selection handler can recover it; the
                    // row text is the name at index 0.
                    ListViewItem lItem = new ListViewItem(item4.get_Name(0).Text)
                    {
                        ImageIndex = item4.IconIndex,
                        Tag = item4
                    };

                    StyleCollectionListView.Items.Add(lItem);
                }
            }

            // With no libraries at all, both library fields stay null, so the refresh adds nothing
            // and UpdateControls skips its work.
            if (Autodesk.AutodeskInventor.StyleManager.StyleManager.AllStyleLibraries.Count != 0)
            {
                StyleLibraryManager styleLibraryManager = this;
                // Name-map item 0 is read late-bound for its StyleLibraryPath. GetStyleLibrary
                // takes the path by reference, and whatever it leaves there is written back to the
                // item.
                object styleLibraryPath = RuntimeHelpers.GetObjectValue(Autodesk.AutodeskInventor.StyleManager.StyleManager.StyleLibraryNameMap[0]);
                string name = Conversions.ToString(NewLateBinding.LateGet(styleLibraryPath, null, "StyleLibraryPath", new object[0], null, null, null));
                StyleLibrary styleLibrary = Autodesk.AutodeskInventor.StyleManager.StyleManager.GetStyleLibrary(ref name);
                NewLateBinding.LateSetComplex(styleLibraryPath, null, "StyleLibraryPath", new object[1] { name }, null, null, OptimisticSet: true, RValueBase: true);
                // The fields are written directly, not through the setters, because the setters
                // read SelectedStyleCollection.InternalName and no collection is selected yet.
                styleLibraryManager._styleLibrary1 = styleLibrary;
                _styleLibrary2 = _styleLibrary1;
                // Both boxes show that library; selecting the same one again changes no side.
                Library1ComboBox.SelectedIndex = 0;
                Library2ComboBox.SelectedIndex = 0;
            }

            // Selecting the first row raises SelectedIndexChanged, which sets
            // SelectedStyleCollection and so runs the first comparison and refresh. The list view
            // sorts ascending, so this row holds the first name alphabetically.
            if (StyleCollectionListView.Items.Count > 0)
            {
                StyleCollectionListView.Items[0].Selected = true;
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Deselection also raises this event, with no items selected. That case is ignored, so the
        /// previous collection stays current until a new row is chosen; MultiSelect is off, so at
        /// most one row is selected.
        /// </summary>
        private void StyleCollectionListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (StyleCollectionListView.SelectedItems.Count == 1)
            {
                SelectedStyleCollection = (StyleLibraryInfo)StyleCollectionListView.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Loads the library for the chosen combo entry and assigns it to StyleLibrary1, whose
        /// setter recomputes and refreshes when it differs from the current library. The entry's
        /// StyleLibraryPath is read late-bound, passed by reference, and then written back in case
        /// GetStyleLibrary changed it.
        /// </summary>
        private void Library1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            object styleLibraryNameMapItem = RuntimeHelpers.GetObjectValue(Library1ComboBox.SelectedItem);
            string name = Conversions.ToString(NewLateBinding.LateGet(styleLibraryNameMapItem, null, "StyleLibraryPath", new object[0], null, null, null));
            StyleLibrary styleLibrary = Autodesk.AutodeskInventor.StyleManager.StyleManager.GetStyleLibrary(ref name);
            NewLateBinding.LateSetComplex(styleLibraryNameMapItem, null, "StyleLibraryPath", new object[1] { name }, null, null, OptimisticSet: true, RValueBase: true);
            StyleLibrary1 = styleLibrary;
        }

        /// <summary>
        /// Mirror of Library1ComboBox_SelectedIndexChanged; the loaded library goes to
        /// StyleLibrary2.
        /// </summary>
        private void Library2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            object styleLibraryNameMapItem = RuntimeHelpers.GetObjectValue(Library2ComboBox.SelectedItem);
            string name = Conversions.ToString(NewLateBinding.LateGet(styleLibraryNameMapItem, null, "StyleLibraryPath", new object[0], null, null, null));
            StyleLibrary styleLibrary = Autodesk.AutodeskInventor.StyleManager.StyleManager.GetStyleLibrary(ref name);
            NewLateBinding.LateSetComplex(styleLibraryNameMapItem, null, "StyleLibraryPath", new object[1] { name }, null, null, OptimisticSet: true, RValueBase: true);
            StyleLibrary2 = styleLibrary;
        }

        /// <summary>
        /// While the pointer is over the box, sets its tooltip to the name followed by the path in
        /// parentheses. For example, name Default and path C:\Styles give "Default (C:\Styles)".
        /// With nothing selected, the previous tooltip stays.
        /// </summary>
        private void Library1ComboBox_MouseEnter(object sender, EventArgs e)
        {
            StyleLibraryNameMapItem selectedItem = (StyleLibraryNameMapItem)Library1ComboBox.SelectedItem;
            if (selectedItem != null)
            {
                string cboToolTip = $"{selectedItem.Name} ({selectedItem.StyleLibraryPath})";
                ToolTip1.SetToolTip(Library1ComboBox, cboToolTip);
            }
        }

        /// <summary>
        /// Mirror of Library1ComboBox_MouseEnter for the right combo box.
        /// </summary>
        private void Library2ComboBox_MouseEnter(object sender, EventArgs e)
        {
            StyleLibraryNameMapItem selectedItem = (StyleLibraryNameMapItem)Library2ComboBox.SelectedItem;
            if (selectedItem != null)
            {
                string cboToolTip = $"{selectedItem.Name} ({selectedItem.StyleLibraryPath})";
                ToolTip1.SetToolTip(Library2ComboBox, cboToolTip);
            }
        }

        /// <summary>
        /// Adjusts the selection before the context menu opens, locating the pointer from
        /// Cursor.Position converted to list coordinates. A press on empty space, where
        /// IndexFromPoint returns -1, clears the whole selection; on an empty list lastIndex is -1,
        /// so the loop runs zero times. A right press on an unselected entry makes it the only
        /// selection, so Rename and Delete act on the entry under the pointer; a right press on an
        /// already selected entry keeps a multi-selection intact.
        /// </summary>
        private void Library1ListBox_MouseDown(object sender, MouseEventArgs e)
        {
            Point point = Library1ListBox.PointToClient(Cursor.Position);
            int nIndex = Library1ListBox.IndexFromPoint(point);
            if (nIndex == -1)
            {
                int lastIndex = checked(Library1ListBox.Items.Count - 1);
                for (int i = 0; i <= lastIndex; i = checked(i + 1))
                {
                    if (Library1ListBox.GetSelected(i))
                    {
                        Library1ListBox.SetSelected(i, value: false);
                    }
                }

                return;
            }

            if (e.Button == MouseButtons.Right && !Library1ListBox.SelectedIndices.Contains(nIndex))
            {
                int lastIndex = checked(Library1ListBox.Items.Count - 1);
                for (int j = 0; j <= lastIndex; j = checked(j + 1))
                {
                    if (Library1ListBox.GetSelected(j) && j != nIndex)
                    {
                        Library1ListBox.SetSelected(j, value: false);
                    }
                }

                if (!Library1ListBox.GetSelected(nIndex))
                {
                    Library1ListBox.SetSelected(nIndex, value: true);
                }
            }
        }

        /// <summary>
        /// Sets the list's tooltip to the text of the entry under the pointer; over empty space the
        /// last text stays.
        /// </summary>
        private void Library1ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            Point point = Library1ListBox.PointToClient(Cursor.Position);
            int nIndex = Library1ListBox.IndexFromPoint(point);
            if (nIndex > -1)
            {
                object localListItem = RuntimeHelpers.GetObjectValue(Library1ListBox.Items[nIndex]);
                string strTooltipText = Library1ListBox.GetItemText(RuntimeHelpers.GetObjectValue(localListItem));
                ToolTip1.SetToolTip(Library1ListBox, strTooltipText);
            }
        }

        /// <summary>
        /// Mirror of Library1ListBox_MouseDown for the right list.
        /// </summary>
        private void Library2ListBox_MouseDown(object sender, MouseEventArgs e)
        {
            Point point = Library2ListBox.PointToClient(Cursor.Position);
            int nIndex = Library2ListBox.IndexFromPoint(point);
            if (nIndex == -1)
            {
                int lastIndex = checked(Library2ListBox.Items.Count - 1);
                for (int i = 0; i <= lastIndex; i = checked(i + 1))
                {
                    if (Library2ListBox.GetSelected(i))
                    {
                        Library2ListBox.SetSelected(i, value: false);
                    }
                }

                return;
            }

            if (e.Button == MouseButtons.Right && !Library2ListBox.SelectedIndices.Contains(nIndex))
            {
                int lastIndex = checked(Library2ListBox.Items.Count - 1);
                for (int j = 0; j <= lastIndex; j = checked(j + 1))
                {
                    if (Library2ListBox.GetSelected(j) && j != nIndex)
                    {
                        Library2ListBox.SetSelected(j, value: false);
                    }
                }

                if (!Library2ListBox.GetSelected(nIndex))
                {
                    Library2ListBox.SetSelected(nIndex, value: true);
                }
            }
        }

        /// <summary>
        /// Mirror of Library1ListBox_MouseMove for the right list.
        /// </summary>
        private void Library2ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            Point point = Library2ListBox.PointToClient(Cursor.Position);
            int nIndex = Library2ListBox.IndexFromPoint(point);
            if (nIndex > -1)
            {
                object localListItem = RuntimeHelpers.GetObjectValue(Library2ListBox.Items[nIndex]);
                string strTooltipText = Library2ListBox.GetItemText(RuntimeHelpers.GetObjectValue(localListItem));
                ToolTip1.SetToolTip(Library2ListBox, strTooltipText);
            }
        }

        /// <summary>
        /// Any selection change only re-evaluates which commands are enabled; the lists are not
        /// refilled.
        /// </summary>
        private void Library1ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void Library2ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// All three filter buttons simply refill both lists; RefreshLibraryListBoxes reads which
        /// radio button is checked.
        /// </summary>
        private void NoFilterButton_Click(object sender, EventArgs e)
        {
            bool recursing = default;
            RefreshLibraryListBoxes(ref recursing);
        }

        private void MismatchFilterButton_Click(object sender, EventArgs e)
        {
            bool recursing = default;
            RefreshLibraryListBoxes(ref recursing);
        }

        private void UniqueFilterButton_Click(object sender, EventArgs e)
        {
            bool recursing = default;
            RefreshLibraryListBoxes(ref recursing);
        }

        /// <summary>
        /// Asks for a new library name. On OK it registers the library with the style manager and
        /// writes back the name AddNamedUserStyleLibrary may have adjusted. It then selects the
        /// last combo entry, which loads that library into StyleLibrary2 through
        /// Library2ComboBox_SelectedIndexChanged. Cancel changes nothing.
        /// </summary>
        private void NewLibrary2Button_Click(object sender, EventArgs e)
        {
            CreateStyleLibraryDialog crtStyleLibraryDlg = new CreateStyleLibraryDialog();
            if (crtStyleLibraryDlg.ShowDialog(this) == DialogResult.OK)
            {
                TextBox newLibraryTextBox = crtStyleLibraryDlg.NewLibraryTextBox;
                string fileName = newLibraryTextBox.Text;
                Autodesk.AutodeskInventor.StyleManager.StyleManager.AddNamedUserStyleLibrary(ref fileName);
                newLibraryTextBox.Text = fileName;
                Library2ComboBox.SelectedIndex = checked(Library2ComboBox.Items.Count - 1);
            }
        }

        /// <summary>
        /// Opens _helpPage in the style manager's help file; MyBase_HelpRequested does the same for
        /// F1.
        /// </summary>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            string helpFileName = Utilities.HelpFileName;
            string theTopic = _helpPage;
            Autodesk.AutodeskInventor.StyleManager.Utilities.DisplayHelpTopic(ref helpFileName, ref theTopic);
        }

        /// <summary>
        /// Marking the event handled stops the default F1 handling from running as well.
        /// </summary>
        private void MyBase_HelpRequested(object sender, HelpEventArgs e)
        {
            string helpFileName = Utilities.HelpFileName;
            string theTopic = _helpPage;
            Autodesk.AutodeskInventor.StyleManager.Utilities.DisplayHelpTopic(ref helpFileName, ref theTopic);
            e.Handled = true;
        }

        /// <summary>
        /// Closing the main form ends Application.Run in Main.
        /// </summary>
        private void ExitButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Deletes each selected style from library 1 in list order, and stops at the first one
        /// DeleteStyle refuses, leaving the rest in place. Afterwards the differences are
        /// recomputed and both lists refilled, which also clears the selection.
        /// </summary>
        private void Delete1MenuItem_Click(object sender, EventArgs e)
        {
            foreach (Autodesk.AutodeskInventor.StyleManager.Style selectedStyle in Library1ListBox.SelectedItems)
            {
                Autodesk.AutodeskInventor.StyleManager.Style selectedItem = selectedStyle;
                if (!StyleLibrary1.DeleteStyle(ref selectedItem))
                {
                    break;
                }
            }

            // These are the shared closing steps of every command that changes a library. The
            // copies go through DetermineDifferences by reference and come back through the
            // setters, which do nothing when the references are unchanged.
            string styleCollectionName = SelectedStyleCollection.InternalName;
            StyleLibrary styleLibrary = StyleLibrary1;
            StyleLibrary styleLibrary2 = StyleLibrary2;
            StyleLibrary.DetermineDifferences(ref styleCollectionName, ref styleLibrary, ref styleLibrary2);
            StyleLibrary2 = styleLibrary2;
            StyleLibrary1 = styleLibrary;
            bool recursing = default;
            RefreshLibraryListBoxes(ref recursing);
        }

        /// <summary>
        /// Mirror of Delete1MenuItem_Click: deletes from library 2 and stops at the first refusal.
        /// </summary>
        private void Delete2MenuItem_Click(object sender, EventArgs e)
        {
            foreach (Autodesk.AutodeskInventor.StyleManager.Style selectedStyle in Library2ListBox.SelectedItems)
            {
                Autodesk.AutodeskInventor.StyleManager.Style selectedItem = selectedStyle;
                if (!StyleLibrary2.DeleteStyle(ref selectedItem))
                {
                    break;
                }
            }

            string styleCollectionName = SelectedStyleCollection.InternalName;
            StyleLibrary styleLibrary = StyleLibrary1;
            StyleLibrary styleLibrary2 = StyleLibrary2;
            StyleLibrary.DetermineDifferences(ref styleCollectionName, ref styleLibrary, ref styleLibrary2);
            StyleLibrary2 = styleLibrary2;
            StyleLibrary1 = styleLibrary;
            bool recursing = default;
            RefreshLibraryListBoxes(ref recursing);
        }

        /// <summary>
        /// Guards the index: DrawItem can be raised with an index of -1 when the list has no
        /// entries, and an index past Count would throw in DrawItemHelper.
        /// </summary>
        private void Library1ListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index >= 0 && e.Index < Library1ListBox.Items.Count)
            {
                DrawItemHelper(ref sender, ref e);
            }
        }

        /// <summary>
        /// Same index guard for the right list.
        /// </summary>
        private void Library2ListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index >= 0 && e.Index < Library2ListBox.Items.Count)
            {
                DrawItemHelper(ref sender, ref e);
            }
        }

        /// <summary>
        /// After the warning is accepted, shows the rename dialog for the single selected style,
        /// prefilled with its current name. The dialog reopens until the user cancels, leaves the
        /// new name equal to the current one, or RenameStyle returns true. Only in that last case
        /// are the differences recomputed and the lists refilled.
        /// </summary>
        private void Rename1MenuItem_Click(object sender, EventArgs e)
        {
            if (ShowRenameWarningDialog())
            {
                // The menu item is enabled only with exactly one selection, so SelectedItem is
                // that style.
                Autodesk.AutodeskInventor.StyleManager.Style editItem = (Autodesk.AutodeskInventor.StyleManager.Style)Library1ListBox.SelectedItem;
                RenameStyleDialog renameDlg = new RenameStyleDialog();
                renameDlg.CurrentNameTextBox.Text = editItem.get_Name(0).Text;
                bool canceled = default;
                while (!canceled && renameDlg.ShowDialog(this) != DialogResult.Cancel)
                {
                    // TextCompare false makes this a binary, case-sensitive comparison, so a
                    // change of letter case alone counts as a new name.
                    if (Operators.CompareString(renameDlg.CurrentNameTextBox.Text, renameDlg.NewNameTextBox.Text, TextCompare: false) == 0)
                    {
                        break;
                    }

                    TextBox textBox;
                    // The name goes to RenameStyle by reference, and whatever comes back is
                    // written into the dialog's text box, so a reopened dialog shows that value.
                    string name = (textBox = renameDlg.NewNameTextBox).Text;
                    canceled = StyleLibrary1.RenameStyle(ref editItem, ref name);
                    textBox.Text = name;
                    // A refused name reopens the dialog; the status box tells why.
                    StatusText1.Text = StyleLibrary1.StatusText;
                }

                if (canceled)
                {
                    string styleCollectionName = SelectedStyleCollection.InternalName;
                    StyleLibrary styleLibrary = StyleLibrary1;
                    StyleLibrary styleLibrary2 = StyleLibrary2;
                    StyleLibrary.DetermineDifferences(ref styleCollectionName, ref styleLibrary, ref styleLibrary2);
                    StyleLibrary2 = styleLibrary2;
                    StyleLibrary1 = styleLibrary;
                    bool recursing = default;
                    RefreshLibraryListBoxes(ref recursing);
                }
            }
        }

        /// <summary>
        /// Returns true without asking once the warning has been switched off; otherwise returns
        /// true only for a Yes answer. Ticking the do-not-ask box switches the warning off
        /// whichever button was pressed, and because _renameWarningEnabled is static it stays off
        /// for the rest of the process.
        /// </summary>
        private bool ShowRenameWarningDialog()
        {
            bool result;

            if (!_renameWarningEnabled)
            {
                result = true;
            }
            else
            {
                RenameWarningDialog renameWarningDlg = new RenameWarningDialog();
                DialogResult dlgResult = renameWarningDlg.ShowDialog(this);
                if (renameWarningDlg.DoNotAskCheckBox.Checked)
                {
                    _renameWarningEnabled = false;
                }

                result = dlgResult == DialogResult.Yes;
            }

            return result;
        }

        /// <summary>
        /// Same flow as Rename1MenuItem_Click, run against library 2 and StatusText2.
        /// </summary>
        private void Rename2MenuItem_Click(object sender, EventArgs e)
        {
            if (ShowRenameWarningDialog())
            {
                Autodesk.AutodeskInventor.StyleManager.Style editItem = (Autodesk.AutodeskInventor.StyleManager.Style)Library2ListBox.SelectedItem;
                RenameStyleDialog renameDlg = new RenameStyleDialog();
                renameDlg.CurrentNameTextBox.Text = editItem.get_Name(0).Text;
                bool canceled = default;
                while (!canceled && renameDlg.ShowDialog(this) != DialogResult.Cancel)
                {
                    if (Operators.CompareString(renameDlg.CurrentNameTextBox.Text, renameDlg.NewNameTextBox.Text, TextCompare: false) == 0)
                    {
                        break;
                    }

                    TextBox textBox;
                    string name = (textBox = renameDlg.NewNameTextBox).Text;
                    canceled = StyleLibrary2.RenameStyle(ref editItem, ref name);
                    textBox.Text = name;
                    // After each attempt the status box shows the library's StatusText, so a
                    // refused name is explained before the dialog reopens.
                    StatusText2.Text = StyleLibrary2.StatusText;
                }

                if (canceled)
                {
                    string styleCollectionName = SelectedStyleCollection.InternalName;
                    StyleLibrary styleLibrary = StyleLibrary1;
                    StyleLibrary styleLibrary2 = StyleLibrary2;
                    StyleLibrary.DetermineDifferences(ref styleCollectionName, ref styleLibrary, ref styleLibrary2);
                    StyleLibrary2 = styleLibrary2;
                    StyleLibrary1 = styleLibrary;
                    bool recursing = default;
                    RefreshLibraryListBoxes(ref recursing);
                }
            }
        }

        /// <summary>
        /// Migrates library 1 under a wait cursor, then recomputes the differences and refills both
        /// lists, so UpdateControls picks up the library's new version status and migration flag.
        /// </summary>
        private void MigrateButton1_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            StyleLibrary1.Migrate();
            string styleCollectionName = SelectedStyleCollection.InternalName;
            StyleLibrary styleLibrary = StyleLibrary1;
            StyleLibrary styleLibrary2 = StyleLibrary2;
            StyleLibrary.DetermineDifferences(ref styleCollectionName, ref styleLibrary, ref styleLibrary2);
            StyleLibrary2 = styleLibrary2;
            StyleLibrary1 = styleLibrary;
            bool recursing = default;
            RefreshLibraryListBoxes(ref recursing);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Mirror of MigrateButton1_Click for library 2.
        /// </summary>
        private void MigrateButton2_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            StyleLibrary2.Migrate();
            string styleCollectionName = SelectedStyleCollection.InternalName;
            StyleLibrary styleLibrary = StyleLibrary1;
            StyleLibrary styleLibrary2 = StyleLibrary2;
            StyleLibrary.DetermineDifferences(ref styleCollectionName, ref styleLibrary, ref styleLibrary2);
            StyleLibrary2 = styleLibrary2;
            StyleLibrary1 = styleLibrary;
            bool recursing = default;
            RefreshLibraryListBoxes(ref recursing);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Refills both lists from the selected collection of each library. A style is kept when no
        /// filter is set, when the mismatch filter is on and its MatchStatus is kSourceHasNoMatch,
        /// or when the unique filter is on and its status is kDestinationHasNoMatch. Each side is
        /// cleared and filled inside BeginUpdate/EndUpdate so it repaints once, and UpdateControls
        /// runs last so command states match the new, empty selection.
        /// </summary>
        private void RefreshLibraryListBoxes([Optional][DefaultParameterValue(false)] ref bool recursing)
        {
            Library1ListBox.BeginUpdate();
            Library1ListBox.Items.Clear();
            // HorizontalExtent is reset here and then raised to the widest style measured, so the
            // horizontal scroll range fits the longest name.
            Library1ListBox.HorizontalExtent = 0;
            if (StyleLibrary1 != null)
            {
                // Widths are measured with a Graphics object bound to this list, so they use its
                // device.
                Graphics g = Library1ListBox.CreateGraphics();
                string styleCollectionName = SelectedStyleCollection.InternalName;
                // A library without this collection returns null here, and its list stays empty.
                Autodesk.AutodeskInventor.StyleManager.StyleCollection styColl = StyleLibrary1.GetStyleCollection(ref styleCollectionName);
                if (styColl != null)
                {
                    foreach (object item in styColl.Styles)
                    {
                        Autodesk.AutodeskInventor.StyleManager.Style oStyle = (Autodesk.AutodeskInventor.StyleManager.Style)item;
                        if (NoFilterButton.Checked)
                        {
                            Library1ListBox.Items.Add(oStyle);
                        }
                        else if (MismatchFilterButton.Checked && oStyle.MatchStatus == Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kSourceHasNoMatch)
                        {
                            Library1ListBox.Items.Add(oStyle);
                        }
                        else if (UniqueFilterButton.Checked && oStyle.MatchStatus == Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kDestinationHasNoMatch)
                        {
                            Library1ListBox.Items.Add(oStyle);
                        }

                        // The width is measured for every style in the collection, filtered out or
                        // not, using the bold variant GetFont picks for unmatched styles. For
                        // example, widths of 120.4 and 87.6 round to 120 and 88, and the extent
                        // ends at 120.
                        Font listFont = Library1ListBox.Font;
                        int oWidth = checked((int)Math.Round(g.MeasureString(oStyle.ToString(), GetFont(ref oStyle, ref listFont)).Width));
                        if (oWidth > Library1ListBox.HorizontalExtent)
                        {
                            Library1ListBox.HorizontalExtent = oWidth;
                        }
                    }
                }
            }

            if (Library1ListBox.Items.Count == 1)
            {
                Library1ListBox.DrawMode = DrawMode.Normal;
                Library1ListBox.DrawMode = DrawMode.OwnerDrawFixed;
            }

            Library1ListBox.EndUpdate();

            // Second pass: the same steps for the right list and library 2.
            Library2ListBox.BeginUpdate();
            Library2ListBox.Items.Clear();
            Library2ListBox.HorizontalExtent = 0;
            if (StyleLibrary2 != null)
            {
                Graphics g = Library2ListBox.CreateGraphics();
                string styleCollectionName = SelectedStyleCollection.InternalName;
                Autodesk.AutodeskInventor.StyleManager.StyleCollection styColl = StyleLibrary2.GetStyleCollection(ref styleCollectionName);
                if (styColl != null)
                {
                    foreach (object item2 in styColl.Styles)
                    {
                        Autodesk.AutodeskInventor.StyleManager.Style oStyle = (Autodesk.AutodeskInventor.StyleManager.Style)item2;
                        if (NoFilterButton.Checked)
                        {
                            Library2ListBox.Items.Add(oStyle);
                        }
                        else if (MismatchFilterButton.Checked && oStyle.MatchStatus == Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kSourceHasNoMatch)
                        {
                            Library2ListBox.Items.Add(oStyle);
                        }
                        else if (UniqueFilterButton.Checked && oStyle.MatchStatus == Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kDestinationHasNoMatch)
                        {
                            Library2ListBox.Items.Add(oStyle);
                        }

                        Font listFont = Library2ListBox.Font;
                        int oWidth = checked((int)Math.Round(g.MeasureString(oStyle.ToString(), GetFont(ref oStyle, ref listFont)).Width));
                        if (oWidth > Library2ListBox.HorizontalExtent)
                        {
                            Library2ListBox.HorizontalExtent = oWidth;
                        }
                    }
                }
            }

            if (Library2ListBox.Items.Count == 1)
            {
                Library2ListBox.DrawMode = DrawMode.Normal;
                Library2ListBox.DrawMode = DrawMode.OwnerDrawFixed;
            }

            Library2ListBox.EndUpdate();

            UpdateControls();
        }

        /// <summary>
        /// Does nothing until both libraries are loaded. Copying from a side needs a selection
        /// there, that side's library at the current version, the other library open for editing,
        /// two different libraries, and at least one selected style that is not an exact match; two
        /// selected styles that are both kMatch leave the copy button off. Delete needs a selection
        /// and Rename exactly one, and both also need read-write access and the current version.
        /// </summary>
        private void UpdateControls()
        {
            // The & evaluates both operands; with either library null, no control state changes
            // here.
            if ((StyleLibrary1 != null) & (StyleLibrary2 != null))
            {
                bool refreshNeeded = default;
                // refreshNeeded becomes true at the first selected style that is not kMatch; with
                // nothing selected it stays false.
                foreach (Autodesk.AutodeskInventor.StyleManager.Style item in Library1ListBox.SelectedItems)
                {
                    if (item.MatchStatus != Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kMatch)
                    {
                        refreshNeeded = true;
                        break;
                    }
                }

                bool refreshNeeded2 = default;
                foreach (Autodesk.AutodeskInventor.StyleManager.Style item2 in Library2ListBox.SelectedItems)
                {
                    if (item2.MatchStatus != Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kMatch)
                    {
                        refreshNeeded2 = true;
                        break;
                    }
                }

                // Read the conditional this way: any blocking condition gives false; otherwise the
                // result is refreshNeeded.
                Copy1To2Button.Enabled = Library1ListBox.SelectedIndices.Count == 0 || StyleLibrary1.VersionStatus != Autodesk.AutodeskInventor.StyleManager.StyleLibrary.VersionStatusEnum.kCurrentVersion || !StyleLibrary2.EditingAllowed || StyleLibrary1 == StyleLibrary2 ? false : refreshNeeded;
                Copy2To1Button.Enabled = Library2ListBox.SelectedIndices.Count == 0 || StyleLibrary2.VersionStatus != Autodesk.AutodeskInventor.StyleManager.StyleLibrary.VersionStatusEnum.kCurrentVersion || !StyleLibrary1.EditingAllowed || StyleLibrary2 == StyleLibrary1 ? false : refreshNeeded2;
                Delete1MenuItem.Enabled = Library1ListBox.SelectedIndices.Count != 0 && StyleLibrary1.ReadWriteStatus == Autodesk.AutodeskInventor.StyleManager.StyleLibrary.ReadWriteStatusEnum.kReadWriteAccess && StyleLibrary1.VersionStatus == Autodesk.AutodeskInventor.StyleManager.StyleLibrary.VersionStatusEnum.kCurrentVersion;
                Delete2MenuItem.Enabled = Library2ListBox.SelectedIndices.Count != 0 && StyleLibrary2.ReadWriteStatus == Autodesk.AutodeskInventor.StyleManager.StyleLibrary.ReadWriteStatusEnum.kReadWriteAccess && StyleLibrary2.VersionStatus == Autodesk.AutodeskInventor.StyleManager.StyleLibrary.VersionStatusEnum.kCurrentVersion;
                Rename1MenuItem.Enabled = Library1ListBox.SelectedIndices.Count == 1 && StyleLibrary1.ReadWriteStatus == Autodesk.AutodeskInventor.StyleManager.StyleLibrary.ReadWriteStatusEnum.kReadWriteAccess && StyleLibrary1.VersionStatus == Autodesk.AutodeskInventor.StyleManager.StyleLibrary.VersionStatusEnum.kCurrentVersion;
                Rename2MenuItem.Enabled = Library2ListBox.SelectedIndices.Count == 1 && StyleLibrary2.ReadWriteStatus == Autodesk.AutodeskInventor.StyleManager.StyleLibrary.ReadWriteStatusEnum.kReadWriteAccess && StyleLibrary2.VersionStatus == Autodesk.AutodeskInventor.StyleManager.StyleLibrary.VersionStatusEnum.kCurrentVersion;
                // Migration follows each library's own MigrationAllowed, and both status boxes are
                // overwritten with the libraries' current StatusText.
                MigrateButton1.Enabled = StyleLibrary1.MigrationAllowed;
                MigrateButton2.Enabled = StyleLibrary2.MigrationAllowed;
                StatusText1.Text = StyleLibrary1.StatusText;
                StatusText2.Text = StyleLibrary2.StatusText;
            }
        }

        /// <summary>
        /// Returns a bold underlined variant for kSourceHasNoMatch, bold italic for
        /// kDestinationHasNoMatch, and the passed font itself for kMatch and any other status. It
        /// is used both to measure widths and to draw, so the two agree.
        /// </summary>
        private Font GetFont(ref Autodesk.AutodeskInventor.StyleManager.Style theStyle, ref Font theFont)
        {
            Font result;
            switch (theStyle.MatchStatus)
            {
                case Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kSourceHasNoMatch:
                    result = new Font(theFont, FontStyle.Underline | FontStyle.Bold);
                    break;
                case Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kDestinationHasNoMatch:
                    result = new Font(theFont, FontStyle.Italic | FontStyle.Bold);
                    break;
                case Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kMatch:
                    result = theFont;
                    break;
                default:
                    result = theFont;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Paints one entry: the background from DrawBackground, then the name at index 0 in
        /// GetFont's font. The text colour is HighlightText when the entry is selected; otherwise
        /// it is red for kSourceHasNoMatch, blue for kDestinationHasNoMatch, and black for kMatch
        /// and any other status.
        /// </summary>
        private void DrawItemHelper(ref object sender, ref DrawItemEventArgs e)
        {
            // sender is the list raising DrawItem, so one helper serves both lists; the caller has
            // already checked e.Index.
            Autodesk.AutodeskInventor.StyleManager.Style oStyle = (Autodesk.AutodeskInventor.StyleManager.Style)((ListBox)sender).Items[e.Index];
            Font tempFont;
            Font itemFont = e.Font;
            tempFont = GetFont(ref oStyle, ref itemFont);
            SolidBrush brush;
            e.DrawBackground();
            switch (oStyle.MatchStatus)
            {
                case Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kMatch:
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        brush = new SolidBrush(SystemColors.HighlightText);
                    }
                    else
                    {
                        brush = new SolidBrush(NetColors.Black);
                    }

                    break;
                case Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kSourceHasNoMatch:
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        brush = new SolidBrush(SystemColors.HighlightText);
                    }
                    else
                    {
                        brush = new SolidBrush(NetColors.Red);
                    }

                    break;
                case Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kDestinationHasNoMatch:
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        brush = new SolidBrush(SystemColors.HighlightText);
                    }
                    else
                    {
                        brush = new SolidBrush(NetColors.Blue);
                    }

                    break;
                default:
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        brush = new SolidBrush(SystemColors.HighlightText);
                    }
                    else
                    {
                        brush = new SolidBrush(NetColors.Black);
                    }

                    break;
            }

            // The RectangleF is built from e.Bounds, so the text is drawn within the entry's own
            // row.
            e.Graphics.DrawString(oStyle.get_Name(0).Text, tempFont, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
        }

        /// <summary>
        /// The combo box goes through OpenLibraryHelper by reference and is assigned back; the
        /// property setter then detaches and reattaches the same handlers, leaving one subscription
        /// each.
        /// </summary>
        private void OpenLibrary1Button_Click(object sender, EventArgs e)
        {
            StyleLibraryComboBox libraryComboBox = Library1ComboBox;
            OpenLibraryHelper(ref libraryComboBox);
            Library1ComboBox = libraryComboBox;
        }

        /// <summary>
        /// Same as OpenLibrary1Button_Click for the right combo box.
        /// </summary>
        private void OpenLibrary2Button_Click(object sender, EventArgs e)
        {
            StyleLibraryComboBox libraryComboBox = Library2ComboBox;
            OpenLibraryHelper(ref libraryComboBox);
            Library2ComboBox = libraryComboBox;
        }

        /// <summary>
        /// Shows the style manager's folder dialog until the user cancels or a folder is
        /// registered. After a successful AddNamedUserStyleLibrary, the last combo entry is
        /// selected, which loads that library into the matching side through the combo's
        /// SelectedIndexChanged handler. An exception from registering or selecting is swallowed,
        /// and the dialog opens again.
        /// </summary>
        public void OpenLibraryHelper(ref StyleLibraryComboBox libraryComboBox)
        {
            while (true)
            {
                if (Autodesk.AutodeskInventor.StyleManager.StyleManager.OpenDialog.ShowDialog(this) == DialogResult.Cancel)
                {
                    break;
                }

                try
                {
                    string fileName = Autodesk.AutodeskInventor.StyleManager.StyleManager.OpenDialog.SelectedPath;
                    Autodesk.AutodeskInventor.StyleManager.StyleManager.AddNamedUserStyleLibrary(ref fileName);
                    libraryComboBox.SelectedIndex = checked(libraryComboBox.Items.Count - 1);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Copies from left to right. PromptForDeepStyles gathers the unmatched substyles to bring
        /// along, and returns OK without asking when there are none. On OK, ImportStyles writes
        /// into library 2 and the lists are refreshed. m_DeepStylesArray is cleared whatever the
        /// answer, so no choice carries over to the next copy.
        /// </summary>
        private void Copy1To2Button_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // true makes PromptForDeepStyles read list 1's selection. The same variable is then
            // reused as the refresh argument.
            bool bNoDoNotAsk = true;
            if (PromptForDeepStyles(ref bNoDoNotAsk) == DialogResult.OK)
            {
                ImportStyles(Library1ListBox.SelectedItems, StyleLibrary2);

                string styleCollectionName = SelectedStyleCollection.InternalName;
                StyleLibrary styleLibrary = StyleLibrary1;
                StyleLibrary styleLibrary2 = StyleLibrary2;
                StyleLibrary.DetermineDifferences(ref styleCollectionName, ref styleLibrary, ref styleLibrary2);
                StyleLibrary2 = styleLibrary2;
                StyleLibrary1 = styleLibrary;
                bNoDoNotAsk = false;
                RefreshLibraryListBoxes(ref bNoDoNotAsk);
            }

            m_DeepStylesArray.Clear();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Same flow from right to left; false makes PromptForDeepStyles read the selection of list
        /// 2.
        /// </summary>
        private void Copy2To1Button_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            bool bNoDoNotAsk = false;
            if (PromptForDeepStyles(ref bNoDoNotAsk) == DialogResult.OK)
            {
                ImportStyles(Library2ListBox.SelectedItems, StyleLibrary1);

                string styleCollectionName = SelectedStyleCollection.InternalName;
                StyleLibrary styleLibrary = StyleLibrary1;
                StyleLibrary styleLibrary2 = StyleLibrary2;
                StyleLibrary.DetermineDifferences(ref styleCollectionName, ref styleLibrary, ref styleLibrary2);
                StyleLibrary2 = styleLibrary2;
                StyleLibrary1 = styleLibrary;
                bNoDoNotAsk = false;
                RefreshLibraryListBoxes(ref bNoDoNotAsk);
            }

            m_DeepStylesArray.Clear();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Selected styles that are not exact matches are imported with the flag false, so a used
        /// style that the target holds in another form stays as it is; exact matches are skipped.
        /// The substyles chosen in the dialog are then imported themselves, which replaces the
        /// target's own.
        /// </summary>
        private void ImportStyles(ListBox.SelectedObjectCollection selectedStyles, StyleLibrary target)
        {
            bool bNoDoNotAsk;
            foreach (Autodesk.AutodeskInventor.StyleManager.Style selectedStyle in selectedStyles)
            {
                Autodesk.AutodeskInventor.StyleManager.Style item = selectedStyle;
                if (item.MatchStatus != Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kMatch)
                {
                    // Each ImportStyle call gets a fresh false, because the flag is passed by
                    // reference and may come back changed.
                    bNoDoNotAsk = false;
                    target.ImportStyle(ref item, ref bNoDoNotAsk);
                }
            }

            // m_DeepStylesArray holds only the substyles marked for import in the dialog by
            // PromptForDeepStyles.
            foreach (object deepStylesItem in m_DeepStylesArray)
            {
                Autodesk.AutodeskInventor.StyleManager.Style deepStyle = (Autodesk.AutodeskInventor.StyleManager.Style)deepStylesItem;
                bNoDoNotAsk = false;
                target.ImportStyle(ref deepStyle, ref bNoDoNotAsk);
            }
        }

        /// <summary>
        /// eDirection true reads the selection of list 1 and false that of list 2. For every
        /// selected style that is not an exact match, FillDeepStyles adds its unmatched substyles,
        /// at any depth, to the dialog's list. With none found the dialog is skipped and OK
        /// returned; otherwise the dialog's result is returned, and on OK the chosen styles are
        /// stored in m_DeepStylesArray for ImportStyles.
        /// </summary>
        private DialogResult PromptForDeepStyles(ref bool eDirection)
        {
            // Starts empty, so rows or styles from an earlier call cannot leak in.
            m_DeepStylesArray.Clear();
            DeepStylesDialog deepStylesDialog = new DeepStylesDialog();
            ListBox.SelectedObjectCollection itemsCollection;
            if (eDirection)
            {
                itemsCollection = Library1ListBox.SelectedItems;
            }
            else
            {
                itemsCollection = Library2ListBox.SelectedItems;
            }

            string styleStatusText = "NoLiteral";
            string item = "";
            string item2 = "";
            string item3 = "";
            string vstrText = SafeLoadString(ref styleStatusText, ref item, ref item2, ref item3);
            foreach (Autodesk.AutodeskInventor.StyleManager.Style selectedStyle in itemsCollection)
            {
                Autodesk.AutodeskInventor.StyleManager.Style item4 = selectedStyle;
                if (item4.MatchStatus != Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kMatch)
                {
                    ListView.ListViewItemCollection theDeepItems = deepStylesDialog.DeepStylesListView.Items;
                    // vstrText is overwritten with an empty string before each call, so every
                    // top-level style starts its substyle paths at the root.
                    vstrText = string.Empty;
                    FillDeepStyles(ref item4, ref vstrText, ref theDeepItems);
                }
            }

            DialogResult result = DialogResult.OK;
            if (deepStylesDialog.DeepStylesListView.Items.Count > 0)
            {
                result = deepStylesDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    foreach (ListViewItem item5 in deepStylesDialog.DeepStylesListView.Items)
                    {
                        // Each row's Tag holds a StyleListData, read late-bound. Rows start as
                        // eNoAction in FillDeepStyles, so only rows switched to eYesAction in the
                        // dialog are collected.
                        if (Operators.ConditionalCompareObjectEqual(RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(item5.Tag, null, "ListAction", new object[0], null, null, null)), DeepStylesDialog.eListActions.eYesAction, TextCompare: false))
                        {
                            m_DeepStylesArray.Add(RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(item5.Tag, null, "Style", new object[0], null, null, null)));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Walks theStyle's substyles depth-first and lists each one whose MatchStatus is
        /// kSourceHasNoMatch, with its parent path, collection name and a status text; it recurses
        /// into every substyle, listed or not. For example, a top style A whose substyle B has
        /// substyle C gives B the path A plus the directory separator. C gets that path followed by
        /// B and another separator.
        /// </summary>
        private void FillDeepStyles(ref Autodesk.AutodeskInventor.StyleManager.Style theStyle, ref string absolutePath, ref ListView.ListViewItemCollection theDeepItems)
        {
            foreach (Autodesk.AutodeskInventor.StyleManager.Style substyle in theStyle.Substyles)
            {
                Autodesk.AutodeskInventor.StyleManager.Style item = substyle;
                // A substyle can belong to a collection other than the one shown, so the
                // differences are computed for its own collection before its MatchStatus is read;
                // the libraries come back through the setters, which do nothing when the
                // references are unchanged.
                string styleCollectionName = item.StyleCollection.InternalName;
                StyleLibrary styleLibrary1 = StyleLibrary1;
                StyleLibrary styleLibrary2 = StyleLibrary2;
                StyleLibrary.DetermineDifferences(ref styleCollectionName, ref styleLibrary1, ref styleLibrary2);
                StyleLibrary2 = styleLibrary2;
                StyleLibrary1 = styleLibrary1;
                if (item.MatchStatus == Autodesk.AutodeskInventor.StyleManager.Style.MatchStatusEnum.kSourceHasNoMatch)
                {
                    string itemPath2 = absolutePath + theStyle.get_Name(0).Text + Conversions.ToString(Path.DirectorySeparatorChar);
                    bool addItem = true;
                    foreach (ListViewItem theItem in theDeepItems)
                    {
                        if (Operators.CompareString(theItem.SubItems[1].Text + theItem.Text, itemPath2, TextCompare: false) == 0)
                        {
                            addItem = false;
                        }
                    }

                    if (addItem)
                    {
                        string styleStatusText = "NoLiteral";
                        string text = "";
                        string item2 = "";
                        string item3 = "";
                        ListViewItem listItem = new ListViewItem(item.get_Name(0).Text);
                        listItem.SubItems.Add(itemPath2);
                        listItem.SubItems.Add(item.StyleCollection.get_Name(0).Text);
                        listItem.SubItems.Add(SafeLoadString(ref styleStatusText, ref text, ref item2, ref item3));
                        // Every new row starts as eNoAction; only the dialog can mark it for
                        // import.
                        StyleListData lsItemData = new StyleListData(ref item, DeepStylesDialog.eListActions.eNoAction);
                        listItem.Tag = lsItemData;
                        theDeepItems.Add(listItem);
                    }
                }

                string itemPath = absolutePath + theStyle.get_Name(0).Text + Conversions.ToString(Path.DirectorySeparatorChar);
                // The child's path extends this style's path, so each level of nesting adds one
                // name and one separator.
                FillDeepStyles(ref item, ref itemPath, ref theDeepItems);
            }
        }

        /// <summary>
        /// Looks up a resource string by name in the style manager's resources through
        /// Utilities.SafeLoadString, passing the three optional items along by reference.
        /// </summary>
        private static string SafeLoadString(ref string strName, [Optional][DefaultParameterValue("")] ref string item0, [Optional][DefaultParameterValue("")] ref string item1, [Optional][DefaultParameterValue("")] ref string item2)
        {
            System.Resources.ResourceManager styleResources = Autodesk.AutodeskInventor.StyleManager.StyleManager.StyleResources;
            return Autodesk.AutodeskInventor.StyleManager.Utilities.SafeLoadString(ref styleResources, ref strName, ref item0, ref item1, ref item2);
        }

        /// <summary>
        /// Held for the form's lifetime once Main_Load creates it; the rest of the code reaches the
        /// style manager through its static members.
        /// </summary>
        private Autodesk.AutodeskInventor.StyleManager.StyleManager _styleManager;

        /// <summary>
        /// Backing field of SelectedStyleCollection; null until Main_Load selects the first
        /// collection.
        /// </summary>
        private StyleLibraryInfo _selectedStyleCollection;

        /// <summary>
        /// Backing fields for the two sides, written by Main_Load and the setters. Both may hold
        /// the same library, which UpdateControls treats as a reason to disable copying.
        /// </summary>
        private StyleLibrary _styleLibrary1;

        private StyleLibrary _styleLibrary2;

        /// <summary>
        /// Topic opened in the help file by both the Help button and F1.
        /// </summary>
        private const string _helpPage = "StyleLibraryManager_StyleLibraryManager_Dialog.htm";

        /// <summary>
        /// Substyles chosen for import by the last PromptForDeepStyles; cleared before each prompt
        /// and after each copy.
        /// </summary>
        private ArrayList m_DeepStylesArray;

        /// <summary>
        /// Created once per process by the static initializer and exposed through SlmResources.
        /// </summary>
        private static System.Resources.ResourceManager _slmResources = new System.Resources.ResourceManager("StyleLibraryManager.Resources", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Static, so once switched off the rename warning stays off for every form in this
        /// process.
        /// </summary>
        private static bool _renameWarningEnabled = true;
    }
}
