// Stand-in for the electrical catalog's shared controls: the texts of its dialogs, written plainly.
namespace Autodesk.Electrical.SharedControl.Resources
{
    public static class SharedStringResource
    {
        public static string browsePartFileDialogFilter => "Part files (*.ipt;*.iam)|*.ipt;*.iam|All files (*.*)|*.*";
        public static string catalogBrowserTitleEditFmt => "{0} {1}";
        public static string catalogBrowserTitleEditModeSuffix => "(Edit mode)";
        public static string editCol2DBlock => "2D Blocks";
        public static string editCol3DPart => "3D Part";
        public static string editColPins => "Pins";
        public static string taskDlgAccessDbCorruptedTitle => "Catalog database damaged";
        public static string taskDlgCellButtonKeyword => " Use the button in the cell to pick another database.";
        public static string taskDlgConfirmAssociateAccept => "Associate the file with the catalog item?";
        public static string taskDlgConfirmAssociateHeader => "The file is not yet associated with this catalog item.";
        public static string taskDlgConfirmAssociateTitle => "Associate file";
        public static string taskDlgConnectionErrorHeader => "The catalog database server can't be reached.";
        public static string taskDlgConnectionErrorMessage => "Check the server name and the network connection.";
        public static string taskDlgConnectionErrorTitle => "Connection error";
        public static string taskDlgDBAccessErrCatDbTitle => "Catalog database not found";
        public static string taskDlgDbInaccessibleErrorHeader => "The catalog database can't be opened.";
        public static string taskDlgDbInaccessibleErrorMessage => "The database is missing, in use or not readable.";
        public static string taskDlgDbInaccessibleErrorTitle => "Catalog database error";
        public static string taskDlgDuplicatedEntryHeader => "The entry is in the catalog already.";
        public static string taskDlgDuplicatedEntryMessage1 => "New entry: {0}\nCatalog entry: {1}";
        public static string taskDlgDuplicatedEntryMessage2 => "\n{0} more entries match.";
        public static string taskDlgDuplicatedEntryMessage3 => "\nThe new entry was added.";
        public static string taskDlgDuplicatedEntryTitle => "Duplicate entry";
        public static string taskDlgEditDuplicateEntryHeader => "The value is not valid.";
        public static string taskDlgEditDuplicateEntryMessage => "The field {0} holds a character that is not allowed.";
        public static string taskDlgFileNotInSearchPathHeader => "The file is not in a library path of the active project.";
        public static string taskDlgFileNotInSearchPathMessage => "Add its folder to the project's library paths, or pick a file in one of them.";
        public static string taskDlgFileNotInSearchPathTitle => "File not in the search path";
        public static string taskDlgINVHelpMessage => "See the help for how to set the catalog database.";
        public static string taskDlgInvalidCharMessage => "Remove the characters that are not allowed and try again.";
        public static string taskDlgInvalidCopyCmdHeader => "This entry can't be copied.";
        public static string taskDlgInvalidCopyCmdMessage => "Pick one catalog entry to copy.";
        public static string taskDlgInvalidCopyCmdTitle => "Copy entry";
        public static string taskDlgInvalidDbAuthenticationHeader => "The catalog database refused the sign-in.";
        public static string taskDlgInvalidDbAuthenticationMessage => "Check the user name and password of the database connection.";
        public static string taskDlgInvalidDbAuthenticationTitle => "Database sign-in failed";
        public static string taskDlgInvalidDbTitle => "Invalid catalog database";
        public static string taskDlgInvalidEntryTitle => "Invalid entry";
        public static string taskDlgInvalidHarnessPartHeader => "The part has no harness properties.";
        public static string taskDlgInvalidHarnessPartMessage => "Only parts with harness properties can be placed here.";
        public static string taskDlgInvalidHarnessPartTitle => "Invalid harness part";
        public static string taskDlgInvalidLevelHeader => "The level holds characters that are not allowed.";
        public static string taskDlgInvalidLevelMessage => "Remove them and try again.";
        public static string taskDlgInvalidPinlistHeader => "The pin list is not complete.";
        public static string taskDlgInvalidPinlistMessage => "Give a pin for every wire connection.";
        public static string taskDlgInvalidTermWPCHeader => "The terminal holds characters that are not allowed.";
        public static string taskDlgInvalidTermWPCMessage => "Remove them and try again.";
        public static string taskDlgMissingDBCatDbHeader => "The catalog database was not found.";
        public static string taskDlgMissingDBCatDbMessage => " Set the catalog database in the options.";
        public static string taskDlgMissingDBEngineMessage => "The Microsoft Access database engine is not installed. Install it to use the catalog browser.";
        public static string taskDlgMissingDBEngineTitle => "Database engine missing";
        public static string taskDlgMissingFieldsHeader => "Fill in the required fields:";
        public static string taskDlgMissingFieldsTitle => "Missing fields";
        public static string taskDlgSqlGenericErrorTitle => "Database error";
        public static string taskDlgSqlPermissionDeniedHeader => "The database refused the change.";
        public static string taskDlgSqlPermissionDeniedMessage => "Ask the database administrator for write permission.";
        public static string taskDlgSqlPermissionDeniedTitle => "Permission denied";
        public static string taskDlgUnableToOpenWeblinkHeader => "The web link can't be opened.";
        public static string taskDlgUnableToOpenWeblinkMessage => "Check the link and the default browser.";
        public static string taskDlgUnableToOpenWeblinkTitle => "Web link";
    }
}
