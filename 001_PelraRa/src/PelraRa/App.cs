/*
 * Loads the real add-in from a copy rather than from its installed file. On startup it copies
 * ZendaRioMain.dll from a Revit-version folder to a temp file with a GUID in its name and copies
 * that folder's other DLLs beside it. It then loads the copy by reflection and calls the matching
 * method. OnShutdown reuses the path that OnStartup set.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenneDex.Methods;
using Autodesk.Revit.Attributes;

namespace PelraRa;

internal class App : IExternalApplication
{
    private string _fullPath = "";
    private string _dllLocation = @"C:\ProgramData\Autodesk\ApplicationPlugins\ZendaRio";

    public Result OnStartup(UIControlledApplication a)
    {
        // Each running version reads from its own subfolder, e.g. "...\ZendaRio\2024\".
        _dllLocation = _dllLocation + "\\" + a.ControlledApplication.VersionNumber + "\\";
        Directory.CreateDirectory(_dllLocation);
        // A new GUID per session keeps this name from clashing with an earlier copy.
        var tempDllName = $"ZendaRioMain{Guid.NewGuid()}.dll";
        Directory.CreateDirectory(Path.GetTempPath() + "ZendaRio");
        _fullPath = Path.GetTempPath() + "ZendaRio\\" + tempDllName;
        var files = Directory.GetFiles(Path.GetTempPath() + "ZendaRio", @"ZendaRio*", SearchOption.TopDirectoryOnly);
        // Removes earlier copies; any file still in use fails to delete and is skipped.
        foreach(var file in files)
        {
            try { File.Delete(file); } catch {}
        }
        // Throws if ZendaRioMain.dll is missing from the version folder.
        File.Copy(_dllLocation + "ZendaRioMain.dll", _fullPath);
        MethodsStart.CopyDlls(_dllLocation, Path.GetTempPath() + "ZendaRio");
        LoadAssembly(a, "OnStartup");
        return Result.Succeeded;
    }


    public Result OnShutdown(UIControlledApplication a)
    {
        try 
        {  
            // Errors are swallowed, so shutdown reports success either way.
            LoadAssembly(a, "OnShutdown"); 
        }
        catch{}
        return Result.Succeeded;
    }

    /// <summary>
    /// Each call creates a new App instance, so startup and shutdown run on separate objects.
    /// </summary>
    private void LoadAssembly(UIControlledApplication a, string method)
    {
        Assembly assemblyToLoad = Assembly.LoadFrom(_fullPath);
        Type? typeToLoad = assemblyToLoad.GetType("ZendaRioMain.App");
        MethodInfo? methodToLoad = typeToLoad.GetMethod(method);
        object? classInstance = Activator.CreateInstance(typeToLoad, null);
        
        object[] parametersArray = new object[] { a };

        methodToLoad.Invoke(classInstance, parametersArray);
    }
}
