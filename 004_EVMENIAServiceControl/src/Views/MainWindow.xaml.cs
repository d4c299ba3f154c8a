/*
 * Main window of a single-instance tray application. The constructor exits early if another
 * instance holds the instance key; otherwise it builds a tray icon with Show and Exit items.
 * Closing or minimizing hides the window to the tray instead of quitting. Only the paths that set
 * _allowShutdown before calling Shutdown let OnClosing finish, release the instance mutex and
 * dispose the icon.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Windows.Forms;
using GarviLix.Share.Helpers;
using MenuItem = System.Windows.Forms.MenuItem;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using ContextMenu = System.Windows.Forms.ContextMenu;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using NotifyIcon = System.Windows.Forms.NotifyIcon;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using EVMENIA.Service.Control.ViewModels;

namespace EVMENIA.Service.Control.Views;

public partial class MainWindow : DXWindow
{
    private static System.Threading.Mutex _mutex ;
    private bool _allowShutdown ;
    private readonly NotifyIcon _notifyIcon ;

    public MainWindow()
    {
        InitializeComponent() ;

        // On a second instance, _allowShutdown is set so OnClosing lets the close go through.
        // _notifyIcon is still null on this path, and OnClosing's disposal uses ?. to tolerate
        // that.
        if ( !ApplicationHelper.IsSingleInstance( "-product.service" ) )
        {
            _allowShutdown = true ;
            Application.Current.Shutdown() ;
            return ;
        }
        
        // The version of the executing assembly becomes part of the tray tooltip.
        var title        = "EVMENIA.Service " + Assembly.GetExecutingAssembly().GetName().Version + " " ;
        var contextMenu  = new ContextMenu() ;
        var showMenuItem = new MenuItem { Text = "Show" } ;
        showMenuItem.Click += ( s , e ) =>
                              {
                                  WindowState         = WindowState.Normal ;
                                  ShowInTaskbar       = true ;
                                  _notifyIcon.Visible = false ;
                              } ;
        var exitMenuItem = new MenuItem { Text = "Exit" } ;
        exitMenuItem.Click += ( s , e ) =>
                              {
                                  _allowShutdown = true ;
                                  Application.Current.Shutdown() ;
                              } ;
        contextMenu.MenuItems.Add( showMenuItem ) ;
        contextMenu.MenuItems.Add( exitMenuItem ) ;
        _notifyIcon = new NotifyIcon
                      {
                          Icon        = Properties.Resources.service ,
                          ContextMenu = contextMenu ,
                          Text        = title ,
                          Visible     = false ,
                      } ;
        // Click fires for both mouse buttons, so only a left click restores the window, while the
        // right button opens the context menu. OnStateChanged then hides the icon.
        _notifyIcon.Click += ( s , e ) =>
                             {
                                 if ( e is MouseEventArgs { Button: MouseButtons.Left } )
                                 {
                                     WindowState   = WindowState.Normal ;
                                     ShowInTaskbar = true ;
                                 }
                             } ;

        // Placed in Loaded because ActualWidth and ActualHeight are only measured after layout.
        Loaded += ( s , e ) => { RelocateWindow() ; } ;
    }

    /// <summary>
    /// Puts the window in the bottom-right corner of the work area. For example, a work area whose
    /// right edge is 1920 and a width of 400 give Left 1520.
    /// </summary>
    private void RelocateWindow()
    {
        Left = SystemParameters.WorkArea.Right - ActualWidth ;
        Top  = SystemParameters.WorkArea.Bottom - ActualHeight ;
    }

    protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
    {
        // The mutex is released and the tray icon removed only on a real shutdown; a plain close
        // keeps the instance alive in the tray.
        if ( _allowShutdown )
        {
            ApplicationHelper.ReleaseMutex() ;
            _notifyIcon?.Dispose() ;
            return ;
        }

        // Cancelling the close keeps the window object alive, so Show or a left click can restore
        // it.
        e.Cancel = true ;
        WindowState = WindowState.Minimized ;
        ShowInTaskbar = false ;
        _notifyIcon.Visible = true ;
    }

    protected override void OnStateChanged( EventArgs e )
    {
        // Keeps the taskbar button and the tray icon mutually exclusive.
        if ( WindowState == WindowState.Minimized )
        {
            ShowInTaskbar       = false ;
            _notifyIcon.Visible = true ;
        }
        else
        {
            ShowInTaskbar       = true ;
            _notifyIcon.Visible = false ;
        }
    }

    /// <summary>
    /// File › Open shows the settings as a dialog of this window.
    /// </summary>
    private void biFileOpen_ItemClick( object sender , ItemClickEventArgs e )
    {
        // ShowDialog blocks until the settings window closes, and each opening gets a fresh view
        // model.
        new SettingView { Owner = this , DataContext = new SettingViewModel() }.ShowDialog() ;
    }

    private void ExitButton_Click( object sender , RoutedEventArgs e )
    {
        // Same shutdown path as the tray Exit item.
        _allowShutdown = true ;
        Application.Current.Shutdown() ;
    }
}
