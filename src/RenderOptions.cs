/*
 * Dialog of check boxes that switch render layers on and off by editing the shared
 * Program.RenderList flags directly, with no separate apply step.
 */
using  System.Windows.Forms;
using  System.Drawing; 


namespace  PelvaFen 
{ 
	public class RenderOptions : System.Windows.Forms.Form 
	{ 
		private System.ComponentModel.IContainer components = null;

		public RenderOptions()
		{ 
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{ 
			if( disposing && components != null )
			{ 
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void RenderOptions_Load(object sender,System.EventArgs e)
		{
			// Each named key must already be in RenderList holding a bool, or the cast fails.
			checkedListBox1.Items.Add("Mesh", (bool)Program.RenderList["Mesh"]);
			checkedListBox1.Items.Add("Triangulation", (bool)Program.RenderList["Triangulation"]);
			checkedListBox1.Items.Add("Tetrahardonation", (bool)Program.RenderList["Tetrahardonation"]);
			checkedListBox1.Items.Add("Smoothness", (bool)Program.RenderList["Smoothness"]);
			checkedListBox1.Items.Add("ContourLine", (bool)Program.RenderList["ContourLine"]);
			checkedListBox1.Items.Add("FloodContour", (bool)Program.RenderList["FloodContour"]);
			checkedListBox1.Items.Add("ISOsurface", (bool)Program.RenderList["ISOsurface"]);
		}

		private void checkedListBox1_ItemCheck(object sender,System.Windows.Forms.ItemCheckEventArgs e)
		{
			// ItemCheck fires before the box changes, so NewValue, not the current state, holds
			// the choice; the item text serves as the RenderList key.
			Program.RenderList[checkedListBox1.Items[e.Index]] = e.NewValue == CheckState.Checked;
		}

		private void InitializeComponent()
		{ 
			this.button1 = new Wildgrape.Aqua.Controls.Button(); 
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox(); 
			this.SuspendLayout();
			// 
			// button1 
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel; 
			this.button1.Location = new System.Drawing.Point(52,169); 
			this.button1.Name = "button1"; 
			this.button1.Pulse = true; 
			this.button1.TabIndex = 22; 
			this.button1.Text = "Ok";
			this.checkedListBox1.FormattingEnabled = true; 
			this.checkedListBox1.Location = new System.Drawing.Point(23,22); 
			this.checkedListBox1.Name = "checkedListBox1"; 
			this.checkedListBox1.Size = new System.Drawing.Size(120,123); 
			this.checkedListBox1.TabIndex = 24; 
			this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
			// 
			// RenderOptions 
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F); 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; 
			this.ClientSize = new System.Drawing.Size(167,217); 
			this.ControlBox = false; 
			this.Controls.Add(this.checkedListBox1); 
			this.Controls.Add(this.button1); 
			this.Name = "RenderOptions"; 
			this.Text = "RenderOptions"; 
			this.Load += new System.EventHandler(this.RenderOptions_Load); 
			this.ResumeLayout(false);
		}
		private Wildgrape.Aqua.Controls.Button button1;
		
		private CheckedListBox checkedListBox1;
	} 
} 
