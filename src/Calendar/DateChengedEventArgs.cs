/*
 * Event data carrying one DateTime value, NewDate, set by the constructor and writable afterwards.
 */
using System;

namespace CyroTro.WinForms.Calendar
{
  public class DateChengedEventArgs : EventArgs
  {
    private DateTime newDate;

    public DateTime NewDate
    {
      get { return newDate; }
      set { newDate = value; }
    }

    public DateChengedEventArgs(DateTime newDate)
    {
      NewDate = newDate;
    }
  }
}
