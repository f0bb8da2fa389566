/*
 * Wraps a PasswordBox named Pwd and exposes its contents as a bindable SecureString Password.
 * Typing flows from Pwd to Password through PasswordChanged; a new value set by a binding flows
 * back by converting it to a plain string and writing it to Pwd. The comparison before that write
 * stops the two directions from feeding each other again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Security;
using System.Runtime.InteropServices;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls
{
    /// <summary>
    /// Interaction logic for SecurePasswordControl.xaml
    /// </summary>
    public partial class SecurePasswordControl : UserControl
    {
        public SecurePasswordControl()
        {
            InitializeComponent();
            Pwd.PasswordChanged += OnPasswordChanged;
        }

        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(SecureString), typeof(SecurePasswordControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordPropertyChanged));

        public SecureString Password
        {
            get { return (SecureString)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        private static void OnPasswordPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var control = (SecurePasswordControl)o;
            // A null value clears the box.
            var newPwd = e.NewValue == null ? string.Empty : ConvertToUnsecureString((SecureString) e.NewValue);
            // Writing the same text would raise PasswordChanged and set Password again, so equal
            // text is skipped.
            if(control.Pwd.Password != newPwd)
            {
                control.Pwd.Password = newPwd;
            }
        }

        private static string ConvertToUnsecureString(SecureString securePassword)
        {
            if (securePassword == null)
                throw new ArgumentNullException("secureString");

            var unmanagedString = IntPtr.Zero;
            try
            {
                // Copies the secret into unmanaged memory and builds a managed string from it; the
                // finally block zeroes and frees that buffer even if the copy throws.
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Each keystroke pushes the box's current SecurePassword into the dependency property,
            // which then runs OnPasswordPropertyChanged.
            Password = Pwd.SecurePassword;
        }
    }
}
