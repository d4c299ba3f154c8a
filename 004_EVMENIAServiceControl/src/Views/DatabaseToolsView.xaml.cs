/*
 * Code-behind for the database tools window; it only loads its XAML layout.
 */
using DevExpress.Xpf.Core;

namespace EVMENIA.Service.Control.Views;

public partial class DatabaseToolsView : DXWindow
{
    public DatabaseToolsView() { InitializeComponent() ; }
}
