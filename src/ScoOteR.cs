/*
 * A small always-on-top form draws a colour legend: a 120-band strip coloured by
 * ScoOteRColorPalet.GetColor at MIN + STEP*i, with ten value labels beside it. The file also holds
 * plain data structs for points, elements and bound values, and the entry point, which fills a
 * name-to-flag table of render layers before running the main form. FirstPersonCamera keeps
 * accumulated yaw and pitch plus a per-frame velocity. Each frame, OnNewFrame clears the velocity,
 * the move calls set it, and FrameMove turns it into a new position and transform.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Wildgrape.Aqua.Controls;
namespace PelvaFen
{
	public class Palet : System.Windows.Forms.Form
    {
        /// <summary>
        /// Starts as null, so the first call with a non-null name always rewrites the labels.
        /// </summary>
        String LastVariable;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label Paramter;
		private System.Windows.Forms.Label val1;
		private System.Windows.Forms.Label val2;
		private System.Windows.Forms.Label val3;
		private System.Windows.Forms.Label val4;
		private System.Windows.Forms.Label val5;
		private System.Windows.Forms.Label val6;
		private System.Windows.Forms.Label val7;
		private System.Windows.Forms.Label val8;
		private System.Windows.Forms.Label val9;
		private System.Windows.Forms.Label val10;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.ComponentModel.IContainer components = null;
        public Palet()
		{
            InitializeComponent();
        }
        private void Palet_Load(object sender, System.EventArgs e)
        {
        }
        public void OnPaletChanged(String variable)
        {
            // A repeat call with the same name returns here. A MIN or STEP change under an
            // unchanged name therefore neither relabels nor repaints the strip.
            if (LastVariable == variable)
                return;
            Paramter.Text = variable;
            val1.Text = ScoOteRColorPalet.MIN.ToString("0.0000000");
            // Ticks sit every 13 colour steps; with MIN 0 and STEP 0.5, val2 shows 6.5 and val10
            // (step 119, the maximum) shows 59.5.
            val2.Text = (ScoOteRColorPalet.MIN + 13 * ScoOteRColorPalet.STEP).ToString("0.00000000");
            val3.Text = (ScoOteRColorPalet.MIN + 26 * ScoOteRColorPalet.STEP).ToString("0.00000000");
            val4.Text = (ScoOteRColorPalet.MIN + 39 * ScoOteRColorPalet.STEP).ToString("0.00000000");
            val5.Text = (ScoOteRColorPalet.MIN + 52 * ScoOteRColorPalet.STEP).ToString("0.00000000");
            val6.Text = (ScoOteRColorPalet.MIN + 65 * ScoOteRColorPalet.STEP).ToString("0.00000000");
            val7.Text = (ScoOteRColorPalet.MIN + 78 * ScoOteRColorPalet.STEP).ToString("0.00000000");
            val8.Text = (ScoOteRColorPalet.MIN + 91 * ScoOteRColorPalet.STEP).ToString("0.00000000");
            val9.Text = (ScoOteRColorPalet.MIN + 104 * ScoOteRColorPalet.STEP).ToString("0.00000000");
            val10.Text = (ScoOteRColorPalet.MIN + 119 * ScoOteRColorPalet.STEP).ToString("0.00000000");
            LastVariable = variable;
            // Invalidate raises pictureBox1_Paint, which redraws the strip from the current MIN
            // and STEP.
            pictureBox1.Invalidate();
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // Integer division: at the designer height of 120 each band is 1 pixel. A height below
            // 120 gives h = 0 and nothing visible, and leftover pixels beyond 120*h stay
            // unpainted. Band 0 (MIN) is at the top, matching val1.
            int h = pictureBox1.Height / 120;
            for (int i = 0; i < 120; ++i)
            {
                Rectangle temp = new Rectangle(0, h * i, pictureBox1.Width, h);
                SolidBrush brush = new SolidBrush(Color.FromArgb(ScoOteRColorPalet.GetColor(ScoOteRColorPalet.MIN + ScoOteRColorPalet.STEP * i)));
                e.Graphics.FillRectangle(brush, temp);
                // Each band makes its own brush, so disposing it here frees the GDI handle before
                // the next iteration.
                brush.Dispose();
            }
        }
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.label10 = new System.Windows.Forms.Label();
            this.Paramter = new System.Windows.Forms.Label();
            this.val1 = new System.Windows.Forms.Label();
            this.val2 = new System.Windows.Forms.Label();
            this.val3 = new System.Windows.Forms.Label();
            this.val4 = new System.Windows.Forms.Label();
            this.val5 = new System.Windows.Forms.Label();
            this.val6 = new System.Windows.Forms.Label();
            this.val7 = new System.Windows.Forms.Label();
            this.val8 = new System.Windows.Forms.Label();
            this.val9 = new System.Windows.Forms.Label();
            this.val10 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 9);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(47, 13);
            this.label10.TabIndex = 9;
            this.label10.Text = "Paramter";
            // 
            // Paramter
            // 
            this.Paramter.AutoSize = true;
            this.Paramter.Location = new System.Drawing.Point(81, 9);
            this.Paramter.Name = "Paramter";
            this.Paramter.Size = new System.Drawing.Size(0, 0);
            this.Paramter.TabIndex = 10;
            // 
            // val1
            // 
            this.val1.AutoSize = true;
            this.val1.Location = new System.Drawing.Point(7, 35);
            this.val1.Name = "val1";
            this.val1.Size = new System.Drawing.Size(9, 13);
            this.val1.TabIndex = 11;
            this.val1.Text = "1";
            // 
            // val2
            // 
            this.val2.AutoSize = true;
            this.val2.Location = new System.Drawing.Point(7, 46);
            this.val2.Name = "val2";
            this.val2.Size = new System.Drawing.Size(9, 13);
            this.val2.TabIndex = 12;
            this.val2.Text = "1";
            // 
            // val3
            // 
            this.val3.AutoSize = true;
            this.val3.Location = new System.Drawing.Point(7, 59);
            this.val3.Name = "val3";
            this.val3.Size = new System.Drawing.Size(9, 13);
            this.val3.TabIndex = 13;
            this.val3.Text = "1";
            // 
            // val4
            // 
            this.val4.AutoSize = true;
            this.val4.Location = new System.Drawing.Point(7, 72);
            this.val4.Name = "val4";
            this.val4.Size = new System.Drawing.Size(9, 13);
            this.val4.TabIndex = 14;
            this.val4.Text = "1";
            // 
            // val5
            // 
            this.val5.AutoSize = true;
            this.val5.Location = new System.Drawing.Point(7, 85);
            this.val5.Name = "val5";
            this.val5.Size = new System.Drawing.Size(9, 13);
            this.val5.TabIndex = 15;
            this.val5.Text = "1";
            // 
            // val6
            // 
            this.val6.AutoSize = true;
            this.val6.Location = new System.Drawing.Point(7, 98);
            this.val6.Name = "val6";
            this.val6.Size = new System.Drawing.Size(9, 13);
            this.val6.TabIndex = 16;
            this.val6.Text = "1";
            // 
            // val7
            // 
            this.val7.AutoSize = true;
            this.val7.Location = new System.Drawing.Point(7, 111);
            this.val7.Name = "val7";
            this.val7.Size = new System.Drawing.Size(9, 13);
            this.val7.TabIndex = 17;
            this.val7.Text = "1";
            // 
            // val8
            // 
            this.val8.AutoSize = true;
            this.val8.Location = new System.Drawing.Point(7, 124);
            this.val8.Name = "val8";
            this.val8.Size = new System.Drawing.Size(9, 13);
            this.val8.TabIndex = 18;
            this.val8.Text = "1";
            // 
            // val9
            // 
            this.val9.AutoSize = true;
            this.val9.Location = new System.Drawing.Point(7, 137);
            this.val9.Name = "val9";
            this.val9.Size = new System.Drawing.Size(9, 13);
            this.val9.TabIndex = 19;
            this.val9.Text = "1";
            // 
            // val10
            // 
            this.val10.AutoSize = true;
            this.val10.Location = new System.Drawing.Point(7, 150);
            this.val10.Name = "val10";
            this.val10.Size = new System.Drawing.Size(9, 13);
            this.val10.TabIndex = 20;
            this.val10.Text = "1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(86, 39);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(20, 120);
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // Palet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(115, 180);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.val10);
            this.Controls.Add(this.val9);
            this.Controls.Add(this.val8);
            this.Controls.Add(this.val7);
            this.Controls.Add(this.val6);
            this.Controls.Add(this.val5);
            this.Controls.Add(this.val4);
            this.Controls.Add(this.val3);
            this.Controls.Add(this.val2);
            this.Controls.Add(this.val1);
            this.Controls.Add(this.Paramter);
            this.Controls.Add(this.label10);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Palet";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Palet";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Palet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
	struct Point
	{
		/// <summary>
		/// The int argument exists only because the struct cannot declare a parameterless
		/// constructor. new Point() or default(Point) leaves Data null.
		/// </summary>
		public Point(int DummyVariableForSatisfactionOfStupidCGarbageCompiler)
		{
			Data = new List<double>();
			NormalX = NormalY = NormalZ = 0;

		}
		public List<double> Data;
		public float NormalX;
		public float NormalY;
		public float NormalZ;
	};
	struct Element
    {
        public Element(int DummyVariableForSatisfactionOfStupidCGarbageCompiler)
        {
            PolygonsIndex = new List<int>();
            CubesIndex = new List<int>();
            ZoneHeader = "";
        }
		public List<int> PolygonsIndex;
		public List<int> CubesIndex;
		public string ZoneHeader;
	};
	static class Program
	{
		[STAThread]
		static void Main()
		{
            // Keys are layer names and values are on/off flags. The table is filled before the
            // main form is constructed.
            RenderList.Add("Mesh", true);
            RenderList.Add("Triangulation", false);
            RenderList.Add("Tetrahardonation", false);
            RenderList.Add("Smoothness", false);
            RenderList.Add("ContourLine", true);
            RenderList.Add("FloodContour", true);
            RenderList.Add("ISOsurface", true);
			Application.EnableVisualStyles();
			Application.Run(new ScoOteRVisualizationStudio());
		}
		public static Hashtable RenderList = new Hashtable();
	}
	struct BoundValues
	{
		public BoundValues(int DummyVariableForSatisfactionOfStupidCGarbageCompiler)
		{
			data = new List<double>();
		}
		public List<double> data;
	};
	public class FirstPersonCamera
	{
		public FirstPersonCamera()
		{
			m_transform = Matrix.Identity;
		}
		public void MoveForwardBackward(float speed)
		{
			// Velocity is set, not added, so only the last call this frame counts. Yaw and pitch
			// accumulate, but roll is overwritten.
			m_velocity.Z = speed;
		}
		public void StrafeLeftRight(float speed)
		{
			m_velocity.X = speed;
		}
		public void RotateLeftRight(float yaw)
		{
			m_rotation.Y += yaw;
		}
		public void LookUpDown(float pitch)
		{
			m_rotation.X += pitch;
		}
		public void RotateRoll(float roll)
		{
			m_rotation.Z = roll;
		}
		public void OnNewFrame()
		{
			// Call this before the frame's move calls. Without it, the last velocity keeps moving
			// the camera every frame.
			m_velocity.X = m_velocity.Z = m_velocity.Y = 0;
		}
		public void FrameMove()
		{
			// Arguments map m_rotation.Y to yaw, X to pitch and Z to roll.
			Matrix mtRotation = Matrix.RotationYawPitchRoll(m_rotation.Y, m_rotation.X, m_rotation.Z);
			// Velocity is rotated into the facing direction. For example, with yaw π/2, a forward
			// speed along Z becomes motion along X.
			Vector4 mRotVelocity = Vector3.Transform(m_velocity, mtRotation);
			m_position = m_position + new Vector3(mRotVelocity.X, mRotVelocity.Y, mRotVelocity.Z);
			// In Direct3D's row-vector order this rotates about the origin and then moves to
			// m_position.
			m_transform = mtRotation * Matrix.Translation(m_position);
		}
		public Vector3 m_velocity;
		public Vector3 m_position;
		public Vector3 m_rotation;
		public Matrix m_transform;
	}
}
