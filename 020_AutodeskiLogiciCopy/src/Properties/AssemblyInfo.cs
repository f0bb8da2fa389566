using System.Runtime.CompilerServices;

// The copy engine and its dialogs are internal; the tests drive them as the Design Copy window does.
[assembly: InternalsVisibleTo("DesignCopy.Tests")]
