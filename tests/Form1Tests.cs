/*
 * Tests the main window against shell folders that the ShellFolderKeys fixture writes to the
 * registry. Dialogs are driven by timer steps registered with WhenOpen before the button click.
 * The click blocks in ShowDialog until a step closes the dialog, and those steps run inside the
 * dialog's own message loop. Rows are read back from the list view as subitem texts.
 */
namespace ThisPCTweaker.Tests
{
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    public class Form1Tests : IClassFixture<ShellFolderKeys>
    {
        private readonly ShellFolderKeys keys;

        public Form1Tests(ShellFolderKeys keys)
        {
            this.keys = keys;
            // The fixture exists before this constructor runs, so this Form1 loads
            // datatable_shellfolders with the fixture's keys before any test reads it.
            new Form1().Dispose();
        }

        [Fact]
        public void Form1ListsShellFoldersFromTheRegistry()
        {
            // The name comes from the key's default value and the icon path is stored as written.
            // The image is the blank bitmap, because the file does not exist.
            Assert.Equal("Star*Folder", ShellFolderKeys.Row(this.keys.Star)["dcName"]);
            Assert.Equal("/missing/icons.dll,-3", ShellFolderKeys.Row(this.keys.Star)["dcIconPath"]);
            Assert.IsAssignableFrom<Image>(ShellFolderKeys.Row(this.keys.Star)["dcIcon"]);
            // An empty name falls back to the CLSID, and a missing DefaultIcon key gives an empty
            // path.
            Assert.Equal(this.keys.Nameless, ShellFolderKeys.Row(this.keys.Nameless)["dcName"]);
            Assert.Equal("", ShellFolderKeys.Row(this.keys.Nameless)["dcIconPath"]);
            // A key without a ShellFolder subkey must produce no row.
            Assert.Empty(Form1.datatable_shellfolders.Select("dcCLSID = '" + this.keys.NotShellFolder + "'"));
        }

        private static void AddShellLocations(Form1 main, string button, params string[] clsids)
        {
            // Registered before the click, because the click does not return until this step
            // presses a button that closes the dialog.
            ShellFolderKeys.WhenOpen<FormCP>(dialog =>
            {
                foreach (string clsid in clsids)
                {
                    // The ticks are set on the shared table rows, which FormCP reads when Add is
                    // pressed.
                    ShellFolderKeys.Row(clsid)["dcCheck"] = true;
                }
                ShellFolderKeys.Click(dialog, button);
            });
            ShellFolderKeys.Click(main, "btnAddShellLocation");
        }

        private static string[][] Rows(Form1 main)
        {
            // Each row becomes its subitem texts in column order: name, CLSID, icon path.
            return ShellFolderKeys.Find<ListView>(main, "listView1").Items.Cast<ListViewItem>()
                .Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text).ToArray()).ToArray();
        }

        [Fact]
        public void AddShellLocationListsTheChosenLocationsAndCancelAddsNone()
        {
            using (Form1 main = new Form1())
            {
                main.Show();
                // The second call cancels, so Quote must not appear and Star must not be listed
                // twice.
                AddShellLocations(main, "btnAdd", this.keys.Star);
                AddShellLocations(main, "btnCancel", this.keys.Quote);
                Assert.Equal(new[] { new[] { "Star*Folder", this.keys.Star, "/missing/icons.dll,-3" } }, Rows(main));
            }
        }

        [Fact]
        public void ColumnClickSortsByThatColumnAndASecondClickReverses()
        {
            using (Form1 main = new Form1())
            {
                main.Show();
                AddShellLocations(main, "btnAdd", this.keys.Star, this.keys.Quote, this.keys.Bracket);
                ListView list = ShellFolderKeys.Find<ListView>(main, "listView1");
                // OnColumnClick is protected, so reflection raises ColumnClick on the list just as
                // a header click would, which runs listView1_ColumnClick.
                MethodInfo columnClick = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
                columnClick.Invoke(list, new object[] { new ColumnClickEventArgs(1) });
                // Column 1 holds random GUIDs, so the expected order is computed, not written out.
                Assert.Equal(new[] { this.keys.Star, this.keys.Quote, this.keys.Bracket }.OrderBy(c => c, System.StringComparer.CurrentCulture), Rows(main).Select(row => row[1]));
                columnClick.Invoke(list, new object[] { new ColumnClickEventArgs(0) });
                // Moving to a new column sorts ascending again, even though column 1 was last
                // sorted ascending.
                Assert.Equal(new[] { "Bracket[Folder", "Quote'Folder", "Star*Folder" }, Rows(main).Select(row => row[0]));
                columnClick.Invoke(list, new object[] { new ColumnClickEventArgs(0) });
                // A second click on column 0 reverses it to descending.
                Assert.Equal(new[] { "Star*Folder", "Quote'Folder", "Bracket[Folder" }, Rows(main).Select(row => row[0]));
            }
        }

        [Fact]
        public void AddFolderOpensTheAddNewFolderDialog()
        {
            bool opened = false;
            using (Form1 main = new Form1())
            {
                main.Show();
                // The step only records that a visible FormFolder appeared and closes it, which
                // lets ShowDialog in btnAddFolder_Click return.
                ShellFolderKeys.WhenOpen<FormFolder>(dialog =>
                {
                    opened = true;
                    dialog.Close();
                });
                ShellFolderKeys.Click(main, "btnAddFolder");
            }
            // If no FormFolder opened, the click returned at once and this is still false.
            Assert.True(opened);
        }
    }
}
