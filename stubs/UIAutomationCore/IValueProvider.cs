// Stand-in for UIAutomationCore: the value pattern of a provider (012 had its own copy).
namespace interop.UIAutomationCore
{
    public interface IValueProvider
    {
        string Value { get; }

        /// <summary>
        /// Native BOOL returned as int.
        /// </summary>
        int IsReadOnly { get; }

        void SetValue(string val);
    }
}
