/*
 * Code-behind for the settings window; it only loads its XAML layout.
 */
using DevExpress.Xpf.Core;

namespace EVMENIA.Service.Control.Views;

public partial class SettingView : DXWindow
{
    public SettingView() { InitializeComponent() ; }
}
