// Test-only stand-in for System.Windows.MessageBox from WPF's PresentationFramework, which Mono
// does not have: the settings code (XmlUtil, MessageBoxUtil) calls it, and Mono cannot compile a
// method that names a type it cannot load. The tests run with no screen, so a message is written
// to standard error and the box answers with its default button.
namespace System.Windows
{
    public enum MessageBoxButton
    {
        OK = 0
    }

    public enum MessageBoxImage
    {
        Warning = 48
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            Console.Error.WriteLine(caption + ": " + messageBoxText);
            return defaultResult;
        }
    }
}
