/*
 * Prints rule text in one font through a PrintDocument, splitting it into pages by measuring how
 * much text fits inside the page margins. Print shows a print dialog, resets the paging fields and
 * disables the parent form during printing. It re-enables the form in a finally block, even if
 * printing throws. The PrintPage handler consumes _remainingRuleText one page at a time, and pages
 * before _fromPage are measured but never drawn. PrintPreview runs the same handler under a
 * PreviewPrintController with _onlyCounting set, so it counts pages without drawing them.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Autodesk.iLogic.RuleEditor;

internal class RulePrinter
{
    /// <summary>
    /// Creates a rule printer.
    /// </summary>
    /// <param name="ruleText">Text to print</param>
    /// <param name="ruleFont">Font for the rule text only</param>
    /// <param name="parent">Printing may disable the form</param>
    internal RulePrinter(string ruleText, FontFamilyAndSize ruleFont, Form parent)
    {
        _originalRuleText = ruleText;
        _ruleFont = ruleFont;
        _parentDialog = parent;
    }

    internal void Print()
    {
        // A new PrintDocument is created on every call, and PrintPreview depends on the one stored
        // here.
        _printDoc = new PrintDocument();
        _printDoc.PrintPage += printDoc_PrintPage;
        _printDoc.PrinterSettings.MinimumPage = 1;
        _printDoc.PrinterSettings.FromPage = 1;
        _printDoc.PrinterSettings.ToPage = _printDoc.PrinterSettings.MaximumPage;

        var printDlg = new PrintDialog
        {
            AllowSomePages = false,
            AllowPrintToFile = false,
            Document = _printDoc
        };

        if (printDlg.ShowDialog() == DialogResult.OK)
        {
            // Resetting these fields on each call makes a second Print start again from the
            // beginning of the text.
            _remainingRuleText = _originalRuleText;
            _currentPage = 0;
            _fromPage = _printDoc.PrinterSettings.FromPage;
            _toPage = _printDoc.PrinterSettings.ToPage;
            _onlyCounting = false;

            // The finally block below turns the form back on whether Print succeeds or throws.
            _parentDialog.Enabled = false;

            try
            {
                _printDoc.Print();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _parentDialog.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Returns the page count. For example, text that fills two and a half pages makes the handler
    /// run three times, so _currentPage ends at 3. With _fromPage 0 no pages are skipped, and 32767
    /// caps the count.
    /// </summary>
    private int PrintPreview()
    {
        var oldController = _printDoc.PrintController;

        _currentPage = 0;
        _fromPage = 0;
        _toPage = 32767;
        _onlyCounting = true;

        _remainingRuleText = _originalRuleText;

        _printDoc.PrintController = new PreviewPrintController();
        _printDoc.Print();

        _printDoc.PrintController = oldController;

        return _currentPage;
    }

    /// <summary>
    /// Runs once per printed page and shares its paging state with Print and PrintPreview through
    /// the fields.
    /// </summary>
    private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
    {
        int charactersOnPage = 0;
        int linesPerPage = 0;
        _currentPage++;

        // With _fromPage 3, the first call raises _currentPage to 1, drops page 1's text, then
        // drops page 2's text, and stops at 3. Page 3 is then drawn. Every skipped page is
        // measured with the current page's margins.
        while (_currentPage < _fromPage)
        {
            e.Graphics.MeasureString(_remainingRuleText, _ruleFont.AsDrawingFont(), e.MarginBounds.Size, StringFormat.GenericTypographic, out charactersOnPage, out linesPerPage);

            _remainingRuleText = _remainingRuleText.Substring(charactersOnPage);

            _currentPage++;
        }

        // charactersOnPage receives how many characters fit inside MarginBounds with this font.
        e.Graphics.MeasureString(_remainingRuleText, _ruleFont.AsDrawingFont(), e.MarginBounds.Size, StringFormat.GenericTypographic, out charactersOnPage, out linesPerPage);

        if (_onlyCounting == false)
        {
            e.Graphics.DrawString(_remainingRuleText.Substring(0, charactersOnPage), _ruleFont.AsDrawingFont(), Brushes.Black, e.MarginBounds.X, e.MarginBounds.Y);
        }
        _remainingRuleText = _remainingRuleText.Substring(charactersOnPage);
        // With _toPage 2, printing stops after page 2 even if text remains.
        e.HasMorePages = _remainingRuleText.Length > 0 && _currentPage < _toPage;
    }

    private readonly string _originalRuleText;

    private string _remainingRuleText;
    private FontFamilyAndSize _ruleFont;

    private int _currentPage;

    private int _fromPage;
    private int _toPage;

    private bool _onlyCounting;
    private PrintDocument _printDoc;
    private Form _parentDialog;
}
