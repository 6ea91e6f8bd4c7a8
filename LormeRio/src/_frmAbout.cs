/*
 * A borderless about box, centered on its parent, that fills its version labels from the registry
 * when it loads. It closes on OK and opens a fixed web address when the link is clicked. The
 * version lookup walks down from LocalMachine through nested subkeys. It stops with an empty
 * string at the first missing key or value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeRio
{
	/// <summary>
	/// Summary description for _frmAbout.
	/// </summary>
	public class _frmAbout : System.Windows.Forms.Form
	{
		/// <summary>
		/// The Load handler reads this property twice, so each showing walks the registry path
		/// twice.
		/// </summary>
		public static string NoteFolioVersion
		{
			get
			{
				Microsoft.Win32.RegistryKey lm = Microsoft.Win32.Registry.LocalMachine;
				Microsoft.Win32.RegistryKey sw = lm.OpenSubKey("Software");
				if (sw == null)
					return "";
				Microsoft.Win32.RegistryKey ti = sw.OpenSubKey("CalteZa");
				if (ti == null)
					return "";
				Microsoft.Win32.RegistryKey noteFolioCreator = ti.OpenSubKey("TI NoteFolio Creator");
				if (noteFolioCreator == null)
					return "";
				// GetValue gives null when the value is absent, and ToString turns any stored type
				// into text, so a DWORD becomes decimal digits.
				object value = noteFolioCreator.GetValue("CurrentVersion");
				if (value == null)
					return "";
				string version = value.ToString();
				return version;
			}

		}

		#region Private Members
		private System.Windows.Forms.Label _lblVersion;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label _lblApp;
		private System.Windows.Forms.Label _lblAppDetail;
		private System.Windows.Forms.LinkLabel _linklblti;
		private System.Windows.Forms.Label _lblCompanyDetail;
		System.Windows.Forms.Label _lblSpellex;
		private System.Windows.Forms.Label _lblBuild;
		private System.ComponentModel.Container components = null;
		#endregion

		public _frmAbout()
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
				    components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(_frmAbout));
			this._lblApp = new System.Windows.Forms.Label();
			this._lblVersion = new System.Windows.Forms.Label();
			this._lblAppDetail = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this._linklblti = new System.Windows.Forms.LinkLabel();
			this._lblCompanyDetail = new System.Windows.Forms.Label();
			this._lblSpellex = new System.Windows.Forms.Label();
			this._lblBuild = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _lblApp
			// 
			this._lblApp.BackColor = System.Drawing.Color.Transparent;
			this._lblApp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._lblApp.Font = new System.Drawing.Font("Arial", 21.75f, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._lblApp.Location = new System.Drawing.Point(8, 95);
			this._lblApp.Name = "_lblApp";
			this._lblApp.Size = new System.Drawing.Size(370, 72);
			this._lblApp.TabIndex = 0;
			this._lblApp.Text = "TI NoteFolio Creator";
			this._lblApp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _lblVersion
			// 
			this._lblVersion.BackColor = System.Drawing.Color.Transparent;
			this._lblVersion.Font = new System.Drawing.Font("Arial", 10.75f, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._lblVersion.Location = new System.Drawing.Point(173, 195);
			this._lblVersion.Name = "_lblVersion";
			this._lblVersion.Size = new System.Drawing.Size(105, 30);
			this._lblVersion.TabIndex = 1;
			this._lblVersion.Text = "1.1.0.0";
			// 
			// _lblAppDetail
			// 
			this._lblAppDetail.BackColor = System.Drawing.Color.Transparent;
			this._lblAppDetail.Font = new System.Drawing.Font("Arial", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._lblAppDetail.Location = new System.Drawing.Point(44, 268);
			this._lblAppDetail.Name = "_lblAppDetail";
			this._lblAppDetail.Size = new System.Drawing.Size(330, 19);
			this._lblAppDetail.TabIndex = 3;
			this._lblAppDetail.Text = "TI NoteFolio™  Creator version 1.1.0.0";
			this._lblAppDetail.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.SystemColors.Control;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Font = new System.Drawing.Font("TI Uni", 9.75f, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.button1.Location = new System.Drawing.Point(153, 355);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(96, 24);
			this.button1.TabIndex = 4;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// _linklblti
			// 
			this._linklblti.BackColor = System.Drawing.Color.Transparent;
			this._linklblti.Font = new System.Drawing.Font("Arial", 11.25f, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._linklblti.Location = new System.Drawing.Point(123, 220);
			this._linklblti.Name = "_linklblti";
			this._linklblti.Size = new System.Drawing.Size(175, 23);
			this._linklblti.TabIndex = 5;
			this._linklblti.TabStop = true;
			this._linklblti.Text = "http://education.example";
			this._linklblti.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linklblti_LinkClicked_1);
			// 
			// _lblCompanyDetail
			// 
			this._lblCompanyDetail.BackColor = System.Drawing.Color.Transparent;
			this._lblCompanyDetail.Font = new System.Drawing.Font("Arial", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._lblCompanyDetail.Location = new System.Drawing.Point(19, 283);
			this._lblCompanyDetail.Name = "_lblCompanyDetail";
			this._lblCompanyDetail.Size = new System.Drawing.Size(362, 19);
			this._lblCompanyDetail.TabIndex = 6;
			this._lblCompanyDetail.Text = "Copyright  © 2004 CalteZa Incorporated";
			this._lblCompanyDetail.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _lblSpellex
			// 
			this._lblSpellex.BackColor = System.Drawing.Color.Transparent;
			this._lblSpellex.Font = new System.Drawing.Font("Arial", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._lblSpellex.Location = new System.Drawing.Point(15, 300);
			this._lblSpellex.Name = "_lblSpellex";
			this._lblSpellex.Size = new System.Drawing.Size(372, 45);
			this._lblSpellex.TabIndex = 7;
			this._lblSpellex.Text = "The Spellex Sentry Spelling-Checker Engine      Copyright © 2000     Spellex Cor" +
				"poration, Wintertree Software Inc. All Rights Reserved.";
			this._lblSpellex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _lblBuild
			// 
			this._lblBuild.Location = new System.Drawing.Point(0, 0);
			this._lblBuild.Name = "_lblBuild";
			this._lblBuild.TabIndex = 0;
			// 
			// _frmAbout
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(401, 401);
			this.Controls.Add(this._lblSpellex);
			this.Controls.Add(this._lblCompanyDetail);
			this.Controls.Add(this._linklblti);
			this.Controls.Add(this.button1);
			this.Controls.Add(this._lblAppDetail);
			this.Controls.Add(this._lblVersion);
			this.Controls.Add(this._lblApp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "_frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LormeRioAboutForm";
			this.Load += new System.EventHandler(this._frmAbout_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			// The form has no border or title bar, so this button is the visible way to dismiss
			// it.
			Close();
		}

		private void _frmAbout_Load(object sender, System.EventArgs e)
		{
			// This overwrites the designer text. When no version is found, this label goes blank
			// and the detail line ends at "version ".
			this._lblVersion.Text = NoteFolioVersion;
			this._lblAppDetail.Text = "TI NoteFolio™  Creator version " + NoteFolioVersion;
		}

		private void _linklblti_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
		}
		
		private void _linklblti_LinkClicked_1(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Process.Start passes the URL to the shell's default handler. Any exception, such as
			// having no handler registered, is caught and ignored, so the dialog stays open.
			try
			{
				string strPath = "http://education.example";
				System.Diagnostics.Process.Start(strPath);
			}
			catch
			{}
		}

	}

}
