// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary): a shortcut file: FullName, TargetPath and Save, answered for whatever
// shortcut interface the caller declares (callers embed their own copy of it); Save makes the shortcut a symbolic link to the target.
namespace IWshRuntimeLibrary
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;

    internal sealed class WshShortcut : RealProxy, IRemotingTypeInfo
    {
        private readonly string m_fullName;
        private string m_targetPath = "";

        internal WshShortcut(string fullName)
            : base(typeof(MarshalByRefObject))
        {
            m_fullName = fullName;
        }

        public string TypeName { get; set; } = "WshShortcut";

        public bool CanCastTo(Type fromType, object o) => fromType.IsInterface;

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object result = null;
            switch (call.MethodName)
            {
                case "get_FullName":
                    result = m_fullName;
                    break;
                case "get_TargetPath":
                    result = m_targetPath;
                    break;
                case "set_TargetPath":
                    m_targetPath = (string)call.InArgs[0];
                    break;
                case "Save":
                    Save();
                    break;
                default:
                    return new ReturnMessage(new NotSupportedException(call.MethodName), call);
            }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }

        /// <summary>Replaces the shortcut file; its folder must exist, as the shell requires.</summary>
        private void Save()
        {
            if (File.Exists(m_fullName))
            {
                File.Delete(m_fullName);
            }
            if (symlink(m_targetPath, m_fullName) != 0)
            {
                throw new IOException("Cannot save the shortcut " + m_fullName + " (error " + Marshal.GetLastWin32Error() + ").");
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string linkPath);
    }
}
