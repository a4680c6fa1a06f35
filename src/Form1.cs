using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.Drawing.Imaging;

using SharpDX;
using SharpDX.DXGI;
using SharpDX.Windows;
using SharpDX.Direct3D11;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

using Color = System.Drawing.Color;
using Bitmap = System.Drawing.Bitmap;



namespace SciFi
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        //Ascii Edit 1.1 - A program for creating colored ascii text-symbol artwork intended
        //For display in console windows

        private const string databasename = "default.mdb";   //Directory for the program font database
        private const string asciiname = "title3.bin"; //Name and location of a file giving random ASCII art to show over the title
        private const string firstname = "default.bin"; //Name and location of a file to load after exiting title screen
        private const string screensnapname = "snap.bin"; //Name that gets automatically applied if you press enter to instantly save the current ascii art
        private const string configname = "AsciiEdit.cfg"; //Name and location of the config file where settings are saved throughout the program
        private const string Appname = "Ascii Edit 1.1"; //Name of the application window

        private const int dxdim = 100; //Default ascii x dimensions (columns) currently set to 100
        private const int dydim = 31;  //Default ascii y dimensions  (rows) currently set to 31

        private const int xsidebar = 40; //The toolbar takes a certain number of  columns (x) off of the art editing space
        private const int ysidebar = 9;  //The toolbar takes a certain number of rows (y) off of the art editing space

        private const int windowstartx = 1; //The upper left window coordinate
        private const int windowstarty = 1; //The upper left window coordinate

        /// <summary>
        /// Zoom 3 uses these as its array size, so no loaded file can be larger than the arrays at
        /// that zoom.
        /// </summary>
        private const int maxxdim = 300; //The maximum number of columns for the ascii art
        private const int maxydim = 112; //The maximum number of rows for the ascii art

        /// <summary>
        /// Also the array size at zoom 2: 200 columns by 66 rows.
        /// </summary>
        private const int zoom2xdim = 200; //The maximum number of columns where the art  shows up at 2X zoom (before zoom is automatically adjusted up)
        private const int zoom2ydim = 66;  //The maximum number of rows where the art shows up at 2X zoom (before zoom is automatically adjusted up)

        private const int pixelx = 800; //  The size of the actual window in pixels
        private const int pixely = 600;

        private const int colorx = 33;   //Sizes for the GUI elements in pixels
        private const int colory = 33;
        private const int fontboxx = 22;
        private const int fontboxy = 25;
        /// <summary>
        /// Cursor codes index the chars table built from the database. The same codes are stored in
        /// the config file.
        /// </summary>
        private const int dcursorcode = 206; //The character that shows on the cursor before you change it
        private const int dcursoroutcode = 88; //The character that shows on the cursor - when it is off the artwork canvas
        private const int flashfreq = 10;          //The rate at which the cursor flashes
        private const int colorboxnum = 22; //The number of custom color boxes
        private const int charboxnum = 255; //The number of characters shown on the toolbar
        private const int fontsize = 16; //The font size for the artwork
        private const int bigtextfontsize = 48; //This is for the Ascii plugin
        private const int dyspacing = 19; //Default character spacing between rows
        private const int dxspacing = 8;  //Default character spacing between columns
        /// <summary>
        /// ChangeZoomFactor sets this to 19, 18 or 16 for zoom 1, 2 and 3. The mouse row mapping
        /// reads it too.
        /// </summary>
        public int yspacing = dyspacing; //Current character spacing between rows
        public int xspacing = dxspacing;  //Current character spacing between columns
        private const string fontname = "Consolas";  //The font name for the artwork editor
        private const string bigfontname = "Biondi"; //Wherever large text appears (such as on the title screen) this font is used
        private const int basedpi = 96; //Display dpi setting.  Sometimes this changes when you move the window to a different monitor


        public DBLoader dbs; //Class for reading the fonts out of the Access database
        public char[,] chr; //Main array of characters for the artwork
        public SolidColorBrush[,] mbrush; //The array of colors, constructed artwork colors into brush objects ready to be drawn
        public int formx; //The current x location of the ascii art window that is displayed at the position of the toolbar window
        public int formy; //The current y location of the ascii art window
        public int zoomx, zoomy; //The zoom factor  (1) for no zoom, (2) 2x zoom 
        public int zoomlevel; //An internal zoom level flag
        public int windowsx, windowsy; //Space of the window in number of characters horizontally and vertically (how many columns and rows are shown)
        public int xdim, ydim; //The array size of the characters array and color array (these will almost always be larger than windows space sizes because windows display at various zoom factors)
        public double[,,] backc; //Ordinary 3D array of RGB distances (r,g,b) [0<=(r,g,b)<=1] in the [0,0]-->[xdim,ydim] character grid
        //Later the backc colors are made into brush objects that are indexed as [0,0]-->[xdim,ydim] in the [[x,y]] indexation style
        public int basexdpi, baseydpi; //The ascii art displayer  has its own dpi calibration in whole-number integers that don't necessaerily match the toolbar
        public bool renderingsuspended; //Sets whether the renderTarget object is drawing or has been released - Think of it as a mutex (mutually exclusive lock)
        /// <summary>
        /// The render thread sets this around each frame and clears it afterwards. Code that edits
        /// the arrays raises renderingsuspended and spins until this drops.
        /// </summary>
        public bool nowrendering;
        public Form2 frm2;  //Options window
        public string firstloadfile; //The first ascii art file that gets loaded - this is set to default.bin, or the value in the configuration file
        public bool RevMouseButtons; //Determines whether left-click is character + color or right click is character
        public bool LoadBlank; //Default value for whether it is loaded as a blank artwork space, or the default.bin ascii art file
        public int inputmode; //Crude finite-state-machine flag for the current mode of operation of the program
        //Current mode values:
        // 1 == regular operation
        // 2 == title screen - not paintable 
        public bool DialogOpen; //Ignores display and keyboard hooks while a dialog is open - mainly used to stop events generated from right clicking on the toolbar (which opens a color dialog)
                                //There was a bug where the ascii art would receive a character while the color dialog was open - which would skew the window location before you could select a color.
        private int imagex; //The current "imagespace" dimensions of the actual art - this is typically 1 or more columns and rows less than the array size, which is larger than the physical screen sze
        private int imagey;
        public string currentfile; //Name of the actual loaded ascii art file - actual as opposed to a default name, newname, etc.
        public string fullfirstname, fulldbname, fullcfgname;
        private double penred, penblue, pengreen; //Current color of the pen - values are between 0 and 1 - this is an RGB color model
        private int vmx, vmy; //Virtual mouse x and y integer coordinates
        private int rendcount; //Renderer iterations - used to flash the cursor and clear away text items like the title
        private RenderTarget renderTarget; //Class for drawing artwork through the Microsoft DirectX framework
        private TextFormat textFormat; //The text format for the ascii artwork
        private TextFormat BigtextFormat; //The text format for the big text images
        public double[] bigtextcolors; //The current color state in  0 <= 1 ramge for the big text fade in/out cycle
        private int bigtextrem; //Remaining frames to run for the big text fade in/out cycle
        private string bigtextstring; //The two lines of large text drawn over the artwork
        private string bigtextstring2;
        private int bigtextx1; //Starting locations of the large text lines
        private int bigtextx2; //Each line has its own starting location
        private int bigtexty1;
        private int bigtexty2;

        public int selcolor = 1; //Indexes the currently selected color for the toolbar - at all times starting at zero and going to the colorboxnum value determines which color from the cboxc array to use for the pen
        public int selchar = 1;  //Indexes the currently used character from the charbox array - just like the selcolor, each shows which one has a white border
        private PictureBox[] colorbox; //Toolbar element rectangle for each color box
        private PictureBox[] charbox;  //Toolbar element rectangle for each character box
        private string chars = ""; //Characters read from the database, indexed by character code
        private Color[] cboxc; //These are the toolbar colors for the gui boxes
        private int[] chboxc;  //These are the character codes shown in each box of the character toolbar
        private int cursorcode = dcursorcode, cursoroutcode = dcursoroutcode; //Current cursor artwork character, and what it shows when it dips out of the zoom window, normall default to 206 and 88
        private static Bitmap[] charbmp; //Array of extracted big fonts - since the database is read from I extracted these reusable character bitmaps to help with display speed

        /// <summary>
        /// Order matters here. The database and the chars table must exist before the title art
        /// loads and the toolbar boxes are drawn, because both index chars.
        /// </summary>
        public Form1()
        {
            int x, y;
            int i;

            InitializeComponent();
            frm2 = new Form2();
            frm2.Visible = false;
            Visible = true;

            string dir = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            char sep = System.IO.Path.DirectorySeparatorChar;

            fulldbname = dir + sep + databasename;
            string titleFullName = dir + sep + asciiname;
            fullcfgname = dir + sep + configname;
          
            zoomx = 1;
            zoomy = 1;
            windowsx = 60;
            windowsy = 22;
            xdim = dxdim;
            ydim = dydim;
            zoomlevel = 1;
            imagex = 0;
            imagey = 0;
            // chr, backc and mbrush always share their bounds, at least xdim by ydim, and the
            // renderer loops over xdim by ydim of them.
            chr = new char[xdim, ydim];
            backc = new double[xdim, ydim, 3];
            mbrush = new SolidColorBrush[xdim, ydim];
            dbs = new DBLoader();
            dbs.OpenDB(fulldbname, null);
            // A null or empty errorcondition means the database opened. Otherwise only the message
            // shows and the toolbar stays empty.
            if ((dbs.errorcondition == "") || (dbs.errorcondition == null))
            {
                // There are 256 slots, indexed by character code. BuildCharArray fills 1 to 255
                // and leaves slot 0 null.
                charbmp = new Bitmap[256];
                BuildCharArray();
                // Checked again because reading the character table can set errorcondition.
                if ((dbs.errorcondition == "") || (dbs.errorcondition == null))
                {
                    // Puts the white border on the first color box. selchar keeps its initial
                    // value of 1.
                    selcolor = 0;
                    colorbox = new PictureBox[colorboxnum];
                    // Must exist before LoadConfigFile, which writes the saved colors into it.
                    cboxc = new Color[colorboxnum];
                    bool found = LoadConfigFile();
                    // A missing file and a partly read file both return false. So every setting is
                    // reset here, and every color is regenerated in the loop below.
                    if (found == false)
                    {
                        firstloadfile = firstname;
                        RevMouseButtons = false;
                        LoadBlank = false;
                        cursoroutcode = dcursoroutcode;
                        cursorcode = dcursorcode;
                    }
                    // The first file name is joined to the executable's directory, not the working
                    // directory.
                    fullfirstname = dir + sep + firstloadfile;
                    charbox = new PictureBox[charboxnum];
                    chboxc = new int[charboxnum];
                    bigtextx1 = 0;
                    bigtextx2 = 0;
                    bigtexty1 = 0;
                    bigtexty2 = 0;
                    currentfile = firstloadfile;
                    bigtextcolors = new double[3];
                    bigtextrem = 0;

                    // Runs before the render thread exists, so renderTarget is still null and no
                    // brushes are made yet. StartRender builds them once the target is ready.
                    TitleScreen(titleFullName);
                    // The render window, its events and its loop all live on this thread. Toolbar
                    // updates made from there therefore go through Invoke.
                    System.Threading.Thread t = new System.Threading.Thread(() =>
                    {
                        StartRender();
                    });
                    t.Start();

                    this.SuspendLayout();
                    x = 11;
                    y = 28;
                    // Boxes are 33 pixels wide and wrap once x passes 366. That gives 11 per row,
                    // so 22 colors take two rows.
                    for (i = 0; i < colorboxnum; i++)
                    {
                        colorbox[i] = new PictureBox();
                        colorbox[i].Size = new System.Drawing.Size(colorx, colory);
                        colorbox[i].Location = new System.Drawing.Point(x, y);
                        if (found == false)
                        {
                            // A grey ramp from integer division: box 0 is 255, box 1 is 127 and
                            // box 21 is 11.
                            cboxc[i] = Color.FromArgb(charboxnum / (i + 1), charboxnum / (i + 1), charboxnum / (i + 1));
                        }
                        // The pen starts white, whichever box is selected.
                        penred = 1.0;
                        pengreen = 1.0;
                        penblue = 1.0;
                        // The click handlers parse this index back to address cboxc and colorbox.
                        colorbox[i].Tag = i.ToString();
                        if (i != selcolor)
                        {
                            colorbox[i].Image = UpdateColorBox(cboxc[i], false);
                        }
                        else
                        {
                            colorbox[i].Image = UpdateColorBox(cboxc[i], true);
                        }
                        groupBox1.Controls.Add(colorbox[i]);
                        colorbox[i].MouseClick += new MouseEventHandler(this.ColorBox_MouseClick);
                        x = x + colorx;
                        if (x > 366)
                        {
                            x = 11;
                            y = y + colory;
                        }
                    }
                    x = 11;
                    y = 28;
                    // At 22 pixels wide the same wrap gives 17 boxes per row. 255 boxes then fill
                    // 15 rows of 25 pixels, ending at 403 inside the 425-pixel group box.
                    for (i = 0; i < charboxnum; i++)
                    {
                        charbox[i] = new PictureBox();
                        charbox[i].Size = new System.Drawing.Size(fontboxx, fontboxy);
                        charbox[i].Location = new System.Drawing.Point(x, y);
                        // Box i shows code i + 1, so codes 1 to 255 appear and code 0 never does.
                        chboxc[i] = i + 1;
                        charbox[i].Tag = i.ToString();
                        if (i != selchar)
                        {
                            charbox[i].Image = CharsToBitmap(chboxc[i], false);
                        }
                        else
                        {
                            charbox[i].Image = CharsToBitmap(chboxc[i], true);
                        }
                        groupBox2.Controls.Add(charbox[i]);
                        charbox[i].MouseClick += new MouseEventHandler(this.CharBox_MouseClick);
                        x = x + fontboxx;
                        if (x > 366)
                        {
                            x = 11;
                            y = y + fontboxy;
                        }
                    }
                    this.ResumeLayout();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(this.dbs.errorcondition);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(this.dbs.errorcondition);
            }
        }

        /// <summary>
        /// SnapToRender and RefreshXY use these to re-run themselves on the toolbar's thread.
        /// </summary>
        private delegate void SetLocationCallback(int x, int y);
        private delegate void XYRefreshCallBack();
    }
}
