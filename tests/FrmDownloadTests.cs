using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Desktop.JALRITIXScreensaver.Tests
{
	public class FrmDownloadTests
	{
		const string ProgramKey = "SOFTWARE\\JALRITIX\\Screensaver";

		[Fact]
		public void DownloadLandsTheFilesAndSetsLastUpdateOnlyWhenAllArrived()
		{
			using (new DataFolder(""))
			{
				Registry.LocalMachine.DeleteSubKeyTree(ProgramKey, false);

				// nothing listens at the test's UpdateUrl yet
				Assert.Contains("Screensaver.xml: downloading", download());
				Assert.Null(Registry.LocalMachine.OpenSubKey(ProgramKey));

				Dictionary<string, string> files = new Dictionary<string, string>();
				files["/Screensaver.xml"] = "<Screensaver><Pictures><Picture>a.png</Picture></Pictures></Screensaver>";
				files["/a.png"] = "picture";
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:8766/");
				listener.Start();
				new Thread(() =>
				{
					try
					{
						while (true)
						{
							HttpListenerContext context = listener.GetContext();
							byte[] body = Encoding.UTF8.GetBytes(files[context.Request.Url.AbsolutePath]);
							context.Response.OutputStream.Write(body, 0, body.Length);
							context.Response.Close();
						}
					}
					catch (HttpListenerException)
					{	// the listener is closed
					}
				}) { IsBackground = true }.Start();
				try
				{
					Assert.Equal(new[] { "Screensaver.xml: done", "a.png: done" }, download());
				}
				finally
				{
					listener.Close();
				}
				Assert.Equal("picture", File.ReadAllText(Path.Combine(DataFolder.Data, "a.png")));
				Assert.Contains("Pictures", File.ReadAllText(Path.Combine(DataFolder.Data, "Screensaver.xml")));
				System.DateTime.Parse((string)Registry.LocalMachine.OpenSubKey(ProgramKey).GetValue("LastUpdate"));
			}
		}

		[Fact]
		public void ScheduledStartDownloadsAtOnceOnlyWithoutLastUpdate()
		{
			using (new DataFolder(""))
			{
				RegistryKey subkey = Registry.LocalMachine.CreateSubKey(ProgramKey);
				subkey.DeleteValue("LastUpdate", false);
				Assert.True(scheduledStartOpensDownload());

				subkey.SetValue("LastUpdate", "2026-12-01T05:10:00");
				Assert.False(scheduledStartOpensDownload());
			}
		}

		/// Shows the download window as /d does; returns its list once it is done.
		static string[] download()
		{
			using (FrmDownload update = new FrmDownload())
			{
				update.Show();
				Application.DoEvents();
				return DataFolder.Field<ListBox>(update, "lstFiles").Items.Cast<string>().ToArray();
			}
		}

		static bool scheduledStartOpensDownload()
		{
			using (FrmStartup tray = new FrmStartup("/sch"))
			{
				FrmDownload update = Application.OpenForms.OfType<FrmDownload>().FirstOrDefault();
				if (update != null)
				{
					update.Close();
				}
				return update != null;
			}
		}
	}
}
