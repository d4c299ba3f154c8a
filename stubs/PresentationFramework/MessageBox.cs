// Stand-in for WPF's PresentationFramework, which Mono lacks: only the one call that the scale
// library makes, MessageBox.Show(string), writing the text to standard error. The scale library
// builds against the real WPF; only its tests and example carry this assembly.
namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
