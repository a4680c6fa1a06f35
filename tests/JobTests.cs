/*
 * Drives whole user jobs through a live Form1 wrapped by the App helper: startup, leaving the
 * title, mouse painting, palette clicks, keyboard colour steps, zoom and resize, saving and
 * loading art, the options form, settings round trips, full screen and the glyph cache. Tests read
 * and write public Form1 members through app.Form, and reach others by name through Get, Set and
 * Call. Each test builds its own App in a using block. Tests that expect or forbid snap.bin first
 * switch the process working folder to a temporary one and put it back afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SciFi.Tests
{
    /// <summary>
    /// One test a job of shared/jobs.md, each through a Form1 built as Program.Main builds it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Creates the shared scifi-tests folder under the temp path if needed and deletes any
        /// earlier file of that name, so each test starts without leftovers; File.Delete does
        /// nothing when the file is absent.
        /// </summary>
        static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "scifi-tests");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.Delete(path);
            return path;
        }

        /// <summary>
        /// Runs a test with a temporary folder as the working folder, where snap.bin goes.
        /// </summary>
        static void InWorkingFolder(Action<string> test)
        {
            // Only the folder of the returned path is used, but the call also removes a snap.bin
            // from an earlier run, so later existence checks see only this run's file.
            string folder = Path.GetDirectoryName(TempFile("snap.bin"));
            string before = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                test(folder);
            }
            finally
            {
                // Restored in finally so a failing assertion does not leave later tests running in
                // the temp folder.
                Environment.CurrentDirectory = before;
            }
        }

        static void Click(Control control, MouseButtons button)
        {
            // OnMouseClick is protected, so it is raised by name with one click at (1,1).
            App.Raise(control, "OnMouseClick", new MouseEventArgs(button, 1, 1, 1, 0));
        }

        static void Resize(App app, string width, string height)
        {
            // The text is set through Invoke on the thread that owns the text boxes; button2's
            // click then applies the new width and height.
            app.Control<TextBox>("textBox1").Invoke(new Action(() =>
            {
                app.Control<TextBox>("textBox1").Text = width;
                app.Control<TextBox>("textBox2").Text = height;
            }));
            App.Raise(app.Control<Button>("button2"), "OnClick", EventArgs.Empty);
        }

        [Fact]
        public void StartBuildsToolbarFromDatabaseAndShowsTitle()
        {
            using (var app = new App())
            {
                // 22 colour boxes and 255 character boxes, the same count as the TextChars rows
                // DBLoader reads.
                Assert.Equal(22, app.Control<GroupBox>("groupBox1").Controls.Count);
                Assert.Equal(255, app.Control<GroupBox>("groupBox2").Controls.Count);
                string chars = (string)app.Get("chars");
                Assert.Equal('A', chars[65]);
                Assert.Equal('0', chars[48]);
                // At start the title is shown: input mode 2, the title text in bigtextstring, and
                // a 100 by 31 board whose width is also in textBox1.
                Assert.Equal(2, app.Form.inputmode);
                Assert.Equal("Ascii Edit 1.1", app.Get("bigtextstring"));
                Assert.Equal(100, app.Get("imagex"));
                Assert.Equal(31, app.Get("imagey"));
                Assert.Equal("100", app.Control<TextBox>("textBox1").Text);
            }
        }

        [Fact]
        public void ClickOnTitleSnapsToolbarAndLoadsFirstArtOrBlankBoard()
        {
            using (var app = new App())
            {
                // Leaving the title sets the board to 60 by 22, puts the toolbar 820 pixels right
                // of formx and clears the title text. The LoadBlank case below keeps 100 by 31, so
                // the 60 by 22 comes from the first art file.
                app.LeaveTitle();
                Assert.Equal(60, app.Get("imagex"));
                Assert.Equal(22, app.Get("imagey"));
                Assert.Equal("60", app.Control<TextBox>("textBox1").Text);
                Assert.Equal("22", app.Control<TextBox>("textBox2").Text);
                Assert.Equal(app.Form.formx + 820, ((Point)app.Get("Location")).X);
                Assert.Equal("", app.Get("bigtextstring"));
            }
            using (var app = new App())
            {
                app.Form.LoadBlank = true;
                app.LeaveTitle();
                Assert.Equal(100, app.Get("imagex"));
                Assert.Equal(31, app.Get("imagey"));
            }
        }

        [Fact]
        public void RightButtonPaintsCharacterAndColourLeftOnlyColourRevSwaps()
        {
            using (var app = new App())
            {
                app.LeaveTitle();
                app.Form.selchar = 64; // box 64 holds code 65, 'A'
                app.Set("penred", 0.5);
                app.Set("pengreen", 0.25);
                app.Set("penblue", 0.75);
                // Right press at 3 and right drag to 4 both paint 'A' with the pen colour; a plain
                // left press at 5 paints only colour, leaving a space. Once RevMouseButtons is
                // set, left at 6 acts as right and right at 7 as left, giving "AA A ".
                app.Mouse("OnMouseDown", 3, 4, MouseButtons.Right);
                app.Mouse("OnMouseMove", 4, 4, MouseButtons.Right);
                app.Mouse("OnMouseDown", 5, 4, MouseButtons.Left);
                app.Form.RevMouseButtons = true;
                app.Mouse("OnMouseDown", 6, 4, MouseButtons.Left);
                app.Mouse("OnMouseDown", 7, 4, MouseButtons.Right);
                // Column 70 is past the 60-column board, so this press leaves the cell as a blank
                // space with colour 1.0.
                app.Mouse("OnMouseDown", 70, 4, MouseButtons.Right);
                Assert.Equal("AA A ", new string(Enumerable.Range(3, 5).Select(x => app.Form.chr[x, 4]).ToArray()));
                foreach (int x in new[] { 3, 4, 5, 6, 7 })
                {
                    Assert.Equal(new[] { 0.5, 0.25, 0.75 }, new[] { app.Form.backc[x, 4, 0], app.Form.backc[x, 4, 1], app.Form.backc[x, 4, 2] });
                }
                Assert.Equal(' ', app.Form.chr[70, 4]);
                Assert.Equal(1.0, app.Form.backc[70, 4, 0]);

                // At zoom 2 a row takes 9 pixels, so pixel 47 lies in row 5.
                App.Raise(app.Control<Button>("button1"), "OnClick", EventArgs.Empty);
                // RevMouseButtons is still on from above, so this left press paints the character
                // as well as the colour.
                App.Raise(app.RenderWindow, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 41, 47, 0));
                Assert.Equal('A', app.Form.chr[10, 5]);
            }
        }

        [Fact]
        public void PaletteClicksLoadThePenAndStepCharacterCodes()
        {
            using (var app = new App())
            {
                Control colours = app.Control<GroupBox>("groupBox1");
                Control characters = app.Control<GroupBox>("groupBox2");
                // Clicking colour box 3 selects it and loads the pen from its colour, with each
                // channel c mapped to (c+1)/256, so 255 gives 1.0 and 0 gives 1/256.
                Click(colours.Controls[3], MouseButtons.Left);
                Assert.Equal(3, app.Form.selcolor);
                Color pen = ((Color[])app.Get("cboxc"))[3];
                Assert.Equal((pen.R + 1.0) / 256, app.Get("penred"));
                Assert.Equal((pen.B + 1.0) / 256, app.Get("penblue"));

                // A right click steps a character box's code by one and wraps without changing the
                // selection. Box i starts at code i+1, so box 0 goes from 1 to 2 and box 254 goes
                // from 255 to 1.
                Click(characters.Controls[254], MouseButtons.Right);
                Click(characters.Controls[0], MouseButtons.Right);
                int[] codes = (int[])app.Get("chboxc");
                Assert.Equal(1, codes[254]);
                Assert.Equal(2, codes[0]);
                Assert.Equal(0, app.Form.selchar);
                // A left click only selects; box 9 keeps code 10.
                Click(characters.Controls[9], MouseButtons.Left);
                Assert.Equal(9, app.Form.selchar);
                Assert.Equal(10, codes[9]);
            }
        }

        [Fact]
        public void KeysStepTheCellColourAndEnterSavesSnap()
        {
            InWorkingFolder(folder =>
            {
                using (var app = new App())
                {
                    // X sets input mode 1; the mouse move then makes cell (2,3) the target of the
                    // colour keys.
                    app.Key(Keys.X);
                    Assert.Equal(1, app.Form.inputmode);
                    app.Mouse("OnMouseMove", 2, 3);
                    // From 0.95, R adds 0.1 to red and copies the result to the pen, giving 1.05,
                    // so one step may pass 1.0.
                    app.Form.backc[2, 3, 0] = 0.95;
                    app.Key(Keys.R);
                    Assert.Equal(1.05, app.Form.backc[2, 3, 0], 9);
                    Assert.Equal(1.05, (double)app.Get("penred"), 9);
                    // A further R from 1.05 ends at 0, as do one G and one B press on this cell,
                    // and the pen follows each channel.
                    app.Key(Keys.R);
                    app.Key(Keys.G);
                    app.Key(Keys.B);
                    Assert.Equal(new[] { 0.0, 0.0, 0.0 }, new[] { app.Form.backc[2, 3, 0], app.Form.backc[2, 3, 1], app.Form.backc[2, 3, 2] });
                    Assert.Equal(0.0, app.Get("pengreen"));

                    // Row 31 of the window lies past the arrays' 31 rows.
                    app.Mouse("OnMouseMove", 2, 31);
                    // With the cursor outside the arrays, the key leaves the pen at 0.
                    app.Key(Keys.R);
                    Assert.Equal(0.0, app.Get("penred"));

                    // Enter writes snap.bin to the working folder: two Int32 sizes, 60 and 22,
                    // then 28 bytes a cell, so 8 + 60*22*28 = 36968 bytes.
                    app.Key(Keys.Enter);
                    using (var file = new BinaryReader(File.OpenRead(Path.Combine(folder, "snap.bin"))))
                    {
                        Assert.Equal(60, file.ReadInt32());
                        Assert.Equal(22, file.ReadInt32());
                        Assert.Equal(8 + 60 * 22 * 28, file.BaseStream.Length);
                    }
                }
            });
        }

        [Fact]
        public void ZoomCyclesArraySizesKeepingTheArt()
        {
            using (var app = new App())
            {
                app.LeaveTitle();
                app.Form.chr[1, 1] = 'Q';
                Button zoom = app.Control<Button>("button1");
                // Each click steps zoom 1 to 2 to 3 and back to 1, and resizes chr and mbrush to
                // 100x31, 200x66 and 300x112 cells, copying the art so 'Q' at (1,1) survives every
                // step.
                foreach (int[] step in new[] { new[] { 2, 200, 66 }, new[] { 3, 300, 112 }, new[] { 1, 100, 31 } })
                {
                    App.Raise(zoom, "OnClick", EventArgs.Empty);
                    Assert.Equal(step[0], app.Form.zoomlevel);
                    Assert.Equal(step[1], app.Form.chr.GetLength(0));
                    Assert.Equal(step[2], app.Form.chr.GetLength(1));
                    Assert.Equal(step[1], app.Form.mbrush.GetLength(0));
                    Assert.Equal('Q', app.Form.chr[1, 1]);
                }

                // A 200 by 66 board needs 200 by 66 arrays, so a resize changes both arrays too.
                Resize(app, "200", "66");
                Assert.Equal(200, app.Form.chr.GetLength(0));
                Assert.Equal(66, app.Form.mbrush.GetLength(1));
                // Zoom 1 keeps art that is too big for its arrays, and zoom 3 shows it again.
                Resize(app, "250", "20");
                // Column 220 exists only in the zoom-3 arrays; three clicks go from zoom 3 through
                // 1 and 2 and back to 3 without losing it.
                app.Form.chr[220, 10] = 'Q';
                for (int i = 0; i < 3; i++) App.Raise(zoom, "OnClick", EventArgs.Empty);
                Assert.Equal(3, app.Form.zoomlevel);
                Assert.Equal('Q', app.Form.chr[220, 10]);
            }
        }

        [Fact]
        public void ResizeBlanksCutCellsGrowsZoomAndPutsBackBadInput()
        {
            using (var app = new App())
            {
                app.LeaveTitle();
                // Cell (40,5) lies outside a 30-wide board, so the shrink turns it back into a
                // space with colour 1.0.
                app.Form.chr[40, 5] = 'Q';
                app.Form.backc[40, 5, 0] = 0.2;
                Resize(app, "30", "10");
                Assert.Equal(30, app.Get("imagex"));
                Assert.Equal(' ', app.Form.chr[40, 5]);
                Assert.Equal(1.0, app.Form.backc[40, 5, 0]);
                // Widths past 100 and then past 200 raise zoom to 2 and then to 3.
                Resize(app, "150", "40");
                Assert.Equal(2, app.Form.zoomlevel);
                Assert.Equal(150, app.Get("imagex"));
                Resize(app, "250", "80");
                Assert.Equal(3, app.Form.zoomlevel);
                Assert.Equal(80, app.Get("imagey"));
                // Text that does not parse leaves the size alone and puts the last good values
                // back in both boxes.
                Resize(app, "abc", "1");
                Assert.Equal("250", app.Control<TextBox>("textBox1").Text);
                Assert.Equal("80", app.Control<TextBox>("textBox2").Text);
            }
        }

        [Fact]
        public void SavedArtLoadsBackAndBadFilesLeaveABlankBoard()
        {
            string saved = TempFile("art.bin");
            string bad = TempFile("bad.bin");
            // A header whose first size is 0 is rejected as bad dimensions.
            using (var file = new BinaryWriter(File.Create(bad)))
            {
                file.Write(0);
                file.Write(5);
            }
            using (var app = new App())
            {
                app.LeaveTitle();
                app.Form.chr[2, 2] = 'Q';
                app.Form.backc[2, 2, 1] = 0.3;
                // A save, clear and load must return an empty message and bring back the
                // character, the colour and the 60-column width.
                app.Call("SaveScreenShot", saved);
                app.Call("ClearBoard");
                Assert.Equal("", app.Call("LoadAsciiArt", saved));
                Assert.Equal('Q', app.Form.chr[2, 2]);
                Assert.Equal(0.3, app.Form.backc[2, 2, 1]);
                Assert.Equal(60, app.Get("imagex"));

                // A failed load returns a message and leaves a blank 100 by 31 board; the bad file
                // is still recorded in firstloadfile.
                Assert.Equal("File not found.", app.Call("LoadAsciiArt", TempFile("missing.bin")));
                Assert.Equal("Bad dimensions.  Invalid file?", app.Call("LoadAsciiArt", bad));
                Assert.Equal(100, app.Get("imagex"));
                Assert.Equal(' ', app.Form.chr[2, 2]);
                Assert.Equal(bad, app.Form.firstloadfile);
            }
        }

        [Fact]
        public void OptionsShowCodesAsCharactersAndCheckEachPair()
        {
            using (var app = new App())
            {
                Form2 options = app.Form.frm2;
                // UpdateFields runs through OnForm and shows codes 65 and 66 as their characters.
                // A true first flag checks radioButton1 and a false second flag checks
                // radioButton4; the code and flag are also kept in curtemp and lbtemp.
                app.OnForm(() => { options.UpdateFields(65, 66, true, false); return null; });
                Assert.Equal("A", App.Control<TextBox>(options, "textBox1").Text);
                Assert.Equal("B", App.Control<TextBox>(options, "textBox2").Text);
                Assert.True(App.Control<RadioButton>(options, "radioButton1").Checked);
                Assert.False(App.Control<RadioButton>(options, "radioButton2").Checked);
                Assert.False(App.Control<RadioButton>(options, "radioButton3").Checked);
                Assert.True(App.Control<RadioButton>(options, "radioButton4").Checked);
                Assert.Equal(65, options.curtemp);
                Assert.True(options.lbtemp);
            }
        }

        [Fact]
        public void SettingsWrittenAtCloseAreRestoredAtNextStart()
        {
            using (var app = new App())
            {
                // Colour 5, LoadBlank, reversed buttons, both cursor codes and the first load file
                // are changed, then written by SaveConfigFile.
                app.OnForm(() => ((Color[])app.Get("cboxc"))[5] = Color.FromArgb(10, 20, 30));
                app.Form.LoadBlank = true;
                app.Form.RevMouseButtons = true;
                app.Set("cursorcode", 65);
                app.Set("cursoroutcode", 66);
                app.Form.firstloadfile = "other.bin";
                app.Call("SaveConfigFile");
            }
            // The second App is made with keepSettings: true, and each value written above comes
            // back; the file name is joined to App.Folder.
            using (var app = new App(keepSettings: true))
            {
                Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), ((Color[])app.Get("cboxc"))[5].ToArgb());
                Assert.True(app.Form.LoadBlank);
                Assert.True(app.Form.RevMouseButtons);
                Assert.Equal(65, app.Get("cursorcode"));
                Assert.Equal(66, app.Get("cursoroutcode"));
                Assert.Equal("other.bin", app.Form.currentfile);
                Assert.Equal(Path.Combine(App.Folder, "other.bin"), app.Form.fullfirstname);

                // Cutting five bytes off the end makes LoadConfigFile report failure.
                byte[] whole = File.ReadAllBytes(App.Settings);
                File.WriteAllBytes(App.Settings, whole.Take(whole.Length - 5).ToArray());
                Assert.Equal(false, app.Call("LoadConfigFile"));
            }
        }

        [Fact]
        public void AltEnterTogglesFullScreenWithoutReachingKeyHandler()
        {
            InWorkingFolder(folder =>
            {
                using (var app = new App())
                {
                    app.LeaveTitle();
                    Rectangle windowed = app.RenderWindow.Bounds;
                    // Alt+Enter sizes the render window to the primary screen, and a second press
                    // restores its exact earlier bounds. No snap.bin appears, so the keys never
                    // reach the handler where Enter saves.
                    app.Key(Keys.Enter | Keys.Alt);
                    Assert.Equal(Screen.PrimaryScreen.Bounds.Size, app.RenderWindow.Bounds.Size);
                    app.Key(Keys.Enter | Keys.Alt);
                    Assert.Equal(windowed, app.RenderWindow.Bounds);
                    Assert.False(File.Exists(Path.Combine(folder, "snap.bin")));
                }
            });
        }

        [Fact]
        public void RequestCharacterBitmapHandsBackTheCachedGlyph()
        {
            using (var app = new App())
            {
                // Glyphs are 12 by 24 and cached, so asking twice for code 65 gives back the same
                // Bitmap object.
                Bitmap glyph = Form1.RequestCharacterBitmap(65);
                Assert.Equal(new Size(12, 24), glyph.Size);
                Assert.Same(glyph, Form1.RequestCharacterBitmap(65));
            }
        }
    }
}
