/*
 * Writes typed values into an XML settings document through IXMLFile, reads them back with both
 * rooted and root-less paths, closes the document, then prints what was read; the exit code is 1
 * when opening fails and 0 otherwise.
 */
using System;
using System.Drawing;

namespace XMLOperate
{
    public class Program
    {
        public static int Main(string[] args)
        {
            IXMLFile settings = new CXMLFile();
            // Any result other than 1 counts as a failed open, so nothing is written or read.
            if (settings.OpenDocument(args[0], true, "Config") != 1)
            {
                Console.WriteLine("Cannot open " + args[0]);
                return 1;
            }
            settings.WriteNode("/Config/Window/Width", 800);
            settings.WriteNode("/Config/Window/Maximized", true);
            settings.WriteNode("/Config/Title", "XMLOperate example");
            settings.WriteNode("/Config/Window/Background", Color.FromArgb(255, 128, 0));

            settings.ReadNode("Window/Width", out int width);
            settings.ReadNode("/Config/Window/Maximized", out bool maximized);
            settings.ReadNode("Title", out string title);
            // ReadNodeDe returns its value instead of using an out parameter, and takes a second
            // argument of the same type; Window/Height is never written above.
            Color background = settings.ReadNodeDe("Window/Background", Color.Black);
            int height = settings.ReadNodeDe("Window/Height", 600);
            // The document is closed before printing because the locals already hold every value
            // read.
            settings.CloseDocument();

            Console.WriteLine("Width: " + width);
            Console.WriteLine("Maximized: " + maximized);
            Console.WriteLine("Title: " + title);
            Console.WriteLine("Background: " + background.R + "," + background.G + "," + background.B);
            Console.WriteLine("Height (absent, default): " + height);
            return 0;
        }
    }
}
