using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;

namespace BelriVel
{
    /// <summary>
    /// Vstup doplňku, který FenreRix načítá podle jména: přidá panel s tlačítkem importu IFC.
    /// </summary>
    public class App : IExternalApplication
    {
        /// <summary>
        /// Jazyk Revitu; podle něj se volí texty hlášení.
        /// </summary>
        public static LanguageType Lang { get; private set; }

        public Result OnStartup(UIControlledApplication a)
        {
            Lang = a.ControlledApplication.Language;
            RibbonPanel panel = a.CreateRibbonPanel("BelriVel");
            panel.AddItem(new PushButtonData("ImportIfc", "Import IFC", Assembly.GetExecutingAssembly().Location, typeof(ImportCommand).FullName));
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication a)
        {
            return Result.Succeeded;
        }
    }
}
