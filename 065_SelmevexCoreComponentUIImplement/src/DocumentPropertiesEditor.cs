/*
 * Property-grid type editor that edits a NameValuePairs collection in a modal WPF
 * PropertiesWindow. EditValue copies each pair into an observable list for the view model and
 * shows the dialog. On commit it rebuilds the original collection from the edited list; on cancel
 * it leaves the collection untouched. The fields hold the window, view model and collection only
 * during one EditValue call and are cleared before it returns.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Selmevex.Core.Framework.Utility;
using System.Windows.Interop;
using System.Diagnostics;
using System.Collections.ObjectModel;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    public class DocumentPropertiesEditor : System.Drawing.Design.UITypeEditor
    {
        PropertiesWindow m_window;
        DocumentPropertiesViewModel m_vm;
        NameValuePairs m_pairs;
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
                                     Object value)
        {
            m_window = new PropertiesWindow();
            var wih = new WindowInteropHelper(m_window);
            // The owner is set through WindowInteropHelper because it is a Win32 handle rather
            // than a WPF Window; this keeps the dialog above the process's main window.
            wih.Owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle; 
            // A null value, or one that is not NameValuePairs, starts from an empty collection,
            // which is then returned, so the result is never null.
            m_pairs = value as NameValuePairs ?? new NameValuePairs();

            var vpairs = new ObservableCollection<NameValuePair>();
            foreach (var p in m_pairs)
            {
                // Copies each pair, so edits made in the dialog do not reach the original
                // collection unless the user commits.
                vpairs.Add(new NameValuePair(p.IsRequired, p.DataType) { Name = p.Name, Value = p.Value });
            }
            
            m_vm = new DocumentPropertiesViewModel
            {
                Pairs = vpairs,
                CancelCommand = new DumbCommand(() => m_window.Close()),
                CommitCommand = new DumbCommand(() =>
                    {
                        // Clears and refills the collection in place, so a caller that passed
                        // NameValuePairs gets the same object back. Pairs with an empty name are
                        // dropped, null values become empty strings, and only the first pair with
                        // a given name is kept: edited rows (a,1), (a,2), ("",3) commit as just
                        // (a,1).
                        m_pairs.Clear();
                        foreach (var p in vpairs)
                        {
                            if (!string.IsNullOrEmpty(p.Name))
                            {
                                if (p.Value == null)
                                    p.Value = "";
                                if (m_pairs.All(n => n.Name != p.Name))
                                    m_pairs.Add(p);
                            }
                        }
                        m_window.Close();
                    })
            };
            m_window.DataContext = m_vm;
            m_window.ShowDialog();
            // Runs after ShowDialog returns and the dialog has closed; the fields are then reset
            // for the next edit.
            var res = m_pairs;
            m_window = null;
            m_pairs = null;
            m_vm = null;
            return res;
        }
    }
}
