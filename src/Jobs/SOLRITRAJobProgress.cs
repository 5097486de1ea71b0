/*
 * Shows the progress of the job identified by JobID. The data comes from a SOLRITRAJobNotification
 * that Start creates and subscribes to. Notification events may arrive off the UI thread, so every
 * control update goes through RunOnUI, which marshals with BeginInvoke when needed. Cancel only
 * flags the state and asks the job client to kill the job. The end is signalled by the
 * notification's Finished, which sets IsFinished and raises this control's Finished. JobID must be
 * set before Start, and Start may be called again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.Jobs;

namespace CyroTro.WinForms.Jobs
{
	/// <summary>
	/// O andamento de um job em execução: barra de progresso e texto do processo. Finished vem
	/// quando o job termina (de outra thread).
	/// </summary>
	public class SOLRITRAJobProgress : UserControl
	{
		private Label lblText;
		private ProgressBar progressBar;
		private Label lblStatus;
		private SOLRITRAJobID _jobID;
		private SOLRITRAJobNotification _notification;
		private bool _isCanceling;
		private bool _isFinished;

		public event EventHandler Finished;

		public SOLRITRAJobProgress()
		{
			lblText = new Label();
			lblText.Location = new Point(16, 24);
			lblText.Size = new Size(440, 20);
			lblText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblText.Name = "lblText";
			lblText.Text = "Aguardando o início da execução...";

			progressBar = new ProgressBar();
			progressBar.Location = new Point(16, 50);
			progressBar.Size = new Size(440, 22);
			progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			progressBar.Name = "progressBar";

			lblStatus = new Label();
			lblStatus.Location = new Point(16, 80);
			lblStatus.Size = new Size(440, 20);
			lblStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblStatus.Name = "lblStatus";

			Controls.AddRange(new Control[] { lblText, progressBar, lblStatus });
			Size = new Size(472, 120);
		}

		public SOLRITRAJobID JobID
		{
			get { return _jobID; }
			set { _jobID = value; }
		}

		public bool IsCanceling
		{
			get { return _isCanceling; }
		}

		public bool IsFinished
		{
			get { return _isFinished; }
		}

		/// <summary>
		/// O andamento mostrado (0 a 100).
		/// </summary>
		public int Progress
		{
			get { return progressBar.Value; }
		}

		/// <summary>
		/// Passa a acompanhar o job de JobID (de novo, depois de um "Executar novamente").
		/// </summary>
		public void Start()
		{
			// The previous notification is disposed before a new one is created.
			// Notification_Finished also ignores any sender other than the current one.
			StopNotification();
			_isCanceling = false;
			_isFinished = false;
			progressBar.Value = 0;
			lblText.Text = "Aguardando o início da execução...";
			lblStatus.Text = "";
			_notification = SOLRITRAJobNotification.GetNotification(_jobID);
			_notification.ProgressChanged += Notification_ProgressChanged;
			_notification.Finished += Notification_Finished;
			_notification.Start();
		}

		/// <summary>
		/// Pede ao servidor que interrompa o job.
		/// </summary>
		public void Cancel()
		{
			if (_isFinished || _isCanceling)
				return;
			_isCanceling = true;
			lblStatus.Text = "Interrompendo...";
			SOLRITRAJobClient.KillJob(_jobID);
		}

		private void Notification_ProgressChanged(object sender, EventArgs e)
		{
			SOLRITRAJobNotification notification = (SOLRITRAJobNotification)sender;
			RunOnUI(delegate
			{
				// Clamped to the range 0 to 100 because ProgressBar rejects values outside it. For
				// example, 130 shows 100 and -5 shows 0.
				progressBar.Value = Math.Max(0, Math.Min(100, notification.Progress));
				if (!string.IsNullOrEmpty(notification.ProgressText))
					lblText.Text = notification.ProgressText;
				// While canceling, the status text set by Cancel is kept instead of being replaced
				// by the status name.
				if (notification.Status.HasValue && !_isCanceling)
					lblStatus.Text = SOLRITRAJobUtils.GetStatusName(notification.Status.Value);
			});
		}

		private void Notification_Finished(object sender, EventArgs e)
		{
			// A finish reported by a notification that is no longer the current one is ignored.
			if (sender != _notification)
				return;
			_isFinished = true;
			RunOnUI(delegate { progressBar.Value = 100; });
			// Finished is raised on the notifying thread, not marshalled like the UI updates, so
			// handlers that touch controls must marshal on their own.
			if (Finished != null)
				Finished(this, EventArgs.Empty);
		}

		private void RunOnUI(MethodInvoker method)
		{
			// Events that arrive after disposal are dropped. The InvalidOperationException that
			// BeginInvoke can throw when the handle is gone is swallowed for the same reason.
			if (IsDisposed)
				return;
			if (InvokeRequired)
			{
				try
				{
					BeginInvoke(method);
				}
				catch (InvalidOperationException)
				{
				}
			}
			else
				method();
		}

		private void StopNotification()
		{
			if (_notification != null)
			{
				_notification.Dispose();
				_notification = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Releases the notification together with the control.
			if (disposing)
				StopNotification();
			base.Dispose(disposing);
		}
	}
}
