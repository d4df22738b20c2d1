using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace PelvaFen.Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<App>
    {
    }

    /// <summary>
    /// Starts the program once through Program.Main on its own UI thread and drives its start
    /// window as a user would: menus, dialogs and file windows.
    /// </summary>
    public class App : IDisposable
    {
        public readonly ScoOteRVisualizationStudio Studio;
        readonly Thread ui;

        public App()
        {
            ui = new Thread(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ScoOteRVisualizationStudio studio = null;
            Wait(() => (studio = Application.OpenForms.OfType<ScoOteRVisualizationStudio>().FirstOrDefault()) != null && studio.IsHandleCreated);
            Studio = studio;
        }

        public void Dispose()
        {
            On(() => Studio.Close());
            ui.Join(10000);
        }

        public static void Wait(Func<bool> done)
        {
            for (int i = 0; !done(); i++)
            {
                if (i > 1000)
                    throw new TimeoutException();
                Thread.Sleep(10);
            }
        }

        public T On<T>(Func<T> action)
        {
            return (T)Studio.Invoke(action);
        }

        public void On(Action action)
        {
            Studio.Invoke(action);
        }

        public static string Sample
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "samples/sample.dat")))
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return Path.Combine(dir, "samples/sample.dat");
            }
        }

        public static string Write(string content)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat");
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Opens the file as File > Open does after its dialog and returns the new file window.
        /// </summary>
        public Form1 Open(string path)
        {
            return On(() =>
            {
                Studio.OpenFile(path);
                return (Form1)Studio.ActiveMdiChild;
            });
        }

        public void Close(Form1 file)
        {
            On(() => file.Close());
        }

        /// <summary>
        /// Opens the file, runs the test on its window, then closes the window and puts the render
        /// options back as they were.
        /// </summary>
        public void WithFile(string path, Action<Form1> test)
        {
            Hashtable options = (Hashtable)Program.RenderList.Clone();
            Form1 file = Open(path);
            try
            {
                test(file);
            }
            finally
            {
                Close(file);
                foreach (DictionaryEntry option in options)
                    Program.RenderList[option.Key] = option.Value;
            }
        }

        ToolStripMenuItem Item(string[] path)
        {
            ToolStripItemCollection items = Studio.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                if (item != null)
                    item.ShowDropDown();
                item = items.OfType<ToolStripMenuItem>().First(i => i.Text == text);
                items = item.DropDownItems;
            }
            return item;
        }

        /// <summary>
        /// Clicks the menu entry; fails when it does not return, as when it opened a dialog.
        /// </summary>
        public void Click(params string[] path)
        {
            IAsyncResult click = Studio.BeginInvoke((Action)(() => Item(path).PerformClick()));
            Assert.True(click.AsyncWaitHandle.WaitOne(5000), "the command did not return");
            Studio.EndInvoke(click);
        }

        /// <summary>
        /// Clicks the menu entry, waits for the dialog of type T that it shows and answers it.
        /// </summary>
        public void Answer<T>(Action<T> answer, params string[] path) where T : Form
        {
            IAsyncResult click = Studio.BeginInvoke((Action)(() => Item(path).PerformClick()));
            T dialog = null;
            Wait(() => (dialog = On(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible))) != null);
            On(() => answer(dialog));
            Studio.EndInvoke(click);
        }

        /// <summary>
        /// Answers the contour dialog: lines count, variable and smoothness, then Ok.
        /// </summary>
        public void Contours(string menu, int count, int variable, int smoothness = 1)
        {
            Answer<ISOsurfaceOption>(dialog =>
            {
                dialog.Controls["textBox1"].Text = count.ToString();
                ((ComboBox)dialog.Controls["comboBox1"]).SelectedIndex = variable;
                dialog.Controls["textBox2"].Text = smoothness.ToString();
                ((Button)dialog.Controls["button1"]).PerformClick();
            }, "Tools", menu);
        }

        /// <summary>
        /// Sets a render option through View > Render options.
        /// </summary>
        public void RenderOption(string option, bool ticked)
        {
            Answer<RenderOptions>(dialog =>
            {
                CheckedListBox list = (CheckedListBox)dialog.Controls["checkedListBox1"];
                list.SetItemChecked(list.Items.IndexOf(option), ticked);
                ((Button)dialog.Controls["button1"]).PerformClick();
            }, "View", "Render options...");
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static Device DeviceOf(Form1 file)
        {
            return Field<ScoOteREngine>(file, "Engine").CurrentDevice;
        }

        /// <summary>
        /// The draw calls of a frame that began after this call.
        /// </summary>
        public static List<DrawCall> LaterFrame(Form1 file)
        {
            Device device = DeviceOf(file);
            List<DrawCall> seen = device.LastFrame;
            int changes = 0;
            Wait(() =>
            {
                if (device.LastFrame != seen)
                {
                    seen = device.LastFrame;
                    changes++;
                }
                return changes == 2;
            });
            return seen;
        }

        public static CustomVertex.PositionNormalColored[] Vertices(DrawCall call)
        {
            CustomVertex.PositionNormalColored[] verts = (CustomVertex.PositionNormalColored[])call.Buffer.Lock(0, 0);
            call.Buffer.Unlock();
            return verts;
        }

        public Palet PaletOf(Form1 file)
        {
            return Field<Palet>(file, "palet");
        }

        public string Label(Form1 file, string name)
        {
            return On(() => PaletOf(file).Controls[name].Text);
        }
    }
}
