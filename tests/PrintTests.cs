/*
 * Prints the form's own print document through a PageRenderer that draws each page into a bitmap,
 * so the portrait and landscape layouts can be compared pixel by pixel with no printer. It then
 * opens the real Print Preview and Print dialogs and checks which controller the document is left
 * with. Those clicks are posted with BeginInvoke rather than run through Ui, because a modal
 * dialog does not return until it is closed. The test then polls for the dialog with WaitFor.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using RaltaLia.Instruments.BraleTra;
using Xunit;

namespace BraleTra.Tests
{
    /// <summary>
    /// Job 9: the printed pages, rendered through a controller of the test's own, then File > Print
    /// Preview and File > Print to the PDF printer that tests/run sets up.
    /// </summary>
    [Collection("Instrument")]
    public class PrintTests
    {
        /// <summary>
        /// The fixture is injected through the constructor and shared by every class in the
        /// "Instrument" collection. State that one test leaves on the form is therefore seen by the
        /// next.
        /// </summary>
        private InstrumentFixture f;

        public PrintTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Renders each page into a bitmap of the page's size, turned for landscape: Mono's page
        /// bounds and preview controller keep every page upright.
        /// </summary>
        private class PageRenderer : PrintController
        {
            public List<Bitmap> Pages = new List<Bitmap>();

            /// <summary>
            /// Print calls this before each page's PrintPage handler, and the Graphics it returns
            /// becomes e.Graphics for that page. With bounds of 850 by 1100 in landscape, the
            /// bitmap is 1100 wide and 850 high.
            /// </summary>
            public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
            {
                Size size = e.PageBounds.Size;
                Bitmap page = e.PageSettings.Landscape ? new Bitmap(size.Height, size.Width) : new Bitmap(size.Width, size.Height);
                Pages.Add(page);
                Graphics g = Graphics.FromImage(page);
                // A new Bitmap starts transparent, so clearing it to white makes unpainted areas
                // compare equal between renders.
                g.Clear(Color.White);
                return g;
            }

            public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
            {
                // Frees only the Graphics made in OnStartPage; the bitmap stays in Pages for the
                // test to read.
                e.Graphics.Dispose();
            }
        }

        /// <summary>
        /// Swaps in a fresh PageRenderer and sets the landscape flag, then prints once and returns
        /// one bitmap per page. Both the controller and the flag stay set on the document after the
        /// call.
        /// </summary>
        private Bitmap[] Pages(bool landscape)
        {
            return f.Ui(delegate
            {
                PrintDocument document = InstrumentFixture.Field<PrintDocument>(f.Form, "printDocument");
                PageRenderer controller = new PageRenderer();
                document.PrintController = controller;
                document.DefaultPageSettings.Landscape = landscape;
                // Print runs synchronously through the controller, so Pages is complete when it
                // returns.
                document.Print();
                return controller.Pages.ToArray();
            });
        }

        /// <summary>Whether two pages differ in the band of rows between the given fractions of the height.</summary>
        private static bool Differ(Bitmap a, Bitmap b, double from, double to)
        {
            // Rows run from (int)(height*from) up to but not including (int)(height*to), so on a
            // 1100-row page 0.6 to 1.0 covers rows 660 to 1099. The width and height come from a
            // alone, so b must be at least as large.
            for (int y = (int)(a.Height * from); y < (int)(a.Height * to); y++)
            {
                for (int x = 0; x < a.Width; x++)
                {
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return true;
                }
            }
            return false;
        }

        [Fact]
        public void PortraitPageHoldsGraphAndLevelsTableAndLandscapeTakesTwoPages()
        {
            // E1 in volts fills the levels table, and a single portrait page must hold both the
            // graph and the table.
            f.Choose("Input", "Input", "E1");
            f.Choose("Type", "Scale", "V");
            f.Refresh();
            Bitmap[] portrait = Pages(false);
            Assert.Single(portrait);
            // Printing again with the levels panel emptied isolates the table: the bottom 40
            // percent must change and the top 45 percent must not.
            f.Ui(delegate { f.Form.LevelsPanel.Clear(); });
            Bitmap cleared = Pages(false)[0];
            Assert.True(Differ(portrait[0], cleared, 0.6, 1.0), "the levels table is not on the page");
            Assert.False(Differ(portrait[0], cleared, 0.0, 0.45), "the graph changed with the table");

            // In landscape the content splits over two pages, and a first page wider than tall
            // shows that PageRenderer turned it.
            Bitmap[] landscape = Pages(true);
            Assert.Equal(2, landscape.Length);
            Assert.True(landscape[0].Width > landscape[0].Height);

            f.Form.BeginInvoke(new MethodInvoker(delegate { f.Click("printPeviewMenuItem"); }));
            // Returns any open form that is modal and visible, or null; it serves for both the
            // preview dialog and the print dialog.
            System.Func<Form> dialog = delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form.Modal && form.Visible)
                        return form;
                return null;
            };
            f.WaitFor(delegate { return dialog() != null; });
            f.Form.BeginInvoke(new MethodInvoker(delegate { dialog().Close(); }));
            // After the preview closes, the document must carry a StandardPrintController again.
            f.WaitFor(delegate { return InstrumentFixture.Field<PrintDocument>(f.Form, "printDocument").PrintController is StandardPrintController; });

            // File > Print > OK leaves no controller on the document that a later preview prints through.
            PrintController previewed = f.Ui(delegate { return InstrumentFixture.Field<PrintDocument>(f.Form, "printDocument").PrintController; });
            f.Form.BeginInvoke(new MethodInvoker(delegate { f.Click("printMenuItem"); }));
            f.WaitFor(delegate { return dialog() != null; });
            f.Form.BeginInvoke(new MethodInvoker(delegate { dialog().AcceptButton.PerformClick(); }));
            // The reference comparison with previewed shows that the print set a controller of its
            // own rather than keeping the earlier one.
            f.WaitFor(delegate
            {
                PrintController controller = InstrumentFixture.Field<PrintDocument>(f.Form, "printDocument").PrintController;
                return controller != previewed && controller is StandardPrintController;
            });
        }
    }

    /// <summary>
    /// Job 12: Help > Contents hands the form's help file to the help viewer (Mono runs the
    /// program that MONO_HELP_VIEWER names).
    /// </summary>
    [Collection("Instrument")]
    public class HelpTests
    {
        private InstrumentFixture f;

        public HelpTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ContentsShowsTheFormsHelpFile()
        {
            // The viewer is a shell script in a temp file that writes its arguments to a file
            // beside it, so the test sees exactly what the form passed.
            string viewer = System.IO.Path.GetTempFileName(), asked = viewer + ".args";
            System.IO.File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > '" + asked + "'\n");
            // chmod is awaited so that the script is executable before the click starts it.
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
            // The variable is set for this whole process and stays set for the rest of the run.
            System.Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            f.Click("contentsMenuItem");
            // Polls up to 100 times at 50 ms, about five seconds. If the file never appears,
            // ReadAllText throws and the test fails.
            for (int i = 0; i < 100 && !System.IO.File.Exists(asked); i++)
                System.Threading.Thread.Sleep(50);
            Assert.Contains("LVDacEmsHarmonic0.chm", System.IO.File.ReadAllText(asked));
        }
    }
}
