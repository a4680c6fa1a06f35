// Stand-in for SharpDX (Direct3D 11, DXGI, Direct2D, DirectWrite, RenderForm and RenderLoop),
// whose packages call Windows' DirectX libraries. A renderer is not rebuilt here: this holds only
// the types and members that SciFi's Form1 uses, and draws with System.Drawing. The swap chain's
// back buffer is a bitmap the size of the window's client area, the render target draws into it,
// and Present puts it on the window.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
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
    }

    public static class RenderLoop
    {
        /// <summary>
        /// Shows the form, then handles its events and calls the frame action until it is closed
        /// or disposed.
        /// </summary>
        public static void Run(Form form, Action renderCallback)
        {
            form.Show();
            while (form.IsDisposed == false)
            {
                Application.DoEvents();
                if (form.IsDisposed == false)
                {
                    renderCallback();
                }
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
        private FormBorderStyle windowedBorder;
        private Rectangle windowedBounds;
        internal readonly Bitmap BackBuffer;

        internal SwapChain(IntPtr outputHandle)
        {
            window = (Form)Control.FromHandle(outputHandle);
            BackBuffer = new Bitmap(window.ClientSize.Width, window.ClientSize.Height);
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
            if (window.IsDisposed) return;
            using (Graphics screen = window.CreateGraphics())
            {
                screen.DrawImageUnscaled(BackBuffer, 0, 0);
            }
        }

        public T GetParent<T>() where T : new()
        {
            return new T();
        }

        public void Dispose()
        {
            BackBuffer.Dispose();
        }
    }

    public class Surface
    {
        internal Bitmap Buffer;

        public static Surface FromSwapChain(SwapChain swapChain, int index)
        {
            return new Surface { Buffer = swapChain.BackBuffer };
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
        PerPrimitive = 0,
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
                using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return new Size2F(screen.DpiX, screen.DpiY);
                }
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Draws into the swap chain's back buffer. Sizes are in units of 1/96 inch, so DotsPerInch
    /// scales the drawing by dpi / 96 after Transform.
    /// </summary>
    public class RenderTarget : IDisposable
    {
        private readonly Graphics graphics;

        public RenderTarget(Factory factory, SharpDX.DXGI.Surface surface, RenderTargetProperties properties)
        {
            graphics = Graphics.FromImage(surface.Buffer);
            DotsPerInch = new Size2F(properties.DpiX, properties.DpiY);
            Transform = new RawMatrix3x2 { M11 = 1.0f, M22 = 1.0f };
        }

        public AntialiasMode AntialiasMode { get; set; }

        public Size2F DotsPerInch { get; set; }

        public RawMatrix3x2 Transform { get; set; }

        public void BeginDraw()
        {
            RawMatrix3x2 m = Transform;
            Matrix placement = new Matrix(m.M11, m.M12, m.M21, m.M22, m.M31, m.M32);
            placement.Scale(DotsPerInch.Width / 96.0f, DotsPerInch.Height / 96.0f, MatrixOrder.Append);
            graphics.Transform = placement;
        }

        public void Clear(RawColor4 color)
        {
            graphics.Clear(color.ToColor());
        }

        public void DrawText(string text, SharpDX.DirectWrite.TextFormat textFormat, RawRectangleF layoutRect,
            SolidColorBrush defaultForegroundBrush, DrawTextOptions options)
        {
            // Blank text leaves no mark.
            if (string.IsNullOrWhiteSpace(text)) return;
            RectangleF layout = RectangleF.FromLTRB(layoutRect.Left, layoutRect.Top, layoutRect.Right, layoutRect.Bottom);
            using (StringFormat format = new StringFormat())
            {
                if ((options & DrawTextOptions.Clip) == 0) format.FormatFlags = StringFormatFlags.NoClip;
                graphics.DrawString(text, textFormat.Font, defaultForegroundBrush.Brush, layout, format);
            }
        }

        public void EndDraw()
        {
            graphics.Flush();
        }

        public void Dispose()
        {
            graphics.Dispose();
        }
    }

    public class SolidColorBrush : IDisposable
    {
        internal readonly SolidBrush Brush;

        public SolidColorBrush(RenderTarget renderTarget, RawColor4 color)
        {
            Brush = new SolidBrush(color.ToColor());
        }

        public void Dispose()
        {
            Brush.Dispose();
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
        internal readonly Font Font;

        /// <summary>
        /// The size is in pixels of the render target's 96 dpi units.
        /// </summary>
        public TextFormat(Factory factory, string fontFamilyName, FontWeight fontWeight, FontStyle fontStyle,
            FontStretch fontStretch, float fontSize)
        {
            System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
            if (fontWeight >= FontWeight.Bold) style = System.Drawing.FontStyle.Bold;
            Font = new Font(fontFamilyName, fontSize, style, GraphicsUnit.Pixel);
        }
    }
}
