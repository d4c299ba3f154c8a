/*
 * Prepares the application at startup by pointing the registry helper at its key, loading the
 * settings and building the database connection string from them.
 */
using System;
using GarviLix.Share.Core;
using GarviLix.Share.Helpers;
using EVMENIA.Service.Control.Core;
using EVMENIA.Service.DA.Core;

namespace EVMENIA.Service.Control;

public partial class App
{
    protected override void OnStartup( System.Windows.StartupEventArgs e )
    {
        base.OnStartup( e );

        RegistryHelper.Initialize( "SOFTWARE\\EVMENIA\\Service.Control" ) ;

        SettingManager.Load() ;
        
        // Runs after Load, so the connection uses the loaded server, database, credentials and
        // integrated-security flag.
        DatabaseSetting.UpdateConnectionString( SettingManager.ServerName,
                                                SettingManager.DatabaseName,
                                                SettingManager.Username,
                                                SettingManager.Password,
                                                SettingManager.IntegratedSecurity ) ;
    }

    /// <summary>
    /// Handled stays false, so WPF's default handling still follows the message box.
    /// </summary>
    public App() { this.DispatcherUnhandledException += ( s, e ) => { System.Windows.MessageBox.Show( e.Exception.GetFullMessage() ) ; } ; }
}
