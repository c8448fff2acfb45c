/*
 * Builds the main window, which lists chosen shell locations in a details list view, and a static
 * table of the shell folders registered under HKEY_CLASSES_ROOT\CLSID. The constructor lays out
 * the controls and then refills datatable_shellfolders, so the table is rebuilt each time a Form1
 * is created. The Add Shell Location button passes the shared locations list to FormCP by
 * reference. On OK, only the entries appended past the old count become rows. Clicking a column
 * header installs a new comparer for that column and direction.
 */
namespace ThisPCTweaker
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using WinaeroControls;


    public class Form1 : FormEx
    {
        /// <summary>
        /// The shell folders registered under HKEY_CLASSES_ROOT\CLSID, which FormCP lists.
        /// </summary>
        public static DataTable datatable_shellfolders;
        /// <summary>
        /// Holds every location chosen across all openings of FormCP. Rows are added from its tail
        /// by count, so removing or reordering entries here would make later rows skip or repeat
        /// entries.
        /// </summary>
        private List<ParamClass> locations = new List<ParamClass>();
        /// <summary>
        /// -1 means no column has been sorted yet, so the first click on any column, column 0
        /// included, sorts ascending.
        /// </summary>
        private int sortColumn = -1;
        private SortOrder sortOrder = SortOrder.Ascending;
        private ListView listView1;
        private ColumnHeader colName;
        private ColumnHeader colCLSID;
        private ColumnHeader colIcon;
        private ButtonEx btnAddShellLocation;
        private ButtonEx btnAddFolder;

        public Form1()
        {
            this.InitializeComponent();
            datatable_shellfolders = LoadShellFolders();
        }

        private void btnAddShellLocation_Click(object sender, EventArgs e)
        {
            // FormCP appends what the user chose to the list; those new entries become rows.
            int count = this.locations.Count;
            using (FormCP form = new FormCP(ref this.locations))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Example: with 2 entries before the dialog and 5 after it, indices 2, 3 and 4
                    // become rows, and earlier picks are not added twice.
                    for (int i = count; i < this.locations.Count; i++)
                    {
                        ParamClass location = this.locations[i];
                        this.listView1.Items.Add(new ListViewItem(new string[] { location.Name, location.CLSID, location.IconPath }));
                    }
                }
            }
        }

        private void btnAddFolder_Click(object sender, EventArgs e)
        {
            using (FormFolder form = new FormFolder())
            {
                form.ShowDialog(this);
            }
        }

        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // A new column sorts ascending; a second click on the same column reverses the order.
            this.sortOrder = ((e.Column == this.sortColumn) && (this.sortOrder == SortOrder.Ascending)) ? SortOrder.Descending : SortOrder.Ascending;
            this.sortColumn = e.Column;
            // Assigning a comparer makes the ListView sort straight away with the chosen column
            // and order.
            this.listView1.ListViewItemSorter = new ListViewItemComparer(e.Column, this.sortOrder);
        }

        /// <summary>
        /// One row for each CLSID subkey that has a ShellFolder subkey. A missing or empty name
        /// shows the CLSID, and an icon file that does not exist shows a blank image, as the
        /// grid cannot draw DBNull.
        /// </summary>
        private static DataTable LoadShellFolders()
        {
            DataTable table = new DataTable();
            table.Columns.Add("dcCheck", typeof(bool));
            table.Columns.Add("dcIcon", typeof(Image));
            table.Columns.Add("dcName", typeof(string));
            table.Columns.Add("dcCLSID", typeof(string));
            table.Columns.Add("dcIconPath", typeof(string));
            using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey("CLSID"))
            {
                // With no readable CLSID key, the table keeps its five columns and has no rows, so
                // code reading it still finds every column.
                if (clsidKey == null)
                {
                    return table;
                }
                foreach (string clsid in clsidKey.GetSubKeyNames())
                {
                    using (RegistryKey key = clsidKey.OpenSubKey(clsid))
                    using (RegistryKey shellFolder = key.OpenSubKey("ShellFolder"))
                    using (RegistryKey defaultIcon = key.OpenSubKey("DefaultIcon"))
                    {
                        // A CLSID is listed only if it has a ShellFolder subkey, whatever that
                        // subkey contains.
                        if (shellFolder == null)
                        {
                            continue;
                        }
                        string name = key.GetValue("") as string;
                        // A missing DefaultIcon key or a default value that is not a string both
                        // become an empty path, so the Split below never sees null.
                        string iconPath = (defaultIcon == null) ? "" : (defaultIcon.GetValue("") as string ?? "");
                        // Only the part before the first comma names the file. For example,
                        // "/missing/icons.dll,-3" gives "/missing/icons.dll", with environment
                        // variables expanded. dcIconPath keeps the full text.
                        string iconFile = Environment.ExpandEnvironmentVariables(iconPath.Split(',')[0]);
                        // An empty or expanded path that does not exist gives a blank 32 by 32
                        // bitmap instead of an extracted icon.
                        Image icon = File.Exists(iconFile) ? Icon.ExtractAssociatedIcon(iconFile).ToBitmap() : new Bitmap(32, 32);
                        table.Rows.Add(false, icon, string.IsNullOrEmpty(name) ? clsid : name, clsid, iconPath);
                    }
                }
            }
            return table;
        }

        private void InitializeComponent()
        {
            this.listView1 = new ListView();
            this.colName = new ColumnHeader();
            this.colCLSID = new ColumnHeader();
            this.colIcon = new ColumnHeader();
            this.btnAddShellLocation = new ButtonEx();
            this.btnAddFolder = new ButtonEx();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listView1.Columns.AddRange(new ColumnHeader[] {
            this.colName,
            this.colCLSID,
            this.colIcon});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new Point(12, 12);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(496, 300);
            this.listView1.TabIndex = 0;
            this.listView1.View = View.Details;
            this.listView1.ColumnClick += new ColumnClickEventHandler(this.listView1_ColumnClick);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 150;
            // 
            // colCLSID
            // 
            this.colCLSID.Text = "CLSID";
            this.colCLSID.Width = 200;
            // 
            // colIcon
            // 
            this.colIcon.Text = "Icon";
            this.colIcon.Width = 140;
            // 
            // btnAddShellLocation
            // 
            this.btnAddShellLocation.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAddShellLocation.Location = new Point(12, 325);
            this.btnAddShellLocation.Name = "btnAddShellLocation";
            this.btnAddShellLocation.Size = new Size(150, 23);
            this.btnAddShellLocation.TabIndex = 1;
            this.btnAddShellLocation.Text = "Add Shell Location";
            this.btnAddShellLocation.Translated = false;
            this.btnAddShellLocation.TranslatorID = "btnAddShellLocation";
            this.btnAddShellLocation.UseVisualStyleBackColor = true;
            this.btnAddShellLocation.Click += new EventHandler(this.btnAddShellLocation_Click);
            // 
            // btnAddFolder
            // 
            this.btnAddFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAddFolder.Location = new Point(168, 325);
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.Size = new Size(150, 23);
            this.btnAddFolder.TabIndex = 2;
            this.btnAddFolder.Text = "Add Folder";
            this.btnAddFolder.Translated = false;
            this.btnAddFolder.TranslatorID = "btnAddFolder";
            this.btnAddFolder.UseVisualStyleBackColor = true;
            this.btnAddFolder.Click += new EventHandler(this.btnAddFolder_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(520, 360);
            this.Controls.Add(this.btnAddFolder);
            this.Controls.Add(this.btnAddShellLocation);
            this.Controls.Add(this.listView1);
            this.Name = "Form1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "This PC Locations";
            this.TranslatorID = "Form1";
            this.ResumeLayout(false);
        }
    }
}
