using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace PelvaFen
{
    /// <summary>
    /// Main window. It owns the engine, the palette window and the thread that runs the render
    /// loop.
    /// </summary>
    public class Form1 : Form
    {
        ScoOteRRenDereR ScoOteR;
        ScoOteREngine Engine;
        ContourManager Contours;
        System.Threading.Thread RenderThread;
        Palet palet;
        bool Flood;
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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(730, 468);
            this.Name = "Form1";
            this.Text = "Form1";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
        public Form1()
        {
            InitializeComponent();
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            Engine = new ScoOteREngine(this);
            palet = new Palet();
            ScoOteRColorPalet.SetPalet();
            palet.Show();
            Flood = false;
        }
        public void OpenFile(string FileName)
        {
            // A new renderer is created for each file, replacing the previous one. The render
            // thread of an earlier file is stopped first, and its contours are dropped.
            if (RenderThread != null)
            {
                RenderThread.Abort();
                RenderThread.Join();
            }
            Contours = null;
            ScoOteR = new ScoOteRRenDereR(Engine);
            if (ScoOteR.Load(FileName))
            {
                ScoOteR.SetSpecialLighting();
                // Column 3 is used as the first colouring variable, so loaded data needs at least
                // four variables.
                ScoOteRColorPalet.SetBound(ScoOteR.MaxValue.data[3], ScoOteR.MinValue.data[3]);
                palet.OnPaletChanged(ScoOteR.GetVariables[3]);
                ScoOteR.PrepareForRendering();
                // The render loop runs on its own thread from here on. The other form methods run
                // on the UI thread and change the same renderer and buffers while holding the lock
                // on Engine, which each frame holds while it draws.
                RenderThread = new System.Threading.Thread(new System.Threading.ThreadStart(MainLoop));
                RenderThread.Start();
            }
        }
        public void InvNormals()
        {
            lock (Engine) ScoOteR.InvertNormals();
        }
        public void ToggleWireFrame()
        {
            lock (Engine) ScoOteR.ToggleFillMode();
        }
        public void SetColorVariable(int i)
        {
            ScoOteRColorPalet.SetBound(ScoOteR.MaxValue.data[i], ScoOteR.MinValue.data[i]);
            palet.OnPaletChanged(ScoOteR.GetVariables[i]);
            lock (Engine) ScoOteR.SetSelectedVariable = i;
        }
        public List<string> GetVariables()
        {
            return ScoOteR.GetVariables;
        }
        public void CreateContours(int linescount, int selectedvariable, bool flood)
        {
            lock (Engine)
            {
                Flood = flood;
                // Triangulate must run before the ContourManager is built, because it reads FACELETS.
                ScoOteR.Triangulate();
                ScoOteRColorPalet.SetBound(ScoOteR.MaxValue.data[selectedvariable], ScoOteR.MinValue.data[selectedvariable]);
                palet.OnPaletChanged(ScoOteR.GetVariables[selectedvariable]);
                Contours = new ContourManager(ScoOteR.POINTS, ScoOteR.FACELETS, ScoOteR.GetVariables, Engine, ScoOteR.MaxValue.data[selectedvariable], ScoOteR.MinValue.data[selectedvariable], linescount, selectedvariable, Flood);
            }
        }
        public void CreateISOSurface(int linescount, int selectedvariable, int iterations)
        {
            lock (Engine)
            {
                ScoOteR.Tetrahardonate();
                ScoOteRColorPalet.SetBound(ScoOteR.MaxValue.data[selectedvariable], ScoOteR.MinValue.data[selectedvariable]);
                palet.OnPaletChanged(ScoOteR.GetVariables[selectedvariable]);
                Contours = new ContourManager(ScoOteR.POINTS, ScoOteR.GetVariables,ScoOteR.CUBES, Engine, ScoOteR.MaxValue.data[selectedvariable], ScoOteR.MinValue.data[selectedvariable], linescount, selectedvariable, iterations);
            }
        }
        /// <summary>
        /// This loop runs until the thread is aborted when the form closes or opens another file.
        /// </summary>
        void MainLoop()
        {
            while (true)
            {
                UpdateData();
                Render();
            }
        }
        void UpdateData()
        {
            ScoOteR.Update();
        }
        void Render()
        {
            // The frame is drawn under the lock; Present follows outside it, so that the form
            // methods can take the lock between frames.
            lock (Engine)
            {
                Engine.PreRender();
                // The mesh is drawn in the fill mode that ToggleFillMode last chose. Solid mode is
                // then restored for the contours.
                ScoOteR.Render();
                Engine.SetFillMode(FillMode.Solid);
                if (Contours != null) Contours.Render();
            }
            Engine.PostRender();
        }
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Aborting the thread stops the endless render loop. Without this, the loop would keep
            // the process alive after the window closes.
            if (RenderThread != null) RenderThread.Abort();
            palet.Close();
        }
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored until a file has been opened.
            if (ScoOteR != null) lock (Engine) ScoOteR.ReadKeyBoardInput(e.KeyCode);
        }
    }
}
