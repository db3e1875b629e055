/*
 * Saves a CleanseSystemSettings to an XML file in a fresh temporary folder, reads it back to
 * compare the service, XSL folder and parallel count, then truncates the file and expects reading
 * to throw.
 */
using System;
using System.IO;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.IWebSuppressClient;
using Xunit;

namespace SydaVan.Tests
{
    public class SystemSettingsTests
    {
        [Fact]
        public void SettingsFileKeepsEndPointAndDirectoriesAndReportsABrokenFile()
        {
            string folder = TestFolder.Create();
            string file = Path.Combine(folder, "settings.xml");

            var settings = new CleanseSystemSettings { Service = ServiceEndPoint.UAT };
            settings.Directories.Xsl = Path.Combine(folder, "xsl");
            settings.ToXmlFile(file);

            CleanseSystemSettings read = CleanseSystemSettings.FromXmlFile(file);
            Assert.Equal(ServiceEndPoint.UAT, read.Service);
            Assert.Equal(settings.Directories.Xsl, read.Directories.Xsl);
            // Parallel is never set above, so this pins the value it has after the round trip.
            Assert.Equal(10, read.Parallel);

            // The XML breaks off inside an open element, so FromXmlFile cannot read it.
            File.WriteAllText(file, "<CleanseSystemSettings><Service>");
            Assert.Throws<InvalidOperationException>(() => CleanseSystemSettings.FromXmlFile(file));
        }
    }
}
