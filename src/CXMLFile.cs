/*
 * Wraps one XmlDocument bound to one file on disk and offers typed reads, writes and deletes
 * addressed by slash-separated XPath-style paths. OpenDocument loads the file, creating it with an
 * empty root element when asked, and records its path and the loaded flag. The reads, writes and
 * saves check that flag, so OpenDocument must succeed before they do anything. The int-returning
 * methods report 1 for success and -1 for failure, while the ReadNodeDe overloads return the
 * caller's default instead. Each WriteNode and DeleteNode call saves the whole document back to
 * the bound path at once, and CloseDocument saves once more before clearing the flag.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Drawing;
using System.IO;

namespace XMLOperate
{
    public class CXMLFile : IXMLFile
    {
        /// <summary>
        /// Public, and the same instance that GetXmlDocument returns, so callers can edit or
        /// replace it directly; setting it to null makes OpenDocument, DeleteDocument and both
        /// saves return failure.
        /// </summary>
        public XmlDocument xmlDoc;
        /// <summary>
        /// Set only by a successful OpenDocument and used as the target of every SaveDocument call;
        /// SaveDocumentAs does not change it.
        /// </summary>
        private string xmlFilePath = "";
        /// <summary>
        /// Gates every read, write and save. OpenDocument sets it, and a failed Load or
        /// CloseDocument clears it, so nothing touches xmlFilePath unless a file is loaded.
        /// </summary>
        private bool fileLoaded;

        public CXMLFile()
        {
            // Created once and reused: each OpenDocument loads into this same instance, replacing
            // its contents.
            xmlDoc = new XmlDocument();
        }
        /// <summary>
        /// Returns the live document rather than a copy, so changes made through it show up in
        /// later reads and reach disk at the next write, delete or save.
        /// </summary>
        public XmlDocument GetXmlDocument()
        {
            return xmlDoc;
        }
        /// <summary>
        /// Resolves the path with XPath from the document element, so a relative path like
        /// "ui/visible" is read under the root and an absolute one like "/cfg/ui/visible" from the
        /// document top; only the first match is used. It returns -1 with false when nothing is
        /// loaded, the path is blank or no node matches. Convert.ToBoolean accepts "True" or
        /// "false" in any case but throws FormatException for other text such as "1".
        /// </summary>
        public int ReadNode(string strNodePath, out bool value)
        {
            // Trimming first means " /cfg/a " and "/cfg/a" address the same node, and a path of
            // only spaces becomes empty and is rejected below.
            strNodePath = strNodePath?.Trim();
            value = false;
            if(!fileLoaded)
            {
                return -1;
            }
            if ((strNodePath == "") || (strNodePath == null))
            {
                return -1;
            }
            XmlElement root = xmlDoc.DocumentElement;
            if (root.SelectSingleNode(strNodePath) == null)
            {
                return -1;
            }
            // InnerText joins the text of all descendants, so a node with child elements yields
            // their texts run together rather than just its own.
            string str = root.SelectSingleNode(strNodePath).InnerText;
            if (str == null)
            {
                return -1;
            }
            value = Convert.ToBoolean(str);
            return 1;
        }
        /// <summary>
        /// Uses the same lookup as the bool overload but returns the raw text untouched, so an
        /// empty element gives 1 with an empty string rather than a failure.
        /// </summary>
        public int ReadNode(string strNodePath, out string value)
        {
            strNodePath = strNodePath?.Trim();
            value = "";
            if (!fileLoaded)
            {
                return -1;
            }
            if ((strNodePath == "") || (strNodePath == null))
            {
                return -1;
            }
            XmlElement root = xmlDoc.DocumentElement;
            if (root.SelectSingleNode(strNodePath) == null)
            {
                return -1;
            }
            string str = root.SelectSingleNode(strNodePath).InnerText;
            if (str == null)
            {
                return -1;
            }
            value = str;
            return 1;
        }
        /// <summary>
        /// Hands back every node the path matches, in document order. SelectNodes gives an empty
        /// list rather than null when nothing matches, so that case still returns 1 and the caller
        /// must check Count. On -1, value keeps whatever the caller passed in.
        /// </summary>
        public int ReadNodes(string strNodePath, ref XmlNodeList value)
        {
            strNodePath = strNodePath?.Trim();
            if (!fileLoaded)
            {
                return -1;
            }
            if ((strNodePath == "") || (strNodePath == null))
            {
                return -1;
            }
            XmlElement root = xmlDoc.DocumentElement;
            XmlNodeList nodeList = root.SelectNodes(strNodePath);
            if (nodeList == null)
            {
                return -1;
            }
            value = nodeList;
            return 1;
        }
        /// <summary>
        /// int.Parse uses the current culture and allows surrounding whitespace, so " 42 " gives
        /// 42. Text that is not a whole number in Int32 range, such as "12.5" or "3000000000",
        /// throws instead of returning -1.
        /// </summary>
        public int ReadNode(string strNodePath, out int value)
        {
            strNodePath = strNodePath?.Trim();
            value = 0;
            if (!fileLoaded)
            {
                return -1;
            }
            if ((strNodePath == "") || (strNodePath == null))
            {
                return -1;
            }
            XmlElement root = xmlDoc.DocumentElement;
            if (root.SelectSingleNode(strNodePath) == null)
            {
                return -1;
            }
            string str = root.SelectSingleNode(strNodePath).InnerText;
            if (str == null)
            {
                return -1;
            }
            value = int.Parse(str);
            return 1;
        }
        /// <summary>
        /// The De overloads turn every -1 case of ReadNode into the supplied default: an unloaded
        /// document, a blank path or no matching node all return defaultValue. Parsing is not
        /// guarded, so malformed text throws rather than falling back.
        /// </summary>
        public bool ReadNodeDe(string strNodePath, bool defaultValue)
        {
            strNodePath = strNodePath?.Trim();
            if (!fileLoaded)
            {
                return defaultValue;
            }
            if ((strNodePath == "") || (strNodePath == null))
            {
                return defaultValue;
            }
            XmlElement root = xmlDoc.DocumentElement;
            if (root.SelectSingleNode(strNodePath) == null)
            {
                return defaultValue;
            }
            string str = root.SelectSingleNode(strNodePath).InnerText;
            if (str == null)
            {
                return defaultValue;
            }
            return Convert.ToBoolean(str);
        }
        /// <summary>
        /// Returns the node's text even when it is empty, so an existing but empty element yields
        /// "" and not defaultValue.
        /// </summary>
        public string ReadNodeDe(string strNodePath, string defaultValue)
        {
            strNodePath = strNodePath?.Trim();
            if (!fileLoaded)
            {
                return defaultValue;
            }
            if ((strNodePath == "") || (strNodePath == null))
            {
                return defaultValue;
            }
            XmlElement root = xmlDoc.DocumentElement;
            if (root.SelectSingleNode(strNodePath) == null)
            {
                return defaultValue;
            }
            string str = root.SelectSingleNode(strNodePath).InnerText;
            if (str == null)
            {
                return defaultValue;
            }
            return str;
        }
        public Color ReadNodeDe(string strNodePath, Color defaultValue)
        {
            strNodePath = strNodePath?.Trim();
            if (!fileLoaded)
            {
                return defaultValue;
            }
            if ((strNodePath == "") || (strNodePath == null))
            {
                return defaultValue;
            }
            XmlElement root = xmlDoc.DocumentElement;
            if (root.SelectSingleNode(strNodePath) == null)
            {
                return defaultValue;
            }
            string str = root.SelectSingleNode(strNodePath).InnerText;
            if (str == null)
            {
                return defaultValue;
            }
            // Expects the "R,G,B" form that WriteNode(Color) stores: "255,128,0" splits into three
            // parts and gives Color.FromArgb(255,128,0), while "1,2" or "0,0,0,255" has the wrong
            // count and returns the default.
            string[] rgb = str.Split(new char[] { ',' });
            if(rgb.Length != 3)
            {
                return defaultValue;
            }
            // Alpha is 255 here because only three parts are read. int.Parse tolerates spaces, so
            // "255, 128, 0" also works, but a part outside 0 to 255 makes Color.FromArgb throw
            // ArgumentException, and non-numeric text makes int.Parse throw.
            return Color.FromArgb(int.Parse(rgb[0]),int.Parse(rgb[1]),int.Parse(rgb[2]));
        }
        /// <summary>
        /// Has the same fallbacks as the other De overloads, and the text is parsed as in
        /// ReadNode(out int), so non-integer text throws.
        /// </summary>
        public int ReadNodeDe(string strNodePath, int defaultValue)
        {
            strNodePath = strNodePath?.Trim();
            if (!fileLoaded)
            {
                return defaultValue;
            }
            if ((strNodePath == "") || (strNodePath == null))
            {
                return defaultValue;
            }
            XmlElement root = xmlDoc.DocumentElement;
            if (root.SelectSingleNode(strNodePath) == null)
            {
                return defaultValue;
            }
            string str = root.SelectSingleNode(strNodePath).InnerText;
            if (str == null)
            {
                return defaultValue;
            }
            return int.Parse(str);
        }
        /// <summary>
        /// double.Parse reads the text with the current culture: "1.5" is one and a half where the
        /// decimal separator is a dot, but may parse to a different value or throw where it is a
        /// comma.
        /// </summary>
        public double ReadNodeDe(string strNodePath, double defaultValue)
        {
            strNodePath = strNodePath?.Trim();
            if (!fileLoaded)
            {
                return defaultValue;
            }
            if ((strNodePath == "") || (strNodePath == null))
            {
                return defaultValue;
            }
            XmlElement root = xmlDoc.DocumentElement;
            if (root.SelectSingleNode(strNodePath) == null)
            {
                return defaultValue;
            }
            string str = root.SelectSingleNode(strNodePath).InnerText;
            if (str == null)
            {
                return defaultValue;
            }
            return double.Parse(str);
        }
        /// <summary>
        /// Writes "True" or "False", which ReadNode(out bool) reads back. The path is split on '/'
        /// and the part before the first slash is skipped, so paths take the form
        /// "/root/child/...". For example, "/cfg/ui/visible" splits into "", "cfg", "ui",
        /// "visible": "cfg" must be the document element, "ui" is found or created under it, and
        /// "visible" is found or appended under "ui" and given the text. A path of just "/cfg" sets
        /// the root's own text.
        /// </summary>
        public int WriteNode(string strNodePath, bool value)
        {
            if (!fileLoaded)
            {
                return -1;
            }
            strNodePath = strNodePath?.Trim();
            if ((strNodePath == "") || (strNodePath == null))
            {
                return -1;
            }
            string[] xnodeStr;
            // A path with no slash is rejected, so a bare name like "visible" cannot be written,
            // although the reads accept it.
            if (strNodePath.Contains('/') && strNodePath != null)
            {
                xnodeStr = strNodePath.Split(new char[] { '/' });
            }
            else
            {
                return -1;
            }
            XmlElement root = xmlDoc.DocumentElement;
            XmlElement cnode = null;
            if (xnodeStr != null)
            {
                if (xnodeStr.Length >= 1)
                {
                    // The first segment is looked up as an absolute path, so it matches only when
                    // it names the existing document element; "/cfg/..." against a document whose
                    // root is <settings> finds nothing.
                    cnode = (XmlElement)root.SelectSingleNode("/" + xnodeStr[1]);
                    if (cnode == null)
                    {
                        cnode = xmlDoc.CreateElement(xnodeStr[1]);
                        // With one segment (two parts, as in "/cfg") the value goes on that
                        // element itself; deeper paths leave it alone and set the last segment
                        // further down.
                        if(xnodeStr.Length<3)
                        {
                            cnode.InnerText = value.ToString();
                        }
                        // A document holds one top element, so a path that names another one
                        // fails; the new element is appended only to a document without one.
                        if (root != null)
                        {
                            return -1;
                        }
                        xmlDoc.AppendChild(cnode);
                    }
                    else if (xnodeStr.Length < 3)
                    {
                        cnode.InnerText = value.ToString();
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
            // Intermediate segments lie between the root and the last part, so the loop runs only
            // for four or more parts. For "/cfg/a/b/c" it walks or creates "a" and then "b",
            // reusing the first existing child of each name.
            if (xnodeStr.Length >= 4)
            {
                XmlElement childNode = null;
                for (int i = 2; i < xnodeStr.Length - 1; i++)
                {
                    childNode = (XmlElement)cnode.SelectSingleNode(xnodeStr[i]);
                    if (childNode == null)
                    {
                        childNode = xmlDoc.CreateElement(xnodeStr[i]);
                        cnode.AppendChild(childNode);
                    }
                    cnode = childNode;
                }
            }
            // For three or more parts the last segment is the target. Its first existing match
            // under cnode has its text replaced, and setting InnerText removes any child elements
            // it had. Otherwise a new element is appended after cnode's other children.
            if (xnodeStr.Length > 2)
            {
                if (cnode.SelectSingleNode(xnodeStr[xnodeStr.Length - 1]) != null)
                {
                    cnode.SelectSingleNode(xnodeStr[xnodeStr.Length - 1]).InnerText = value.ToString();
                }
                else
                {
                    XmlElement lastLevelNode = xmlDoc.CreateElement(xnodeStr[xnodeStr.Length - 1]);
                    lastLevelNode.InnerText = value.ToString();
                    cnode.AppendChild(lastLevelNode);
                }
            }
            // Every write rewrites the whole file at the bound path, and an IO error from that
            // save comes back as an exception rather than -1.
            if (!SaveDocument())
            {
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// Follows the same path walk as WriteNode(bool) and stores the text as given; a null value
        /// is rejected up front, while an empty string is written and clears the target's content.
        /// </summary>
        public int WriteNode(string strNodePath, string value)
        {
            if (!fileLoaded)
            {
                return -1;
            }
            strNodePath = strNodePath?.Trim();
            if ((strNodePath == "") || (strNodePath == null)||(value == null))
            {
                return -1;
            }
            string[] xnodeStr;
            if (strNodePath.Contains('/') && strNodePath != null)
            {
                xnodeStr = strNodePath.Split(new char[] { '/' });
            }
            else
            {
                return -1;
            }
            XmlElement root = xmlDoc.DocumentElement;
            XmlElement cnode = null;
            if (xnodeStr != null)
            {
                if (xnodeStr.Length >= 1)
                {
                    cnode = (XmlElement)root.SelectSingleNode("/" + xnodeStr[1]);
                    if (cnode == null)
                    {
                        cnode = xmlDoc.CreateElement(xnodeStr[1]);
                        if (xnodeStr.Length < 3)
                        {
                            cnode.InnerText = value;                            
                        }
                        if (root != null)
                        {
                            return -1;
                        }
                        xmlDoc.AppendChild(cnode);                        
                    }
                    else if (xnodeStr.Length < 3)
                    {
                        cnode.InnerText = value;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
            if (xnodeStr.Length >= 4)
            {
                XmlElement childNode = null;
                for (int i = 2; i < xnodeStr.Length - 1; i++)
                {
                    childNode = (XmlElement)cnode.SelectSingleNode(xnodeStr[i]);
                    if (childNode == null)
                    {
                        childNode = xmlDoc.CreateElement(xnodeStr[i]);
                        cnode.AppendChild(childNode);
                    }
                    cnode = childNode;
                }
            }
            if (xnodeStr.Length > 2)
            {
                if (cnode.SelectSingleNode(xnodeStr[xnodeStr.Length - 1]) != null)
                {
                    cnode.SelectSingleNode(xnodeStr[xnodeStr.Length - 1]).InnerText = value;
                }
                else
                {
                    XmlElement lastLevelNode = xmlDoc.CreateElement(xnodeStr[xnodeStr.Length - 1]);
                    lastLevelNode.InnerText = value;
                    cnode.AppendChild(lastLevelNode);
                }
            }
            if(!SaveDocument())
            {
                return -1;
            }
            return 1;
        }
        public int WriteNode(string strNodePath, Color value)
        {
            // Only red, green and blue are stored as decimal bytes, so Color.FromArgb(128, 255, 0,
            // 0) is written as "255,0,0" and reads back fully opaque.
            string strColor = value.R.ToString() + "," + value.G.ToString() + "," + value.B.ToString();
            if (!fileLoaded)
            {
                return -1;
            }
            strNodePath = strNodePath?.Trim();
            if ((strNodePath == "") || (strNodePath == null))
            {
                return -1;
            }
            string[] xnodeStr;
            if (strNodePath.Contains('/') && strNodePath != null)
            {
                xnodeStr = strNodePath.Split(new char[] { '/' });
            }
            else
            {
                return -1;
            }
            XmlElement root = xmlDoc.DocumentElement;
            XmlElement cnode = null;
            if (xnodeStr != null)
            {
                if (xnodeStr.Length >= 1)
                {
                    cnode = (XmlElement)root.SelectSingleNode("/" + xnodeStr[1]);
                    if (cnode == null)
                    {
                        cnode = xmlDoc.CreateElement(xnodeStr[1]);
                        if (xnodeStr.Length < 3)
                        {
                            cnode.InnerText = strColor;
                        }
                        if (root != null)
                        {
                            return -1;
                        }
                        xmlDoc.AppendChild(cnode);
                    }
                    else if (xnodeStr.Length < 3)
                    {
                        cnode.InnerText = strColor;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
            if (xnodeStr.Length >= 4)
            {
                XmlElement childNode = null;
                for (int i = 2; i < xnodeStr.Length - 1; i++)
                {
                    childNode = (XmlElement)cnode.SelectSingleNode(xnodeStr[i]);
                    if (childNode == null)
                    {
                        childNode = xmlDoc.CreateElement(xnodeStr[i]);
                        cnode.AppendChild(childNode);
                    }
                    cnode = childNode;
                }
            }
            if (xnodeStr.Length > 2)
            {
                if (cnode.SelectSingleNode(xnodeStr[xnodeStr.Length - 1]) != null)
                {
                    cnode.SelectSingleNode(xnodeStr[xnodeStr.Length - 1]).InnerText = strColor;
                }
                else
                {
                    XmlElement lastLevelNode = xmlDoc.CreateElement(xnodeStr[xnodeStr.Length - 1]);
                    lastLevelNode.InnerText = strColor;
                    cnode.AppendChild(lastLevelNode);
                }
            }
            if (!SaveDocument())
            {
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// Follows the same path walk as WriteNode(bool); for example, WriteNode("/cfg/size", -3)
        /// stores "-3" in &lt;size&gt; under the root, which ReadNode(out int) parses back.
        /// </summary>
        public int WriteNode(string strNodePath, int value)
        {
            if (!fileLoaded)
            {
                return -1;
            }
            strNodePath = strNodePath?.Trim();
            if ((strNodePath == "") || (strNodePath == null))
            {
                return -1;
            }
            string[] xnodeStr;
            if (strNodePath.Contains('/') && strNodePath != null)
            {
                xnodeStr = strNodePath.Split(new char[] { '/' });
            }
            else
            {
                return -1;
            }
            XmlElement root = xmlDoc.DocumentElement;
            XmlElement cnode = null;
            if (xnodeStr != null)
            {
                if (xnodeStr.Length >= 1)
                {
                    cnode = (XmlElement)root.SelectSingleNode("/" + xnodeStr[1]);
                    if (cnode == null)
                    {
                        cnode = xmlDoc.CreateElement(xnodeStr[1]);
                        if (xnodeStr.Length < 3)
                        {
                            cnode.InnerText = value.ToString();
                        }
                        if (root != null)
                        {
                            return -1;
                        }
                        xmlDoc.AppendChild(cnode);
                    }
                    else if (xnodeStr.Length < 3)
                    {
                        cnode.InnerText = value.ToString();
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
            if (xnodeStr.Length >= 4)
            {
                XmlElement childNode = null;
                for (int i = 2; i < xnodeStr.Length - 1; i++)
                {
                    childNode = (XmlElement)cnode.SelectSingleNode(xnodeStr[i]);
                    if (childNode == null)
                    {
                        childNode = xmlDoc.CreateElement(xnodeStr[i]);
                        cnode.AppendChild(childNode);
                    }
                    cnode = childNode;
                }
            }
            if (xnodeStr.Length > 2)
            {
                if (cnode.SelectSingleNode(xnodeStr[xnodeStr.Length - 1]) != null)
                {
                    cnode.SelectSingleNode(xnodeStr[xnodeStr.Length - 1]).InnerText = value.ToString();
                }
                else
                {
                    XmlElement lastLevelNode = xmlDoc.CreateElement(xnodeStr[xnodeStr.Length - 1]);
                    lastLevelNode.InnerText = value.ToString();
                    cnode.AppendChild(lastLevelNode);
                }
            }
            if (!SaveDocument())
            {
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// Removes only the first node the path matches, resolved from the document element like
        /// the reads. A path that matches nothing is not an error: the document is still saved and
        /// 1 is returned, so the result does not tell whether anything was removed.
        /// </summary>
        public int DeleteNode(string strNodePath)
        {
            if (!fileLoaded)
            {
                return -1;
            }
            strNodePath = strNodePath?.Trim();
            if ((strNodePath == "") || (strNodePath == null))
            {
                return -1;
            }
            XmlElement delNode = (XmlElement)xmlDoc.DocumentElement.SelectSingleNode(strNodePath);
            if (delNode != null)
            {
                // Removing through the parent detaches the whole subtree, so every child of the
                // node goes with it.
                delNode.ParentNode.RemoveChild(delNode);
            }
            if (!SaveDocument())
            {
                return -1;
            }            
            return 1;
        }
        /// <summary>
        /// A missing file is an error unless isCreate is set. In that case its folder is created if
        /// needed and a file holding only an empty rootNode element is written before loading, and
        /// rootNode is used only then. Load replaces whatever xmlDoc held, so edits made directly
        /// on it that were never saved are lost.
        /// </summary>
        public int OpenDocument(string mFilePath, bool isCreate, string rootNode)
        {
            mFilePath = mFilePath?.Trim();
            if(xmlDoc == null)
            {
                return -1;
            }
            if((mFilePath == null) || (mFilePath == ""))
            {
                return -1;
            }
            bool created = false;
            if (!File.Exists(mFilePath))
            {
                if (!isCreate)
                {
                    return -1;
                }
                // FileInfo resolves a relative path against the current directory, so
                // "data/cfg.xml" creates a data folder there.
                FileInfo fi = new FileInfo(mFilePath);
                DirectoryInfo d = fi.Directory;
                if(!d.Exists)
                {
                    d.Create();
                }
                // CreateDocument returns false for a blank rootNode, so asking to create a file
                // with no root name fails here, and a folder made just above stays in place.
                if (!CreateDocument(mFilePath, rootNode))
                {
                    return -1;
                }
                created = true;
            }
            try
            {
                xmlDoc.Load(mFilePath);
            }
            catch(Exception)
            {
                // Only a file that this call created is deleted when it fails to parse. A failed
                // Load has already emptied the document, so nothing stays loaded.
                if (created)
                {
                    File.Delete(mFilePath);
                }
                fileLoaded = false;
                return -1;
            }
            // The path and flag are set only after a successful Load, so a missing file leaves
            // any earlier binding as it was.
            xmlFilePath = mFilePath;
            fileLoaded = true;
            return 1;
        }
        /// <summary>
        /// Deletes the named file whether or not it is the loaded one, and leaves xmlDoc,
        /// xmlFilePath and the loaded flag as they are. If the bound file is deleted, the next
        /// write or save writes it again from memory. A file that does not exist still gives 1.
        /// </summary>
        public int DeleteDocument(string mFilePath)
        {
            mFilePath = mFilePath?.Trim();
            if (xmlDoc == null)
            {
                return -1;
            }
            if ((mFilePath == null) || (mFilePath == ""))
            {
                return -1;
            }
            if (File.Exists(mFilePath))
            {
                File.Delete(mFilePath);
            }
            return 1;
        }
        /// <summary>
        /// Writes a new file with an XML declaration marked standalone="no" and one empty rootNode
        /// element, encoded as UTF-16 through Encoding.Unicode. An existing file at the path is
        /// overwritten. It neither loads the file nor binds its path; OpenDocument calls it and
        /// then loads the result.
        /// </summary>
        public bool CreateDocument(string mFilePath, string rootNode)
        {
            mFilePath = mFilePath?.Trim();
            rootNode = rootNode?.Trim();
            if((mFilePath == null) || (mFilePath =="")||(rootNode == null)||(rootNode =="")) 
            {
                return false;
            }
            XmlTextWriter xmlWriter = new XmlTextWriter(mFilePath, System.Text.Encoding.Unicode);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartDocument(false);
            xmlWriter.WriteStartElement(rootNode);
            xmlWriter.WriteEndElement();
            xmlWriter.Flush();
            // Close releases the file before OpenDocument loads the same path.
            xmlWriter.Close();
            return true;
        }
        /// <summary>
        /// Writes the in-memory document over the bound file. The encoding named in the declaration
        /// sets the file's encoding, so files made by CreateDocument stay UTF-16.
        /// </summary>
        public bool SaveDocument()
        {
            if((xmlDoc == null) || !fileLoaded)
            {
                return false;
            }
            xmlDoc.Save(xmlFilePath);
            return true;
        }
        /// <summary>
        /// Writes the current state to another file without rebinding, so later writes and
        /// SaveDocument still go to the path from OpenDocument.
        /// </summary>
        public bool SaveDocumentAs(string filePath)
        {
            if((xmlDoc == null) || !fileLoaded)
            {
                return false;
            }
            xmlDoc.Save(filePath);
            return true;
        }
        /// <summary>
        /// Saves, then unbinds by clearing the flag. xmlDoc keeps its contents and xmlFilePath its
        /// value until the next OpenDocument. It returns true even when nothing was loaded, and
        /// then the save is skipped.
        /// </summary>
        public bool CloseDocument()
        {
            SaveDocument();          
            fileLoaded = false;
            return true;
        }
        /// <summary>
        /// File.Exists gives false rather than throwing for a null or empty path.
        /// </summary>
        public bool IsDocumentExist(string filePath)
        {
            return File.Exists(filePath);
        }
        /// <summary>
        /// Reports the flag that gates reads and writes, not whether the file still exists on disk.
        /// </summary>
        public bool IsDocumentLoaded()
        {
            return fileLoaded;
        }
    }
}
