/*
 * Stores start and end DateTimes, refusing an end before the start, and tests whether a day lies
 * between them.
 */
using System;

namespace CyroTro.WinForms.Calendar
{
  // classe que agurda o inicio e a data final de um span
  public class DateSpan
  {
    private DateTime start;
    private DateTime end;

    public DateTime Start
    {
      get { return start; }
      private set { start = value; }
    }

    public DateTime End
    {
      get { return end; }
      private set { end = value; }
    }

    public DateSpan(DateTime start, DateTime end)
    {
      if (end < start)
        throw new ArgumentException(start.ToString() + "não vem antes de " + end.ToString());

      Start = start;
      End = end;
    }

    /// <summary>
    /// Only the day part of date is compared, against the full bounds, with both ends inclusive; a
    /// Start of 10:00 makes that same day test false.
    /// </summary>
    public bool Contains(DateTime date)
    {
      return date.Date >= Start && date.Date <= End;
    }
  }
}
