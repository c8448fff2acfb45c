// Forms and the registry are shared by every test, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ThisPCTweaker.Tests
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>
    /// Writes shell folders under HKEY_CLASSES_ROOT\CLSID for the tests and removes them afterwards.
    /// </summary>
    public sealed class ShellFolderKeys : IDisposable
    {
        /// <summary>
        /// The field initialisers write the keys when the fixture is created. The names with *, '
        /// and [ exercise the filter, and this icon path points to a file that does not exist.
        /// </summary>
        public readonly string Star = Add("Star*Folder", true, "/missing/icons.dll,-3");
        public readonly string Quote = Add("Quote'Folder", true, null);
        public readonly string Bracket = Add("Bracket[Folder", true, null);
        /// <summary>
        /// An empty name exercises the fallback to the CLSID.
        /// </summary>
        public readonly string Nameless = Add("", true, null);
        public readonly string NotShellFolder = Add("Not a shell folder", false, null);

        private static string Add(string name, bool shellFolder, string iconPath)
        {
            // A fresh braced GUID for each key, so these keys stay apart from existing ones.
            string clsid = Guid.NewGuid().ToString("B");
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("CLSID\\" + clsid))
            {
                key.SetValue("", name);
                if (shellFolder)
                {
                    // An empty ShellFolder subkey is enough for LoadShellFolders to list the
                    // CLSID.
                    key.CreateSubKey("ShellFolder").Close();
                }
                if (iconPath != null)
                {
                    key.CreateSubKey("DefaultIcon").SetValue("", iconPath);
                }
            }
            return clsid;
        }

        public void Dispose()
        {
            foreach (string clsid in new[] { this.Star, this.Quote, this.Bracket, this.Nameless, this.NotShellFolder })
            {
                // DeleteSubKeyTree also removes the ShellFolder and DefaultIcon subkeys.
                Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\" + clsid);
            }
        }

        /// <summary>
        /// Runs each step on its own tick while a form of type T is open, as a modal dialog is.
        /// </summary>
        public static void WhenOpen<T>(params Action<T>[] steps) where T : Form
        {
            int next = 0;
            // A Windows Forms timer ticks on the UI thread from whichever message loop is running,
            // including a modal dialog's loop.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Hidden forms are passed over, so a tick runs no step until a form of type T is
                // shown.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    steps[next++](form);
                }
                // After the last step the timer is disposed, which stops further ticks.
                if (next == steps.Length)
                {
                    timer.Dispose();
                }
            };
            timer.Start();
        }

        public static DataRow Row(string clsid)
        {
            return Form1.datatable_shellfolders.Rows.Cast<DataRow>().Single(r => (string)r["dcCLSID"] == clsid);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches child controls at any depth and takes the first match. The cast throws if
            // that control is of another type.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static void Click(Form form, string button)
        {
            // PerformClick raises Click without a mouse, but only while the button can be
            // selected.
            Find<Button>(form, button).PerformClick();
        }
    }
}
