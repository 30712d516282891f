/*
 * Checks the host's command dispatch with the sample plugins. These tests cover an auto-discovered
 * command, an unknown command, the DevExpress form commands and the hello-world text command.
 * Messages are read from Shown and History, dialogs are captured through OnDialog, and queued
 * DialogResult values answer the prompts in the order the command raises them.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VectorDraw.Professional.vdFigures;
using Xunit;

namespace AldaVio.Tests
{
    public class HostTests
    {
        [Fact]
        public void AutoDiscoveredCommandSaysHello()
        {
            using (var host = new HostSession())
            {
                host.Run("AD");
                Assert.Equal("Hello World! From the AutoDiscovered Plugin", host.Shown.Last());
                host.Run("nosuchcommand");
                // An unknown command is reported in History; Shown is not checked here.
                Assert.Equal("Unknown command: nosuchcommand", host.History.Last());
            }
        }

        [Fact]
        public void DevExFormsOpenOneMdiChildAndADialog()
        {
            using (var host = new HostSession())
            {
                // The plugin must announce itself while the session starts, before any command
                // runs.
                Assert.Contains("Loading DevExFormsExample", host.Shown);
                host.Run("dxe1");
                host.Run("dxe1");
                // dxe1 ran twice, yet Single requires exactly one Form1 child.
                var child = host.Ws.MainForm.MdiChildren.Single(f => f.GetType().FullName == "DevExFormsExample.Form1");
                Assert.Equal("A Test DXforms MDI Child Form", child.Text);
                Assert.NotNull(child.Icon);
                Form shown = null;
                // Captures the form handed to the dialog hook, so its type and settings can be
                // checked after the command returns.
                host.OnDialog = f => shown = f;
                host.Run("dxe2");
                Assert.Equal("DevExFormsExample.Form2", shown.GetType().FullName);
                Assert.Equal("A Test DXforms Dialog", shown.Text);
                Assert.Equal(FormStartPosition.CenterScreen, shown.StartPosition);
            }
        }

        [Fact]
        public void HelloWorldNeedsADrawingThenAddsRedText()
        {
            using (var host = new HostSession())
            {
                host.Run("hello");
                // The last three shown messages must be the two greetings and then the drawing
                // requirement, so hello greets before it checks for a drawing.
                Assert.Equal(new[] { "Hello World!", "Hello World", "This function requires an active drawing" }, host.Shown.Skip(host.Shown.Count - 3));
                Assert.Equal("Hello World", host.History.Last());

                var dwg = Path.Combine(HostSession.Bin, "sample", "DemoProject", "Riser.dwg");
                host.Run("open " + dwg);
                var entities = host.Ws.ActiveDrawing.ActiveLayOut.Entities;
                int before = entities.Count;
                // The three results answer the command's prompts in turn. A final No must leave
                // the entity count unchanged, while a final Yes adds one text figure.
                host.Run("hw", DialogResult.OK, DialogResult.OK, DialogResult.No);
                Assert.Equal(before, entities.Count);
                host.Run("hw", DialogResult.OK, DialogResult.OK, DialogResult.Yes);
                var text = (vdText)entities.Last();
                Assert.Equal("hello world", text.TextString);
                Assert.Equal("0,0", text.InsertionPoint.ToString());
                Assert.Equal(0.25, text.Height);
                Assert.Equal("255,0,0", text.PenColor.ToString());
            }
        }
    }
}
