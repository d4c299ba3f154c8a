/*
 * Code-behind for the scale dialog window; it only loads its XAML layout.
 */
using DevExpress.Xpf.Core;

namespace EVMENIA.Service.Control.Views;

public partial class ScaleInfoView : DXWindow
{
    public ScaleInfoView() { InitializeComponent() ; }
}
