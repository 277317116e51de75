// Stand-in for Xceed.Wpf.Toolkit.MessageBox (the toolkit is not served): hands on to the WPF one.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }
    }
}
