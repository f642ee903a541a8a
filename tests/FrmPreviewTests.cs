using System;
using System.Windows.Forms;
using Xunit;

namespace Desktop.JALRITIXScreensaver.Tests
{
	public class FrmPreviewTests
	{
		class Preview : FrmPreview
		{
			public Preview(IntPtr parentHandle) : base(parentHandle)
			{
			}

			public CreateParams Params
			{
				get { return this.CreateParams; }
			}
		}

		const int WS_CHILD = 0x40000000;

		[Fact]
		public void PreviewIsAChildOfTheDialogsWindowOnlyWithAHandle()
		{
			CreateParams child = new Preview(new IntPtr(4711)).Params;
			Assert.Equal(new IntPtr(4711), child.Parent);
			Assert.Equal(WS_CHILD, child.Style & WS_CHILD);

			CreateParams plain = new Preview(IntPtr.Zero).Params;
			Assert.Equal(IntPtr.Zero, plain.Parent);
			Assert.Equal(0, plain.Style & WS_CHILD);
		}
	}
}
