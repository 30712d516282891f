/*
 * Drives the tbc and tbf drawing commands through HostSession and inspects the figures and block
 * attributes they leave in the opened Riser.dwg. Each test first runs the command without a
 * drawing or project and checks the refusal message. It then opens the project and drawing and
 * asserts on the result. Attributes flattens an insert's attributes into one string, so a single
 * assert covers tags, values and their order.
 */
using System.IO;
using System.Linq;
using VectorDraw.Professional.vdFigures;
using Xunit;

namespace AldaVio.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// Joins the attributes as Tag=Value separated by semicolons in list order, so an expected
        /// string also fixes the order of the attributes.
        /// </summary>
        static string Attributes(vdInsert insert) => string.Join(";", insert.Attributes.Select(a => a.TagString + "=" + a.ValueString));

        [Fact]
        public void BlockCreationInsertsTheFirstImageEquipmentAndAddsTheSystem()
        {
            using (var host = new HostSession())
            {
                host.Run("tbc");
                Assert.Equal("This function requires an active drawing", host.Shown.Last());
                var project = host.OpenProject();
                // A bare file name is used once a project is open. The session without a project
                // uses the full sample path.
                host.Run("open Riser.dwg");
                host.Run("tbc");
                // The last figure of the active layout is taken as the insert that tbc added.
                var insert = (vdInsert)host.Ws.ActiveDrawing.ActiveLayOut.Entities.Last();
                Assert.Equal("Image Scaler 4K", insert.Block.Name);
                Assert.Equal("0,0", insert.InsertionPoint.ToString());
                Assert.Equal(new[] { "IN HDMI In 1", "IN HDMI In 2", "OUT HDMI Out" }, insert.Block.Entities.Cast<vdText>().Select(t => t.TextString));
                var systems = new ProjectFile.DAL.SystemsCollection(host.Ws.CurrentProjectConnection);
                systems.LoadAll();
                Assert.Equal("Image Scaler 4K", systems.Last().EquipmentName);
                Assert.Equal("SysName=" + systems.Last().Sysname + ";Alias=Alias;Location=Location", Attributes(insert));
            }
            // Removing every Image equipment row from the global data makes the lookup fail. The
            // message repeats the LIKE pattern as typed.
            using (var host = new HostSession(globalSql: "DELETE FROM Equipment WHERE EquipmentName LIKE 'Image%';"))
            {
                host.Run("open " + Path.Combine(HostSession.Bin, "sample", "DemoProject", "Riser.dwg"));
                host.Run("tbc");
                Assert.Equal("Unable to find equipment named Image%", host.Shown.Last());
            }
        }

        [Fact]
        public void TitleBlocksOfSheetLayoutsAreFilled()
        {
            using (var host = new HostSession())
            {
                host.Run("tbf");
                Assert.Equal("Must have an active drawing", host.Shown.Last());
                host.Run("layout Sheet1");
                // With no drawing open, tbf and layout refuse with differently worded messages.
                Assert.Equal("This function requires an active drawing", host.Shown.Last());
                host.Run("open " + Path.Combine(HostSession.Bin, "sample", "DemoProject", "Riser.dwg"));
                host.Run("Fill Title Blocks");
                Assert.Equal("This function requires an active project", host.Shown.Last());
                host.OpenProject();
                host.Run("open Riser.dwg");
                host.Run("tbf");
                // This Items collection is read once and checked again after later layout
                // commands. It must therefore show the last layout switched to, and the failed
                // switch to Sheet9 must leave Sheet1's figures in place.
                var figures = host.Ws.ActiveDrawingForm.Controls.OfType<System.Windows.Forms.ListBox>().Single().Items;
                host.Run("layout Sheet1");
                host.Run("layout Sheet9");
                Assert.Equal("The drawing has no layout Sheet9", host.Shown.Last());
                Assert.Equal("Company=ACME;DWG_Number=Riser;DWG_Number2=Riser;Sheet=Riser.dwg;Address=1 Main St;Address2=Springfield, IL 62701 - 555-0100",
                    Attributes(figures.OfType<vdInsert>().Single()));
                host.Run("layout Model");
                // On the Model layout the ANSI title block's Company and Sheet stay empty, so tbf
                // must leave that layout untouched.
                Assert.Equal("Company=;Sheet=", Attributes(figures.OfType<vdInsert>().Single(i => i.Block.Name.Contains("ANSI"))));
            }
        }
    }
}
