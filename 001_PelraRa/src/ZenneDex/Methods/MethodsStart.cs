using System;
using System.IO;

namespace ZenneDex.Methods;

public static class MethodsStart
{
    /// <summary>
    /// Any failure, whether for one file or for the whole run, is swallowed, so the copy is best
    /// effort and the caller never sees an error.
    /// </summary>
    public static void CopyDlls(string sourceDirectory, string targetDirectory)
    {
        try
        {
            // Trailing separators are stripped so the Substring below skips exactly one separator:
            // "C:\a\" becomes "C:\a" (length 4), and "C:\a\x.dll" yields "x.dll".
            sourceDirectory = sourceDirectory.TrimEnd('\\').TrimEnd('/');
            targetDirectory = targetDirectory.TrimEnd('\\').TrimEnd('/');

            //Create the target directory if it doesn't already exist
            Directory.CreateDirectory(targetDirectory);
            // Creating the source keeps GetFiles from throwing on a missing folder; an empty
            // folder copies nothing.
            Directory.CreateDirectory(sourceDirectory);

            //Copy all dll files from sourceDirectory to targetDirectory recursively
            foreach (var dllPath in Directory.GetFiles(sourceDirectory, "*.dll", SearchOption.AllDirectories))
            {
                //Find the relative path of the dll file to the source directory
                var relativeDllPath = dllPath.Substring((sourceDirectory).Length + 1);

                //Determine the target path for the file
                var targetPath = Path.Combine(targetDirectory, relativeDllPath);

                //Create the target subdirectory if it doesn't already exist
                Directory.CreateDirectory(Path.GetDirectoryName(targetPath));

                //Copy the file from sourceDirectory to targetDirectory, overwriting the file if it already exists
                try { File.Copy(dllPath, targetPath, true); }
                catch (Exception) { }
            }
        }
        catch (Exception) { }
    }
}
