/*
 * Moves a project's Version value from ProcessStream into each identify action. Convert loads the
 * XML file and calls ConvertVersions, which removes the Version child of ProcessStream. When one
 * is found, versionTextConvert appends a new Version element with the same text to every matching
 * action under CluseActions. The file is saved only when a Version was found, so a second Convert
 * on the same file changes nothing.
 */
#define DIAG1
using System;
using System.Windows.Forms;
using System.Xml;

namespace SydaVan.Engine.Cleanse.Api {
    public static class ProjectConverter {

        /// <summary>
        /// text is an XPath relative to the document element. Each match gets a new Version child
        /// without checking for an existing one, so a node that already has a Version ends up with
        /// two.
        /// </summary>
        private static void versionTextConvert(string text, XmlDocument xd, string value) {
            if (xd.DocumentElement == null) {
                throw new Exception("Invalid conversion Xml Document");
            }
            XmlNodeList l = xd.DocumentElement.SelectNodes(text);
            if (l == null) { return; }
            foreach (XmlNode versionNode in l) {
                XmlNode newVersionNode = xd.CreateNode(XmlNodeType.Element, "Version", null);
                newVersionNode.InnerText = value;
                versionNode.AppendChild(newVersionNode);
            }
        }



        private static bool ConvertVersions(XmlDocument xd, string filename) {
            if (xd.DocumentElement==null) {
                throw new Exception($"Project is null or not a valid .xml: {filename}");
            }
            // ProcessStream must be a direct child of the root element; a project without it
            // throws rather than returning false.
            XmlNode ps = xd.DocumentElement.SelectSingleNode("ProcessStream");
            if (ps == null) {
                throw new Exception($"Invalid {filename} project - No processStream node");
            }
            bool replaced = false;
            // Only the first Version child of ProcessStream is moved; its text is copied into each
            // action before the node is dropped.
            XmlNode remNode = ps.SelectSingleNode("Version");
            if (remNode != null) {
                string value = remNode.InnerText;
                ps.RemoveChild(remNode);
                versionTextConvert("CluseActions/IdentifyAddressMatchesAction", xd, value);
                versionTextConvert("CluseActions/IdentifySuppressionMatchesAction", xd, value);
                versionTextConvert("CluseActions/IdentifyPrivateSuppressionMatchesAction", xd, value);
                replaced = true;
            }
            return replaced;
        }

        public static void Convert(string filename) {
            XmlDocument xd = new XmlDocument();
            xd.Load(filename);
            if (ConvertVersions(xd,filename)) {
                xd.Save(filename);
            }
        }
    }
}
