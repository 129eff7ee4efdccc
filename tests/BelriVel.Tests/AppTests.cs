using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Xunit;

// CustomIndex.Jednotky is one static setting that several tests change.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriVel.Tests
{
    public class AppTests
    {
        [Fact]
        public void OnStartupKeepsTheLanguageAndAddsTheImportButton()
        {
            UIControlledApplication ui = new UIControlledApplication(new ControlledApplication("2024", LanguageType.Czech));

            Assert.Equal(Result.Succeeded, new App().OnStartup(ui));

            Assert.Equal(LanguageType.Czech, App.Lang);
            // Single fails if the panels hold no item or more than one, so this also pins the
            // button count to one.
            PushButton button = ui.GetRibbonPanels().SelectMany(p => p.GetItems()).Single();
            Assert.Equal(typeof(App).Assembly.Location, button.AssemblyName);
            Assert.True(typeof(IExternalCommand).IsAssignableFrom(typeof(App).Assembly.GetType(button.ClassName, true)));
        }
    }
}
