// Stand-in for the DevExpress WPF controls, which no registry here serves: only the types that
// the control program's XAML and code use, on plain WPF, under the XAML namespaces its views name.
// DXWindow is a Window, DXMessageBox shows WPF's MessageBox, and the menu is a WPF Menu whose
// items take their caption from Content and raise ItemClick when clicked.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
    }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return owner == null
                ? MessageBox.Show(messageBoxText, caption, button, icon)
                : MessageBox.Show(owner, messageBoxText, caption, button, icon);
        }
    }
}

namespace DevExpress.Xpf.Bars
{
    public class MainMenuControl : Menu
    {
    }

    public class BarSubItem : MenuItem
    {
        public object Content
        {
            get => Header;
            set => Header = value;
        }
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarButtonItem item) => Item = item;

        public BarButtonItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarButtonItem : MenuItem
    {
        public object Content
        {
            get => Header;
            set => Header = value;
        }

        public event ItemClickEventHandler ItemClick;

        protected override void OnClick()
        {
            base.OnClick();
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }
}
