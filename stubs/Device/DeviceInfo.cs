// Stands in for the phone's own Xamarin.Essentials.DeviceInfo: this machine is no phone, so the
// app is told what the machine tells of itself.
using System;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public static class DeviceInfo
    {
        public static string Model => "Stand-in phone";

        public static string Name => Environment.MachineName;

        public static DeviceType DeviceType => DeviceType.Virtual;

        public static string Idiom => "Phone";

        public static string Manufacturer => "Unknown";

        public static string Platform => Environment.OSVersion.Platform.ToString();

        public static string VersionString => RuntimeInformation.OSDescription;
    }
}
