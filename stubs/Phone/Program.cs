// Starts the app on the stand-in phone and reads the user's commands from standard input.
using System;

namespace Phone
{
    public static class Program
    {
        public static void Main()
        {
            using (Phone phone = new Phone())
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (Console.IsInputRedirected)
                    {
                        Console.WriteLine("> " + line);
                    }
                    if (!phone.Command(line))
                    {
                        break;
                    }
                }
            }
        }
    }
}
