/*
 * Shows the tray form's logo on a borderless black 152 by 112 form, which CreateParams makes a
 * child of the given window when its handle is nonzero.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Desktop.JALRITIXScreensaver
{
	/// <summary>
	/// The preview, drawn as a child of the little window of Windows' screensaver dialog.
	/// </summary>
	public class FrmPreview : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private IntPtr parentHandle;

		public FrmPreview(IntPtr parentHandle)
		{
			// CreateParams reads this when the window handle is created, so it must be set first.
			this.parentHandle = parentHandle;
			InitializeComponent();
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// A zero handle leaves an ordinary top-level form.
				if (this.parentHandle != IntPtr.Zero)
				{	// child window of the dialog's preview window
					cp.Parent = this.parentHandle;
					cp.Style |= 0x40000000;	// WS_CHILD
				}
				return cp;
			}
		}

		private void InitializeComponent()
		{
			// the logo of the tray form
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmStartup));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(152, 112);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// FrmPreview
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(152, 112);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FrmPreview";
			this.ShowInTaskbar = false;
			this.Text = "JALRITIX Screensaver preview";
			this.ResumeLayout(false);
		}
	}
}
