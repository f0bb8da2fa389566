// Stand-in for DevExpress (DevExpress.UIAutomation): the value pattern as DevExpress's editors provide it.
namespace DevExpress.UIAutomation
{
    public interface IValueProvider
    {
        string Value { get; }

        bool IsReadOnly { get; }

        void SetValue(string value);
    }
}
