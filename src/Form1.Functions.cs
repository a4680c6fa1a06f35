/*
 * Holds the editor's behavior: toolbar clicks, mouse and keyboard painting, zoom and resize,
 * binary load and save, and a Direct2D loop on its own thread that draws the character grid. The
 * grid lives in three parallel arrays: chr for glyphs, backc for RGB in 0 to 1, and mbrush for one
 * brush per cell built from backc. Each change to backc needs the matching brush rebuilt. The
 * render loop and the UI thread share these arrays through two flags: a writer raises
 * renderingsuspended and waits while nowrendering is true, so no frame draws a half-changed grid.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Drawing.Imaging;

using SharpDX;
using SharpDX.DXGI;
using SharpDX.Windows;
using SharpDX.Direct3D11;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.Mathematics.Interop;

using Color = System.Drawing.Color;
using Bitmap = System.Drawing.Bitmap;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;
using Font = System.Drawing.Font;
using PixelFormat = SharpDX.Direct2D1.PixelFormat;
using AlphaMode = SharpDX.Direct2D1.AlphaMode;
using FontStyle = SharpDX.DirectWrite.FontStyle;

namespace SciFi
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads the settings in the order SaveConfigFile writes them: colorboxnum triples of
        /// 32-bit R, G and B (22 boxes give 264 bytes), two booleans, the two cursor codes and a
        /// length-prefixed file name. cboxc must already be allocated. Returns true only when the
        /// file exists and every read succeeds; values read before a failure stay in place.
        /// </summary>
        private bool LoadConfigFile()
        {
            int i;
            int r, g, b;
            bool found = false;
            if (System.IO.File.Exists(fullcfgname) == true)
            {
                found = true;
                try
                {
                    using (System.IO.BinaryReader fp = new System.IO.BinaryReader(System.IO.File.Open(fullcfgname, System.IO.FileMode.Open)))
                    {
                        for (i = 0; i < colorboxnum; i++)
                        {
                            r = fp.ReadInt32();
                            g = fp.ReadInt32();
                            b = fp.ReadInt32();
                            // Color.FromArgb throws for a component outside 0 to 255, so such a
                            // value ends the read through the catch below.
                            cboxc[i] = Color.FromArgb(r, g, b);
                        }
                        LoadBlank = fp.ReadBoolean();
                        RevMouseButtons = fp.ReadBoolean();
                        cursorcode = fp.ReadInt32();
                        cursoroutcode = fp.ReadInt32();
                        firstloadfile = fp.ReadString();
                        fp.Close();
                    }
                }
                catch
                {
                    // On false the constructor restores the default cursor codes, flags and file
                    // name and regenerates every box color, so partly read values are replaced.
                    found = false;
                }
            }
            return found;
        }
        /// <summary>
        /// Writes the layout LoadConfigFile reads; FileMode.Create truncates any earlier file. Each
        /// color byte is widened to int so it fills the four bytes ReadInt32 expects, and
        /// firstloadfile gets a length prefix, so BinaryWriter throws if it is null.
        /// </summary>
        private void SaveConfigFile()
        {
            int r, g, b;

            using (System.IO.BinaryWriter fp = new System.IO.BinaryWriter(System.IO.File.Open(fullcfgname, System.IO.FileMode.Create)))
            {
                for (int i = 0; i < colorboxnum; i++)
                {
                    r = cboxc[i].R;
                    g = cboxc[i].G;
                    b = cboxc[i].B;
                    fp.Write(r);
                    fp.Write(g);
                    fp.Write(b);
                }
                fp.Write(LoadBlank);
                fp.Write(RevMouseButtons);
                fp.Write(cursorcode);
                fp.Write(cursoroutcode);
                fp.Write(firstloadfile);
                fp.Close();
            }
        }
        /// <summary>
        /// BuildCharArray fills entries 1 to 255 only, so entry 0 is null and an index outside 0 to
        /// 255 throws.
        /// </summary>
        public static Bitmap RequestCharacterBitmap(int chrx)
        {
            return charbmp[chrx];
        }
        /// <summary>
        /// Renders chars[which] in black at the top left of a new 32 by 32 bitmap, using fontname
        /// at fontsize without antialiasing, over white when sel is true and gray otherwise. which
        /// must index into chars, so BuildCharArray has to have run; the caller owns the returned
        /// bitmap.
        /// </summary>
        private Bitmap CharsToBitmap(int which, bool sel)
        {
            //Build the gui box with our character inside of it, including an open border if the color is selected
            Font textfont;
            SolidBrush textbrush;
            RectangleF textRectangle = new RectangleF(0, 0, 32, 32);
            StringFormat format;
            Color col;
            if (sel == true)
            {
                col = Color.White;
            }
            else
            {
                col = Color.Gray;
            }
            format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;
            Bitmap temp = new Bitmap(32, 32);
            Graphics gr = Graphics.FromImage(temp);
            gr.Clear(col);
            gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
            textbrush = new SolidBrush(Color.Black);
            textfont = new Font(fontname, fontsize);
            gr.DrawString(chars[which].ToString(), textfont, textbrush, textRectangle, format);
            gr.Dispose();
            textfont.Dispose();
            textbrush.Dispose();
            format.Dispose();
            return temp;
        }
        /// <summary>
        /// Maps each 0 to 255 byte to (value + 1) / 256, so 255 gives exactly 1.0, 127 gives 0.5
        /// and 0 gives about 0.0039; a pen channel never reaches zero.
        /// </summary>
        private void RGBColorToPenColor(Color c)
        {
            penred = (c.R + 1.0) / 256;
            penblue = (c.B + 1.0) / 256;
            pengreen = (c.G + 1.0) / 256;
        }
        /// <summary>
        /// Mouse and key handlers run on the render thread, so a call from there is passed to the
        /// toolbar's thread with Invoke, which blocks until the move is done.
        /// </summary>
        private void SnapToRender(int frmx, int frmy)
        {
            //Place the toolbar window so it averages near the center of the ascii artwork window - this makes it easier to see
            if (InvokeRequired == true)
            {
                var d = new SetLocationCallback(SnapToRender);
                Invoke(d, new object[] { frmx, frmy });
            }
            else
            {
                Location = new Point(frmx, frmy);
            }
        }
        /// <summary>
        /// Uses the Invoke pattern of SnapToRender, because LoadAsciiArt and AdjustImageDimensions
        /// can run from render-window events; imagex goes to the Width box and imagey to the Height
        /// box.
        /// </summary>
        private void RefreshXY()
        {
            //Refresh the menu box values for the new image dimensions (Such as when you switch zoom scale)
            if (InvokeRequired == true)
            {
                var d = new XYRefreshCallBack(RefreshXY);
                Invoke(d, new object[] { });
            }
            else
            {
                textBox1.Text = imagex.ToString();
                textBox2.Text = imagey.ToString();
            }
        }
        /// <summary>
        /// Tag holds the box index as text. A right click opens a color dialog and, on OK only,
        /// stores the chosen color, makes it the pen and selects that box; any other button just
        /// selects the box and takes its color as the pen. The old selected box is redrawn without
        /// its outline before selcolor changes, or it would keep the outline.
        /// </summary>
        private void ColorBox_MouseClick(Object sender, MouseEventArgs e)
        {
            PictureBox cb = (PictureBox)sender;
            int boxindex = int.Parse(cb.Tag.ToString());
            if (e.Button == MouseButtons.Right)
            {
                //Right click will pop-up a dialog window asking you the color values of the one you selected
                ColorDialog MyDialog = new ColorDialog();
                // Raised while the dialog is open so mouse and key events on the render window are
                // ignored until it closes.
                DialogOpen = true;
                if (MyDialog.ShowDialog() == DialogResult.OK)
                {
                    cboxc[boxindex] = MyDialog.Color;
                    RGBColorToPenColor(cboxc[boxindex]);
                    colorbox[selcolor].Image = UpdateColorBox(cboxc[selcolor], false);
                    selcolor = boxindex;
                    cb.Image = UpdateColorBox(cboxc[boxindex], true);
                }
                DialogOpen = false;
            }
            else
            {
                colorbox[selcolor].Image = UpdateColorBox(cboxc[selcolor], false);
                selcolor = boxindex;
                RGBColorToPenColor(cboxc[boxindex]);
                cb.Image = UpdateColorBox(cboxc[boxindex], true);
            }
        }
        /// <summary>
        /// A right click steps the box's code by one and wraps from charboxnum back to 1, so 254
        /// becomes 255 and 255 becomes 1. Either button then moves the selection, redrawing the old
        /// box unselected before the new one is drawn selected.
        /// </summary>
        private void CharBox_MouseClick(Object sender, MouseEventArgs e)
        {
            PictureBox cb = (PictureBox)sender;
            int boxindex = int.Parse(cb.Tag.ToString());

            if (e.Button == MouseButtons.Right)
            {
                //Right clicking a character box increments the ascii value of the character in that box
                if (chboxc[boxindex] >= charboxnum)
                {
                    chboxc[boxindex] = 1;
                }
                else
                {
                    chboxc[boxindex] = chboxc[boxindex] + 1;
                }
                charbox[selchar].Image = CharsToBitmap(chboxc[selchar], false);
                selchar = boxindex;
                cb.Image = CharsToBitmap(chboxc[boxindex], true);

            }
            else
            {
                charbox[selchar].Image = CharsToBitmap(chboxc[selchar], false);
                selchar = boxindex;
                cb.Image = CharsToBitmap(chboxc[boxindex], true);
            }
        }
        /// <summary>
        /// Fills a colorx by colory bitmap with c; when sel is true the outermost one-pixel ring
        /// gets a contrasting color. The channel sum out of 765 decides: below 383 the ring is
        /// white, otherwise black, so (100, 100, 100) with sum 300 gets white and (200, 200, 200)
        /// with sum 600 gets black.
        /// </summary>
        private Bitmap UpdateColorBox(System.Drawing.Color c, bool sel)
        {
            //Repaint the color box for the selected bitmap
            int i, j;
            Bitmap result;
            Color innercol;
            if ((c.B + c.R + c.G) < 383)
            {
                innercol = Color.White;
            }
            else
            {
                innercol = Color.Black;
            }
            result = new Bitmap(colorx, colory);
            for (i = 0; i < colorx; i++)
            {
                for (j = 0; j < colory; j++)
                {
                    if (sel == true)
                    {
                        if ((i == 0) || (j == 0) || (i == (colorx - 1)) || (j == (colory - 1)))
                        {
                            result.SetPixel(i, j, innercol);
                        }
                        else
                        {
                            result.SetPixel(i, j, c);
                        }
                    }
                    else
                    {
                        result.SetPixel(i, j, c);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Runs on every mouse move and press over the render window with vmx and vmy already set,
        /// and acts only when the cell is non-negative and inside both the arrays and the image.
        /// WinForms reports held buttons on MouseMove, so dragging with a button down paints each
        /// cell passed over.
        /// </summary>
        private void ClickHandler(MouseEventArgs e)
        {
            if ((vmx < xdim) && (vmy < ydim))
            {
                if ((vmx < imagex) && (vmy < imagey))
                {
                    if ((vmx >= 0) && (vmy >= 0))
                    {
                        switch (inputmode)
                        {
                            case 1:
                                if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right))
                                {
                                    backc[vmx, vmy, 0] = penred;
                                    backc[vmx, vmy, 1] = pengreen;
                                    backc[vmx, vmy, 2] = penblue;
                                    // The old brush is disposed before its replacement to free its
                                    // Direct2D resource; a brush must exist at this cell, which
                                    // BuildBrushArray supplies once renderTarget exists.
                                    mbrush[vmx, vmy].Dispose();
                                    mbrush[vmx, vmy] = new SolidColorBrush(renderTarget,
                                        new RawColor4((float)backc[vmx, vmy, 0], (float)backc[vmx, vmy, 1], (float)backc[vmx, vmy, 2], 255.0f));
                                    // By default only the right button also places the selected
                                    // character; with RevMouseButtons set, only the left one does.
                                    if (((e.Button == MouseButtons.Right) && (RevMouseButtons == false)) || ((e.Button == MouseButtons.Left) && (RevMouseButtons == true)))
                                    {
                                        chr[vmx, vmy] = chars[chboxc[selchar]];
                                    }
                                }
                                break;

                            case 2:
                                //Clicking the title screen leaves it and loads the first artwork
                                if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right))
                                {
                                    // Puts the toolbar 20 pixels past the render window's right
                                    // edge: the window's left x recorded by the render loop, plus
                                    // its 800-pixel width, at the same top y.
                                    SnapToRender(formx + pixelx + 20, formy);
                                    ClearBoard();
                                    // Emptying the big text ends the title overlay while
                                    // bigtextrem keeps counting down.
                                    bigtextstring = "";
                                    if (LoadBlank == false)
                                    {
                                        // The returned message is not shown here; on failure
                                        // LoadAsciiArt itself falls back to a blank board the size
                                        // of the arrays.
                                        LoadAsciiArt(fullfirstname);
                                    }
                                    else
                                    {
                                        ClearBoard();
                                        imagex = xdim;
                                        imagey = ydim;
                                        RefreshXY();
                                    }
                                    // Set only once the board is ready, so the click that left the
                                    // title paints nothing; a button still held paints on the next
                                    // move.
                                    inputmode = 1;
                                }
                                break;
                        }
                    }
                }
            }
        }
        //Keyboard events
        private void KeyHandler(Keys keyp)
        {
            // Keys act only in painting mode 1, except in mode 2 where any key leaves the title
            // screen.
            switch(inputmode)
            {
                case 1:
                    switch (keyp)
                    {
                        case Keys.Escape:
                            System.Windows.Forms.Application.Exit();
                            break;
                        case Keys.Enter:
                            // The name is relative, so the file lands in the process's current
                            // directory.
                            SaveScreenShot(screensnapname);
                            break; 
                        // Each press steps the cell's red by 0.1 and wraps to 0 once it reaches
                        // 1.0. Starting from 0, ten steps sum to just under 1.0 in double
                        // arithmetic, so an eleventh step gives about 1.1 before the wrap. A pointer
                        // past the arrays, such as the window's bottom row, leaves every cell alone.
                        case Keys.R:
                            if ((vmx < 0) || (vmy < 0) || (vmx >= xdim) || (vmy >= ydim)) break;
                            if (backc[vmx, vmy, 0] >= 1.0) backc[vmx, vmy, 0] = 0;
                            else backc[vmx, vmy, 0] = backc[vmx, vmy, 0] + 0.1;
                            mbrush[vmx, vmy].Dispose();
                            mbrush[vmx, vmy] = new SolidColorBrush(renderTarget,
                                        new RawColor4((float)backc[vmx, vmy, 0], (float)backc[vmx, vmy, 1], (float)backc[vmx, vmy, 2], 255.0f));
                            // After the change the pen takes the cell's whole color, so the next
                            // paint repeats this shade.
                            penred = backc[vmx, vmy, 0];
                            pengreen = backc[vmx, vmy, 1];
                            penblue = backc[vmx, vmy, 2];
                            break;
                        // Same stepping, wrap and bounds rule as R, on the green channel at index
                        // 1.
                        case Keys.G:
                            if ((vmx < 0) || (vmy < 0) || (vmx >= xdim) || (vmy >= ydim)) break;
                            if (backc[vmx, vmy, 1] >= 1.0) backc[vmx, vmy, 1] = 0;
                            else backc[vmx, vmy, 1] = backc[vmx, vmy, 1] + 0.1;
                            mbrush[vmx, vmy].Dispose();
                            mbrush[vmx, vmy] = new SolidColorBrush(renderTarget,
                                        new RawColor4((float)backc[vmx, vmy, 0], (float)backc[vmx, vmy, 1], (float)backc[vmx, vmy, 2], 255.0f));
                            penred = backc[vmx, vmy, 0];
                            pengreen = backc[vmx, vmy, 1];
                            penblue = backc[vmx, vmy, 2];
                            break;
                        // Same as R for the blue channel at index 2.
                        case Keys.B:
                            if ((vmx < 0) || (vmy < 0) || (vmx >= xdim) || (vmy >= ydim)) break;
                            if (backc[vmx, vmy, 2] >= 1.0) backc[vmx, vmy, 2] = 0;
                            else backc[vmx, vmy, 2] = backc[vmx, vmy, 2] + 0.1;
                            mbrush[vmx, vmy].Dispose();
                            mbrush[vmx, vmy] = new SolidColorBrush(renderTarget,
                                        new RawColor4((float)backc[vmx, vmy, 0], (float)backc[vmx, vmy, 1], (float)backc[vmx, vmy, 2], 255.0f));
                            penred = backc[vmx, vmy, 0];
                            pengreen = backc[vmx, vmy, 1];
                            penblue = backc[vmx, vmy, 2];
                            break;
                        default:
                            break;
                    }
                    break;
                // Repeats the title exit that a click performs in ClickHandler, triggered by any
                // key.
                case 2:
                    SnapToRender(formx + pixelx + 20, formy);
                    ClearBoard();
                    bigtextstring = "";
                    if (LoadBlank == false)
                    {
                        LoadAsciiArt(fullfirstname);
                    }
                    else
                    {
                        // As for a click, a blank start makes the whole array the image.
                        imagex = xdim;
                        imagey = ydim;
                        RefreshXY();
                    }
                    inputmode = 1;
                    break;
            }
        }
        /// <summary>
        /// Puts the program in mode 2 with a big text overlay: the application name at (260, 50) in
        /// gray 0.8 for 15000 frames. Over the last 49 frames each channel is multiplied by 0.95
        /// per frame, so 0.8 falls to about 0.065. The title art is then loaded like any artwork
        /// file.
        /// </summary>
        private void TitleScreen(string titlefullname)
        {
            //Plugin 1
            bigtextx1 = 260;
            bigtexty1 = 50;
            inputmode = 2;
            bigtextstring = Appname;
            bigtextstring2 = "  ";
            bigtextcolors[0] = 0.8f;
            bigtextcolors[1] = 0.8f;
            bigtextcolors[2] = 0.8f;
            bigtextrem = 15000;
            LoadAsciiArt(titlefullname);
        }

           
        /// <summary>
        /// Writes a 32-bit width and height, then one record per image cell, x outer and y inner: a
        /// 32-bit code from ChrToInt and three doubles for red, green and blue. Each record is 28
        /// bytes, so a 100 by 31 image gives 8 + 3100 × 28 = 86808 bytes. FileMode.Create
        /// overwrites an existing file.
        /// </summary>
        private void SaveScreenShot(string tar)
        {
            //Save the ascii art
            int i, j;
            using (System.IO.BinaryWriter fp = new System.IO.BinaryWriter(System.IO.File.Open(tar, System.IO.FileMode.Create)))
            {
                fp.Write(imagex);
                fp.Write(imagey);
                for (i = 0; i < imagex; i++)
                {
                    for (j = 0; j < imagey; j++)
                    {
                        fp.Write(ChrToInt(i, j));
                        fp.Write(backc[i, j, 0]);
                        fp.Write(backc[i, j, 1]);
                        fp.Write(backc[i, j, 2]);
                    }
                }
                fp.Close();
            }
        }
        /// <summary>
        /// Returns an empty string on success or a message on failure. With rendering held off
        /// throughout, it clears the board, checks the header against 1 to maxxdim columns and 1 to
        /// maxydim rows, grows the arrays to fit and reads cells in SaveScreenShot's order. A code
        /// outside chars or a file that ends early throws and becomes the message.
        /// </summary>
        private string LoadAsciiArt(string tar)
        {
            //Load the ascii art
            int i, j;
            int c;
            int filex, filey;
            double rr, gg, bb;
            string errorstring = "";

            // The flag stays raised until the render loop clears nowrendering at the end of its
            // current pass; a pass that sees the flag draws nothing, so it cannot set nowrendering
            // again.
            while (nowrendering == true)
            {
                renderingsuspended = true;
            }
            renderingsuspended = true;
            


            if (System.IO.File.Exists(tar) == true)
            {
                // Clearing first leaves cells the file does not cover in the blank state.
                ClearBoard();
                try
                {
                    using (System.IO.BinaryReader fp = new System.IO.BinaryReader(System.IO.File.Open(tar, System.IO.FileMode.Open)))
                    {
                        filex = fp.ReadInt32();
                        filey = fp.ReadInt32();
                        if ((filex > maxxdim) || (filex < 1) || (filey > maxydim) || (filey < 1))
                        {
                            errorstring = "Bad dimensions.  Invalid file?";
                        }
                        else
                        {
                            // Must precede the cell reads: it sets imagex and imagey and, for a
                            // file larger than the arrays, switches zoom so chr and backc are at
                            // least filex by filey.
                            AdjustImageDimensions(filex, filey);
                            for (i = 0; i < filex; i++)
                            {
                                for (j = 0; j < filey; j++)
                                {
                                    c = fp.ReadInt32();
                                    rr = fp.ReadDouble();
                                    gg = fp.ReadDouble();
                                    bb = fp.ReadDouble();
                                    chr[i, j] = chars[c];
                                    backc[i, j, 0] = rr;
                                    backc[i, j, 1] = gg;
                                    backc[i, j, 2] = bb;
                                }
                            }
                            fp.Close();
                            RefreshXY();
                            // backc was written directly, so every brush is rebuilt; rendering is
                            // already suspended, so BuildBrushArray neither waits nor resumes.
                            BuildBrushArray();
                        }
                    }
                }
                catch (Exception ex)
                {
                    errorstring = ex.Message;
                }
            }
            else
            {
                errorstring = "File not found.";
            }
            // On any failure the image becomes the full array, the board is blanked and the failed
            // name goes to firstloadfile, which SaveConfigFile later stores.
            if (errorstring != "")
            {
                imagex = xdim;
                imagey = ydim;
                firstloadfile = tar;
                ClearBoard();
                BuildBrushArray();
            }
            renderingsuspended = false;
            return errorstring;
        }

        /// <summary>
        /// Cycles 1, 2, 3 and back to 1; ChangeZoomFactor treats any value other than 2 or 3 as
        /// level 1.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            //Cycle the artwork zoom level by 1
            int z = zoomlevel;
            if (z >= 3)
            {
                z = 1;
            }
            else
            {
                z++;
            }
            zoomlevel = z;
            ChangeZoomFactor(z);
        }
        /// <summary>
        /// currentfile changes only after a load with no message, so a failed load keeps the old
        /// name as the save dialog's default.
        /// </summary>
        private void button3_Click(object sender, EventArgs e) //Load an ASCII art piece
        {
            string errstr;
            OpenFileDialog MyDialog = new OpenFileDialog();
            MyDialog.Multiselect = false;
            MyDialog.Filter = "AsciiConvert files (*.bin)|*.bin|All files (*.*)|*.*";
            if (MyDialog.ShowDialog() == DialogResult.OK)
            {
                errstr = LoadAsciiArt(MyDialog.FileName);
                if (errstr != "")
                {
                    System.Windows.Forms.MessageBox.Show(errstr);
                }
                else
                {
                    currentfile = MyDialog.FileName;
                }
            }
        }
        /// <summary>
        /// Offers currentfile as the default name; a cancelled dialog writes nothing.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            SaveFileDialog MyDialog = new SaveFileDialog();
            MyDialog.FileName = currentfile;
            MyDialog.Filter = "AsciiConvert files (*.bin)|*.bin|All files (*.*)|*.*";
            if (MyDialog.ShowDialog() == DialogResult.OK)
            {
                SaveScreenShot(MyDialog.FileName);
            }
        }

        /// <summary>
        /// Replaces the brush of every cell in the xdim by ydim grid with one built from backc,
        /// disposing any old brush. A caller that already suspended rendering keeps control, with
        /// no waiting and no resume here; otherwise this waits for the current frame, suspends,
        /// rebuilds and resumes. While renderTarget is null nothing is built, and StartRender calls
        /// this again once the target exists.
        /// </summary>
        private void BuildBrushArray()
        {
            int i, j;
            bool alreadysuspended;
            alreadysuspended = renderingsuspended;
            if (alreadysuspended == false)
            {
                while (nowrendering == true)
                {
                    renderingsuspended = true;
                }
            }
            renderingsuspended = true;
            if (renderTarget != null)
            {
                for (i = 0; i < xdim; i++)
                {
                    for (j = 0; j < ydim; j++)
                    {
                        if (mbrush[i, j] != null)
                        {
                            mbrush[i, j].Dispose();
                        }
                        mbrush[i, j] = new SolidColorBrush(renderTarget,
                            new RawColor4((float)backc[i, j, 0], (float)backc[i, j, 1], (float)backc[i, j, 2], 255.0f));
                    }
                }
            }

            if (alreadysuspended == false)
            {
                renderingsuspended = false;
            }
        }
        /// <summary>
        /// An exception while parsing leaves the value at its starting 0, since the assignment
        /// never happens. Sizes must be 2 to maxxdim by 2 to maxydim; anything else, such as an
        /// empty box, resets the boxes to the current size. A valid size equal to the current one
        /// does nothing.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            //Set resize button
            int newimagex = 0;
            try
            {
                newimagex = int.Parse(textBox1.Text);
            }
            catch (Exception ex)
            {
                if (ex.GetType().IsAssignableFrom(typeof(System.FormatException))) //Boil down to catching FormatExceptions that involve responding to key values that cannot be converted
                {
                    newimagex = 0;
                }
            }
            int newimagey = 0;
            try
            {
                newimagey = int.Parse(textBox2.Text);
            }
            catch (Exception ex)
            {
                if (ex.GetType().IsAssignableFrom(typeof(System.FormatException))) //Boil down to catching FormatExceptions that involve responding to key values that cannot be converted
                {
                    newimagey = 0;
                }
            }
            if ((newimagex > 1) && (newimagex <= maxxdim) && (newimagey > 1) && (newimagey <= maxydim))
            {
                if ((newimagey != imagey) || (newimagex != imagex))
                {
                    AdjustImageDimensions(newimagex, newimagey);
                }
            }
            else
            {
                RefreshXY();
            }
        }
        /// <summary>
        /// Sets the image size by one of three cases. Shrinking in both directions resets every
        /// array cell outside the new size to chars[32] in color 1.0 and rebuilds brushes. A size
        /// within the current arrays changes only imagex and imagey, so cells coming back into view
        /// keep what they held. A larger size is clamped to maxxdim by maxydim and switches to zoom
        /// 2 if it fits zoom2xdim by zoom2ydim, else zoom 3, which grows the arrays.
        /// </summary>
        private void AdjustImageDimensions(int x, int y)
        {
            // A caller that already suspended rendering, such as LoadAsciiArt, keeps it.
            bool alreadysuspended = renderingsuspended;
            while (nowrendering == true)
            {
                renderingsuspended = true;
            }
            renderingsuspended = true;
            if ((x <= imagex) && (y <= imagey))
            {
                for (int i = 0; i < chr.GetLength(0); i++)
                {
                    for (int j = 0; j < chr.GetLength(1); j++)
                    {
                        if ((i >= x) || (j >= y))
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                backc[i, j, k] = 1.0;
                            }
                            chr[i, j] = chars[32];
                        }
                    }
                }
                imagex = x;
                imagey = y;
                RefreshXY();
                BuildBrushArray();
            }
            else if ((x <= xdim) && (y <= ydim))
            {
                imagex = x;
                imagey = y;
                RefreshXY();
            }
            else
            {
                if (x > maxxdim)
                {
                    x = maxxdim;
                }
                if (y > maxydim)
                {
                    y = maxydim;
                }
                // Example: 150 by 40 on a 100 by 31 board is neither a shrink nor within the
                // arrays and fits 200 by 66, so zoom 2; 250 by 40 selects zoom 3.
                if ((x <= zoom2xdim) && (y <= zoom2ydim))
                {
                    imagex = x;
                    imagey = y;
                    RefreshXY();
                    ChangeZoomFactor(2);
                }
                else
                {
                    imagex = x;
                    imagey = y;
                    RefreshXY();
                    ChangeZoomFactor(3);
                }
            }
            if (alreadysuspended == false)
            {
                renderingsuspended = false;
            }
        }
        /// <summary>
        /// Copies the current settings into the options form, shows it modally over the toolbar and
        /// takes its four values back only on OK; DialogOpen mutes the render window meanwhile.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            //Open the options button
            DialogResult result;
            frm2.UpdateFields(cursorcode, cursoroutcode, LoadBlank, RevMouseButtons);
            DialogOpen = true;
            result = frm2.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                cursorcode = frm2.curtemp;
                cursoroutcode = frm2.curouttemp;
                RevMouseButtons = frm2.rmtemp;
                LoadBlank = frm2.lbtemp;
            }
            DialogOpen = false;
        }
        
        /// <summary>
        /// Scans chars indices 0 to charboxnum - 1 for the cell's character. The last matching
        /// index wins, and 0 is returned when none matches, so a character absent from the table
        /// saves as code 0.
        /// </summary>
        private int ChrToInt(int x, int y)
        {
            int i;
            int ret = 0;
            char targ = chr[x, y];
            for (i = 0; i < charboxnum; i++)
            {
                if (chars[i] == targ) ret = i;
            }
            return ret;
        }
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveConfigFile();
            Application.Exit();
        }
        /// <summary>
        /// Replaces chr and backc with arrays of the current xdim by ydim, copying the overlap from
        /// the old oldxdim by oldydim region. New cells get color 0 and chars[0]; old cells outside
        /// the new size are dropped. The old sizes must not exceed the current arrays, which
        /// ChangeZoomFactor ensures by reading them from chr.
        /// </summary>
        private void RecastBoard(int oldxdim, int oldydim)
        {
            //Resize the character and color arrays, keeping what fits
            
            int i, j, k;
            char[,] oldchr = new char[oldxdim, oldydim];
            double[,,] oldbackc = new double[oldxdim, oldydim, 3];
            for (i = 0; i < oldxdim; i++)
            {
                for (j = 0; j < oldydim; j++)
                {
                    for (k = 0; k < 3; k++)
                    {
                        oldbackc[i, j, k] = backc[i, j, k];
                    }
                    oldchr[i, j] = chr[i, j];
                }
            }
            chr = new char[xdim, ydim];
            backc = new double[xdim, ydim, 3];
            for (i = 0; i < xdim; i++)
            {
                for (j = 0; j < ydim; j++)
                {
                    for (k = 0; k < 3; k++)
                    {
                        if ((i < oldxdim) && (j < oldydim))
                        {
                            backc[i, j, k] = oldbackc[i, j, k];
                        }
                        else
                        {
                            backc[i, j, k] = 0;
                        }
                    }
                    if ((i < oldxdim) && (j < oldydim))
                    {
                        chr[i, j] = oldchr[i, j];
                    }
                    else
                    {
                        chr[i, j] = chars[0];
                    }
                }
            }
            // The new brush array starts all null, so BuildBrushArray creates each brush without
            // disposing one.
            mbrush = new SolidColorBrush[xdim, ydim];
            BuildBrushArray();
        }
        /// <summary>
        /// Sets array size, row spacing, zoom factor and render DPI: level 2 gives 200 by 66 at
        /// half DPI with 18-unit rows, level 3 gives maxxdim by maxydim at a third with 16-unit
        /// rows, and any other value gives 100 by 31 at full DPI. A lower render target DPI draws
        /// each cell smaller in pixels, so more cells fit the window.
        /// </summary>
        private void ChangeZoomFactor(int newzoom)
        {
            //Adjust for how artwork displays zoomed in that appears perfect at max detail one quarter of the size of the screen, or one third, or at 20% on a higher resolution display, and finally at the full actual window size
            int oldxdim, oldydim;
            // The arrays' own size, which stays larger than xdim by ydim after a zoom out that
            // kept art too big for the new size.
            oldxdim = chr.GetLength(0);
            oldydim = chr.GetLength(1);
            bool alreadysuspended = renderingsuspended;
            while (nowrendering == true)
            {
                renderingsuspended = true;
            }
            renderingsuspended = true;
            int dpix, dpiy;
            switch (newzoom)
            {
                default:
                    dpix = basexdpi;
                    dpiy = baseydpi;
                    xdim = dxdim;
                    ydim = dydim;
                    yspacing = dyspacing; //Y spacing for ordinary zoom level - as I tweaked it I noticed it rendered better with smaller spacings - however the magnification of a monitor has to be edited to truly have perfect arrangements of lines and characters
                    zoomx = 1;
                    zoomy = 1;
                    break;
                case 2:
                    dpix = basexdpi / 2;
                    dpiy = baseydpi / 2;
                    xdim = zoom2xdim;
                    ydim = zoom2ydim;
                    yspacing = 18;
                    zoomx = 2;
                    zoomy = 2;
                    break;
                case 3:
                    dpix = basexdpi / 3;
                    dpiy = baseydpi / 3;
                    xdim = maxxdim;
                    ydim = maxydim;
                    yspacing = 16; //Y spacing for the highest zoom level
                    zoomx = 3;
                    zoomy = 3;
                    break;
            }
            // At level 1 the visible space is 100 - 40 = 60 columns by 31 - 9 = 22 rows.
            windowsx = xdim - xsidebar;
            windowsy = ydim - ysidebar;
            // The arrays are rebuilt when the new array size holds the whole image. Otherwise the
            // larger arrays stay, so a zoom out loses no art.
            if ((xdim >= imagex) && (ydim >= imagey))
            {
                RecastBoard(oldxdim, oldydim);
            }
            zoomlevel = newzoom;
            // renderTarget must already exist, so this needs StartRender to have run.
            renderTarget.DotsPerInch = new Size2F(dpix, dpiy);
            if (alreadysuspended == false)
            {
                renderingsuspended = false;
            }
        }
        /// <summary>
        /// Fills chars from the Symbol column of TextChars: row i goes to index i + 1, missing rows
        /// give '\0' and index 0 stays '\0'. Index charboxnum (255) is then set to '\0', so the
        /// table supplies codes 1 to 254. It runs only when no database error is recorded, and then
        /// gives each code from 1 to 255 a glyph bitmap in charbmp.
        /// </summary>
        private void BuildCharArray()
        {
            int i;
            int[] symbols;
            char[] newchars = new char[256];
            symbols = dbs.RetrieveIntTable(fulldbname, "TextChars", "Symbol");
            if ((dbs.errorcondition == ""))
            {
                for (i = 0; i < charboxnum; i++)
                {
                    if (symbols.Length >= (i + 1))
                    {
                        newchars[i + 1] = (char)symbols[i];
                    }
                    else
                    {
                        newchars[i + 1] = '\0';
                    }
                }
                newchars[charboxnum] = '\0';
                chars = new string(newchars);
                for (i = 1; i < 256; i++)
                {
                    Bitmap boxbitmap = CharsToBitmap(i, false);
                    // Keeps a 12 by 24 region at (4, 1) of the 32 by 32 box.
                    charbmp[i] = (Bitmap)boxbitmap.Clone(new Rectangle(4, 1, 12, 24), boxbitmap.PixelFormat);
                }
            }
        }
        /// <summary>
        /// Blanks the whole array, not only the image, to chars[32] with 1.0 on every channel, then
        /// rebuilds all brushes. BuildBrushArray then finds rendering suspended and leaves the
        /// resume to this method.
        /// </summary>
        private void ClearBoard()
        {

            bool alreadysuspended;

            alreadysuspended = renderingsuspended;
            while (nowrendering == true)
            {
                renderingsuspended = true;
            }
            renderingsuspended = true;

            int i, j;
            //Build a graphcis buffer
            for (i = 0; i < chr.GetLength(0); i++) //Create back rectangle
            {
                for (j = 0; j < chr.GetLength(1); j++)
                {
                    chr[i, j] = chars[32];
                    backc[i, j, 0] = 1.0;
                    backc[i, j, 1] = 1.0;
                    backc[i, j, 2] = 1.0;
                }
            }
            BuildBrushArray();
            
            if (alreadysuspended == false)
            {
                renderingsuspended = false;
            }
        }
        /// <summary>
        /// Ends the whole process with Environment.Exit, which also stops the render thread;
        /// MainFormClosed does the same for the toolbar.
        /// </summary>
        private void RenderFormClosed(object sender, FormClosedEventArgs e)
        {
            SaveConfigFile();
            Environment.Exit(0);
        }
        private void MainFormClosed(object sender, FormClosedEventArgs e)
        {
            SaveConfigFile();
            Environment.Exit(0);
        }
        /// <summary>
        /// Runs on its own thread. It creates the render window, a hardware Direct3D 11 device with
        /// a two-buffer flip swap chain and a Direct2D render target on the back buffer at desktop
        /// DPI, hooks mouse and keys, and enters RenderLoop.Run, which returns only when the window
        /// closes.
        /// </summary>
        private void StartRender() //Init direct2d, set mouse and keyboard event listeners, render forever
        {
            SwapChain swapChain;
            SharpDX.Direct3D11.Device device;
            Point pp;
            RenderForm form = new RenderForm(Appname);
            // Column width in pixels, taken once from xdim with integer division: 800 / 100 = 8.
            // Columns stay xspacing = 8 units apart while a lower DPI shrinks the unit, so mouse
            // columns multiply by zoomx: at zoom 2 a pointer at x = 400 maps to 400 / 8 × 2 =
            // column 100.
            float xfspacing = pixelx / xdim;
            form.FormClosed += new FormClosedEventHandler(RenderFormClosed);
            SwapChainDescription desc11 = new SwapChainDescription()
            {
                BufferCount = 2,
                Usage = Usage.RenderTargetOutput,
                OutputHandle = form.Handle,
                IsWindowed = true,
                ModeDescription = new ModeDescription(0, 0, new Rational(60, 1), SharpDX.DXGI.Format.R8G8B8A8_UNorm),
                SampleDescription = new SampleDescription(1, 0),
                Flags = SwapChainFlags.AllowModeSwitch,
                SwapEffect = SwapEffect.FlipSequential
            };
            // BgraSupport is required for Direct2D to draw onto a Direct3D 11 device.
            SharpDX.Direct3D11.Device.CreateWithSwapChain(SharpDX.Direct3D.DriverType.Hardware, DeviceCreationFlags.BgraSupport, desc11, out device, out swapChain);
            var srcSurface = Surface.FromSwapChain(swapChain, 0);
            using (var factory2D = new SharpDX.Direct2D1.Factory())
            {

                // This base DPI is what ChangeZoomFactor divides by 2 or 3.
                SharpDX.Size2F dpii = factory2D.DesktopDpi;
                basexdpi = (int)dpii.Width;
                baseydpi = (int)dpii.Height;
                renderTarget = new RenderTarget(factory2D, srcSurface,
                new RenderTargetProperties()
                {
                    DpiX = basexdpi,
                    DpiY = baseydpi,
                    MinLevel = FeatureLevel.Level_DEFAULT,
                    PixelFormat = new PixelFormat(SharpDX.DXGI.Format.R8G8B8A8_UNorm, AlphaMode.Premultiplied),
                    Type = RenderTargetType.Default,
                    Usage = RenderTargetUsage.None
                });
            }
            renderTarget.AntialiasMode = AntialiasMode.Aliased; //For non-Ascii Art
            // DXGI's own Alt+Enter handling is turned off; the KeyDown handler below toggles full
            // screen itself.
            using (var factory = swapChain.GetParent<SharpDX.DXGI.Factory1>()) factory.MakeWindowAssociation(form.Handle, WindowAssociationFlags.IgnoreAltEnter);
            // Earlier calls, such as from the title load, built nothing because renderTarget was
            // null.
            BuildBrushArray();
            form.MouseMove += new System.Windows.Forms.MouseEventHandler((Object o, MouseEventArgs e) =>
            {
                if (DialogOpen == false)
                {
                    // Rows use integer division of e.Y × zoomy by yspacing, so at level 1 a
                    // pointer at y = 100 is row 100 / 19 = 5.
                    vmx = (int)(e.X / (double)xfspacing * zoomx);
                    vmy = e.Y * zoomy / yspacing;
                    ClickHandler(e);
                }
            });
            form.MouseDown += new System.Windows.Forms.MouseEventHandler((Object o, MouseEventArgs e) =>
            {
                if (DialogOpen == false)
                {
                    vmx = (int)(e.X / (double)xfspacing * zoomx);
                    vmy = e.Y * zoomy / yspacing;
                    ClickHandler(e);

                }

            });

            form.KeyDown += new System.Windows.Forms.KeyEventHandler((Object o, KeyEventArgs e) =>
            {
                // Alt combinations never reach KeyHandler; only Alt+Enter acts, switching the swap
                // chain in or out of full screen.
                if (e.Alt == true)
                {
                    //Handle full screen mode keys - switches it when you hit alt-enter
                    if (e.KeyCode == Keys.Return)
                    {
                        swapChain.IsFullScreen = !swapChain.IsFullScreen;
                    }
                }
                else if (DialogOpen == false)
                {
                    KeyHandler(e.KeyCode);
                }
            });
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            //Basic fonts
            var factory2 = new SharpDX.DirectWrite.Factory();
            textFormat = new TextFormat(factory2, fontname, FontWeight.Normal, FontStyle.Normal, FontStretch.Medium, fontsize);
            BigtextFormat = new TextFormat(factory2, bigfontname, FontWeight.Bold, FontStyle.Normal, FontStretch.Medium, bigtextfontsize);
            //Event driven rendering forever:
            RenderLoop.Run(form, () =>
            {

                //Location of window
                pp = form.Location;
                // Recorded every pass, drawn or not, for SnapToRender's placement of the toolbar.
                formx = pp.X;
                formy = pp.Y;
                
                // nowrendering is true only while a frame is drawn and is cleared after every
                // pass, which the waiting loops elsewhere rely on.
                if (renderingsuspended == false)
                {
                    nowrendering = true;
                    renderTarget.BeginDraw();
                    RawMatrix3x2 identity = new RawMatrix3x2();
                    IdentityMatrix(ref identity);              
                    renderTarget.Transform = identity;
                    renderTarget.Clear(new RawColor4(0, 0, 0, 255));

                    // Every array cell is drawn, not only the image, at (i × xspacing, j ×
                    // yspacing) in device-independent units, clipped to a box reaching the grid's
                    // far corner.
                    for (int i = 0; i < xdim; i++) //per row
                    {
                        int x = i * xspacing;
                        for (int j = 0; j < ydim; j++) //per column in row
                        {
                            int y = j * yspacing;
                            // The cursor replaces the cell's glyph while rendcount is below
                            // flashfreq (10). The count wraps at 20 / zoomx frames: 10 on and 10
                            // off at level 1, but cycles of 10 and 6 frames at levels 2 and 3, so
                            // there the cursor stays shown.
                            if ((i == vmx) && (j == vmy) && (rendcount < flashfreq))
                            {
                                // The glyph comes from cursorcode inside the image and from
                                // cursoroutcode outside it.
                                if ((i < imagex) && (j < imagey))
                                    //Cursor inside the artwork is bright white
                                {
                                    SolidColorBrush temp = new SolidColorBrush(renderTarget,
                                            new RawColor4(1.0f, 1.0f, 1.0f, 255.0f));
                                    renderTarget.DrawText(chars[cursorcode].ToString(), textFormat, new RawRectangleF(x, y
                                                , xdim * xspacing, ydim * yspacing), temp, DrawTextOptions.Clip);
                                    temp.Dispose();
                                }
                                else
                                    //Cursor outside the artwork is bright red
                                {
                                    SolidColorBrush temp = new SolidColorBrush(renderTarget,
                                        new RawColor4(1.0f, 0.0f, 0.0f, 255.0f));
                                    renderTarget.DrawText(chars[cursoroutcode].ToString(), textFormat, new RawRectangleF(x, y
                                    , xdim * xspacing, ydim * yspacing), temp, DrawTextOptions.Clip);
                                    temp.Dispose();
                                }
                            }
                            else
                            {
                                renderTarget.DrawText(chr[i, j].ToString(), textFormat, new RawRectangleF(x, y
                                    , xdim * xspacing, ydim * yspacing), mbrush[i, j], DrawTextOptions.Clip);
                            }
                        }
                    }
                    rendcount = rendcount + 1;
                    if (rendcount >= (20 / zoomx))
                    {
                        rendcount = 0;
                    }
                    // Both big text lines are drawn with a brush made and disposed each frame;
                    // from 49 remaining frames down the color fades as set up in TitleScreen.
                    if (bigtextrem > 0)
                    {
                        if (bigtextrem < 50)
                        {
                            bigtextcolors[0] = bigtextcolors[0] * 0.95;
                            bigtextcolors[1] = bigtextcolors[1] * 0.95;
                            bigtextcolors[2] = bigtextcolors[2] * 0.95;
                        }
                        var bigtextbrush = new SolidColorBrush(renderTarget,
                            new RawColor4((float)bigtextcolors[0], (float)bigtextcolors[1], (float)bigtextcolors[2], 255.0f));
                        renderTarget.DrawText(bigtextstring, BigtextFormat, new RawRectangleF(bigtextx1, bigtexty1
                            , pixelx, 500.0f), bigtextbrush, DrawTextOptions.Clip); //Hardcoded location for this title screen
                        renderTarget.DrawText(bigtextstring2, BigtextFormat, new RawRectangleF(bigtextx2, bigtexty2
                            , pixelx, 500.0f), bigtextbrush, DrawTextOptions.Clip);
                        bigtextbrush.Dispose();
                        bigtextrem = bigtextrem - 1;
                    }
                    renderTarget.EndDraw();
                    // A sync interval of 0 presents without waiting for vertical blank, so the
                    // loop runs as fast as it can draw.
                    swapChain.Present(0, PresentFlags.None);
                }
                nowrendering = false;

            });
            renderTarget.Dispose();
            swapChain.Dispose();
            device.Dispose();
        }
        /// <summary>
        /// Writes the ASCII bytes of mytext rightwards along row y from column x, mapping each byte
        /// through chars and giving each cell the color r, g, b with a new brush. Encoding.ASCII
        /// turns non-ASCII characters into byte 63. It stops at the first cell outside the array
        /// and needs renderTarget for the brushes.
        /// </summary>
        private void WriteText(int x, int y, String mytext, double r, double g, double b)
        {
            int i, j;
            byte[] tchr;
            tchr = System.Text.Encoding.ASCII.GetBytes(mytext);
            i = x;
            j = y;
            bool alreadysuspended;
            int k;
            alreadysuspended = renderingsuspended;
            k = 0;
            renderingsuspended = true;
            while (k < mytext.Length)
            {
                if ((i >= xdim) || (i < 0) || (j >= ydim) || (j < 0))
                {
                    k = mytext.Length;
                }
                else
                {
                    chr[i, j] = chars[tchr[k]];
                    backc[i, j, 0] = r;
                    backc[i, j, 1] = g;
                    backc[i, j, 2] = b;
                    if (mbrush[i, j] != null)
                    {
                        mbrush[i, j].Dispose();
                    }
                    mbrush[i, j] = new SolidColorBrush(renderTarget,
                        new RawColor4((float)backc[i, j, 0], (float)backc[i, j, 1], (float)backc[i, j, 2], 255.0f));
                    i = i + 1;
                    k = k + 1;
                }
            }
            if (alreadysuspended == false)
            {
                renderingsuspended = false;
            }
        }
        /// <summary>
        /// Like the first overload with a limit: m counts cells written and the test m &gt; maxl
        /// allows maxl + 1 of them, so maxl = 4 writes at most five.
        /// </summary>
        private void WriteText(int x, int y, String mytext, double r, double g, double b, int maxl) //Limit characters in any one coordinate
        {
            int i, j;
            int k;
            int m;
            bool alreadysuspended;
            byte[] tchr;

            tchr = System.Text.Encoding.ASCII.GetBytes(mytext);
            alreadysuspended = renderingsuspended;
            i = x;
            j = y;
            k = 0;
            renderingsuspended = true;
            m = 0;
            while (k < mytext.Length)
            {
                if ((i >= xdim) || (i < 0) || (j >= ydim) || (j < 0) || (m > maxl))
                {
                    k = mytext.Length;
                }
                else
                {
                    chr[i, j] = chars[tchr[k]];
                    backc[i, j, 0] = r;
                    backc[i, j, 1] = g;
                    backc[i, j, 2] = b;
                    if (mbrush[i, j] != null)
                    {
                        mbrush[i, j].Dispose();
                    }
                    mbrush[i, j] = new SolidColorBrush(renderTarget,
                        new RawColor4((float)backc[i, j, 0], (float)backc[i, j, 1], (float)backc[i, j, 2], 255.0f));
                    i = i + 1;
                    k = k + 1;
                    m = m + 1;
                }
            }
            if (alreadysuspended == false)
            {
                renderingsuspended = false;
            }
        }
        /// <summary>
        /// Writes mytext's characters directly, not through chars, limited to maxl + 1 cells. With
        /// controlc set, codes 91 to 95 take no cell and only set the color for what follows: a
        /// letter, code 91, then another letter gives the given color and then red.
        /// </summary>
        private void WriteText(int x, int y, String mytext, double r, double g, double b, int maxl, bool controlc) //Use embedded control characters
        {
            int i = x;
            int j = y;
            int k, l;
            int cset;
            int code;
            bool alreadysuspended;
            alreadysuspended = renderingsuspended;
            renderingsuspended = true;
            l = 0;
            cset = 0;
            k = 0;
            while (k < mytext.Length)
            {
                if ((i >= xdim) || (i < 0) || (j >= ydim) || (j < 0) || (l > maxl))
                {
                    k = mytext.Length;
                }
                else
                {
                    code = System.Convert.ToInt32(mytext[k]);
                    //Characters 91 to 94 switch to red, green, blue or yellow, 95 switches back to the given color
                    if ((code >= 91) && (code <= 95) && (controlc != false))
                    {
                        if (code >= 95)
                        {
                            cset = 0;
                        }
                        else
                        {
                            cset = code - 90;
                        }
                    }
                    else
                    {
                        chr[i, j] = mytext[k];
                        switch (cset)
                        {
                            case 1:
                                backc[i, j, 0] = 1;
                                backc[i, j, 1] = 0;
                                backc[i, j, 2] = 0;
                                break;
                            case 2:
                                backc[i, j, 0] = 0;
                                backc[i, j, 1] = 1;
                                backc[i, j, 2] = 0;
                                break;
                            case 3:
                                backc[i, j, 0] = 0;
                                backc[i, j, 1] = 0;
                                backc[i, j, 2] = 1;
                                break;
                            case 4:
                                backc[i, j, 0] = 1;
                                backc[i, j, 1] = 1;
                                backc[i, j, 2] = 0;
                                break;
                            default:
                                backc[i, j, 0] = r;
                                backc[i, j, 1] = g;
                                backc[i, j, 2] = b;
                                break;
                        }
                        if (mbrush[i, j] != null)
                        {
                            mbrush[i, j].Dispose();
                        }
                        mbrush[i, j] = new SolidColorBrush(renderTarget,
                        new RawColor4((float)backc[i, j, 0], (float)backc[i, j, 1], (float)backc[i, j, 2], 255.0f));
                        i = i + 1;
                        l = l + 1;
                    }
                    k = k + 1;
                }
            }
            if (alreadysuspended == false)
            {
                renderingsuspended = false;
            }
        }
        /// <summary>
        /// Sets one cell's glyph and color and rebuilds its brush without a bounds check, so a cell
        /// outside the arrays throws. The channels are ints, so each is 0 or 1 within the valid
        /// range.
        /// </summary>
        private void WriteChar(int x, int y, char targ, int r, int g, int b)
        {
            chr[x, y] = targ;
            backc[x, y, 0] = r;
            backc[x, y, 1] = g;
            backc[x, y, 2] = b;

            if (mbrush[x, y] != null)
            {
                mbrush[x, y].Dispose();
            }
            mbrush[x, y] = new SolidColorBrush(renderTarget,
                new RawColor4((float)backc[x, y, 0], (float)backc[x, y, 1], (float)backc[x, y, 2], 255.0f));

        }
        public void RenderTextBox(SpecTextBox tb)
        {
            int i;
            int k, l, thumbrow;
            int lastbarrow = tb.height - 3;
            // The thumb sits at the fraction currentbottomline / currentoutputline of height - 3
            // steps: bottom 5 of 10 with height 8 gives step 2 of 0 to 5.
            thumbrow = (int)((float)tb.currentbottomline / tb.currentoutputline * lastbarrow);
            string str = string.Empty;
            
            for (k = 0; k < tb.width; k++)
            {
                str = str + chars[32].ToString();
            }
            for (i = 1; i <= tb.height; i++)
            {
                // A maxl of width - 1 lets the writer fill exactly width cells, cutting long lines
                // at the box edge; both writes honour the color codes.
                WriteText(tb.xloc, tb.yloc + i - 1, str, 0, 0, 0, tb.width - 1, true);

                l = tb.currentbottomline - (tb.height - i);
                if (l >= 0)
                {
                    // content must hold at least currentbottomline + 1 entries.
                    WriteText(tb.xloc, tb.yloc + i - 1, tb.content[l], 1, 1, 1, tb.width - 1, true);
                }
            }
            WriteChar(tb.xloc + tb.width, tb.yloc, chars[12], 1, 1, 1);
            WriteChar(tb.xloc + tb.width, tb.yloc + tb.height - 1, chars[14], 1, 1, 1);
            // Track cells fill rows yloc + 1 to yloc + height - 2, between the end markers; the
            // last one is also marked once the bottom line reaches currentoutputline.
            for (i = 0; i <= lastbarrow; i++)
            {
                if ((i == thumbrow) || ((i == lastbarrow) && (tb.currentbottomline >= tb.currentoutputline)))
                {
                    WriteChar(tb.xloc + tb.width, tb.yloc + i + 1, chars[177], 1, 1, 1);
                }
                else
                {
                    WriteChar(tb.xloc + tb.width, tb.yloc + i + 1, chars[176], 1, 1, 1);

                }
            }
        }

        /// <summary>
        /// Frames a text box one cell outside it: columns xloc - 1 to xloc + width + 1, taking in
        /// the scroll bar column, and rows yloc - 1 to yloc + height. Every cell in that rectangle,
        /// interior included, is reset to chars[32] in white, edges get their glyphs and the
        /// corners are set last. Without bounds checks, xloc and yloc must be at least 1 and the
        /// frame must fit the arrays.
        /// </summary>
        private void FrameTextBox(SpecTextBox tb)
        {
            int i, j;
            int xstart, ystart, xfinish, yfinish;
            xstart = tb.xloc - 1;
            ystart = tb.yloc - 1;
            xfinish = tb.xloc + tb.width + 1;
            yfinish = tb.yloc + tb.height;
            for (i = xstart; i <= xfinish; i++)
            {
                for (j = ystart; j <= yfinish; j++)
                {
                    backc[i, j, 0] = 1;
                    backc[i, j, 1] = 1;
                    backc[i, j, 2] = 1;
                    chr[i, j] = chars[32];
                    if (i == xstart)
                    {
                        chr[i, j] = chars[190];
                    }
                    // Row checks follow column checks, so on the top and bottom edges the row
                    // glyph wins until the corners overwrite the ends.
                    if (j == ystart)
                    {
                        chr[i, j] = chars[189];
                    }
                    if (i == xfinish)
                    {
                        chr[i, j] = chars[190];
                    }
                    if (j == yfinish)
                    {
                        chr[i, j] = chars[189];
                    }
                }
            }
            chr[xstart, ystart] = chars[191];
            backc[xstart, ystart, 0] = 1.0;
            backc[xstart, ystart, 1] = 1.0;
            backc[xstart, ystart, 2] = 1.0;
            chr[xstart, yfinish] = chars[193];
            backc[xstart, yfinish, 0] = 1.0;
            backc[xstart, yfinish, 1] = 1.0;
            backc[xstart, yfinish, 2] = 1.0;
            chr[xfinish, ystart] = chars[192];
            backc[xfinish, ystart, 0] = 1.0;
            backc[xfinish, ystart, 1] = 1.0;
            backc[xfinish, ystart, 2] = 1.0;
            chr[xfinish, yfinish] = chars[194];
            backc[xfinish, yfinish, 0] = 1.0;
            backc[xfinish, yfinish, 1] = 1.0;
            backc[xfinish, yfinish, 2] = 1.0;
            BuildBrushArray();
        }
        /// <summary>
        /// Each frame therefore draws cells at their plain grid positions with no scale or offset.
        /// </summary>
        public void IdentityMatrix(ref RawMatrix3x2 mtx)
        {
            mtx = new RawMatrix3x2();
            mtx.M11 = 1.0f;
            mtx.M12 = 0;
            mtx.M21 = 0;
            mtx.M22 = 1.0f;
            mtx.M31 = 0;
            mtx.M32 = 0;
        }
    }
}
