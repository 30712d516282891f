/*
 * Registers a workspace command whose static method greets the user, logs "Hello World" to the
 * command line and, when a drawing is active and the user agrees, adds red text at the origin.
 * Load fills the shared CommandInfo field that Unload later unregisters, so Load must run first.
 */
using System.Windows.Forms;
using AldaVio;
using AldaVio.Interfaces;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;


namespace hello_world {
    public class MyPlugin : IPluginCore
    {
        /// <summary>
        /// Null until Load runs; Unload passes this same instance back to the workspace.
        /// </summary>
        private CommandInfo ci = null;

        #region IPluginCore Members

        public bool HasPermissionToRun(IWorkspace ws, AldaVio.Identity id)
        {
            return true;
        }

        public void Load(IWorkspace ws)
        {
            ci = new CommandInfo();

            // These three strings point at this class and its static HelloWorld method, so
            // renaming either requires updating them.
            ci.Assembly = "helloworld.plugin.dll";
            ci.NameSpaceAndClass = "hello_world.MyPlugin";
            ci.MethodName = "HelloWorld";

            ci.CommandLongName = "Hello World Demo";
            ci.CommandAlt = "hello";
            ci.ShortCut = "hw";

            ws.Commands.RegisterCommand(ci);
        }

        public void Unload(IWorkspace ws)
        {
            ws.Commands.UnRegisterCommand(ci);
        }

        #endregion

        public static void HelloWorld(Workspace ws)
        {
            MessageBox.Show("Hello World!");

            using Form1 frm = new Form1();
            frm.ShowDialog();
            
            ws.MainForm.CommandLine.AppendHistory("Hello World");

            // Stops after the greeting steps when there is no active drawing, because everything
            // below uses ws.ActiveDrawing.
            if (!Commands.IsActiveDrawing(ws, true))
            {
                return;
            }

            // Only an explicit No skips adding the text.
            if (DialogResult.No != MessageBox.Show("Would you like us to add some text to the active drawing?", "AldaVio SDK", MessageBoxButtons.YesNo))
            {
                vdText txt = new vdText();

                txt.SetUnRegisterDocument(ws.ActiveDrawing);
                txt.setDocumentDefaults();

                txt.TextString = "hello world";
                txt.InsertionPoint = new gPoint(0, 0, 0);
                txt.Height = 0.25;

                vdColor c = new vdColor();
                c.SetUnRegisterDocument(ws.ActiveDrawing);
                // The color gets the drawing's palette before its RGB value is set.
                c.Palette = ws.ActiveDrawing.Palette;

                c.FromRGB(255, 0, 0);

                txt.PenColor = c;
               
                ws.ActiveDrawing.ActiveLayOut.Entities.AddItem(txt);
                // Redraws so the added text appears at once.
                ws.ActiveDrawing.Redraw(true);
            }


        }

    }
}
