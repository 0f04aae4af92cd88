using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Reflection;

namespace Ventas
{
	/// <summary>
	/// SplashForm thru which an application is loaded
	/// </summary>
	 public class SplashForm : System.Windows.Forms.Form
	{	
		private ImageAttributes attr         = new ImageAttributes();
		private System.Threading.Timer splashTimer = null;
		private Rectangle animPos    = new Rectangle(0,0,0,0);
		private Rectangle splashRegion = new Rectangle(0,0,0,0);
		private Rectangle redrawSrc  = new Rectangle(0,0,0,0);
		private Rectangle splashSrc  = new Rectangle(0,0,0,0);
		/// <summary>
		/// Ticks since Load; with a 100 ms interval, 25 ticks make GetUpMilliseconds return 2500.
		/// </summary>
		private int numUpdates=0;
		private int timerInterval_ms=0;
		private const int kNumAnimationCells=8;

		private System.Windows.Forms.Label labelCopyright;
		private System.Windows.Forms.Label labelVersion;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructs a Splash Form that counts its updates at the given interval.
		/// </summary>
		public SplashForm(int timerInterval)
		{
			timerInterval_ms = timerInterval;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.labelVersion.Text = string.Format("Versión {0}",Assembly.GetExecutingAssembly().GetName().Version.ToString());
            this.labelCopyright.Text = AssemblyCopyright;
        }
        public string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                {
                    return "";
                }
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
        public int GetUpMilliseconds()
		{
			return numUpdates * timerInterval_ms;
		}

		private void SplashForm_Load(object sender, System.EventArgs e)
		{
			System.Threading.TimerCallback tcb = new System.Threading.TimerCallback(this.Draw);
			// The first tick comes after one interval and the rest every interval after that; with
			// an interval of 0 the callback runs once right away, so the count stays at 1.
			splashTimer = new System.Threading.Timer(tcb, null, timerInterval_ms, timerInterval_ms);
		}

		/// <summary>
		/// Has the EventHandler shape so it can be attached directly to whichever event should end
		/// the splash.
		/// </summary>
		public void KillMe(object o, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Runs on a thread-pool thread, not the UI thread, so it only counts and touches no
		/// controls.
		/// </summary>
		protected void Draw(object state)
		{
			numUpdates++;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelCopyright = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.BackColor = System.Drawing.Color.Transparent;
            this.labelCopyright.Location = new System.Drawing.Point(160, 261);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(178, 13);
            this.labelCopyright.TabIndex = 0;
            this.labelCopyright.Text = "Copyright ° @Ejemplo Ltda. 2010";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Location = new System.Drawing.Point(318, 179);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(77, 13);
            this.labelVersion.TabIndex = 1;
            this.labelVersion.Text = "Versión  x.x.x.x";
            // 
            // SplashForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.AntiqueWhite;
            this.BackgroundImage = global::Ventas.Properties.Resources.Splash;
            this.ClientSize = new System.Drawing.Size(500, 300);
            this.ControlBox = false;
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.Color.AntiqueWhite;
            this.Load += new System.EventHandler(this.SplashForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
