using System;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using Notation.Localization;

namespace Notation
{
	public class FormAbout : FormBase
	{
		/// <summary>
		/// Holds the full assembly version text. Load sets it and linkLabel5_Click_1 reads it; it
		/// stays null until Load has run.
		/// </summary>
		String appVersion;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblProgramNameVersion;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private Notation.Controls.LinkLabel linkLabel2;
		private Notation.Controls.LinkLabel linkLabel3;
		private Notation.Controls.LinkLabel linkLabel4;
		private System.Windows.Forms.Label label7;
		private Notation.Controls.LinkLabel linkLabel7;
		private Notation.Controls.LinkLabel linkLabel8;
		private Notation.Controls.LinkLabel linkLabel1;
		private System.Windows.Forms.Label label1;
		private Notation.Controls.LinkLabel linkLabel6;
		private System.Windows.Forms.Label lblCopyright;
		private Notation.Controls.LinkLabel linkLabel5;

		public FormAbout()
		{
			InitializeComponent();
		}

		private void linkLabel6_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("http://reviewer.example/blog/app-notas-ideal-windows");
		}

		private void linkLabel1_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.sharpnote.net");
		}

		private void linkLabel2_Click(object sender, EventArgs e)
		{
			Process.Start("http://www.codeproject.com/Articles/21276/Vista-TaskDialog-Wrapper-and-Emulator");
		}

		private void linkLabel4_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("http://wyday.com/linklabel2/");
		}

		private void linkLabel3_Click(object sender, EventArgs e)
		{
			Process.Start("http://iconartist.example/art/Moleskine-Icons-91551480");
		}

		private void linkLabel7_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("http://json.codeplex.com/");
		}

		private void FormAbout_Load(object sender, EventArgs e)
		{
			// An assembly version has four parts, so this gives text such as 1.2.3.4.
			appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			lblProgramNameVersion.Text = String.Format("{0} {1}", Application.ProductName, appVersion);
			lblCopyright.Text = String.Format(CommonResource.CopyrightText, DateTime.Now.Year);
		}

		private void linkLabel8_Click(object sender, EventArgs e)
		{
			Process.Start("http://code.google.com/p/markdownsharp/");
		}

		private void linkLabel1_Click_1(object sender, EventArgs e)
		{
			Process.Start("http://dotnetzip.codeplex.com/");
		}
		
		/// <summary>
		/// Builds the donation URL by joining fixed values into the query string, then opens it in
		/// the default browser.
		/// </summary>
		private void DoDonation()
		{
			string business = "donations@notation.example";
			string item_name = "Help us to make Notation even more better!";
			string country_code = "US";
			string country_currency = "USD";

			string sUrl = "https://www.paypal.com/cgi-bin/webscr?cmd=_donations&business=" + business + "&lc=" + country_code +
				"&item_name=" + item_name + "&currency_code=" + country_currency +
				"&bn=PP%2dDonationsBF";

			System.Diagnostics.Process.Start(sUrl);
		}

		private void linkLabel5_Click_1(object sender, EventArgs e)
		{
			Process.Start("http://notation.example/?utm_source=Notation%20" + GetMajorMinorAndBuildVersion(appVersion) + "&utm_medium=Notation%20about%20form&utm_campaign=Notation%20about%20form");
		}

		private String GetMajorMinorAndBuildVersion(String version)
		{
			String[] parts = version.Split('.');
			return String.Join(".", parts, 0, Math.Min(3, parts.Length));
		}

		/// <summary>
		/// Disposes the designer container only when called through Dispose and not from the
		/// finalizer, then lets the base form release its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Applies the localized text and layout to each control and wires each link's Click to its
		/// handler. btnOK returns DialogResult.OK and is the AcceptButton, so clicking it or
		/// pressing Enter closes the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAbout));
			this.label7 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.lblProgramNameVersion = new System.Windows.Forms.Label();
			this.linkLabel7 = new Notation.Controls.LinkLabel();
			this.linkLabel4 = new Notation.Controls.LinkLabel();
			this.linkLabel3 = new Notation.Controls.LinkLabel();
			this.linkLabel2 = new Notation.Controls.LinkLabel();
			this.linkLabel8 = new Notation.Controls.LinkLabel();
			this.linkLabel1 = new Notation.Controls.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.linkLabel6 = new Notation.Controls.LinkLabel();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.linkLabel5 = new Notation.Controls.LinkLabel();
			this.SuspendLayout();
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label7.Name = "label7";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label3.Name = "label3";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Image = Notation.Properties.Resources.moleskine_red_128;
			this.label2.Name = "label2";
			// 
			// lblProgramNameVersion
			// 
			resources.ApplyResources(this.lblProgramNameVersion, "lblProgramNameVersion");
			this.lblProgramNameVersion.Name = "lblProgramNameVersion";
			// 
			// linkLabel7
			// 
			resources.ApplyResources(this.linkLabel7, "linkLabel7");
			this.linkLabel7.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabel7.HoverColor = System.Drawing.Color.Empty;
			this.linkLabel7.Name = "linkLabel7";
			this.linkLabel7.RegularColor = System.Drawing.Color.Empty;
			this.linkLabel7.Click += new System.EventHandler(this.linkLabel7_Click);
			// 
			// linkLabel4
			// 
			resources.ApplyResources(this.linkLabel4, "linkLabel4");
			this.linkLabel4.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabel4.HoverColor = System.Drawing.Color.Empty;
			this.linkLabel4.Name = "linkLabel4";
			this.linkLabel4.RegularColor = System.Drawing.Color.Empty;
			this.linkLabel4.Click += new System.EventHandler(this.linkLabel4_Click);
			// 
			// linkLabel3
			// 
			resources.ApplyResources(this.linkLabel3, "linkLabel3");
			this.linkLabel3.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabel3.HoverColor = System.Drawing.Color.Empty;
			this.linkLabel3.Name = "linkLabel3";
			this.linkLabel3.RegularColor = System.Drawing.Color.Empty;
			this.linkLabel3.Click += new System.EventHandler(this.linkLabel3_Click);
			// 
			// linkLabel2
			// 
			resources.ApplyResources(this.linkLabel2, "linkLabel2");
			this.linkLabel2.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabel2.HoverColor = System.Drawing.Color.Empty;
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.RegularColor = System.Drawing.Color.Empty;
			this.linkLabel2.Click += new System.EventHandler(this.linkLabel2_Click);
			// 
			// linkLabel8
			// 
			resources.ApplyResources(this.linkLabel8, "linkLabel8");
			this.linkLabel8.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabel8.HoverColor = System.Drawing.Color.Empty;
			this.linkLabel8.Name = "linkLabel8";
			this.linkLabel8.RegularColor = System.Drawing.Color.Empty;
			this.linkLabel8.Click += new System.EventHandler(this.linkLabel8_Click);
			// 
			// linkLabel1
			// 
			resources.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabel1.HoverColor = System.Drawing.Color.Empty;
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.RegularColor = System.Drawing.Color.Empty;
			this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click_1);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// linkLabel6
			// 
			resources.ApplyResources(this.linkLabel6, "linkLabel6");
			this.linkLabel6.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabel6.HoverColor = System.Drawing.Color.Empty;
			this.linkLabel6.Name = "linkLabel6";
			this.linkLabel6.RegularColor = System.Drawing.Color.Empty;
			this.linkLabel6.Click += new System.EventHandler(this.linkLabel6_Click);
			// 
			// lblCopyright
			// 
			resources.ApplyResources(this.lblCopyright, "lblCopyright");
			this.lblCopyright.Name = "lblCopyright";
			// 
			// linkLabel5
			// 
			resources.ApplyResources(this.linkLabel5, "linkLabel5");
			this.linkLabel5.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabel5.HoverColor = System.Drawing.Color.Empty;
			this.linkLabel5.Name = "linkLabel5";
			this.linkLabel5.RegularColor = System.Drawing.Color.Empty;
			this.linkLabel5.Click += new System.EventHandler(this.linkLabel5_Click_1);
			// 
			// FormAbout
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.linkLabel5);
			this.Controls.Add(this.lblCopyright);
			this.Controls.Add(this.linkLabel6);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.linkLabel8);
			this.Controls.Add(this.linkLabel7);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.linkLabel4);
			this.Controls.Add(this.linkLabel3);
			this.Controls.Add(this.linkLabel2);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblProgramNameVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAbout";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormAbout_Load);
			this.ResumeLayout(false);
		}
	}
}
