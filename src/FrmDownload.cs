using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace Desktop.JALRITIXScreensaver
{
	/// <summary>
	/// The update: fetches Screensaver.xml and the pictures it lists from the update address
	/// into the data folder, listing each file with its state.
	/// </summary>
	public class FrmDownload : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstFiles;
		private System.Windows.Forms.Button btnClose;
		private Translator translator;

		public FrmDownload()
		{
			InitializeComponent();
			this.translator = new Translator(this);
			this.translateControlCaptions();
		}

		public FrmDownload(FrmStartup parent)
		{
			InitializeComponent();
			this.translator = parent.translator;
			this.translateControlCaptions();
		}

		private void InitializeComponent()
		{
			this.lstFiles = new System.Windows.Forms.ListBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstFiles
			// 
			this.lstFiles.Location = new System.Drawing.Point(12, 12);
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.Size = new System.Drawing.Size(360, 160);
			this.lstFiles.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(297, 180);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FrmDownload
			// 
			this.ClientSize = new System.Drawing.Size(384, 215);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lstFiles,
																		  this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FrmDownload";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "JALRITIX Screensaver update";
			this.Shown += new System.EventHandler(this.FrmDownload_Shown);
			this.ResumeLayout(false);
		}

		private void translateControlCaptions()
		{
			this.translator.TranslateControlCaption(this.btnClose);
		}

		private void FrmDownload_Shown(object sender, System.EventArgs e)
		{
			string updateUrl = ConfigurationManager.AppSettings["UpdateUrl"];
			string dataPath = Path.Combine(Application.StartupPath, "JALRITIX/ScreensaverData");
			WebClient client = new WebClient();
			try
			{
				Directory.CreateDirectory(dataPath);
				this.download(client, updateUrl, dataPath, "Screensaver.xml");

				XmlDocument xScreensaver = new XmlDocument();
				xScreensaver.XmlResolver = null;
				xScreensaver.Load(Path.Combine(dataPath, "Screensaver.xml"));
				foreach (XmlNode xPicture in xScreensaver.SelectNodes("Screensaver/Pictures/Picture"))
				{
					this.download(client, updateUrl, dataPath, xPicture.InnerText);
				}

				// all arrived: FrmStartup's schedule reads this back with DateTime.Parse
				RegistryKey subkey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\JALRITIX\\Screensaver");
				subkey.SetValue("LastUpdate", DateTime.Now.ToString("s"));
				subkey.Close();
			}
			catch (Exception ex)
			{
				this.lstFiles.Items.Add(ex.Message);
			}
		}

		private void download(WebClient client, string updateUrl, string dataPath, string fileName)
		{
			int index = this.lstFiles.Items.Add(fileName + ": downloading");
			this.lstFiles.Refresh();
			// fetched whole before it is written, so a failed download leaves the old file
			byte[] data = client.DownloadData(updateUrl + fileName);
			File.WriteAllBytes(Path.Combine(dataPath, fileName), data);
			this.lstFiles.Items[index] = fileName + ": done";
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
