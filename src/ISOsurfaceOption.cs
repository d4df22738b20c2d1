/*
 * Modal options dialog for an isosurface: the user picks a variable from the supplied names and
 * types a line count and a smoothness value. Callers read SelectedIndex, ContoursCount and
 * Iterations after it closes, where a SelectedIndex of -1 means Cancel or unparsable input.
 */
using  System.Windows.Forms;
using  System.Drawing; 
using  System.Collections.Generic; 


namespace  PelvaFen
{ 
	public class ISOsurfaceOption : System.Windows.Forms.Form 
	{ 
		private System.ComponentModel.IContainer components = null;
        List<string> Vars;
        /// <summary>
        /// Both buttons close with DialogResult.Cancel, so this field, not the dialog result, tells
        /// Ok from Cancel.
        /// </summary>
        public int SelectedIndex;
        public int ContoursCount;
        public int Iterations;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private Wildgrape.Aqua.Controls.Button button2;
		private Wildgrape.Aqua.Controls.Button button1;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.Label label2;

		public ISOsurfaceOption(List<string>Variables)
		{
		    Vars=Variables;
            SelectedIndex=-1;
            ContoursCount=-1;
            Iterations = 1;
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

		private void ISOsurface_Load(object sender,System.EventArgs e)
		{
            comboBox1.DataSource=Vars;
            // Preselects the fourth name, so Vars needs at least four entries.
            comboBox1.SelectedIndex=3;
        }

		private void button1_Click(object sender,System.EventArgs e)
		{
            SelectedIndex=comboBox1.SelectedIndex;
            // Text that is not a whole number makes no choice, as Cancel does.
            if (!int.TryParse(textBox1.Text, out ContoursCount) || !int.TryParse(textBox2.Text, out Iterations))
                SelectedIndex=-1;
        }

		private void button2_Click(object sender,System.EventArgs e)
		{
            // The Cancel button, and Esc through CancelButton, reach this handler.
            SelectedIndex=-1;
        }

		private void InitializeComponent()
		{ 
			this.textBox1 = new System.Windows.Forms.TextBox(); 
			this.label1 = new System.Windows.Forms.Label(); 
			this.button2 = new Wildgrape.Aqua.Controls.Button(); 
			this.button1 = new Wildgrape.Aqua.Controls.Button(); 
			this.comboBox1 = new System.Windows.Forms.ComboBox(); 
			this.label4 = new System.Windows.Forms.Label(); 
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label(); 
			this.SuspendLayout(); 
			// 
			// textBox1 
			// 
			this.textBox1.Location = new System.Drawing.Point(140,53); 
			this.textBox1.Name = "textBox1"; 
			this.textBox1.Size = new System.Drawing.Size(119,20); 
			this.textBox1.TabIndex = 23; 
			// 
			// label1 
			// 
			this.label1.AutoSize = true; 
			this.label1.Location = new System.Drawing.Point(32,53); 
			this.label1.Name = "label1"; 
			this.label1.Size = new System.Drawing.Size(67,13); 
			this.label1.TabIndex = 22; 
			this.label1.Text = "Lines Number"; 
			// 
			// button2 
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel; 
			this.button2.Location = new System.Drawing.Point(185,204); 
			this.button2.Name = "button2"; 
			this.button2.TabIndex = 21; 
			this.button2.Text = "Cancel"; 
			this.button2.Click += new System.EventHandler(this.button2_Click); 
			// 
			// button1 
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel; 
			this.button1.Location = new System.Drawing.Point(33,204); 
			this.button1.Name = "button1"; 
			this.button1.Pulse = true; 
			this.button1.TabIndex = 20; 
			this.button1.Text = "Ok"; 
			this.button1.Click += new System.EventHandler(this.button1_Click); 
			// 
			// comboBox1 
			// 
			this.comboBox1.FormattingEnabled = true; 
			this.comboBox1.Location = new System.Drawing.Point(140,102); 
			this.comboBox1.Name = "comboBox1"; 
			this.comboBox1.Size = new System.Drawing.Size(121,21); 
			this.comboBox1.TabIndex = 19; 
			// 
			// label4 
			// 
			this.label4.AutoSize = true; 
			this.label4.Location = new System.Drawing.Point(32,102); 
			this.label4.Name = "label4"; 
			this.label4.Size = new System.Drawing.Size(41,13); 
			this.label4.TabIndex = 18; 
			this.label4.Text = "Variable"; 
            // 
            // textBox2 
            // 
            this.textBox2.Location = new System.Drawing.Point(141, 150);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(119, 20);
            this.textBox2.TabIndex = 25;
            this.textBox2.Text="1";
            // label2 
            // 
            this.label2.AutoSize = true; 
            this.label2.Location = new System.Drawing.Point(33, 150);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 24;
            this.label2.Text = "Smoothness";
			// 
			// ISOsurfaceOption 
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F); 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; 
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(292,251); 
			this.ControlBox = false;
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label2); 
			this.Controls.Add(this.textBox1); 
			this.Controls.Add(this.label1); 
			this.Controls.Add(this.button2); 
			this.Controls.Add(this.button1); 
			this.Controls.Add(this.comboBox1); 
			this.Controls.Add(this.label4); 
			this.Name = "ISOsurfaceOption"; 
			this.Text = "ISOsurface"; 
			this.Load += new System.EventHandler(this.ISOsurface_Load); 
			this.ResumeLayout(false); 
			this.PerformLayout();
		}
	} 
} 
