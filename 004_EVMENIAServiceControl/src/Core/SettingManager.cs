using GarviLix.Share.Helpers;

namespace EVMENIA.Service.Control.Core;

/// <summary>
/// The program's settings, kept in the registry key that RegistryHelper was initialised with.
/// Load reads them into these properties and Save writes the properties back.
/// </summary>
public static class SettingManager
{
    public static string ServerName { get ; set ; }
    public static string DatabaseName { get ; set ; }
    public static string Username { get ; set ; }
    public static string Password { get ; set ; }
    public static bool IntegratedSecurity { get ; set ; }
    /// <summary>
    /// The port at which the service talks to the scales; 3000 until one is saved.
    /// </summary>
    public static int EVMENIAServerPort { get ; set ; }

    public static void Load()
    {
        ServerName         = RegistryHelper.GetValue( nameof( ServerName ) , string.Empty ) ;
        DatabaseName       = RegistryHelper.GetValue( nameof( DatabaseName ) , string.Empty ) ;
        Username           = RegistryHelper.GetValue( nameof( Username ) , string.Empty ) ;
        Password           = RegistryHelper.GetValue( nameof( Password ) , string.Empty ) ;
        IntegratedSecurity = RegistryHelper.GetValue( nameof( IntegratedSecurity ) , false ) ;
        EVMENIAServerPort  = RegistryHelper.GetValue( nameof( EVMENIAServerPort ) , 3000 ) ;
    }

    public static void Save()
    {
        RegistryHelper.SetValue( nameof( ServerName ) , ServerName ) ;
        RegistryHelper.SetValue( nameof( DatabaseName ) , DatabaseName ) ;
        RegistryHelper.SetValue( nameof( Username ) , Username ) ;
        RegistryHelper.SetValue( nameof( Password ) , Password ) ;
        RegistryHelper.SetValue( nameof( IntegratedSecurity ) , IntegratedSecurity ) ;
        RegistryHelper.SetValue( nameof( EVMENIAServerPort ) , EVMENIAServerPort ) ;
    }
}
