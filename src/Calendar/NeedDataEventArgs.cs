using System;

namespace CyroTro.WinForms.Calendar
{
  /// <summary>
  /// Asks the host for the appointments from Start to End; the host answers in DataSource.
  /// </summary>
  public class NeedDataEventArgs : EventArgs
  {
    private DateTime start;
    private DateTime end;
    private object dataSource;

    public DateTime Start
    {
      get { return start; }
    }

    public DateTime End
    {
      get { return end; }
    }

    public object DataSource
    {
      get { return dataSource; }
      set { dataSource = value; }
    }

    public NeedDataEventArgs(DateTime start, DateTime end)
    {
      this.start = start;
      this.end = end;
    }
  }
}
