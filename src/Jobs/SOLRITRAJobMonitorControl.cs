/*
 * Holds the seven WinForms controls that show one job notification in a monitor, together with
 * that notification and the row where its controls start. Every control's Tag points back to this
 * holder, so a handler can go from the clicked control to its job. Dispose first detaches each
 * control from its parent and then disposes it.
 */
using System;
using System.Windows.Forms;
using CyroTro.Jobs;

namespace CyroTro.WinForms.Jobs
{
	internal class SOLRITRAJobMonitorControl : IDisposable
	{
		internal readonly PictureBox PictureBox = new PictureBox();
		internal readonly Label TitleLabel = new Label();
		internal readonly ProgressBar ProgressBar = new ProgressBar();
		internal readonly Button CancelButton = new Button();
		internal readonly Button InfoButton = new Button();
		internal readonly Button RemoveButton = new Button();
		internal readonly Label ProgressLabel = new Label();

		internal readonly SOLRITRAJobNotification Notification;
		internal readonly int StartRow;

		/// <summary>
		/// Tags are set here, once, so they refer to this holder for the whole life of the
		/// controls.
		/// </summary>
		internal SOLRITRAJobMonitorControl(SOLRITRAJobNotification notification, int startRow)
		{
			this.Notification = notification;
			this.StartRow = startRow;

			this.PictureBox.Tag = this;
			this.TitleLabel.Tag = this;
			this.ProgressBar.Tag = this;
			this.CancelButton.Tag = this;
			this.InfoButton.Tag = this;
			this.RemoveButton.Tag = this;
			this.ProgressLabel.Tag = this;
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Clearing Parent takes each control out of its container's collection before
			// disposal, so the container is not left holding a disposed control.
			this.PictureBox.Parent = null;
			this.TitleLabel.Parent = null;
			this.ProgressBar.Parent = null;
			this.CancelButton.Parent = null;
			this.InfoButton.Parent = null;
			this.RemoveButton.Parent = null;
			this.ProgressLabel.Parent = null;

			this.PictureBox.Dispose();
			this.TitleLabel.Dispose();
			this.ProgressBar.Dispose();
			this.CancelButton.Dispose();
			this.InfoButton.Dispose();
			this.RemoveButton.Dispose();
			this.ProgressLabel.Dispose();
		}

		#endregion
	}
}
