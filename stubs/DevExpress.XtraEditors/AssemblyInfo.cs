// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the bars and the tree list raise the events of the editors' settings.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DevExpress.XtraBars")]
[assembly: InternalsVisibleTo("DevExpress.XtraTreeList")]
