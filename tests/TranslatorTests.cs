using System.Windows.Forms;
using Xunit;

namespace Desktop.JALRITIXScreensaver.Tests
{
	public class TranslatorTests
	{
		[Fact]
		public void TrayMenuTakesCaptionsFromScreensaverXml()
		{
			using (new DataFolder("<ctrl_mnuStart>Bildschirmschoner starten</ctrl_mnuStart>"))
			using (FrmStartup tray = new FrmStartup())
			{
				Assert.Equal("Bildschirmschoner starten", DataFolder.Field<MenuItem>(tray, "mnuStart").Text);
				// An id that the file lacks keeps the designer caption.
				Assert.Equal("Setup", DataFolder.Field<MenuItem>(tray, "mnuSetup").Text);
			}
		}
	}
}
