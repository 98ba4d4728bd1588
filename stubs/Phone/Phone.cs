// Stands in for the phone that hosts the app: it starts the app, shows the page on top as text,
// shows the alerts and action sheets, and carries out typed commands as a user's taps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// Hosts the app for the tests and the console. The constructor sets the platform services,
    /// listens for alerts and action sheets, builds the app on the MainThread queue and prints the
    /// first screen. Command then answers a pending alert or sheet, or else runs typing, a pick, a
    /// tap, the return key or a row tap, and prints again. Only the topmost modal page is shown and
    /// searched, or the main page when there is no modal, and only its visible views. A list's
    /// cells are printed as rows but not searched. Apart from buttons, a view is printed only when
    /// the page holds it in a non-public field, and it is labelled with that field's name.
    /// </summary>
    public class Phone : IDisposable
    {
        readonly MainThread mainThread = new MainThread();
        AlertArguments alert;
        ActionSheetArguments sheet;

        public Application App { get; private set; }

        public Page Top => App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;

        public Phone()
        {
            // A phone gives each app a data folder that is there from the start.
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            PhonePlatform platform = new PhonePlatform(mainThread);
            Device.PlatformServices = platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => alert = args);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => sheet = args);
            mainThread.Run(() =>
            {
                App = new RenteVan.App();
                if (App.MainPage == null)
                {
                    throw new InvalidOperationException("The app shows no page.");
                }
                // No renderer sends page lifecycle events here. So a modal push makes the main
                // page disappear and the new modal appear, and a pop makes the page now on top
                // appear.
                App.ModalPushed += (sender, e) =>
                {
                    App.MainPage.SendDisappearing();
                    e.Modal.IsPlatformEnabled = true;
                    e.Modal.SendAppearing();
                };
                App.ModalPopped += (sender, e) =>
                {
                    e.Modal.SendDisappearing();
                    Top.SendAppearing();
                };
                App.MainPage.IsPlatformEnabled = true;
                App.MainPage.SendAppearing();
            }, Waiting);
            Show();
        }

        bool Waiting() => alert != null || sheet != null;

        /// <summary>
        /// Answers the alert shown with the line, or else carries out the line as a command; then
        /// shows what the phone shows. Returns false on quit.
        /// </summary>
        public bool Command(string line)
        {
            line = line.Trim();
            if (line == "quit")
            {
                return false;
            }
            mainThread.Run(() =>
            {
                if (alert != null)
                {
                    AlertArguments answered = alert;
                    alert = null;
                    // Any reply other than the accept text, in any letter case, answers the alert
                    // as cancel.
                    answered.SetResult(string.Equals(line, answered.Accept, StringComparison.OrdinalIgnoreCase));
                }
                else if (sheet != null)
                {
                    ActionSheetArguments answered = sheet;
                    sheet = null;
                    answered.SetResult(Buttons(answered).FirstOrDefault(b => string.Equals(line, b, StringComparison.OrdinalIgnoreCase)) ?? answered.Cancel);
                }
                else
                {
                    Do(line);
                }
            }, Waiting);
            Show();
            return true;
        }

        void Do(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0] : "";
            string name = words.Length > 1 ? words[1] : "";
            string text = words.Length > 2 ? words[2] : "";
            string rest = line.Substring(verb.Length).Trim();
            object view = verb == "tap" ? Find(rest) : Top.FindByName(name);
            switch (verb)
            {
                case "type" when view is InputView input:
                    input.Text = text;
                    break;
                case "pick" when view is Picker picker && picker.Items.Contains(text):
                    picker.SelectedItem = text;
                    break;
                case "tap" when view is Button button:
                    ((IButtonController)button).SendClicked();
                    break;
                case "enter" when view is Entry entry:
                    ((IEntryController)entry).SendCompleted();
                    break;
                case "row" when int.TryParse(name, out int row):
                    ListView list = Views(Top).OfType<ListView>().FirstOrDefault();
                    if (list == null || row < 1 || row > list.TemplatedItems.Count)
                    {
                        Console.WriteLine("No row " + row + " on this page");
                        break;
                    }
                    list.NotifyRowTapped(row - 1, list.TemplatedItems[row - 1]);
                    break;
                case "type":
                case "pick":
                case "tap":
                case "enter":
                    Console.WriteLine("No " + (verb == "pick" || verb == "tap" ? rest : name) + " to " + verb + " on this page");
                    break;
                default:
                    Console.WriteLine("Commands: type NAME TEXT, pick NAME ITEM, tap NAME, enter NAME, row N, quit");
                    break;
            }
        }

        /// <summary>
        /// A button is found by its name, or by its text when it has no name.
        /// </summary>
        object Find(string nameOrText)
        {
            return Top.FindByName(nameOrText) ?? Views(Top).OfType<Button>().FirstOrDefault(b => b.Text == nameOrText);
        }

        static IEnumerable<Element> Views(Element element)
        {
            foreach (Element child in element.LogicalChildren)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                {
                    continue;
                }
                yield return child;
                if (!(child is ListView))
                {
                    foreach (Element inner in Views(child))
                    {
                        yield return inner;
                    }
                }
            }
        }

        static IEnumerable<string> Buttons(ActionSheetArguments args)
        {
            return args.Buttons.Concat(new[] { args.Destruction, args.Cancel }).Where(b => b != null);
        }

        void Show()
        {
            if (alert != null)
            {
                Console.WriteLine("** " + alert.Title + ": " + alert.Message);
                Console.WriteLine("   " + string.Join(" ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => "[" + b + "]")));
                return;
            }
            if (sheet != null)
            {
                Console.WriteLine("** " + sheet.Title);
                Console.WriteLine("   " + string.Join(" ", Buttons(sheet).Select(b => "[" + b + "]")));
                return;
            }
            Page page = Top;
            Dictionary<object, string> names = page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => typeof(Element).IsAssignableFrom(f.FieldType))
                .Select(f => (view: f.GetValue(page), name: f.Name))
                .Where(f => f.view != null)
                .ToDictionary(f => f.view, f => f.name);
            Console.WriteLine("=== " + page.GetType().Name);
            foreach (Element view in Views(page))
            {
                names.TryGetValue(view, out string name);
                switch (view)
                {
                    case Label label when name != null:
                        Console.WriteLine(name + ": " + label.Text);
                        break;
                    case Button button:
                        Console.WriteLine((name ?? "Button") + ": [" + button.Text + "]");
                        break;
                    case InputView input when name != null:
                        Console.WriteLine(name + ": " + Shown(input.Text, input.Placeholder));
                        break;
                    case Picker picker when name != null:
                        Console.WriteLine(name + ": " + Shown((string)picker.SelectedItem, picker.Title));
                        break;
                    case ListView list when name != null:
                        Console.WriteLine(name + ":");
                        for (int i = 0; i < list.TemplatedItems.Count; i++)
                        {
                            ViewCell cell = (ViewCell)list.TemplatedItems[i];
                            Console.WriteLine("  " + (i + 1) + ". " + string.Join(" | ", Views(cell).OfType<Label>().Select(l => l.Text)));
                        }
                        break;
                    default:
                        if (name != null)
                        {
                            Console.WriteLine(name);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// An empty field shows its hint in brackets.
        /// </summary>
        static string Shown(string text, string hint)
        {
            return string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(hint) ? "(" + hint + ")" : text;
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }
    }
}
