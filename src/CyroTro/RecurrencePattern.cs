using System;
using System.Globalization;

namespace CyroTro
{
	/// <summary>
	/// Unidade da repetição de um job agendado.
	/// </summary>
	public enum RecurrenceUnit
	{
		Minutos,
		Horas,
		Dias,
		Semanas,
		Meses
	}

	/// <summary>
	/// Padrão de repetição de um job agendado: a cada Interval unidades a partir da data
	/// programada, até EndDate quando há uma.
	/// </summary>
	[Serializable]
	public class RecurrencePattern
	{
		private RecurrenceUnit _unit = RecurrenceUnit.Dias;
		private int _interval = 1;
		private DateTime? _endDate;

		public RecurrencePattern()
		{
		}

		public RecurrencePattern(RecurrenceUnit unit, int interval, DateTime? endDate)
		{
			Unit = unit;
			Interval = interval;
			_endDate = endDate;
		}

		public RecurrenceUnit Unit
		{
			get { return _unit; }
			set { _unit = value; }
		}

		public int Interval
		{
			get { return _interval; }
			set
			{
				if (value < 1)
					throw new SOLRITRAException("O intervalo da repetição deve ser maior que zero.");
				_interval = value;
			}
		}

		public DateTime? EndDate
		{
			get { return _endDate; }
			set { _endDate = value; }
		}

		/// <summary>
		/// A primeira ocorrência depois de after, contando de start; null quando passa da data
		/// final.
		/// </summary>
		public DateTime? GetNextDate(DateTime start, DateTime after)
		{
			DateTime next = start;
			int steps = 0;
			while (next <= after)
			{
				steps++;
				next = Add(start, steps);
			}
			if (_endDate.HasValue && next > _endDate.Value)
				return null;
			return next;
		}

		private DateTime Add(DateTime start, int steps)
		{
			int n = steps * _interval;
			switch (_unit)
			{
				case RecurrenceUnit.Minutos: return start.AddMinutes(n);
				case RecurrenceUnit.Horas: return start.AddHours(n);
				case RecurrenceUnit.Semanas: return start.AddDays(7 * n);
				case RecurrenceUnit.Meses: return start.AddMonths(n);
				default: return start.AddDays(n);
			}
		}

		/// <summary>
		/// Texto guardado com o job: "Unidade;Intervalo;DataFinal".
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", _unit, _interval,
				_endDate.HasValue ? _endDate.Value.ToString("s", CultureInfo.InvariantCulture) : "");
		}

		/// <summary>
		/// O padrão guardado por ToString; null para um texto vazio (job sem repetição).
		/// </summary>
		public static RecurrencePattern Parse(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			string[] parts = text.Split(';');
			RecurrencePattern pattern = new RecurrencePattern();
			pattern.Unit = (RecurrenceUnit)Enum.Parse(typeof(RecurrenceUnit), parts[0]);
			pattern.Interval = int.Parse(parts[1], CultureInfo.InvariantCulture);
			if (parts.Length > 2 && parts[2] != "")
				pattern.EndDate = DateTime.Parse(parts[2], CultureInfo.InvariantCulture);
			return pattern;
		}
	}
}
