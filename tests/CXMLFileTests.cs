/*
 * Exercises an XML settings wrapper end to end. Each test opens or creates a file in a fresh
 * temporary folder and drives the wrapper's open, write, read, delete, save and close calls. It
 * then reloads the file with a separate XmlDocument to check what actually reached disk. The
 * wrapper reports success as 1 and failure as -1, while save and close return booleans. Most tests
 * go through Open, which creates the file with a Config root, so writes must use absolute /Config
 * paths while reads may also take paths relative to that root.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace XMLOperate.Tests
{
    /// <summary>
    /// One test per feature, each in its own temporary folder, through CXMLFile as a caller uses it.
    /// </summary>
    public class CXMLFileTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance gives each test its own folder, since xUnit builds a fresh
        /// instance for every test. The folder is not created here, so OpenDocument with creation
        /// enabled must create it before files such as bad.xml can be written into it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string file;

        public CXMLFileTests()
        {
            file = Path.Combine(dir, "settings.xml");
        }
        public void Dispose()
        {
            // Guarded because a test that fails before anything is created leaves no folder. The
            // recursive delete removes every file the test wrote.
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }
        private CXMLFile Open()
        {
            CXMLFile xml = new CXMLFile();
            // Passing true creates the file with a Config root when it is absent. Asserting 1 here
            // makes every caller fail early if creation breaks.
            Assert.Equal(1, xml.OpenDocument(file, true, "Config"));
            return xml;
        }
        /// <summary>
        /// Uses a separate XmlDocument so assertions check what was saved, not the wrapper's
        /// in-memory document.
        /// </summary>
        private static XmlDocument OnDisk(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        [Fact]
        public void OpenOrCreate()
        {
            CXMLFile xml = new CXMLFile();
            // Without the create flag, a missing file is an error and nothing is loaded.
            Assert.Equal(-1, xml.OpenDocument(file, false, "Config"));
            Assert.False(xml.IsDocumentLoaded());
            Assert.Equal(1, xml.OpenDocument(file, true, "Config"));
            Assert.True(xml.IsDocumentExist(file));
            Assert.True(xml.IsDocumentLoaded());
            Assert.Equal("Config", OnDisk(file).DocumentElement.Name);

            // A file holding an unclosed root fails to load. Its content must stay untouched, and
            // the document loaded earlier is no longer reported as loaded.
            string bad = Path.Combine(dir, "bad.xml");
            File.WriteAllText(bad, "<Config>");
            Assert.Equal(-1, xml.OpenDocument(bad, false, "Config"));
            Assert.Equal("<Config>", File.ReadAllText(bad));
            Assert.False(xml.IsDocumentLoaded());
        }

        [Fact]
        public void WriteCreatesLevelsAndSaves()
        {
            // Writing before any document is open fails.
            Assert.Equal(-1, new CXMLFile().WriteNode("/Config/Width", 1));
            CXMLFile xml = Open();
            // The missing Window and Size levels are created. The second write to the same path
            // overwrites instead of adding a sibling, which the Single check below confirms.
            Assert.Equal(1, xml.WriteNode("/Config/Window/Size/Width", 800));
            Assert.Equal(1, xml.WriteNode("/Config/Window/Size/Width", 1024));
            Assert.Equal(1, xml.WriteNode("/Config/Window/Maximized", true));
            Assert.Equal(1, xml.WriteNode("/Config/Window/Title", "Main"));
            // Colors are stored as R,G,B text, giving 255,128,0 below, and booleans as True.
            Assert.Equal(1, xml.WriteNode("/Config/Window/Back", Color.FromArgb(255, 128, 0)));
            // Relative paths, paths under another root and null values are all rejected.
            Assert.Equal(-1, xml.WriteNode("Width", 1));
            Assert.Equal(-1, xml.WriteNode("/Other/Width", 1));
            Assert.Equal(-1, xml.WriteNode("/Config/Window/Title", null));

            // Reading from disk with no explicit save proves that each successful write saves the
            // file.
            XmlDocument disk = OnDisk(file);
            Assert.Equal("1024", disk.SelectNodes("/Config/Window/Size/Width").Cast<XmlNode>().Single().InnerText);
            Assert.Equal("True", disk.SelectSingleNode("/Config/Window/Maximized").InnerText);
            Assert.Equal("Main", disk.SelectSingleNode("/Config/Window/Title").InnerText);
            Assert.Equal("255,128,0", disk.SelectSingleNode("/Config/Window/Back").InnerText);
        }

        [Fact]
        public void ReadTypedValues()
        {
            Assert.Equal(-1, new CXMLFile().ReadNode("Window/Width", out int unloaded));
            CXMLFile writer = Open();
            writer.WriteNode("/Config/Window/Width", 800);
            writer.WriteNode("/Config/Window/Visible", true);
            writer.WriteNode("/Config/Window/Title", "Main");

            // A second instance opened without the create flag reads what the first one saved.
            CXMLFile xml = new CXMLFile();
            xml.OpenDocument(file, false, "Config");
            Assert.Equal((1, 800), (xml.ReadNode("Window/Width", out int width), width));
            Assert.Equal((1, true), (xml.ReadNode("/Config/Window/Visible", out bool visible), visible));
            Assert.Equal((1, "Main"), (xml.ReadNode("Window/Title", out string title), title));
            Assert.Equal(-1, xml.ReadNode("", out string empty));

            // On a missing node the out value is the type's default, and for strings that default
            // is an empty string rather than null.
            Assert.Equal((-1, 0), (xml.ReadNode("Window/Height", out int height), height));
            Assert.Equal((-1, false), (xml.ReadNode("Window/Hidden", out bool hidden), hidden));
            Assert.Equal((-1, ""), (xml.ReadNode("Window/Name", out string name), name));
        }

        [Fact]
        public void ReadNodeList()
        {
            CXMLFile xml = Open();
            xml.WriteNode("/Config/Recent/A/File", "a.txt");
            xml.WriteNode("/Config/Recent/B/File", "b.txt");
            XmlNodeList list = null;
            // The path may contain a wildcard. Matches come back in document order, A before B.
            Assert.Equal(1, xml.ReadNodes("Recent/*/File", ref list));
            Assert.Equal(new[] { "a.txt", "b.txt" }, list.Cast<XmlNode>().Select(n => n.InnerText));
            // A query with no match still returns 1, with an empty list rather than null.
            Assert.Equal(1, xml.ReadNodes("Missing", ref list));
            Assert.Empty(list);
        }

        [Fact]
        public void ReadWithDefault()
        {
            // With no document open, the default is returned.
            Assert.Equal(5, new CXMLFile().ReadNodeDe("Width", 5));
            CXMLFile xml = Open();
            xml.WriteNode("/Config/Width", 800);
            xml.WriteNode("/Config/Visible", true);
            xml.WriteNode("/Config/Title", "Main");
            xml.WriteNode("/Config/Back", Color.FromArgb(1, 2, 3));
            // The ratio is stored as text formatted with the current culture, and the read below
            // expects 1.5 back from it.
            xml.WriteNode("/Config/Ratio", 1.5.ToString());
            // Two parts cannot form a color, so reading Bad as a color falls back to the default.
            xml.WriteNode("/Config/Bad", "1,2");

            Assert.Equal(800, xml.ReadNodeDe("Width", 5));
            Assert.True(xml.ReadNodeDe("Visible", false));
            Assert.Equal("Main", xml.ReadNodeDe("Title", "none"));
            Assert.Equal(Color.FromArgb(1, 2, 3), xml.ReadNodeDe("Back", Color.Red));
            Assert.Equal(1.5, xml.ReadNodeDe("Ratio", 0.0));

            // Missing nodes return the given default for every type.
            Assert.Equal(5, xml.ReadNodeDe("Height", 5));
            Assert.True(xml.ReadNodeDe("Hidden", true));
            Assert.Equal("none", xml.ReadNodeDe("Name", "none"));
            Assert.Equal(Color.Red, xml.ReadNodeDe("Front", Color.Red));
            Assert.Equal(2.5, xml.ReadNodeDe("Scale", 2.5));
            Assert.Equal(Color.Red, xml.ReadNodeDe("Bad", Color.Red));
        }

        [Fact]
        public void DeleteNodeSaves()
        {
            CXMLFile xml = Open();
            xml.WriteNode("/Config/Window/Width", 800);
            // Deletion removes only the leaf, keeps its parent and saves. Deleting an absent node
            // still returns 1.
            Assert.Equal(1, xml.DeleteNode("Window/Width"));
            Assert.Equal(1, xml.DeleteNode("Window/Width"));
            XmlDocument disk = OnDisk(file);
            Assert.NotNull(disk.SelectSingleNode("/Config/Window"));
            Assert.Null(disk.SelectSingleNode("/Config/Window/Width"));
        }

        [Fact]
        public void SaveCopyAndClose()
        {
            CXMLFile xml = Open();
            // The returned document is the live one, so edits made on it are written by
            // SaveDocument.
            XmlDocument doc = xml.GetXmlDocument();
            doc.DocumentElement.AppendChild(doc.CreateElement("Direct"));
            Assert.True(xml.SaveDocument());
            Assert.NotNull(OnDisk(file).SelectSingleNode("/Config/Direct"));

            // SaveDocumentAs writes a copy, but later writes still go to the original file, so the
            // copy lacks Later.
            string copy = Path.Combine(dir, "copy.xml");
            Assert.True(xml.SaveDocumentAs(copy));
            xml.WriteNode("/Config/Later", 1);
            Assert.NotNull(OnDisk(file).SelectSingleNode("/Config/Later"));
            Assert.NotNull(OnDisk(copy).SelectSingleNode("/Config/Direct"));
            Assert.Null(OnDisk(copy).SelectSingleNode("/Config/Later"));

            // Closing saves this pending edit and then unloads the document, so reads afterwards
            // fail.
            doc.DocumentElement.AppendChild(doc.CreateElement("Pending"));
            Assert.True(xml.CloseDocument());
            Assert.NotNull(OnDisk(file).SelectSingleNode("/Config/Pending"));
            Assert.Equal(-1, xml.ReadNode("Direct", out string direct));
        }

        [Fact]
        public void DeleteDocumentRemovesFile()
        {
            CXMLFile xml = Open();
            Assert.Equal(1, xml.DeleteDocument(file));
            Assert.False(File.Exists(file));
            // Deleting a file that no longer exists also returns 1.
            Assert.Equal(1, xml.DeleteDocument(file));
        }
    }
}
