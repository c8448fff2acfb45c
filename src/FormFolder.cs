/*
 * Lays out a fixed dialog: a top-docked group box holding a 32x32 picture box and a Select Icon
 * button, with Add Folder and Cancel buttons below it.
 */
namespace ThisPCTweaker
{
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using WinaeroControls;


    public class FormFolder : Form
    {
        private System.ComponentModel.IContainer components;
        private GroupBoxEx grpFolderOptions;
        private ButtonEx btnSelectIcon;
        private PictureBox pictureBox1;
        private ButtonEx btnAddFolder;
        private ButtonEx btnCancel;

        public FormFolder()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Frees the designer's component container when it exists, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grpFolderOptions = new GroupBoxEx();
            this.btnAddFolder = new ButtonEx();
            this.btnCancel = new ButtonEx();
            this.pictureBox1 = new PictureBox();
            this.btnSelectIcon = new ButtonEx();
            this.grpFolderOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFolderOptions
            // 
            this.grpFolderOptions.Controls.Add(this.btnSelectIcon);
            this.grpFolderOptions.Controls.Add(this.pictureBox1);
            this.grpFolderOptions.Dock = DockStyle.Top;
            this.grpFolderOptions.Location = new Point(5, 5);
            this.grpFolderOptions.Name = "grpFolderOptions";
            this.grpFolderOptions.Size = new Size(456, 130);
            this.grpFolderOptions.TabIndex = 0;
            this.grpFolderOptions.TabStop = false;
            this.grpFolderOptions.Text = "Set the Folder Path and Icon";
            this.grpFolderOptions.Translated = false;
            this.grpFolderOptions.TranslatorID = "grpFolderOptions";
            // 
            // btnAddFolder
            // 
            this.btnAddFolder.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.btnAddFolder.Location = new Point(216, 141);
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.Size = new Size(154, 23);
            this.btnAddFolder.TabIndex = 1;
            this.btnAddFolder.Text = "Add Folder";
            this.btnAddFolder.Translated = false;
            this.btnAddFolder.TranslatorID = "btnAddFolder";
            this.btnAddFolder.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(376, 141);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Translated = false;
            this.btnCancel.TranslatorID = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new Point(7, 20);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // btnSelectIcon
            // 
            this.btnSelectIcon.Location = new Point(45, 29);
            this.btnSelectIcon.Name = "btnSelectIcon";
            this.btnSelectIcon.Size = new Size(94, 23);
            this.btnSelectIcon.TabIndex = 1;
            this.btnSelectIcon.Text = "Select Icon";
            this.btnSelectIcon.Translated = false;
            this.btnSelectIcon.TranslatorID = "btnSelectIcon";
            this.btnSelectIcon.UseVisualStyleBackColor = true;
            // 
            // FormFolder
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(466, 172);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAddFolder);
            this.Controls.Add(this.grpFolderOptions);
            this.Name = "FormFolder";
            this.Padding = new Padding(5);
            this.Text = "Add New Folder";
            this.grpFolderOptions.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
