/*
 * Tests MethodsStart.CopyDlls, which copies every .dll under a source folder into a target folder,
 * keeping subfolders. It also brings along an ExcelShimDeps folder that sits beside the source.
 * MethodsStart.NoUpdate reads a NoUpdate value from an application's key under HKLM\SOFTWARE. Each
 * test works under its own temporary root, removed in Dispose.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using ZenneDex.Methods;

namespace FenreRix.Tests
{
    public class MethodsStartTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "FenreRixTests" + Guid.NewGuid());

        public void Dispose()
        {
            // The NoUpdate test makes no root, hence the check before deleting.
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void CopyDllsKeepsRelativePlacesAndBringsExcelShimDepsFromBesideTheSource()
        {
            string source = Path.Combine(root, "BelriVel"), target = Path.Combine(root, "target");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            // ExcelShimDeps is a sibling of the source folder, not inside it.
            Directory.CreateDirectory(Path.Combine(root, "ExcelShimDeps", "x"));
            File.WriteAllText(Path.Combine(source, "a.dll"), "a");
            File.WriteAllText(Path.Combine(source, "sub", "b.dll"), "b");
            File.WriteAllText(Path.Combine(source, "c.txt"), "c");
            File.WriteAllText(Path.Combine(root, "ExcelShimDeps", "x", "e.dll"), "e");

            // The source is passed with a trailing /, and the sibling folder must still be found.
            MethodsStart.CopyDlls(source + "/", target);

            Assert.Equal("a", File.ReadAllText(Path.Combine(target, "a.dll")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.dll")));
            Assert.False(File.Exists(Path.Combine(target, "c.txt")));
            Assert.Equal("e", File.ReadAllText(Path.Combine(target, "ExcelShimDeps", "x", "e.dll")));
        }

        [Fact]
        public void CopyDllsFromAMissingFolderCopiesNothing()
        {
            string target = Path.Combine(root, "target");

            MethodsStart.CopyDlls(Path.Combine(root, "missing"), target);

            // GetFiles would throw if the target were absent, so CopyDlls must create the target
            // even when the source is missing.
            Assert.Empty(Directory.GetFiles(target, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void NoUpdateIsTrueOnlyForAValueOfOne()
        {
            // A fresh key name per run; the N format drops the hyphens.
            string app = "FenreRixTests" + Guid.NewGuid().ToString("N");
            try
            {
                Assert.False(MethodsStart.NoUpdate(app));
                // Writing under HKLM needs administrator rights on Windows.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\" + app))
                {
                    key.SetValue("NoUpdate", 0);
                    Assert.False(MethodsStart.NoUpdate(app));
                    key.SetValue("NoUpdate", 1);
                    Assert.True(MethodsStart.NoUpdate(app));
                }
            }
            finally
            {
                // Passing false stops DeleteSubKeyTree from throwing when the key was never made.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\" + app, false);
            }
        }
    }
}
