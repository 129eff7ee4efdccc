// Stand-in for the Revit API (Autodesk.Revit.UI and Autodesk.Revit.Attributes), written from
// this project's calls; not Autodesk's code. No window is shown: dialogs print to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class UIControlledApplication
    {
        readonly List<RibbonPanel> panels = new List<RibbonPanel>();

        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication;
        }

        public ControlledApplication ControlledApplication { get; }

        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            if (panels.Any(p => p.Name == panelName))
            {
                throw new ArgumentException("A panel named " + panelName + " already exists.", nameof(panelName));
            }
            RibbonPanel panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() => new List<RibbonPanel>(panels);
    }

    public class RibbonPanel
    {
        readonly List<PushButton> items = new List<PushButton>();

        internal RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public PushButton AddItem(PushButtonData itemData)
        {
            PushButton button = new PushButton(itemData);
            items.Add(button);
            return button;
        }

        public IList<PushButton> GetItems() => new List<PushButton>(items);
    }

    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            Name = name;
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string Name { get; }
        public string Text { get; }
        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    /// <summary>A ribbon button: pressing it runs ClassName, an IExternalCommand, from AssemblyName.</summary>
    public class PushButton
    {
        internal PushButton(PushButtonData data)
        {
            Name = data.Name;
            ItemText = data.Text;
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string Name { get; }
        public string ItemText { get; }
        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }

    public class ElementSet { }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application, Document activeDocument)
        {
            Application = application;
            ActiveUIDocument = new UIDocument(activeDocument);
        }

        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; }
    }

    public class UIDocument
    {
        internal UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        /// <summary>Stands in for the user: places one instance at the origin, then ends.</summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
        {
            Document.Create.NewFamilyInstance(new XYZ(), familySymbol, StructuralType.NonStructural);
        }
    }

    public static class TaskDialog
    {
        /// <summary>
        /// This returns nothing at once, while Revit's TaskDialog.Show waits for the user to close
        /// a modal dialog and returns a TaskDialogResult.
        /// </summary>
        public static void Show(string title, string mainInstruction)
        {
            Console.WriteLine(title + ": " + mainInstruction);
        }
    }
}
