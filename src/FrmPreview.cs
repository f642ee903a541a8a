using System;
using System.Windows.Forms;

namespace Desktop.JALRITIXScreensaver
{
	public class FrmPreview : System.Windows.Forms.Form
	{
		public FrmPreview(IntPtr parentHandle)
		{
		}
	}
}
