using System;
using System.Threading;

namespace CyroTro.Jobs
{
	/// <summary>
	/// Acompanha um job: ProgressChanged a cada mudança do andamento e Finished uma vez, quando o
	/// job termina. Os eventos vêm de outra thread.
	/// </summary>
	public class SOLRITRAJobNotification : IDisposable
	{
		private const int PollInterval = 250;
		private readonly SOLRITRAJobID _jobID;
		private readonly Client.SOLRITRAContext _context;
		private Timer _timer;
		private bool _finished;
		private int _progress = -1;
		private string _progressText = "";
		private SOLRITRAJobStatus? _status;

		public event EventHandler Finished;
		public event EventHandler ProgressChanged;

		private SOLRITRAJobNotification(SOLRITRAJobID jobID)
		{
			_jobID = jobID;
			_context = Client.SOLRITRASession.Context;
		}

		/// <summary>
		/// A notificação do job; sem job (null), Start termina logo.
		/// </summary>
		public static SOLRITRAJobNotification GetNotification(SOLRITRAJobID jobID)
		{
			return new SOLRITRAJobNotification(jobID);
		}

		public SOLRITRAJobID JobID
		{
			get { return _jobID; }
		}

		public int Progress
		{
			get { return _progress < 0 ? 0 : _progress; }
		}

		public string ProgressText
		{
			get { return _progressText; }
		}

		/// <summary>
		/// A última situação lida do job.
		/// </summary>
		public SOLRITRAJobStatus? Status
		{
			get { return _status; }
		}

		public bool IsFinished
		{
			get { return _finished; }
		}

		public void Start()
		{
			lock (this)
			{
				if (_timer != null || _finished)
					return;
				_timer = new Timer(Poll, null, 0, Timeout.Infinite);
			}
		}

		private void Poll(object state)
		{
			bool finished;
			bool changed = false;
			try
			{
				SOLRITRAJobInfo job = null;
				if (_jobID != null)
					job = GetJob(out changed);
				finished = job == null || (job.Status.HasValue && SOLRITRAJobUtils.IsFinished(job.Status.Value));
			}
			catch (Exception)
			{
				finished = true;
			}
			if (changed && ProgressChanged != null)
				Raise(ProgressChanged);
			lock (this)
			{
				if (_timer == null)
					return;
				if (finished)
				{
					_finished = true;
					_timer.Dispose();
					_timer = null;
				}
				else
					_timer.Change(PollInterval, Timeout.Infinite);
			}
			if (finished && Finished != null)
				Raise(Finished);
		}

		/// <summary>
		/// Um erro de quem recebe o evento não derruba a thread do timer (e o programa).
		/// </summary>
		private void Raise(EventHandler handler)
		{
			try
			{
				handler(this, EventArgs.Empty);
			}
			catch (Exception)
			{
			}
		}

		private SOLRITRAJobInfo GetJob(out bool changed)
		{
			IRMSJobServer server = SOLRITRABroker.CreateServer<IRMSJobServer>("SOLRITRAJobServer");
			System.Data.DataRow row = server.GetJob(_context, _jobID);
			changed = false;
			if (row == null)
				return null;
			SOLRITRAJobInfo job = new SOLRITRAJobInfo();
			job.LoadFromRow(row);
			string text;
			int progress = server.GetProgress(_context, _jobID, out text);
			if (job.Status.HasValue && SOLRITRAJobUtils.IsFinished(job.Status.Value))
				progress = 100;
			changed = progress != _progress || text != _progressText || job.Status != _status;
			_progress = progress;
			_progressText = text ?? "";
			_status = job.Status;
			return job;
		}

		public void Dispose()
		{
			lock (this)
			{
				if (_timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}
			}
		}
	}
}
