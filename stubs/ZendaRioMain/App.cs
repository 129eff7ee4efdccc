// Stand-in for ZendaRioMain.dll, the main library that 001_PelraRa loads and that this project
// does not hold: it only reports that the loader reached it.
using System;
using System.Reflection;
using Autodesk.Revit.UI;

namespace ZendaRioMain
{
    public class App : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication a) => Report("OnStartup", a);

        public Result OnShutdown(UIControlledApplication a) => Report("OnShutdown", a);

        static Result Report(string method, UIControlledApplication a)
        {
            Console.WriteLine("ZendaRioMain.App." + method + " ran from " + Assembly.GetExecutingAssembly().Location + " for Revit " + a.ControlledApplication.VersionNumber);
            return Result.Succeeded;
        }
    }
}
