// Stand-in for Silverlight's IsolatedStorageSettings (System.Windows.dll): the application's
// settings, kept for the run. IsolatedStorageFile is .NET's own.
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings : Dictionary<string, object>
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();
    }
}
