using System;
using System.IO;
using System.Text.RegularExpressions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Xunit;

namespace PelraRa.Tests
{
    public class AppTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "PelraRaTests" + Guid.NewGuid());
        readonly string workingFolder = Environment.CurrentDirectory;
        readonly TextWriter console = Console.Out;
        readonly string libraryFolder = "lib" + Guid.NewGuid();
        /// <summary>
        /// This is set once the copy's path is known, so Dispose can delete the loaded temporary
        /// DLL.
        /// </summary>
        string copy;

        public void Dispose()
        {
            // Console.Out and the working folder belong to the whole process, so both are put back
            // before the folders are removed.
            Console.SetOut(console);
            Environment.CurrentDirectory = workingFolder;
            Directory.Delete(folder, true);
            Directory.Delete(Path.Combine(Path.GetTempPath(), "ZendaRio", libraryFolder), true);
            if (copy != null)
            {
                File.Delete(copy);
            }
        }

        [Fact]
        public void OnStartupLoadsATempCopyOfZendaRioMainWithItsLibrariesAndOnShutdownReachesIt()
        {
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            // On Linux the Windows version folder is a name with backslashes in the working folder.
            string versionFolder = @"C:\ProgramData\Autodesk\ApplicationPlugins\ZendaRio\2024\";
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZendaRioMain.dll"), versionFolder + "ZendaRioMain.dll");
            // CopyDlls trims the trailing backslash, so the libraries stand in a folder of that name.
            string library = Path.Combine(versionFolder.TrimEnd('\\'), libraryFolder, "Library.dll");
            Directory.CreateDirectory(Path.GetDirectoryName(library));
            File.WriteAllText(library, "library");
            UIControlledApplication ui = new UIControlledApplication(new ControlledApplication("2024", LanguageType.English_USA));
            App app = new App();
            StringWriter output = new StringWriter();
            Console.SetOut(output);

            Assert.Equal(Result.Succeeded, app.OnStartup(ui));
            Assert.Equal(Result.Succeeded, app.OnShutdown(ui));

            string[] lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Match started = Regex.Match(lines[0], @"^ZendaRioMain\.App\.OnStartup ran from (.+) for Revit 2024$");
            Assert.True(started.Success, lines[0]);
            copy = started.Groups[1].Value;
            // The copy is named ZendaRioMain plus a 36-character GUID, inside a ZendaRio folder
            // under the temporary folder.
            Assert.Matches(@"ZendaRio\\ZendaRioMain[0-9a-f-]{36}\.dll$", copy);
            Assert.StartsWith(Path.GetTempPath(), copy);
            Assert.True(File.Exists(copy));
            Assert.Equal("library", File.ReadAllText(Path.Combine(Path.GetTempPath(), "ZendaRio", libraryFolder, "Library.dll")));
            // The same path on shutdown shows that OnShutdown reached the copy loaded at startup.
            Assert.Equal("ZendaRioMain.App.OnShutdown ran from " + copy + " for Revit 2024", lines[1]);
        }
    }
}
