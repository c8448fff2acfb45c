/*
 * Tests the shell location dialog by opening FormCP modally over a fresh list and reading back
 * what it appended. Each step passed to ShowFormCP runs on its own timer tick while the dialog is
 * visible. Later steps therefore see the effects of earlier ones, including mouse clicks and
 * keystrokes sent through the xdotool program. As in Form1Tests, the constructor creates a Form1
 * to fill datatable_shellfolders, the table whose rows the tests tick and look up. The cases cover
 * ticked rows, the highlighted row, an empty choice, the text filter and the Shift+J shortcut.
 */
namespace ThisPCTweaker.Tests
{
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Xunit;

    public class FormCPTests : IClassFixture<ShellFolderKeys>
    {
        private readonly ShellFolderKeys keys;

        public FormCPTests(ShellFolderKeys keys)
        {
            this.keys = keys;
            new Form1().Dispose();
        }

        private static List<ParamClass> ShowFormCP(params System.Action<FormCP>[] steps)
        {
            List<ParamClass> list = new List<ParamClass>();
            // The timer starts before ShowDialog, so its ticks fire from the dialog's message
            // loop.
            ShellFolderKeys.WhenOpen(steps);
            using (FormCP dialog = new FormCP(ref list))
            {
                // Returns only after a step has closed the dialog.
                dialog.ShowDialog();
            }
            return list;
        }

        private static void Highlight(FormCP dialog, string clsid)
        {
            DataGridView grid = ShellFolderKeys.Find<DataGridView>(dialog, "grid1");
            // Rows are matched by the CLSID of the bound DataRowView and not by position. Making a
            // cell current highlights that row.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => ((DataRowView)r.DataBoundItem)["dcCLSID"].Equals(clsid)).Cells["colName"];
        }

        [Fact]
        public void AddHandsEveryTickedRowToTheCaller()
        {
            List<ParamClass> list = ShowFormCP(dialog =>
            {
                ShellFolderKeys.Row(this.keys.Star)["dcCheck"] = true;
                // Quote is ticked in the grid itself, as the current row, and so is still being edited.
                Highlight(dialog, this.keys.Quote);
                DataGridView grid = ShellFolderKeys.Find<DataGridView>(dialog, "grid1");
                // The centre of column 0 in screen coordinates, so that a real mouse click toggles
                // the current row's check box.
                Rectangle cell = grid.GetCellDisplayRectangle(0, grid.CurrentRow.Index, false);
                Point point = grid.PointToScreen(new Point(cell.X + (cell.Width / 2), cell.Y + (cell.Height / 2)));
                Process.Start("xdotool", "mousemove " + point.X + " " + point.Y + " click 1").WaitForExit();
            },
            dialog => { }, // one tick more, for the click to arrive
            dialog => ShellFolderKeys.Click(dialog, "btnAdd"));
            // Sorting by whether an entry is Star puts Quote first, whatever order the dialog
            // appended them in. Getting exactly these two shows that the tick still being edited
            // was also counted.
            Assert.Equal(new[] { this.keys.Quote, this.keys.Star }, list.Select(p => p.CLSID).OrderBy(c => c == this.keys.Star));
            Assert.Equal("/missing/icons.dll,-3", list.Single(p => p.CLSID == this.keys.Star).IconPath);
        }

        [Fact]
        public void AddWithNoneTickedHandsTheHighlightedRow()
        {
            List<ParamClass> list = ShowFormCP(dialog =>
            {
                Highlight(dialog, this.keys.Bracket);
                ShellFolderKeys.Click(dialog, "btnAdd");
            });
            // Single also shows that nothing but the highlighted row was handed back.
            Assert.Equal("Bracket[Folder", list.Single().Name);
        }

