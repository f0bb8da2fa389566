// Stand-in for DevExpress WinForms (DevExpress.Utils): a localizer of a suite's texts by id; the default text of an id is its name in words.
namespace DevExpress.Utils.Localization
{
    using System.Text.RegularExpressions;

    public abstract class XtraLocalizer<T>
        where T : struct
    {
        public virtual string GetLocalizedString(T id) => Regex.Replace(id.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
    }
}
