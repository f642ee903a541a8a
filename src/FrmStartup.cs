/*
 * A Windows Forms tray program whose Main dispatches on the first command-line switch to setup,
 * download, preview, slideshow or display settings, and otherwise runs a hidden form that shows
 * only a notify icon with a context menu. A named mutex decides whether a tray instance may run.
 * In "/sch" mode the constructor seeds lastUpdate from the registry and starts an hourly timer
 * whose tick opens FrmDownload during the 5 o'clock hour. Menu captions are translated after
 * InitializeComponent creates the items.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;

namespace Desktop.JALRITIXScreensaver
{
	public class FrmStartup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		// Required designer variable.
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MenuItem mnuStart;
		private System.Windows.Forms.MenuItem mnuSetup;
		private System.Windows.Forms.MenuItem mnuUpdate;
		private System.Windows.Forms.MenuItem mnuExit;

		/// <summary>
		/// Main creates it requesting initial ownership. WaitOne(0, false) returns at once: true
		/// when this thread owns it, false when another process holds it, which leads to
		/// Application.Exit instead of a tray form.
		/// </summary>
		private static Mutex s_Mutex;
		private static IntPtr parentHwnd;
		private System.Windows.Forms.PictureBox pictureBox1;
		public Translator translator;

		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Stays DateTime.MinValue unless the "/sch" path or a timer-started download sets it.
		/// </summary>
		private DateTime lastUpdate;

		public FrmStartup()
		{
			InitializeComponent();
			// Only the "/sch" branch starts the timer, so the other modes never check for updates.
			this.timer1.Stop();
			this.translator = new Translator(this);
			this.translateControlCaptions();
		}

		public FrmStartup(bool setupRequired)
		{
			InitializeComponent();
			this.timer1.Stop();
			this.translator = new Translator(this);
			this.translateControlCaptions();

			FrmSetup setup = new FrmSetup(this);
			setup.Show();
		}

		/// <summary>
		/// The argument is matched exactly here, although Main matched it by IndexOf. For example,
		/// "/schX" reaches this constructor but only shows the tray.
		/// </summary>
		public FrmStartup(string scheduleCommand)
		{
			InitializeComponent();
			this.timer1.Stop();
			this.translator = new Translator(this);
			this.translateControlCaptions();

			if( scheduleCommand == "/auto")
			{	// Force Update
				FrmDownload update = new FrmDownload(this);
				update.Show();
			}
			else
			{
				if( scheduleCommand == "/sch")
				{
					RegistryKey subkey=Registry.LocalMachine.OpenSubKey("SOFTWARE\\JALRITIX\\Screensaver");
					// With the key missing, neither a download nor the timer starts.
					if(subkey!=null)
					{
						string lastUpdateString = Convert.ToString(subkey.GetValue("LastUpdate"));

						// Convert.ToString turns an absent value into an empty string, so a
						// missing LastUpdate triggers an immediate download.
						if(lastUpdateString.Trim().Length > 0)
						{	// lastupdate already set
							// DateTime.Parse throws if the stored text is not a date.
							this.lastUpdate		= DateTime.Parse(lastUpdateString);
							this.timer1.Start();
						}
						else
						{
							FrmDownload update = new FrmDownload(this);
							update.Show();

							this.lastUpdate		= DateTime.Now;
							this.timer1.Start();
						}
						subkey.Close();
					}
				}
			}
		}

		/// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmStartup));
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.mnuStart = new System.Windows.Forms.MenuItem();
			this.mnuSetup = new System.Windows.Forms.MenuItem();
			this.mnuUpdate = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenu = this.contextMenu1;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "JALRITIX Screensaver";
			this.notifyIcon1.Visible = true;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuStart,
																						 this.mnuSetup,
																						 this.mnuUpdate,
																						 this.mnuExit});
			// 
			// mnuStart
			// 
			this.mnuStart.Index = 0;
			this.mnuStart.Text = "Start screensaver";
			this.mnuStart.Click += new System.EventHandler(this.mnuStart_Click);
			// 
			// mnuSetup
			// 
			this.mnuSetup.Index = 1;
			this.mnuSetup.Text = "Setup";
			this.mnuSetup.Click += new System.EventHandler(this.mnuSetup_Click);
			// 
			// mnuUpdate
			// 
			this.mnuUpdate.Index = 2;
			this.mnuUpdate.Text = "Update now";
			this.mnuUpdate.Click += new System.EventHandler(this.mnuUpdate_Click);
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 3;
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(152, 112);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;

			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.pictureBox1);

			// 
			// timer1
			// 
			this.timer1.Interval = 3600000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FrmStartup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(152, 112);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmStartup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "JALRITIX Screensaver setup";
			this.Load += new System.EventHandler(this.FrmStartup_Load);
			this.Activated += new System.EventHandler(this.FrmStartup_Activated);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Needs translator assigned, so it runs after the Translator constructor in every
		/// constructor.
		/// </summary>
		private void translateControlCaptions()
		{
			// menu
			this.translator.TranslateMenuCaption(this.mnuStart,		"ctrl_mnuStart");
			this.translator.TranslateMenuCaption(this.mnuSetup,		"ctrl_mnuSetup");
			this.translator.TranslateMenuCaption(this.mnuUpdate,	"ctrl_mnuUpdate");
			this.translator.TranslateMenuCaption(this.mnuExit,		"ctrl_mnuExit");
		}

		[STAThread]
		static void Main(string[] args) 
		{
			s_Mutex  = new Mutex( true, "JALRITIXScreensaver" );

			if( args.Length > 0 )
			{
				parentHwnd = IntPtr.Zero;
			
				// Switches are found by substring, so "/c:1234" still selects setup. Order
				// matters: "/sch" contains "/s", so it is tested before the slideshow branch.
				if( args[0].IndexOf("/c") >= 0 
					|| args[0].IndexOf("/C") >= 0 )
				{	// show setup
					Application.Run( new FrmSetup() );

					RegistryKey runKey=Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
					// The tray starts after setup closes only if the Run key lists the program and
					// the mutex is obtained.
					if(runKey.GetValue("JALRITIXScreensaver") != null 
						&& s_Mutex.WaitOne(0, false))
					{	// task tray needs to startup
						Application.Run( new FrmStartup());
					}
				}
				else
				{
					if( args[0].IndexOf("/d") >= 0 )
					{	// show selection
						Application.Run( new FrmDownload() );
					}
					else
					{
						if( args[0] == "/p" )
						{	// show preview in window
							// Only an exact "/p" gets here; args[1] is parsed as an unsigned
							// window handle for the preview.
							Application.Run( new FrmPreview(new IntPtr(uint.Parse(args[1]))) );
						}
						else
						{
							if( args[0].IndexOf("/sch") >= 0 || args[0].IndexOf("/auto") >= 0 )
							{
								if( !s_Mutex.WaitOne(0, false) )
								{
									Application.Exit();
								}
								else
								{
									Application.Run( new FrmStartup(args[0]));
								}
							}
							else 
							{
								if( args[0].IndexOf("/s") >= 0 
									|| args[0].IndexOf("/S") >= 0 )
								{	// start SlideShow
									Process p = new Process();
									// Resolved against the program's own folder, and Main blocks
									// until the slideshow exits.
									p.StartInfo.FileName=System.IO.Path.Combine(Application.StartupPath,"slideshbo.exe");
									p.Start();
									p.WaitForExit();
								}
								else 
								{
									if( args[0].IndexOf("/i") >= 0 )
									{	// show display settings
										Process p = new Process();
										p.StartInfo.FileName="RUNDLL32.EXE";
										p.StartInfo.Arguments="SHELL32.DLL,Control_RunDLL DESK.CPL,@0,1";
										p.Start();
									}
									else
									{ 
										// Any unmatched switch behaves like no arguments: tray
										// plus setup window.
										if( !s_Mutex.WaitOne(0, false) )
										{
											Application.Exit();
										}
										else
										{
											Application.Run( new FrmStartup(true));
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				if( !s_Mutex.WaitOne(0, false) )
				{
					Application.Exit();
				}
				else
				{
					Application.Run( new FrmStartup(true));
				}
			}
		}

		/// <summary>
		/// Returns true only for two or more matching processes, since the current process counts
		/// itself.
		/// </summary>
		static bool CheckForDuplicateProcess(string processName)
		{
			Process[] myProcesses = Process.GetProcesses();
			int numberOfInstances = 0;
			foreach (Process p in myProcesses)
			{
				if ( p.ProcessName.Equals(processName) )
				{
					++numberOfInstances;
				}
			}
			// your exe will be always running so there will always be one
			if ( numberOfInstances > 1 ) 
			{
				return true;
			}

			return false;
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			this.notifyIcon1.Visible = false;
			Application.Exit();
		}

		private void FrmStartup_Activated(object sender, System.EventArgs e)
		{
			// hide form
			this.Visible = false;
		}


		private void mnuSetup_Click(object sender, System.EventArgs e)
		{
			FrmSetup setup = new FrmSetup(this);
			setup.Show();
		}

		private void FrmStartup_Load(object sender, System.EventArgs e)
		{
			// hide form
			this.Visible = false;
			this.notifyIcon1.Visible = true;
		}

		private void mnuUpdate_Click(object sender, System.EventArgs e)
		{
			FrmDownload update = new FrmDownload(this);
			update.Show();
		}

		private void mnuStart_Click(object sender, System.EventArgs e)
		{
			// start slideshbo.exe
			Process p = new Process();
			p.StartInfo.FileName="slideshbo.exe";
			p.Start();
			// Releases the Process object, not the started program.
			p.Dispose();
		}


		private void moveTimer_Tick(object sender, System.EventArgs e)
		{}

		/// <summary>
		/// Interval is 3600000 ms, so this ticks hourly. Days &gt; 0 needs a full 24 hours: with
		/// lastUpdate at 05:20 yesterday, a 05:10 tick sees 23h50m and skips, and the next chance
		/// is tomorrow.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (DateTime.Now.Hour == 5)
			{
				// MinValue means no update was ever recorded, so one starts at once.
				if (lastUpdate != DateTime.MinValue)
				{
					if (DateTime.Now.Subtract(lastUpdate).Days > 0)
					{
						// start update
						FrmDownload update = new FrmDownload(this);
						update.Show();

						this.lastUpdate		= DateTime.Now;
					}
				}
				else
				{
					// start update
					FrmDownload update = new FrmDownload(this);
					update.Show();

					this.lastUpdate		= DateTime.Now;
				}
			}
		}
	}
}
