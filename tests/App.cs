using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SciFi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SciFi.Tests
{
    /// <summary>
    /// A Form1 built as Program.Main builds it, on a thread of its own that runs Application.Run,
    /// with its render window. Private members are reached by reflection on Form1's thread.
    /// </summary>
    sealed class App : IDisposable
    {
        public static readonly string Folder = Path.GetDirectoryName(Application.ExecutablePath);
        public static readonly string Settings = Path.Combine(Folder, "AsciiEdit.cfg");
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public readonly Form1 Form;
        public readonly Form RenderWindow;

        public App(bool keepSettings = false)
        {
            if (!keepSettings) File.Delete(Settings);
            Form1 built = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                built = new Form1();
                ready.Set();
                Application.Run(built);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            Form = built;
            for (int i = 0; i < 600 && (RenderWindow == null || !RenderWindow.Visible || Get("textFormat") == null); i++)
            {
                Thread.Sleep(50);
                RenderWindow = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Ascii Edit 1.1");
            }
            Assert.NotNull(RenderWindow);
        }

        public object Get(string name) => OnForm(() =>
        {
            FieldInfo field = typeof(Form1).GetField(name, Any);
            return field != null ? field.GetValue(Form) : typeof(Form1).GetProperty(name, Any).GetValue(Form);
        });

        public void Set(string name, object value) => OnForm(() => { typeof(Form1).GetField(name, Any).SetValue(Form, value); return null; });

        public object Call(string name, params object[] args) => OnForm(() => typeof(Form1).GetMethod(name, Any).Invoke(Form, args));

        public T Control<T>(string name) => Control<T>(Form, name);

        public static T Control<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, Any).GetValue(owner);

        public object OnForm(Func<object> action) => Form.Invoke(action);

        /// <summary>
        /// Raises a control's own event method (OnMouseDown, OnKeyDown, ...) on the control's thread.
        /// </summary>
        public static void Raise(Control control, string method, EventArgs args)
        {
            control.Invoke(new Action(() => typeof(Control).GetMethod(method, Any).Invoke(control, new object[] { args })));
        }

        /// <summary>
        /// A mouse event over cell (x, y) of the render window at zoom 1: 8 pixels a column, 19 a row.
        /// </summary>
        public void Mouse(string method, int x, int y, MouseButtons button = MouseButtons.None)
        {
            Raise(RenderWindow, method, new MouseEventArgs(button, 1, x * 8 + 2, y * 19 + 2, 0));
        }

        public void Key(Keys key) => Raise(RenderWindow, "OnKeyDown", new KeyEventArgs(key));

        /// <summary>
        /// Leaves the title screen with a click, as a user does.
        /// </summary>
        public void LeaveTitle()
        {
            Mouse("OnMouseDown", 10, 10, MouseButtons.Left);
            Assert.Equal(1, Form.inputmode);
        }

        public void Dispose()
        {
            RenderWindow.Invoke(new Action(RenderWindow.Dispose));
            Form.Invoke(new Action(Form.Dispose));
        }
    }
}
