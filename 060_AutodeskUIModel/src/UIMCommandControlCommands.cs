/*
 * Maps command-control enum values to command instances built once in the static constructor; the
 * FindCommand extension returns null for any value without an entry, and only Continue has one.
 */
namespace Autodesk.UIModel
{
    using System.Collections.Generic;
    using System.Windows.Input;

    internal static class UIMCommandControlCommands
    {
        static UIMCommandControlCommands()
        {
            _Commands = new Dictionary<UIMCommandControlEnum, ICommand>();
            _Commands.Add(UIMCommandControlEnum.Continue, new UIMContinueCommand());
        }
        static Dictionary<UIMCommandControlEnum, ICommand> _Commands;
        public static ICommand FindCommand(this UIMCommandControlEnum ctrlEnum)
        {
            ICommand ret = null;
            _Commands.TryGetValue(ctrlEnum, out ret);
            return ret;
        }
    }
}
