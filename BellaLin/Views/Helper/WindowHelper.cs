/*
 * Extension that sets the owner and shows a window modally, centred on that owner or, when there
 * is none, on the screen, and returns the ShowDialog result.
 */
using System.Windows;

namespace BellaLin.Views.Helper
{
    public static class WindowHelper
    {
        public static bool? ShowDialogOnCenter(this Window self, Window parent = null)
        {
            self.Owner = parent;
            self.WindowStartupLocation = parent == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            return self.ShowDialog();
        }
    }
}
