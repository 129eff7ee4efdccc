using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
namespace ZenneDex.Methods
{
    /// <summary>
    /// Helpers used at Revit startup before the plugin assembly is loaded.
    /// </summary>
    public static class MethodsStart
    {
        #region Metody

        public static void CopyDlls(string sourceDirectory, string targetDirectory)
        {
            try
            {
                // Trailing separators are removed so Substring(length + 1) skips exactly one
                // separator. For example, "C:\a\" becomes "C:\a", and "C:\a\b.dll" yields "b.dll".
                sourceDirectory = sourceDirectory.TrimEnd('\\').TrimEnd('/');
                targetDirectory = targetDirectory.TrimEnd('\\').TrimEnd('/');
                Directory.CreateDirectory(targetDirectory);
                // Creating the source folder keeps GetFiles from throwing when it is missing.
                Directory.CreateDirectory(sourceDirectory);

                var dllFiles = Directory.GetFiles(sourceDirectory, "*.dll", SearchOption.AllDirectories);
                foreach (var source in dllFiles)
                {
                    string relativePath = source.Substring(sourceDirectory.Length + 1);
                    string dest = Path.Combine(targetDirectory, relativePath);
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                    // A file that cannot be overwritten, such as a locked one, is skipped and the
                    // rest still copy.
                    try { File.Copy(source, dest, true); } catch (Exception) { }
                }
                // Kopie adresáře ExcelShimDeps (pokud existuje hned vedle sourceDirectory)
                string externalDLLdirectory = Path.Combine(Directory.GetParent(sourceDirectory).FullName, "ExcelShimDeps");
                // ExcelShimDeps beside the source folder lands in an ExcelShimDeps subfolder of
                // the target, keeping its tree.
                if (Directory.Exists(externalDLLdirectory))
                {
                    var extDllFiles = Directory.GetFiles(externalDLLdirectory, "*.dll", SearchOption.AllDirectories);
                    foreach (var source in extDllFiles)
                    {
                        string relativePath = source.Substring(externalDLLdirectory.Length + 1);
                        string dest = Path.Combine(targetDirectory, "ExcelShimDeps", relativePath);
                        Directory.CreateDirectory(Path.GetDirectoryName(dest));

                        try { File.Copy(source, dest, true); } catch (Exception) { }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Funkce vrací, zda má zničehonic být ignorován HTTP server s aktuální verzí.
        /// Pokud je v registrech HKLM => SOFTWARE => [app_name] daný zámek, tak se neprovádí kontrola verze plugin
        /// Možný "NoUpdate" [VALUE] je:
        /// = 1 => nebude aktualizovat
        /// = 0 => bude aktualizovat
        /// </summary>
        /// <param name="app">Jméno aplikace, která se hledá v registrech => HKLM => SOFTWARE => [app_name]</param>
        /// <returns> true (pokud [VALUE] NoUpdate = 1) nebo false (pokud [VALUE] NoUpdate = 0, nebo klíče vůbec neexistují</returns>
        public static bool NoUpdate(string app)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + app))
                {
                    if (key != null)
                    {
                        // Only an integer (DWORD) value of 1 counts. A string "1" becomes null
                        // through the as-cast and leaves updates on.
                        int? isMarkedToNotUpdate = key.GetValue("NoUpdate") as int?;
                        if (isMarkedToNotUpdate.HasValue && isMarkedToNotUpdate.Value == 1)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // A missing key, a missing value or any read error means updates stay allowed.
            return false;
        }
        #endregion
    }
}
