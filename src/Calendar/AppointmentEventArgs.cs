/*
 * Event data that carries a single scheduler Appointment, set by the constructor and readable or
 * replaceable through the Appointment property.
 */
using System;
using Infragistics.Win.UltraWinSchedule;

namespace CyroTro.WinForms.Calendar
{
  public class AppointmentEventArgs : EventArgs
  {
    private Appointment appointment;

    public AppointmentEventArgs(Appointment appointment)
    {
      this.Appointment = appointment;
    }

    public Appointment Appointment
    {
      get { return appointment; }
      set { appointment = value; }
    }
  }
}
