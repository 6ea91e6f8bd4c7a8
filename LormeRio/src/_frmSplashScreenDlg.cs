/*
 * Borderless splash window, centred on screen and filled by a picture box that shows a background
 * image from the form's resources. Its timer is created inside the components container, so
 * Dispose releases the timer together with the form.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	public class _frmSplashScreenDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox _pbSplash;
		private System.Windows.Forms.Timer _timerLoad;
		/// <summary>
		/// Created in InitializeComponent to own the timer and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		

		public _frmSplashScreenDlg()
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmSplashScreenDlg));
			this._pbSplash = new System.Windows.Forms.PictureBox();
			this._timerLoad = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// _pbSplash
			// 
			this._pbSplash.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_pbSplash.BackgroundImage")));
			this._pbSplash.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pbSplash.Location = new System.Drawing.Point(0, 0);
			this._pbSplash.Name = "_pbSplash";
			this._pbSplash.Size = new System.Drawing.Size(505, 324);
			this._pbSplash.TabIndex = 0;
			this._pbSplash.TabStop = false;
			// 
			// _timerLoad
			// 
			this._timerLoad.Enabled = true;
			// 
			// _frmSplashScreenDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(505, 324);
			this.Controls.Add(this._pbSplash);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "_frmSplashScreenDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);

		}
		#endregion

	}
}
