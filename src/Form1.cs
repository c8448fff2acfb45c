namespace ThisPCTweaker
{
    using System;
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

        public Form1()
        {
            this.InitializeComponent();
            datatable_shellfolders = LoadShellFolders();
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
                        if (shellFolder == null)
                        {
                            continue;
                        }
                        string name = key.GetValue("") as string;
                        string iconPath = (defaultIcon == null) ? "" : (defaultIcon.GetValue("") as string ?? "");
                        string iconFile = Environment.ExpandEnvironmentVariables(iconPath.Split(',')[0]);
                        Image icon = File.Exists(iconFile) ? Icon.ExtractAssociatedIcon(iconFile).ToBitmap() : new Bitmap(32, 32);
                        table.Rows.Add(false, icon, string.IsNullOrEmpty(name) ? clsid : name, clsid, iconPath);
                    }
                }
            }
            return table;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(520, 360);
            this.Name = "Form1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "This PC Locations";
            this.TranslatorID = "Form1";
            this.ResumeLayout(false);
        }
    }
}
