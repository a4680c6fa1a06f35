// Stand-in for SharpDX (Direct3D 11, DXGI, Direct2D, DirectWrite, RenderForm and RenderLoop),
// whose packages call Windows' DirectX libraries. A renderer is not rebuilt here: this holds only
// the types and members that SciFi's Form1 uses, and draws with System.Drawing. The render target
// records each frame, and Present draws it into the swap chain's back buffer, a bitmap the size of
// the window's client area, and puts that on the window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace SharpDX
{
    public struct Size2F
    {
        public float Width;
        public float Height;

        public Size2F(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// Mono's Windows Forms and System.Drawing corrupt their memory when two threads run windows
    /// or draw at once, and SciFi's toolbar runs on a thread of its own. So the render window
    /// lives, and all the drawing here runs, on the thread of another open form where there is
    /// one; the render thread only records what to draw.
    /// </summary>
    internal static class DrawingThread
    {
        private static Form other;

        internal static Form Other()
        {
            if (other == null || other.IsDisposed)
            {
                other = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.InvokeRequired && f.IsHandleCreated);
            }
            return other;
        }

        /// <summary>
        /// Draws there without waiting for it; once that form is gone, nothing is drawn.
        /// </summary>
        public static void Post(Action draw)
        {
            Form form = Other();
            if (form == null)
            {
                draw();
                return;
            }
            try
            {
                form.BeginInvoke(draw);
            }
            catch (InvalidOperationException)
            {
            }
        }

        public static T Run<T>(Func<T> draw)
        {
            Form form = Other();
            return form == null ? draw() : (T)form.Invoke(draw);
        }
    }
}

namespace SharpDX.Mathematics.Interop
{
    public struct RawColor4
    {
        public float R, G, B, A;

        public RawColor4(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        /// <summary>
        /// Components are held to 0 to 1, so an alpha of 255 is opaque.
        /// </summary>
        internal Color ToColor()
        {
            return Color.FromArgb(ToByte(A), ToByte(R), ToByte(G), ToByte(B));
        }

        private static int ToByte(float component)
        {
            return (int)(Math.Max(0.0f, Math.Min(1.0f, component)) * 255.0f);
        }
    }

    public struct RawRectangleF
    {
        public float Left, Top, Right, Bottom;

        public RawRectangleF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public struct RawMatrix3x2
    {
        public float M11, M12, M21, M22, M31, M32;
    }
}

namespace SharpDX.Windows
{
    public class RenderForm : Form
    {
        public RenderForm(string text)
        {
            Text = text;
            ClientSize = new Size(800, 600);
        }

        /// <summary>
        /// The window, and so its events, belong to the drawing thread.
        /// </summary>
        protected override void CreateHandle()
        {
            Form owner = DrawingThread.Other();
            if (owner == null || owner.InvokeRequired == false) base.CreateHandle();
            else owner.Invoke(new Action(base.CreateHandle));
        }
    }

    public static class RenderLoop
    {
        /// <summary>
        /// Shows the form, then calls the frame action until the form is disposed. It handles no
        /// events on this thread: the form's own events come on the thread that owns it, and
        /// reading X events here at the same time crashes Mono.
        /// </summary>
        public static void Run(Form form, Action renderCallback)
        {
            form.Invoke(new Action(form.Show));
            while (form.IsDisposed == false)
            {
                renderCallback();
            }
        }
    }
}

namespace SharpDX.Direct3D
{
    public enum DriverType
    {
        Hardware
    }
}

namespace SharpDX.Direct3D11
{
    public enum DeviceCreationFlags
    {
        BgraSupport = 32
    }

    public class Device : IDisposable
    {
        public static void CreateWithSwapChain(SharpDX.Direct3D.DriverType driverType, DeviceCreationFlags flags,
            SharpDX.DXGI.SwapChainDescription description, out Device device, out SharpDX.DXGI.SwapChain swapChain)
        {
            device = new Device();
            swapChain = new SharpDX.DXGI.SwapChain(description.OutputHandle);
        }

        public void Dispose()
        {
        }
    }
}

namespace SharpDX.DXGI
{
    public enum Format
    {
        R8G8B8A8_UNorm = 28
    }

    public enum Usage
    {
        RenderTargetOutput = 32
    }

    public enum SwapChainFlags
    {
        AllowModeSwitch = 2
    }

    public enum SwapEffect
    {
        FlipSequential = 3
    }

    public enum PresentFlags
    {
        None = 0
    }

    public enum WindowAssociationFlags
    {
        IgnoreAltEnter = 2
    }

    public struct Rational
    {
        public int Numerator, Denominator;

        public Rational(int numerator, int denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }
    }

    public struct ModeDescription
    {
        public int Width, Height;
        public Rational RefreshRate;
        public Format Format;

        public ModeDescription(int width, int height, Rational refreshRate, Format format)
        {
            Width = width;
            Height = height;
            RefreshRate = refreshRate;
            Format = format;
        }
    }

    public struct SampleDescription
    {
        public int Count, Quality;

        public SampleDescription(int count, int quality)
        {
            Count = count;
            Quality = quality;
        }
    }

    public struct SwapChainDescription
    {
        public int BufferCount;
        public Usage Usage;
        public IntPtr OutputHandle;
        public bool IsWindowed;
        public ModeDescription ModeDescription;
        public SampleDescription SampleDescription;
        public SwapChainFlags Flags;
        public SwapEffect SwapEffect;
    }

    public class SwapChain : IDisposable
    {
        private readonly Form window;
        private readonly IntPtr handle;
        private FormBorderStyle windowedBorder;
        private Rectangle windowedBounds;
        private Bitmap backBuffer;
        private volatile bool presenting;

        /// <summary>
        /// The last frame that the render target recorded and Present has not yet taken.
        /// </summary>
        internal volatile List<Action<Graphics>> Frame;

        internal SwapChain(IntPtr outputHandle)
        {
            window = (Form)Control.FromHandle(outputHandle);
            handle = outputHandle;
        }

        /// <summary>
        /// While a frame is being drawn, later ones are dropped.
        /// </summary>
        internal bool Presenting
        {
            get { return presenting; }
        }

        /// <summary>
        /// Full screen is the window without its border, covering its screen.
        /// </summary>
        public bool IsFullScreen
        {
            get { return windowedBounds.IsEmpty == false; }
            set
            {
                if (value == IsFullScreen) return;
                if (value)
                {
                    windowedBounds = window.Bounds;
                    windowedBorder = window.FormBorderStyle;
                    window.FormBorderStyle = FormBorderStyle.None;
                    window.Bounds = Screen.FromControl(window).Bounds;
                }
                else
                {
                    window.FormBorderStyle = windowedBorder;
                    window.Bounds = windowedBounds;
                    windowedBounds = Rectangle.Empty;
                }
            }
        }

        public void Present(int syncInterval, PresentFlags flags)
        {
            List<Action<Graphics>> commands = Frame;
            if (commands == null || presenting) return;
            presenting = true;
            Frame = null;
            Size size = window.ClientSize;
            DrawingThread.Post(() =>
            {
                if (backBuffer == null) backBuffer = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(backBuffer))
                {
                    foreach (Action<Graphics> command in commands) command(g);
                }
                if (window.IsDisposed == false)
                {
                    using (Graphics screen = Graphics.FromHwnd(handle))
                    {
                        screen.DrawImageUnscaled(backBuffer, 0, 0);
                    }
                }
                presenting = false;
            });
        }

        public T GetParent<T>() where T : new()
        {
            return new T();
        }

        public void Dispose()
        {
            DrawingThread.Post(() =>
            {
                if (backBuffer != null) backBuffer.Dispose();
            });
        }
    }

    public class Surface
    {
        internal SwapChain SwapChain;

        public static Surface FromSwapChain(SwapChain swapChain, int index)
        {
            return new Surface { SwapChain = swapChain };
        }
    }

    public class Factory1 : IDisposable
    {
        /// <summary>
        /// Nothing here handles Alt+Enter by itself, so there is nothing to turn off.
        /// </summary>
        public void MakeWindowAssociation(IntPtr windowHandle, WindowAssociationFlags flags)
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace SharpDX.Direct2D1
{
    using SharpDX.Mathematics.Interop;

    public enum AlphaMode
    {
        Premultiplied = 1
    }

    public enum FeatureLevel
    {
        Level_DEFAULT = 0
    }

    public enum RenderTargetType
    {
        Default = 0
    }

    public enum RenderTargetUsage
    {
        None = 0
    }

    public enum AntialiasMode
    {
        Aliased = 1
    }

    [Flags]
    public enum DrawTextOptions
    {
        None = 0,
        Clip = 2
    }

    public struct PixelFormat
    {
        public SharpDX.DXGI.Format Format;
        public AlphaMode AlphaMode;

        public PixelFormat(SharpDX.DXGI.Format format, AlphaMode alphaMode)
        {
            Format = format;
            AlphaMode = alphaMode;
        }
    }

    public struct RenderTargetProperties
    {
        public float DpiX, DpiY;
        public FeatureLevel MinLevel;
        public PixelFormat PixelFormat;
        public RenderTargetType Type;
        public RenderTargetUsage Usage;
    }

    public class Factory : IDisposable
    {
        public Size2F DesktopDpi
        {
            get
            {
                return DrawingThread.Run(() =>
                {
                    using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        return new Size2F(screen.DpiX, screen.DpiY);
                    }
                });
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Records a frame between BeginDraw and EndDraw for the swap chain to draw. Sizes are in units
    /// of 1/96 inch, so DotsPerInch scales the drawing by dpi / 96 after Transform. Text is drawn
    /// as its white mask tinted to the brush's colour.
    /// </summary>
    public class RenderTarget : IDisposable
    {
        private readonly SharpDX.DXGI.SwapChain swapChain;
        private readonly Dictionary<int, ImageAttributes> tints = new Dictionary<int, ImageAttributes>();
        private List<Action<Graphics>> commands;
        private RawMatrix3x2 transform = new RawMatrix3x2 { M11 = 1.0f, M22 = 1.0f };

        public RenderTarget(Factory factory, SharpDX.DXGI.Surface surface, RenderTargetProperties properties)
        {
            swapChain = surface.SwapChain;
            DotsPerInch = new Size2F(properties.DpiX, properties.DpiY);
        }

        public AntialiasMode AntialiasMode { get; set; }

        public Size2F DotsPerInch { get; set; }

        public RawMatrix3x2 Transform
        {
            get { return transform; }
            set
            {
                transform = value;
                Place();
            }
        }

        /// <summary>
        /// Nothing is recorded while the swap chain is still drawing an earlier frame.
        /// </summary>
        public void BeginDraw()
        {
            commands = swapChain.Presenting ? null : new List<Action<Graphics>>();
            Place();
        }

        private void Place()
        {
            if (commands == null) return;
            RawMatrix3x2 m = transform;
            Size2F dpi = DotsPerInch;
            commands.Add(g =>
            {
                Matrix placement = new Matrix(m.M11, m.M12, m.M21, m.M22, m.M31, m.M32);
                placement.Scale(dpi.Width / 96.0f, dpi.Height / 96.0f, MatrixOrder.Append);
                g.Transform = placement;
            });
        }

        public void Clear(RawColor4 color)
        {
            if (commands == null) return;
            Color c = color.ToColor();
            commands.Add(g => g.Clear(c));
        }

        public void DrawText(string text, SharpDX.DirectWrite.TextFormat textFormat, RawRectangleF layoutRect,
            SolidColorBrush defaultForegroundBrush, DrawTextOptions options)
        {
            // Blank text leaves no mark.
            if (commands == null || string.IsNullOrWhiteSpace(text)) return;
            Color c = defaultForegroundBrush.Color;
            commands.Add(g =>
            {
                Bitmap mask = textFormat.Mask(text);
                if ((options & DrawTextOptions.Clip) != 0)
                {
                    g.SetClip(RectangleF.FromLTRB(layoutRect.Left, layoutRect.Top, layoutRect.Right, layoutRect.Bottom));
                }
                g.DrawImage(mask, new Rectangle((int)layoutRect.Left, (int)layoutRect.Top, mask.Width, mask.Height),
                    0, 0, mask.Width, mask.Height, GraphicsUnit.Pixel, Tint(c));
                g.ResetClip();
            });
        }

        private ImageAttributes Tint(Color c)
        {
            ImageAttributes tint;
            if (tints.TryGetValue(c.ToArgb(), out tint)) return tint;
            ColorMatrix scale = new ColorMatrix();
            scale.Matrix00 = c.R / 255.0f;
            scale.Matrix11 = c.G / 255.0f;
            scale.Matrix22 = c.B / 255.0f;
            scale.Matrix33 = c.A / 255.0f;
            tint = new ImageAttributes();
            tint.SetColorMatrix(scale);
            tints[c.ToArgb()] = tint;
            return tint;
        }

        public void EndDraw()
        {
            if (commands != null) swapChain.Frame = commands;
            commands = null;
        }

        public void Dispose()
        {
            DrawingThread.Post(() =>
            {
                foreach (ImageAttributes tint in tints.Values) tint.Dispose();
            });
        }
    }

    public class SolidColorBrush : IDisposable
    {
        internal readonly Color Color;

        public SolidColorBrush(RenderTarget renderTarget, RawColor4 color)
        {
            Color = color.ToColor();
        }

        public void Dispose()
        {
        }
    }
}

namespace SharpDX.DirectWrite
{
    public enum FontWeight
    {
        Normal = 400,
        Bold = 700
    }

    public enum FontStyle
    {
        Normal = 0
    }

    public enum FontStretch
    {
        Medium = 5
    }

    public class Factory
    {
    }

    public class TextFormat
    {
        private readonly string familyName;
        private readonly float size;
        private readonly System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
        private readonly Dictionary<string, Bitmap> masks = new Dictionary<string, Bitmap>();
        private Font font;

        /// <summary>
        /// The size is in pixels of the render target's 96 dpi units.
        /// </summary>
        public TextFormat(Factory factory, string fontFamilyName, FontWeight fontWeight, FontStyle fontStyle,
            FontStretch fontStretch, float fontSize)
        {
            familyName = fontFamilyName;
            size = fontSize;
            if (fontWeight >= FontWeight.Bold) style = System.Drawing.FontStyle.Bold;
        }

        /// <summary>
        /// The text in white on clear, drawn once, on the drawing thread.
        /// </summary>
        internal Bitmap Mask(string text)
        {
            Bitmap mask;
            if (masks.TryGetValue(text, out mask)) return mask;
            if (font == null) font = new Font(familyName, size, style, GraphicsUnit.Pixel);
            SizeF measured;
            using (Bitmap probe = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(probe))
            {
                measured = g.MeasureString(text, font);
            }
            mask = new Bitmap(Math.Max(1, (int)Math.Ceiling(measured.Width)), Math.Max(1, (int)Math.Ceiling(measured.Height)));
            using (Graphics g = Graphics.FromImage(mask))
            {
                g.DrawString(text, font, Brushes.White, 0, 0);
            }
            masks[text] = mask;
            return mask;
        }
    }
}
