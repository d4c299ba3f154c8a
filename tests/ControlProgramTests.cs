/*
 * Checks that SettingManager's server, database, login and port settings survive a Save and a
 * fresh Load in a throwaway registry key, and which strings IPAddressHelper.IsValidIp accepts as a
 * dotted IPv4 address.
 */
using System;
using EVMENIA.Service.Control.Core;
using GarviLix.Share.Helpers;
using Microsoft.Win32;
using Xunit;

namespace Backend.Tests
{
    public class ControlProgramTests
    {
        [Fact]
        public void SavedSettingsComeBackFromAFreshLoad()
        {
            // A new GUID-named key per run keeps real settings and earlier runs out of the test;
            // the cleanup deletes it from the current user's hive.
            var subKey = "SOFTWARE\\EVMENIA\\Tests-" + Guid.NewGuid().ToString("N");
            RegistryHelper.Initialize(subKey);
            try
            {
                SettingManager.Load();
                // A key with nothing saved is expected to load an empty server name, port 3000 and
                // integrated security off.
                Assert.Equal(("", 3000, false), (SettingManager.ServerName, SettingManager.EVMENIAServerPort, SettingManager.IntegratedSecurity));

                SettingManager.ServerName = "srv\\SQLEXPRESS";
                SettingManager.DatabaseName = "Evmenia";
                SettingManager.Username = "sa";
                SettingManager.Password = "pw";
                SettingManager.IntegratedSecurity = true;
                SettingManager.EVMENIAServerPort = 3100;
                SettingManager.Save();

                // Every property is overwritten before the Load, so the last assertion can pass
                // only if Load reads the saved values back.
                SettingManager.ServerName = SettingManager.DatabaseName = SettingManager.Username = SettingManager.Password = null;
                SettingManager.IntegratedSecurity = false;
                SettingManager.EVMENIAServerPort = 0;
                SettingManager.Load();

                Assert.Equal(("srv\\SQLEXPRESS", "Evmenia", "sa", "pw", true, 3100),
                    (SettingManager.ServerName, SettingManager.DatabaseName, SettingManager.Username, SettingManager.Password, SettingManager.IntegratedSecurity, SettingManager.EVMENIAServerPort));
            }
            finally
            {
                // With false, DeleteSubKeyTree doesn't throw when the key was never created.
                Registry.CurrentUser.DeleteSubKeyTree(subKey, false);
            }
        }

        /// <summary>
        /// The rejected inputs cover an octet above 255, three parts, an empty part, a sign before
        /// a digit and null.
        /// </summary>
        [Theory]
        [InlineData("169.254.77.2", true)]
        [InlineData("255.255.255.256", false)]
        [InlineData("10.0.0", false)]
        [InlineData("10.0..1", false)]
        [InlineData("10.0.0.+1", false)]
        [InlineData(null, false)]
        public void IsValidIpTakesOnlyDottedIPv4(string text, bool valid)
        {
            Assert.Equal(valid, IPAddressHelper.IsValidIp(text));
        }
    }
}
