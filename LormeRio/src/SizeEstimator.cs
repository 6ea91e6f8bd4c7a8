/*
 * Small tool window with two progress bars labelled for the 68K and Z80 device families. On load
 * it sets both bars to fixed values, and each time it moves it repaints its MDI parent and then
 * itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	public class SizeEstimator : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar _pBar68k;
		private System.Windows.Forms.ProgressBar _pBarZ80;
		private System.Windows.Forms.Label _lbl68K;
		private System.Windows.Forms.Label _lblZ80;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SizeEstimator()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._pBar68k = new System.Windows.Forms.ProgressBar();
			this._pBarZ80 = new System.Windows.Forms.ProgressBar();
			this._lbl68K = new System.Windows.Forms.Label();
			this._lblZ80 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _pBar68k
			// 
			this._pBar68k.Location = new System.Drawing.Point(144, 8);
			this._pBar68k.Name = "_pBar68k";
			this._pBar68k.Size = new System.Drawing.Size(200, 16);
			this._pBar68k.TabIndex = 0;
			// 
			// _pBarZ80
			// 
			this._pBarZ80.Location = new System.Drawing.Point(144, 32);
			this._pBarZ80.Name = "_pBarZ80";
			this._pBarZ80.Size = new System.Drawing.Size(200, 16);
			this._pBarZ80.TabIndex = 1;
			// 
			// _lbl68K
			// 
			this._lbl68K.Location = new System.Drawing.Point(8, 8);
			this._lbl68K.Name = "_lbl68K";
			this._lbl68K.Size = new System.Drawing.Size(56, 16);
			this._lbl68K.TabIndex = 2;
			this._lbl68K.Text = "68K Dev";
			// 
			// _lblZ80
			// 
			this._lblZ80.Location = new System.Drawing.Point(8, 32);
			this._lblZ80.Name = "_lblZ80";
			this._lblZ80.Size = new System.Drawing.Size(56, 16);
			this._lblZ80.TabIndex = 3;
			this._lblZ80.Text = "Z80 Dev";
			// 
			// SizeEstimator
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(362, 82);
			this.Controls.Add(this._lblZ80);
			this.Controls.Add(this._lbl68K);
			this.Controls.Add(this._pBarZ80);
			this.Controls.Add(this._pBar68k);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SizeEstimator";
			this.Text = "SizeEstimator";
			this.Load += new System.EventHandler(this.SizeEstimator_Load);
			this.Move += new System.EventHandler(this.SizeEstimator_Move);
			this.ResumeLayout(false);

		}
		#endregion

		private void SizeEstimator_Load(object sender, System.EventArgs e)
		{
			
			// Against the ProgressBar default range of 0 to 100, these values show the bars 5% and
			// 10% full.
			_pBar68k.Value = 5;
			_pBarZ80.Value = 10;
		}

		private void SizeEstimator_Move(object sender, System.EventArgs e)
		{
			// MdiParent is dereferenced here, so the form must be shown as an MDI child; otherwise
			// a move throws NullReferenceException.
			this.MdiParent.Refresh();
			this.Refresh();
		}
	}
}
