using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Desktop.JALRITIXScreensaver.Tests
{
	public class FrmSetupTests
	{
		const string RunKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";

		[Fact]
		public void OkWritesTheRunEntryWhenCheckedAndRemovesItWhenNot()
		{
			using (new DataFolder(""))
			{
				// The host's part: Windows always has the Run key.
				Registry.LocalMachine.CreateSubKey(RunKey).Close();

				Assert.False(clickOk(true));
				Assert.EndsWith("\" /sch", (string)Registry.LocalMachine.OpenSubKey(RunKey).GetValue("JALRITIXScreensaver"));
				Assert.NotNull(Registry.LocalMachine.OpenSubKey("SOFTWARE\\JALRITIX\\Screensaver"));

				Assert.True(clickOk(false));
				Assert.Null(Registry.LocalMachine.OpenSubKey(RunKey).GetValue("JALRITIXScreensaver"));
			}
		}

		/// Shows the setup, sets its box and clicks OK; returns whether the box started checked.
		static bool clickOk(bool check)
		{
			using (FrmSetup setup = new FrmSetup())
			{
				setup.Show();
				CheckBox chkStartup = DataFolder.Field<CheckBox>(setup, "chkStartup");
				bool wasChecked = chkStartup.Checked;
				chkStartup.Checked = check;
				DataFolder.Field<Button>(setup, "btnOK").PerformClick();
				return wasChecked;
			}
		}
	}
}
