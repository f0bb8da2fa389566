using System;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard;

public partial class DRTransferWizard : Form
{
    internal virtual Button WizardHelpButton
    {
        get => _WizardHelpButton;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value2 = WizardHelpButton_Click;
            if (_WizardHelpButton != null)
            {
                _WizardHelpButton.Click -= value2;
            }

            _WizardHelpButton = value;
            if (_WizardHelpButton != null)
            {
                _WizardHelpButton.Click += value2;
            }
        }
    }

    internal virtual OpenFileDialog OpenSourceFileDialog
    {
        get => _OpenSourceFileDialog;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _OpenSourceFileDialog = value;
    }

    internal virtual OpenFileDialog OpenTargetFilesDialog
    {
        get => _OpenTargetFilesDialog;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _OpenTargetFilesDialog = value;
    }

    internal virtual Button ButtonSource
    {
        get => _ButtonSource;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value2 = ButtonSource_Click;
            if (_ButtonSource != null)
            {
                _ButtonSource.Click -= value2;
            }

            _ButtonSource = value;
            if (_ButtonSource != null)
            {
                _ButtonSource.Click += value2;
            }
        }
    }

    internal virtual TabControl TabControlWizard
    {
        get => _TabControlWizard;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value2 = TabControlWizard_GotFocus;
            EventHandler value3 = TabControlWizard_Enter;
            if (_TabControlWizard != null)
            {
                _TabControlWizard.GotFocus -= value2;
                _TabControlWizard.Enter -= value3;
            }

            _TabControlWizard = value;
            if (_TabControlWizard != null)
            {
                _TabControlWizard.GotFocus += value2;
                _TabControlWizard.Enter += value3;
            }
        }
    }

    internal virtual TextBox TextBoxProgress
    {
        get => _TextBoxProgress;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _TextBoxProgress = value;
    }

    internal virtual Label LabelTargetDrawings
    {
        get => _LabelTargetDrawings;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelTargetDrawings = value;
    }

    internal virtual Label LabelSelectedSketchedSymbols
    {
        get => _LabelSelectedSketchedSymbols;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelSelectedSketchedSymbols = value;
    }

    internal virtual Label LabelSelectedTitleBlocks
    {
        get => _LabelSelectedTitleBlocks;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelSelectedTitleBlocks = value;
    }

    internal virtual Label LabelSelectedBorders
    {
        get => _LabelSelectedBorders;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelSelectedBorders = value;
    }

    internal virtual Label LabelFileProcessed
    {
        get => _LabelFileProcessed;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelFileProcessed = value;
    }

    internal virtual Label LabelWizardTitle
    {
        get => _LabelWizardTitle;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelWizardTitle = value;
    }

    internal virtual Button ExitButton
    {
        get => _ExitButton;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value2 = ExitButton_Click;
            if (_ExitButton != null)
            {
                _ExitButton.Click -= value2;
            }

            _ExitButton = value;
            if (_ExitButton != null)
            {
                _ExitButton.Click += value2;
            }
        }
    }

    internal virtual StatusStrip WizardStatusBar
    {
        get => _WizardStatusBar;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _WizardStatusBar = value;
    }

    internal virtual Label LabelPreview
    {
        get => _LabelPreview;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelPreview = value;
    }

    internal virtual Label LabelPressNext
    {
        get => _LabelPressNext;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelPressNext = value;
    }

    internal virtual Label LabelReplaceExisting
    {
        get => _LabelReplaceExisting;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelReplaceExisting = value;
    }

    internal virtual ImageList ImageListSourceTree
    {
        get => _ImageListSourceTree;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _ImageListSourceTree = value;
    }

    internal virtual GroupBox GroupBox1
    {
        get => _GroupBox1;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _GroupBox1 = value;
    }

    internal virtual GroupBox GroupBox2
    {
        get => _GroupBox2;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _GroupBox2 = value;
    }

    internal virtual ToolStripStatusLabel StatusBarPanel1
    {
        get => _StatusBarPanel1;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _StatusBarPanel1 = value;
    }

    internal virtual Label LabelProcessCompleted
    {
        get => _LabelProcessCompleted;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelProcessCompleted = value;
    }

    internal virtual PictureBox PictureBoxWelcome
    {
        get => _PictureBoxWelcome;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _PictureBoxWelcome = value;
    }

    internal virtual PictureBox PictureBoxComplete
    {
        get => _PictureBoxComplete;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _PictureBoxComplete = value;
    }

    internal virtual PictureBox PictureBoxOptions
    {
        get => _PictureBoxOptions;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _PictureBoxOptions = value;
    }

    internal virtual Label LabelWelcomeSubtitle
    {
        get => _LabelWelcomeSubtitle;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelWelcomeSubtitle = value;
    }

    internal virtual Label LabelWelcomeText
    {
        get => _LabelWelcomeText;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelWelcomeText = value;
    }

    internal virtual Label LabelProcessCompleteSubtitle
    {
        get => _LabelProcessCompleteSubtitle;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelProcessCompleteSubtitle = value;
    }

    internal virtual Label LabelFinalResults
    {
        get => _LabelFinalResults;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelFinalResults = value;
    }

    internal virtual Label LabelProgressOverall
    {
        get => _LabelProgressOverall;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelProgressOverall = value;
    }

    internal virtual Label LabelProgressStatus
    {
        get => _LabelProgressStatus;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelProgressStatus = value;
    }

    internal virtual Label LabelFileProcessedText
    {
        get => _LabelFileProcessedText;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelFileProcessedText = value;
    }

    internal virtual Label LabelFileSkippedText
    {
        get => _LabelFileSkippedText;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelFileSkippedText = value;
    }

    internal virtual Label LabelCurrentFileText
    {
        get => _LabelCurrentFileText;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelCurrentFileText = value;
    }

    internal virtual Label LabelLog
    {
        get => _LabelLog;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelLog = value;
    }

    internal virtual Label LabelOptionsComment
    {
        get => _LabelOptionsComment;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelOptionsComment = value;
    }

    internal virtual Label LabelOptionsNote
    {
        get => _LabelOptionsNote;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelOptionsNote = value;
    }

    internal virtual Label LabelSourceResource
    {
        get => _LabelSourceResource;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelSourceResource = value;
    }

    internal virtual Label LabelStartSubtitle
    {
        get => _LabelStartSubtitle;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelStartSubtitle = value;
    }

    internal virtual Label LabelStartComment
    {
        get => _LabelStartComment;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelStartComment = value;
    }

    internal virtual Label LabelNumSSymbols
    {
        get => _LabelNumSSymbols;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelNumSSymbols = value;
    }

    internal virtual Label LabelNumTBlocks
    {
        get => _LabelNumTBlocks;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelNumTBlocks = value;
    }

    internal virtual Label LabelNumBorders
    {
        get => _LabelNumBorders;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelNumBorders = value;
    }

    internal virtual Label LabelNumTargetDrawings
    {
        get => _LabelNumTargetDrawings;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelNumTargetDrawings = value;
    }

    internal virtual Label LabelReplaceExistingResource
    {
        get => _LabelReplaceExistingResource;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _LabelReplaceExistingResource = value;
    }

    internal virtual RadioButton RadioButtonYes
    {
        get => _RadioButtonYes;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value2 = RadioButtonYes_CheckedChanged;
            if (_RadioButtonYes != null)
            {
                _RadioButtonYes.CheckedChanged -= value2;
            }

            _RadioButtonYes = value;
            if (_RadioButtonYes != null)
            {
                _RadioButtonYes.CheckedChanged += value2;
            }
        }
    }

    internal virtual RadioButton RadioButtonNo
    {
        get => _RadioButtonNo;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            EventHandler value2 = RadioButtonNo_CheckedChanged;
            if (_RadioButtonNo != null)
            {
                _RadioButtonNo.CheckedChanged -= value2;
            }

            _RadioButtonNo = value;
            if (_RadioButtonNo != null)
            {
                _RadioButtonNo.CheckedChanged += value2;
            }
        }
    }

    internal virtual PictureBox PictureBoxSummary
    {
        get => _PictureBoxSummary;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _PictureBoxSummary = value;
    }

    internal virtual ImageList ImageListTreeStates
    {
        get => _ImageListTreeStates;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _ImageListTreeStates = value;
    }
}
