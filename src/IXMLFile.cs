/*
 * Declares the operations CXMLFile implements. They cover typed reads that report through an int
 * or fall back to a default, typed writes and deletes by slash-separated path, and calls that
 * open, create, save and close the backing file.
 */
using System.Drawing;
using System.Xml;

namespace XMLOperate
{
    public interface IXMLFile
    {
        XmlDocument GetXmlDocument();
        int ReadNode(string strNodePath, out bool value);
        int ReadNode(string strNodePath, out string value);
        int ReadNodes(string strNodePath, ref XmlNodeList value);
        int ReadNode(string strNodePath, out int value);
        bool ReadNodeDe(string strNodePath, bool defaultValue);
        string ReadNodeDe(string strNodePath, string defaultValue);
        int ReadNodeDe(string strNodePath, int defaultValue);
        Color ReadNodeDe(string strNodePath, Color defaultValue);
        double ReadNodeDe(string strNodePath, double defaultValue);
        int WriteNode(string strNodePath, bool value);
        int WriteNode(string strNodePath, Color value);
        int WriteNode(string strNodePath, string value);
        int WriteNode(string strNodePath, int value);

        int DeleteNode(string strNodePath);
        /// <summary>
        /// OpenDocument must succeed before the read, write and save members do anything, since
        /// CXMLFile gates them on the loaded state that this call sets.
        /// </summary>
        int OpenDocument(string mFileName, bool isCreate, string rootNode);
        bool CreateDocument(string mFileName, string rootNode);
        int DeleteDocument(string mFilePath);
        bool SaveDocument();
        bool SaveDocumentAs(string filePath);
        bool CloseDocument();
        bool IsDocumentExist(string filePath);
        bool IsDocumentLoaded();
    }
}
