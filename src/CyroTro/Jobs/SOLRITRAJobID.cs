/*
 * Wraps a job's integer id so that two instances with the same id compare equal and hash alike.
 * The hash is the id itself, which lets instances serve as dictionary keys.
 */
using System;

namespace CyroTro.Jobs
{
	/// <summary>
	/// Identifica um job do servidor de jobs.
	/// </summary>
	[Serializable]
	public class SOLRITRAJobID
	{
		private readonly int _idJob;

		public SOLRITRAJobID(int idJob)
		{
			_idJob = idJob;
		}

		public int IDJob
		{
			get { return _idJob; }
		}

		public override bool Equals(object obj)
		{
			SOLRITRAJobID other = obj as SOLRITRAJobID;
			return other != null && other._idJob == _idJob;
		}

		public override int GetHashCode()
		{
			return _idJob;
		}

		public override string ToString()
		{
			return _idJob.ToString();
		}
	}
}
