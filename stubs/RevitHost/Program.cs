// Host example: does Revit's part for one add-in on the Revit stand-in, and no more.
// Usage: RevitHost <add-in dll> <class> <Revit version> <language> [button name ...]
using System;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;

namespace RevitHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("Usage: RevitHost <add-in dll> <class> <Revit version> <language> [button name ...]");
                return 2;
            }
            LanguageType language = (LanguageType)Enum.Parse(typeof(LanguageType), args[3]);
            UIControlledApplication ui = new UIControlledApplication(new ControlledApplication(args[2], language));
            IExternalApplication addin = (IExternalApplication)Create(args[0], args[1]);
            Console.WriteLine("OnStartup: " + addin.OnStartup(ui));

            var buttons = ui.GetRibbonPanels().SelectMany(p => p.GetItems()).ToList();
            foreach (PushButton button in buttons)
            {
                Console.WriteLine("Button " + button.Name + " (" + button.ItemText + "): " + button.ClassName + " in " + button.AssemblyName);
            }

            Application application = new Application(args[2]);
            UIApplication uiApplication = new UIApplication(application, application.NewProjectDocument(""));
            foreach (string name in args.Skip(4))
            {
                PushButton button = buttons.First(b => b.Name == name);
                string message = "";
                Result result = ((IExternalCommand)Create(button.AssemblyName, button.ClassName)).Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
                Console.WriteLine("Pressed " + name + ": " + result + " " + message);
            }

            Console.WriteLine("OnShutdown: " + addin.OnShutdown(ui));
            return 0;
        }

        static object Create(string assembly, string className)
        {
            return Activator.CreateInstance(Assembly.LoadFrom(assembly).GetType(className, true), true);
        }
    }
}
