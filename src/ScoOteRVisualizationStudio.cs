/*
 * Builds the main menu and sends each File, View and Tools command to the active file window
 * through ActiveFile. OpenFile creates and shows a child window before loading into it, and closes
 * that window when the load leaves no variable list. The Colour by submenu is rebuilt from the
 * active file's variables each time View opens. The three Tools commands share AskContourOption,
 * which reads a count and a variable index from one modal dialog, and differ only in the
 * file-window method and flag they pass on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelvaFen
{
    /// <summary>
    /// Start window: an MDI container with one Form1 child for each opened file. Every menu command
    /// acts on the active file window and does nothing while no file is open.
    /// </summary>
    public class ScoOteRVisualizationStudio : Form
    {
        /// <summary>
        /// Disposes the designer container only on an explicit dispose; InitializeComponent never
        /// assigns components, so it stays null here and the check keeps this from throwing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code


        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem colourByToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wireframeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem invertNormalsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renderOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contourLinesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem floodContoursToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem isoSurfaceToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        /// <summary>
        /// Builds the File, View and Tools menus and hooks their handlers. Colour by gets no Click
        /// handler because its entries are created each time View opens; the open dialog lists .dat
        /// and .plt files, with all files as a fallback.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colourByToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wireframeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invertNormalsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renderOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contourLinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.floodContoursToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.isoSurfaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.colourByToolStripMenuItem,
            this.wireframeToolStripMenuItem,
            this.invertNormalsToolStripMenuItem,
            this.renderOptionsToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Text = "View";
            this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem_DropDownOpening);
            // 
            // colourByToolStripMenuItem
            // 
            this.colourByToolStripMenuItem.Name = "colourByToolStripMenuItem";
            this.colourByToolStripMenuItem.Text = "Colour by";
            // 
            // wireframeToolStripMenuItem
            // 
            this.wireframeToolStripMenuItem.Name = "wireframeToolStripMenuItem";
            this.wireframeToolStripMenuItem.Text = "Wireframe";
            this.wireframeToolStripMenuItem.Click += new System.EventHandler(this.wireframeToolStripMenuItem_Click);
            // 
            // invertNormalsToolStripMenuItem
            // 
            this.invertNormalsToolStripMenuItem.Name = "invertNormalsToolStripMenuItem";
            this.invertNormalsToolStripMenuItem.Text = "Invert normals";
            this.invertNormalsToolStripMenuItem.Click += new System.EventHandler(this.invertNormalsToolStripMenuItem_Click);
            // 
            // renderOptionsToolStripMenuItem
            // 
            this.renderOptionsToolStripMenuItem.Name = "renderOptionsToolStripMenuItem";
            this.renderOptionsToolStripMenuItem.Text = "Render options...";
            this.renderOptionsToolStripMenuItem.Click += new System.EventHandler(this.renderOptionsToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contourLinesToolStripMenuItem,
            this.floodContoursToolStripMenuItem,
            this.isoSurfaceToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // contourLinesToolStripMenuItem
            // 
            this.contourLinesToolStripMenuItem.Name = "contourLinesToolStripMenuItem";
            this.contourLinesToolStripMenuItem.Text = "Contour lines...";
            this.contourLinesToolStripMenuItem.Click += new System.EventHandler(this.contourLinesToolStripMenuItem_Click);
            // 
            // floodContoursToolStripMenuItem
            // 
            this.floodContoursToolStripMenuItem.Name = "floodContoursToolStripMenuItem";
            this.floodContoursToolStripMenuItem.Text = "Flood contours...";
            this.floodContoursToolStripMenuItem.Click += new System.EventHandler(this.floodContoursToolStripMenuItem_Click);
            // 
            // isoSurfaceToolStripMenuItem
            // 
            this.isoSurfaceToolStripMenuItem.Name = "isoSurfaceToolStripMenuItem";
            this.isoSurfaceToolStripMenuItem.Text = "ISO surface...";
            this.isoSurfaceToolStripMenuItem.Click += new System.EventHandler(this.isoSurfaceToolStripMenuItem_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Data files (*.dat;*.plt)|*.dat;*.plt|All files (*.*)|*.*";
            // 
            // ScoOteRVisualizationStudio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "ScoOteRVisualizationStudio";
            this.Text = "ScoOteR Visualization Studio";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public ScoOteRVisualizationStudio()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The file window that the menus act on, or null while no file is open.
        /// </summary>
        Form1 ActiveFile
        {
            // The as cast gives null both when there is no child and when the active child is not
            // a Form1, so each handler's null check covers both cases.
            get { return ActiveMdiChild as Form1; }
        }
        /// <summary>
        /// Opens the file in a new file window. A file that fails to load leaves no variables, and
        /// its window is closed again.
        /// </summary>
        public void OpenFile(string FileName)
        {
            Form1 file = new Form1();
            file.MdiParent = this;
            file.Text = System.IO.Path.GetFileName(FileName);
            file.Show();
            file.OpenFile(FileName);
            // A null variable list marks a failed load; the window is already shown and parented,
            // so it is closed again and no empty file window stays in the MDI area.
            if (file.GetVariables() == null)
                file.Close();
        }
        /// <summary>
        /// Shows the contour dialog for the active file. Returns null when no file is open or the
        /// dialog made no choice.
        /// </summary>
        ISOsurfaceOption AskContourOption()
        {
            if (ActiveFile == null)
                return null;
            // The dialog offers the active file's variables; it is modal, so the calling menu
            // handler waits here until it closes.
            using (ISOsurfaceOption option = new ISOsurfaceOption(ActiveFile.GetVariables()))
            {
                option.ShowDialog(this);
                // Either value left at -1 counts as no choice, so the Tools command that asked
                // creates nothing.
                return (option.SelectedIndex == -1 || option.ContoursCount == -1) ? null : option;
            }
        }
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                OpenFile(openFileDialog1.FileName);
        }
        private void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Colour by lists the variables of the active file, each colouring by its index.
            colourByToolStripMenuItem.DropDownItems.Clear();
            // Clearing comes before the null check, so entries from a previously active file are
            // not left listed once no file is open.
            if (ActiveFile == null)
                return;
            List<string> variables = ActiveFile.GetVariables();
            for (int i = 0; i < variables.Count; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(variables[i]);
                // colourByItem_Click unboxes this index to pick the variable.
                item.Tag = i;
                item.Click += new System.EventHandler(this.colourByItem_Click);
                colourByToolStripMenuItem.DropDownItems.Add(item);
            }
        }
        private void colourByItem_Click(object sender, EventArgs e)
        {
            if (ActiveFile != null)
                ActiveFile.SetColorVariable((int)((ToolStripItem)sender).Tag);
        }
        private void wireframeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveFile != null)
                ActiveFile.ToggleWireFrame();
        }
        private void invertNormalsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveFile != null)
                ActiveFile.InvNormals();
        }
        private void renderOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveFile == null)
                return;
            // The dialog takes no file. ScoOteREngine.PreRender reads the Smoothness option from
            // Program.RenderList on every frame, so its value applies from the next frame on.
            using (RenderOptions options = new RenderOptions())
            {
                options.ShowDialog(this);
            }
        }
        private void contourLinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISOsurfaceOption option = AskContourOption();
            // No second file check is needed: AskContourOption returns non-null only while a file
            // is active.
            if (option != null)
                ActiveFile.CreateContours(option.ContoursCount, option.SelectedIndex, false);
        }
        private void floodContoursToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISOsurfaceOption option = AskContourOption();
            // The third argument true fills bands between levels instead of drawing lines.
            if (option != null)
                ActiveFile.CreateContours(option.ContoursCount, option.SelectedIndex, true);
        }
        private void isoSurfaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISOsurfaceOption option = AskContourOption();
            // In place of the flood flag, the ISO surface takes the dialog's Iterations.
            if (option != null)
                ActiveFile.CreateISOSurface(option.ContoursCount, option.SelectedIndex, option.Iterations);
        }
    }
}
