/*
 * Writes values under two sections of one file and reads them back: the same key holds its own
 * value in each section, "False" reads as false, and a missing key reads as an empty string, or as
 * the given default through ReadBoolValue.
 */
using System.IO;
using SydaVan.Engine.Cleanse.Api;
using Xunit;

namespace SydaVan.Tests
{
    public class IniTests
    {
        [Fact]
        public void ValuesAreWrittenAndReadBackPerSection()
        {
            string file = Path.Combine(TestFolder.Create(), "Cleanse.ini");

            Ini.WriteValue(file, "Cleanse", "TablesDirectory", "/data/tables");
            Ini.WriteValue(file, "Other", "TablesDirectory", "/elsewhere");
            Ini.WriteValue(file, "Cleanse", "DeleteTempFiles", "False");

            Assert.Equal("/data/tables", Ini.ReadValue(file, "Cleanse", "TablesDirectory"));
            Assert.Equal("/elsewhere", Ini.ReadValue(file, "Other", "TablesDirectory"));
            Assert.False(Ini.ReadBoolValue(file, "Cleanse", "DeleteTempFiles"));
            Assert.Equal("", Ini.ReadValue(file, "Cleanse", "Missing"));
            Assert.True(Ini.ReadBoolValue(file, "Other", "Missing", true));
        }
    }
}
