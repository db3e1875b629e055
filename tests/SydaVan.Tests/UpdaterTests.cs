using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using SydaVan.SwiftCleanse.UpdateHelper;
using SydaVan.SwiftCleanse.Updates;
using Xunit;

namespace SydaVan.Tests
{
    // The updater runs as a process under mono on a copy of example/updater (its program folder is
    // "app"; the settings, the share and the XSL folder sit beside it, named relative to it).
    // Under the hidden-string placeholders the catalogue's downloads table can't be read (its file
    // type column is made with Type.GetType(s15484)), so the processes are run where the code
    // stops before that; the archive install and the version filter are run in this process.
    public class UpdaterTests
    {
        [Fact]
        public void SilentCheckWithNoCatalogueInTheShareExitsWithTheCatalogueError()
        {
            string folder = CopyExample(true);
            File.Delete(Path.Combine(folder, "share", "s15439"));
            File.Delete(Path.Combine(folder, "share", "s15809"));

            Assert.Equal(Status(-9), RunUpdater(folder, "/SILENTCHECK"));
        }

        [Fact]
        public void SilentCheckOfAFlaggedInstallationFindsNoUpdates()
        {
            string folder = CopyExample(true);
            EditCatalogue(folder, updates => updates.Tables["s16040"].Rows[0][0] = "s16060");

            Assert.Equal(0, RunUpdater(folder, "/SILENTCHECK"));
        }

        [Fact]
        public void UnattendedUpdateOfAFlaggedInstallationWritesItsLogAndExits2()
        {
            string folder = CopyExample(true);
            string logs = Path.Combine(folder, "logs");
            EditCatalogue(folder, updates => updates.Tables["s16040"].Rows[0][0] = "s16060");

            Assert.Equal(2, RunUpdater(folder, $"/AUTOUPDATE \"/LOGFILENAME{logs}\""));
            Assert.NotEmpty(File.ReadAllLines(Path.Combine(logs, "s10167")));
            Assert.True(File.Exists(Path.Combine(folder, "share", "reports.7z")));
        }

        [Fact]
        public void LocalDownloaderUnpacksTheArchiveIntoTheXslFolder()
        {
            string folder = CopyExample();
            string archive = Path.Combine(folder, "share", "reports.7z");
            string xsl = Path.Combine(folder, "xsl");
            var downloader = new LocalDownLoader(Guid.NewGuid());
            object result = null;
            var done = new ManualResetEventSlim();
            downloader.RunWorkerCompleted += (sender, e) => { result = e.Result; done.Set(); };

            string temporary = Path.Combine(folder, "reports.7z");
            downloader.RunWorkerAsync(new LocalDownLoaderArgs(archive, temporary, xsl, (int)new FileInfo(archive).Length));

            Assert.True(done.Wait(30000));
            Assert.Null(result as Exception);
            Assert.Equal(DownloadAction.DownloadActionAllDone, downloader.Action);
            Assert.Contains("<xsl:stylesheet", File.ReadAllText(Path.Combine(xsl, "s52634")));
            Assert.True(File.Exists(archive));
            Assert.False(File.Exists(temporary));
        }

        [Fact]
        public void CatalogueEntriesWhoseVersionRangeExcludesThisVersionAreDropped()
        {
            DataTable downloads = ReadCatalogue(Path.Combine(TestFolder.Root, "example", "updater", "share", "s15439")).Tables["s8582"];
            downloads.Rows.Add("1", "later.7z", "10", "", "", "true", "9.0");
            downloads.Rows.Add("1", "earlier.7z", "10", "", "", "true", "", "0.9");
            object[] arguments = { downloads };

            typeof(fmUpdates).GetMethod("ApplyRelevanceToTable", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);

            Assert.Equal("reports.7z", Assert.Single(((DataTable)arguments[0]).Select())["s8848"]);
        }

        /// <summary>A copy of example/updater, with Updater.exe and its assemblies in app/ when asked.</summary>
        private static string CopyExample(bool withUpdater = false)
        {
            string folder = TestFolder.Create();
            TestFolder.Copy(Path.Combine(TestFolder.Root, "example", "updater"), folder);
            if (withUpdater)
            {
                TestFolder.Copy(Path.Combine(TestFolder.Root, "Updater", "bin", TestFolder.Bin.Parent.Name, TestFolder.Bin.Name), Path.Combine(folder, "app"));
            }
            return folder;
        }

        private static Updates ReadCatalogue(string file)
        {
            using (StreamReader reader = File.OpenText(file))
            {
                return (Updates)new XmlSerializer(typeof(Updates)).Deserialize(reader);
            }
        }

        private static void EditCatalogue(string folder, Action<Updates> edit)
        {
            string file = Path.Combine(folder, "share", "s15439");
            Updates updates = ReadCatalogue(file);
            edit(updates);
            using (var writer = new StreamWriter(file))
            {
                new XmlSerializer(typeof(Updates)).Serialize(writer, updates);
            }
        }

        /// <summary>Runs app/Updater.exe in the copy, from its own folder, and gives its exit status.</summary>
        private static int RunUpdater(string folder, string arguments)
        {
            var start = new ProcessStartInfo("mono", "Updater.exe " + arguments)
            {
                UseShellExecute = false,
                WorkingDirectory = Path.Combine(folder, "app")
            };
            using (Process process = Process.Start(start))
            {
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                    throw new TimeoutException("Updater.exe " + arguments + " did not exit (is it showing a message box?)");
                }
                return process.ExitCode;
            }
        }

        /// <summary>A negative exit code as the 8-bit status that the process reports.</summary>
        private static int Status(int exitCode)
        {
            return exitCode & 0xFF;
        }
    }
}
