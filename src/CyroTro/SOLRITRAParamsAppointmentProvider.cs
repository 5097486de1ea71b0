using System;
using System.Drawing;
using CyroTro.WinForms;

namespace CyroTro
{
	/// <summary>
	/// Parâmetros do envio das linhas de uma visão para a agenda: a coluna de data, o texto e a
	/// cor dos compromissos, e o filtro com que a visão foi lida.
	/// </summary>
	[Serializable]
	public class SOLRITRAParamsAppointmentProvider : SOLRITRAParamsProc
	{
		private string _targetActionName;

		public string DateColumn { get; set; }

		public string Description { get; set; }

		public Color Color { get; set; }

		/// <summary>
		/// O filtro SQL da visão; os valores dos seus parâmetros estão em Parameters.
		/// </summary>
		public string Filter { get; set; }

		public object[] Parameters { get; set; }

		/// <summary>
		/// A coluna cujo valor é o texto de cada compromisso; vazia, o texto é Description.
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// A action da visão; dela vem o servidor de dados das linhas.
		/// </summary>
		public string TargetActionName
		{
			get { return _targetActionName; }
			set
			{
				_targetActionName = value;
				SOLRITRAActionView view = string.IsNullOrEmpty(value) ? null : SOLRITRABroker.CreateAction(value) as SOLRITRAActionView;
				DataServerName = view != null ? view.DataServerName : null;
			}
		}

		public string DataServerName { get; set; }
	}
}
