using System;
using System.Windows.Forms;
using System.IO.Ports;

using KonfigWerkzeug;
using System.IO;

namespace KonfigWerkzeug {

internal partial class DialogPlaylist : Form {

    //Form overrides dispose to clean up the component list.
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    //Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent() {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogPlaylist));
            this.BTN_AddWavFiles = new System.Windows.Forms.Button();
            this.BTN_Save = new System.Windows.Forms.Button();
            this.BTN_Cancel = new System.Windows.Forms.Button();
            this.COH_Path = new System.Windows.Forms.ColumnHeader();
            this.COH_File = new System.Windows.Forms.ColumnHeader();
            this.LIV_Playlist = new System.Windows.Forms.ListView();
            this.BTN_Delete = new System.Windows.Forms.Button();
            this.BTN_Down = new System.Windows.Forms.Button();
            this.BTN_Up = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //BTN_AddWavFiles
            //
            this.BTN_AddWavFiles.Anchor = (AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left));
            this.BTN_AddWavFiles.Location = new System.Drawing.Point(10, 425);
            this.BTN_AddWavFiles.Name = "BTN_AddWavFiles";
            this.BTN_AddWavFiles.Size = new System.Drawing.Size(143, 25);
            this.BTN_AddWavFiles.TabIndex = 3;
            this.BTN_AddWavFiles.Text = "+ Add wav files";
            this.BTN_AddWavFiles.UseVisualStyleBackColor = true;
            this.BTN_AddWavFiles.Click += new System.EventHandler(this.BTN_AddWavFiles_Click);
            //
            //BTN_Save
            //
            this.BTN_Save.Anchor = (AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right));
            this.BTN_Save.DialogResult = DialogResult.OK;
            this.BTN_Save.Location = new System.Drawing.Point(336, 425);
            this.BTN_Save.Name = "BTN_Save";
            this.BTN_Save.Size = new System.Drawing.Size(100, 25);
            this.BTN_Save.TabIndex = 5;
            this.BTN_Save.Text = "Save";
            this.BTN_Save.UseVisualStyleBackColor = true;
            this.BTN_Save.Click += new System.EventHandler(this.BTN_Save_Click);
            //
            //BTN_Cancel
            //
            this.BTN_Cancel.Anchor = (AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right));
            this.BTN_Cancel.DialogResult = DialogResult.Cancel;
            this.BTN_Cancel.Location = new System.Drawing.Point(230, 425);
            this.BTN_Cancel.Name = "BTN_Cancel";
            this.BTN_Cancel.Size = new System.Drawing.Size(100, 25);
            this.BTN_Cancel.TabIndex = 6;
            this.BTN_Cancel.Text = "Cancel";
            this.BTN_Cancel.UseVisualStyleBackColor = true;
            this.BTN_Cancel.Click += new System.EventHandler(this.BTN_Cancel_Click);
            //
            //COH_Path
            //
            this.COH_Path.Text = "Path";
            this.COH_Path.Width = 350;
            //
            //COH_File
            //
            this.COH_File.Text = "File";
            this.COH_File.Width = 200;
            //
            //LIV_Playlist
            //
            this.LIV_Playlist.AllowDrop = true;
            this.LIV_Playlist.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.LIV_Playlist.Columns.AddRange(new ColumnHeader[] {this.COH_Path, this.COH_File});
            this.LIV_Playlist.FullRowSelect = true;
            this.LIV_Playlist.GridLines = true;
            this.LIV_Playlist.Location = new System.Drawing.Point(10, 10);
            this.LIV_Playlist.MultiSelect = false;
            this.LIV_Playlist.Name = "LIV_Playlist";
            this.LIV_Playlist.Size = new System.Drawing.Size(426, 406);
            this.LIV_Playlist.TabIndex = 7;
            this.LIV_Playlist.UseCompatibleStateImageBehavior = false;
            this.LIV_Playlist.View = System.Windows.Forms.View.Details;
            //
            //BTN_Delete
            //
            this.BTN_Delete.Anchor = AnchorStyles.Right;
            this.BTN_Delete.BackColor = System.Drawing.SystemColors.Control;
            this.BTN_Delete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_Delete.Image = AudioConfigTool.Properties.Resources.delete;
            this.BTN_Delete.Location = new System.Drawing.Point(444, 169);
            this.BTN_Delete.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_Delete.Name = "BTN_Delete";
            this.BTN_Delete.Size = new System.Drawing.Size(40, 40);
            this.BTN_Delete.TabIndex = 4;
            this.BTN_Delete.UseVisualStyleBackColor = false;
            this.BTN_Delete.Click += new System.EventHandler(this.BTN_Delete_Click);
            //
            //BTN_Down
            //
            this.BTN_Down.Anchor =  (AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right));
            this.BTN_Down.BackColor = System.Drawing.SystemColors.Control;
            this.BTN_Down.Image = AudioConfigTool.Properties.Resources.down;
            this.BTN_Down.DialogResult = DialogResult.None;
            this.BTN_Down.Margin = new Padding(0);
            this.BTN_Down.Location = new System.Drawing.Point(444, 363);
            this.BTN_Down.Name = "BTN_Down";
            this.BTN_Down.Size = new System.Drawing.Size(40, 40);
            this.BTN_Down.TabIndex = 2;
            this.BTN_Down.UseVisualStyleBackColor = false;
            this.BTN_Down.Click += new System.EventHandler(this.BTN_Down_Click);
            //
            //BTN_Up
            //
            this.BTN_Up.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
            this.BTN_Up.BackColor = System.Drawing.SystemColors.Control;
            this.BTN_Up.Image = AudioConfigTool.Properties.Resources.up;
            this.BTN_Up.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_Up.DialogResult = DialogResult.None;
            this.BTN_Up.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_Up.Location = new System.Drawing.Point(444, 10);
            this.BTN_Up.Name = "BTN_Up";
            this.BTN_Up.Size = new System.Drawing.Size(40, 40);
            this.BTN_Up.TabIndex = 1;
            this.BTN_Up.UseVisualStyleBackColor = false;
            this.BTN_Up.Click += new System.EventHandler(this.BTN_Up_Click);
            //
            //DialogPlaylist
            //
            this.CancelButton = this.BTN_Cancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 473);
            this.Controls.Add(this.LIV_Playlist);
            this.Controls.Add(this.BTN_Cancel);
            this.Controls.Add(this.BTN_Save);
            this.Controls.Add(this.BTN_Delete);
            this.Controls.Add(this.BTN_AddWavFiles);
            this.Controls.Add(this.BTN_Down);
            this.Controls.Add(this.BTN_Up);
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "DialogPlaylist";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Playlist";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogPlaylist_FormClosing);
            this.ResumeLayout(false);
        }

    private System.Windows.Forms.Button BTN_Up;
    private System.Windows.Forms.Button BTN_Down;
    private System.Windows.Forms.Button BTN_AddWavFiles;
    private System.Windows.Forms.Button BTN_Delete;
    private System.Windows.Forms.Button BTN_Save;
    private System.Windows.Forms.Button BTN_Cancel;
    private System.Windows.Forms.ColumnHeader COH_Path;
    private System.Windows.Forms.ColumnHeader COH_File;
    public System.Windows.Forms.ListView LIV_Playlist;
    }
}
