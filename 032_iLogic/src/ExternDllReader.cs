/*
 * Builds the text of a VB-style rule from the DLL and class chosen in ExternDllReaderDialog, and
 * returns an empty string if that dialog is cancelled or no class is chosen. The rule adds a
 * reference to the DLL and creates the class. It copies each listed name into the matching dialog
 * field, shows the dialog, then copies the fields that are not read-only back.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Autodesk.iLogic.Exec;

namespace iLogic;

internal static class ExternDllReader
{
    internal static string GetDriverRule(List<NameWithReadOnlySetting> validNames, string fileName)
    {
        var sb = new StringBuilder();
        using (var dlg = new ExternDllReaderDialog(validNames, fileName))
        {
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return string.Empty;
            }

            var selectedClass = dlg.SelectedClass;
            if (selectedClass is null)
            {
                return string.Empty;
            }

            // Only the file name goes into AddReference, so a Filename of Libs\Forms.dll yields
            // AddReference "Forms.dll".
            sb.AppendLine("AddReference \"" + System.IO.Path.GetFileName(dlg.Filename) + "\"");
            sb.AppendLine();
            sb.AppendLine(" localTrigger = iTrigger0");
            sb.AppendLine(" Using dlg As New " + selectedClass.ClassFullName);
            foreach (var name in selectedClass.FieldNames)
            {
                sb.AppendLine("  dlg." + name.Name + " = " + name.Name);
            }
            sb.AppendLine("  Dim i As Integer = dlg.ShowDialog()");
            // The generated rule returns before copying any values back unless ShowDialog gave
            // vbOK.
            sb.AppendLine("  if i <> vbOK then return");
            foreach (var name in selectedClass.FieldNames)
            {
                // Read-only names are still passed into the dialog by the first loop, but they are
                // skipped here, so the dialog never overwrites them.
                if (!name.ReadOnly)
                {
                    sb.AppendLine("  " + name.Name + " =  dlg." + name.Name);
                }
            }
            sb.AppendLine(" End Using");
            sb.AppendLine(" iLogicVb.UpdateWhenDone = True");
        }
        return sb.ToString();
    }

    public static List<ClassWithFieldNames>? ScanDll(string dllName, List<NameWithReadOnlySetting> validNames)
    {
        return null;
    }
}