        [Fact]
        public void AddWithNothingChosenKeepsTheDialogOpenOnceThenCancelCloses()
        {
            bool openAfterAdd = false;
            List<ParamClass> list = ShowFormCP(
                dialog =>
                {
                    // With no tick and no selected row, there is nothing to add.
                    ShellFolderKeys.Find<DataGridView>(dialog, "grid1").ClearSelection();
                    ShellFolderKeys.Click(dialog, "btnAdd");
                },
                dialog =>
                {
                    // This step runs only if the dialog is still visible after Add, because
                    // WhenOpen looks only for a visible FormCP.
                    openAfterAdd = true;
                    ShellFolderKeys.Click(dialog, "btnCancel");
                });
            Assert.True(openAfterAdd);
            Assert.Empty(list);
        }

        [Fact]
        public void FilterMatchesLiterallyAndIsClearedWithTheTicksOfAnEarlierOpening()
        {
            var shown = new Dictionary<string, string[]>();
            List<ParamClass> list = ShowFormCP(dialog =>
            {
                TextBox filter = ShellFolderKeys.Find<TextBox>(dialog, "txtFilter");
                DataGridView grid = ShellFolderKeys.Find<DataGridView>(dialog, "grid1");
                // Each text holds a character that means something in DataView filter expressions.
                // Each of these must show just the row whose name contains it, and two spaces must
                // show every row.
                foreach (string text in new[] { "*", "'", "[", "  " })
                {
                    filter.Text = text;
                    // The rows are read straight after Text is set, so the filter has to be
                    // applied at once.
                    shown[text] = grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["colName"].Value).ToArray();
                }
                ShellFolderKeys.Row(this.keys.Star)["dcCheck"] = true;
                // Left in place on purpose: closing with Cancel must still leave RowFilter empty,
                // as checked below.
                filter.Text = "Star";
                ShellFolderKeys.Click(dialog, "btnCancel");
            });
            Assert.Equal(new[] { "Star*Folder" }, shown["*"]);
            Assert.Equal(new[] { "Quote'Folder" }, shown["'"]);
            Assert.Equal(new[] { "Bracket[Folder" }, shown["["]);
            Assert.Equal(Form1.datatable_shellfolders.Rows.Count, shown["  "].Length);
            Assert.Equal("", Form1.datatable_shellfolders.DefaultView.RowFilter);

            // Just constructing a FormCP, without showing it, must clear the tick set during the
            // earlier opening.
            new FormCP(ref list).Dispose();
            Assert.False((bool)ShellFolderKeys.Row(this.keys.Star)["dcCheck"]);
        }

        [Fact]
        public void ShiftJOpensRegistryEditorAtTheHighlightedRow()
        {
            string filter = null;
            ShowFormCP(
                dialog =>
                {
                    Highlight(dialog, this.keys.Quote);
                    // xdotool focuses the dialog by its exact title and sends Shift+J while the
                    // grid has focus.
                    Process.Start("xdotool", "search --name \"^Add Shell Location$\" windowfocus --sync key shift+j").WaitForExit();
                },
                dialog =>
                {
                    // Typed into the filter, Shift+J is only a letter.
                    Highlight(dialog, this.keys.Bracket);
                    ShellFolderKeys.Find<TextBox>(dialog, "txtFilter").Focus();
                    // The same keys again, this time with the filter box focused.
                    Process.Start("xdotool", "search --name \"^Add Shell Location$\" windowfocus --sync key shift+j").WaitForExit();
                },
                dialog => { }, // one tick more, for the key to arrive
                dialog =>
                {
                    filter = ShellFolderKeys.Find<TextBox>(dialog, "txtFilter").Text;
                    ShellFolderKeys.Click(dialog, "btnCancel");
                });
            // Only the second Shift+J reached the text box, as a capital letter.
            Assert.Equal("J", filter);
            // Regedit opens at the key stored in LastKey, so this value shows which row the
            // shortcut opened.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Applets\\Regedit"))
            {
                // Quote, not Bracket, shows that the highlighted row was used and that typing in
                // the filter did not trigger the shortcut.
                Assert.Equal("HKEY_CLASSES_ROOT\\CLSID\\" + this.keys.Quote, key.GetValue("LastKey"));
            }
        }
    }
}
