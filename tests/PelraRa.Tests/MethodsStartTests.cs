/*
 * Checks that MethodsStart.CopyDlls copies only .dll files, keeping each one's subfolder under the
 * target, and that a missing source leaves an empty target. Each test uses a temporary root,
 * removed in Dispose.
 */
using System;
using System.IO;
using Xunit;
using ZenneDex.Methods;

namespace PelraRa.Tests
{
    public class MethodsStartTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "PelraRaTests" + Guid.NewGuid());

        public void Dispose() => Directory.Delete(root, true);

        [Fact]
        public void CopyDllsKeepsTheRelativePlaceOfEveryDll()
        {
            string source = Path.Combine(root, "source"), target = Path.Combine(root, "target");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.dll"), "a");
            File.WriteAllText(Path.Combine(source, "sub", "b.dll"), "b");
            File.WriteAllText(Path.Combine(source, "c.txt"), "c");

            // The source is given with a trailing /, and the relative places must still be kept.
            MethodsStart.CopyDlls(source + "/", target);

            Assert.Equal("a", File.ReadAllText(Path.Combine(target, "a.dll")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.dll")));
            Assert.False(File.Exists(Path.Combine(target, "c.txt")));
        }

        [Fact]
        public void CopyDllsFromAMissingFolderCopiesNothing()
        {
            string target = Path.Combine(root, "target");

            MethodsStart.CopyDlls(Path.Combine(root, "missing"), target);

            // GetFiles throws on a missing folder, so this also needs CopyDlls to create the
            // target.
            Assert.Empty(Directory.GetFiles(target, "*", SearchOption.AllDirectories));
        }
    }
}
