// Stands in for the phone's own Xamarin.Essentials.Browser: the stand-in phone has no browser, so
// the address it would open is written to the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("Browser opens: " + uri);
            return Task.CompletedTask;
        }
    }
}
