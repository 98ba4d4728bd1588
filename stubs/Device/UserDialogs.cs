// Stands in for the phone's own Acr.UserDialogs loading indicator: the caption, and that it is
// hidden, are written to the console.
using System;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public void ShowLoading(string title)
        {
            Console.WriteLine("Loading: " + title);
        }

        public void HideLoading()
        {
            Console.WriteLine("Loading hidden");
        }
    }
}
