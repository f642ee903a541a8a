using System;
using System.Windows.Forms;

namespace Desktop.JALRITIXScreensaver
{
	public class FrmDownload : System.Windows.Forms.Form
	{
		public FrmDownload()
		{
		}

		public FrmDownload(FrmStartup parent)
		{
		}
	}
}
