/*
 * Builds the app at startup: it records the current device's details on the shared
 * clsAPI.LoggedDevice, runs the database setup call and then shows MainPage, all inside one try
 * block.
 */
using RenteVan.Model;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RenteVan
{
    public partial class App : Application
    {
        public App()
        {
            try
            {
                InitializeComponent();
                // Each construction of App replaces LoggedDevice with a fresh m_Device before its
                // fields are filled.
                clsAPI.LoggedDevice = new m_Device();
                clsAPI.LoggedDevice.device = DeviceInfo.Model;
                clsAPI.LoggedDevice.deviceName = DeviceInfo.Name;
                clsAPI.LoggedDevice.deviceType = DeviceInfo.DeviceType.ToString();
                clsAPI.LoggedDevice.idiom = DeviceInfo.Idiom.ToString();
                clsAPI.LoggedDevice.manufacturer = DeviceInfo.Manufacturer;
                clsAPI.LoggedDevice.platform = DeviceInfo.Platform.ToString();
                clsAPI.LoggedDevice.version = DeviceInfo.VersionString;
                eTracker.Database.dbConstants.CREATE_DEAFULT_TABLE();

                // This runs only if every earlier step succeeded. Any exception leaves MainPage
                // unassigned and is only written to the console.
                MainPage = new RenteVan.MainPage();
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.Message);
            }
        }

        protected override void OnStart()
        {

        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
