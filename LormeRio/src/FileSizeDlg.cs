/*
 * Shows a fixed dialog that reports how big a folio will be on one device against that device's
 * size limit, both as a sentence and as a two-colour pie chart. The constructor picks the limit
 * from the device type, stores the size and puts the device name in the caption. Every paint then
 * rebuilds the label text from those fields and draws the pie and its legend. The OK button sets
 * DialogResult before closing, so a ShowDialog caller can read it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;


namespace LormeRio
{

      /// <summary>
      /// Summary description for DlgFile.
      /// </summary>
      public class FileSizeDlg : System.Windows.Forms.Form
      {

            uint _fileSize;
            public uint _FileSize
            {
                  set
                  {
                        _fileSize = value;
                  }
                  get
                  {
                        return _fileSize;
                  }
            }

            public bool _bTooBig;

            /// <summary>
            /// Byte limits per device family: TI83PAPPVAR documents use the first, and the three
            /// 68K app-var types use the second.
            /// </summary>
            float longz80limit = 20480;
            float long68KLimit = 65500;

            /// <summary>
            /// Starts at the smaller limit, so a device type that the constructor's switch does not
            /// handle is measured against 20480 bytes.
            /// </summary>
            float longCurrentLimit = 20480;
            /// <summary>
            /// Size in bytes as passed by the caller; a negative value is raised to zero when the
            /// dialog paints.
            /// </summary>
            float longCurrentSize = 0;
		
            private System.Windows.Forms.Label _labelHeading;
            private System.Windows.Forms.Button _btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
            private System.ComponentModel.Container components = null;

            public FileSizeDlg(string strDeviceName, float CurrentSize, DocDataType DDTDevType)
            {
                  // Required for Windows Form Designer support
                  InitializeComponent();
				
				
                  // A null name becomes empty, so the caption and the text built from it never
                  // hold null.
                  if (strDeviceName == "" || 
                        strDeviceName == null)
                        strDeviceName = "";

                  switch(DDTDevType)
                  {
                        case DocDataType.TI83PAPPVAR:
                              longCurrentLimit = longz80limit;
                              break;
                        case DocDataType.TI89APPVAR:
                        case DocDataType.TI92PAPPVAR:
                        case DocDataType.TIVOYAGE200APPVAR:
                              longCurrentLimit = long68KLimit;
                              break;

                  }

                  // The caption holds the device name from here on, replacing the designer's
                  // title. OnPaint reads this.Text into its message, so it must be set before the
                  // first paint.
                  this.Text = strDeviceName;
                  longCurrentSize = CurrentSize;
                  _bTooBig = false;
            }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
                  this._labelHeading = new System.Windows.Forms.Label();
                  this._btnOK = new System.Windows.Forms.Button();
                  this.SuspendLayout();
                  // 
                  // _labelHeading
                  // 
                  this._labelHeading.Location = new System.Drawing.Point(16, 16);
                  this._labelHeading.Name = "_labelHeading";
                  this._labelHeading.Size = new System.Drawing.Size(256, 48);
                  this._labelHeading.TabIndex = 0;
                  this._labelHeading.Text = "label1";
                  // 
                  // _btnOK
                  // 
                  this._btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
                  this._btnOK.Location = new System.Drawing.Point(104, 264);
                  this._btnOK.Name = "_btnOK";
                  this._btnOK.TabIndex = 1;
                  this._btnOK.Text = "&OK";
                  this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
                  // 
                  // FileSizeDlg
                  // 
                  this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
                  this.ClientSize = new System.Drawing.Size(292, 296);
                  this.ControlBox = false;
                  this.Controls.Add(this._btnOK);
                  this.Controls.Add(this._labelHeading);
                  this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                  this.Name = "FileSizeDlg";
                  this.Text = "Device File Size";
                  this.ResumeLayout(false);

            }
		#endregion

      
              /// <summary>
              /// The label text is rebuilt on every paint from the current size and limit, and then
              /// the pie is drawn straight onto the form. Sizes are shown divided by 1000, so a
              /// limit of 20480 reads as 20.48 KB.
              /// </summary>
              protected override void OnPaint(PaintEventArgs e)
            {
                  
                  if (longCurrentSize < 0)
                        longCurrentSize = 0;
			
                  if (longCurrentSize > longCurrentLimit)
                  {
                        this._labelHeading.Text = "Current File Size " +
                              (longCurrentSize / 1000d).ToString() +
                              " KB exceeds the limit of a folio on " +
                              this.Text + " ." + this.Text + 
                              " supports a maximum folio size of  " + 
                              (longCurrentLimit / 1000d).ToString() + " KB.";

                  }
                  else 
                  {
                        this._labelHeading.Text = "On " + 
                              this.Text + " this Folio will be  " +
                              (longCurrentSize / 1000d).ToString() + " KB. " +
                              this.Text + " supports a maximum folio size of  " + 
                              (longCurrentLimit / 1000d).ToString() + " KB.";
                  }

                  base.OnPaint(e);

                  // The pie uses a copy clamped to the limit, so an oversized folio fills the
                  // whole circle while the label above still reports its real size.
                  float curSize = longCurrentSize;
                  if (curSize > longCurrentLimit)
                        curSize = longCurrentLimit;

                  float base1=longCurrentLimit;
                  float ratio1=curSize/base1;
                  float Degrees1=360;
                  // Example: 10240 bytes against 20480 gives a ratio of 0.5, so Degrees2 is 180.
                  // The pink used slice sweeps 0 to 180 degrees and the dark blue available slice
                  // covers the other 180.
                  float Degrees2=ratio1*Degrees1;
                  
                  if(Degrees2 > 360)
                        Degrees2 = 360;

                  float Degrees3=Degrees1-Degrees2;

                  SolidBrush myBrush1=new SolidBrush(Color.DarkBlue);
                  SolidBrush myBrush2=new SolidBrush(Color.Pink);
                  SolidBrush myBrush3=new SolidBrush(Color.White);
                  SolidBrush myBrush4=new SolidBrush(Color.Black);
				
                  // Both slices share the same 150-pixel square at (65,95). The second starts
                  // where the first ends and sweeps 360 minus the first, so together they always
                  // make a full circle.
                  e.Graphics.FillPie(myBrush2,65,95,150,150,0,Degrees2);
                  e.Graphics.FillPie(myBrush1,65,95,150,150,Degrees2,Degrees3);
				
                  int PercentageUsed= System.Convert.ToInt32(ratio1*100);
                  Font myFont =new Font("TI Uni",9);
                  int size2=130;
                  if(PercentageUsed>99)
                        size2-=16;
                  else if (PercentageUsed>9)
                        size2-=8;

                  // Legend: the dark blue swatch at y 75 sits beside Available Space and the pink
                  // one at y 87 beside Used Space, matching the slice colours.
                  e.Graphics.DrawString("File Size",myFont,myBrush4,60,75);
                  Font myFont2=new Font("TI Uni",8);
                  e.Graphics.DrawString("Available Space", myFont2,myBrush4,155,75);
                  e.Graphics.DrawString("Used Space", myFont2,myBrush4,188,87);
                  e.Graphics.FillRectangle(myBrush1,265,75,10,10);
                  e.Graphics.FillRectangle(myBrush2,265,87,10,10);
            }
            /// <summary>
            /// The form has no control box, so this button is the only close control the dialog
            /// shows.
            /// </summary>
            private void _btnOK_Click(object sender, System.EventArgs e)
            {
                  this.DialogResult = DialogResult.OK;
                  this.Close();
            }
      }
}
