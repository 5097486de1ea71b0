// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// Prints the appointments of the selected days (the active day's month when none is
    /// selected) as a list: a bold line per day, then one line per appointment.
    /// </summary>
    public class UltraSchedulePrintDocument : PrintDocument
    {
        private List<KeyValuePair<string, bool>> lines;
        private int nextLine;

        public UltraSchedulePrintDocument(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public UltraCalendarInfo CalendarInfo { get; set; }

        /// <summary>Kept for the designer; the printed list has no colours.</summary>
        public UltraCalendarLook CalendarLook { get; set; }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            lines = new List<KeyValuePair<string, bool>>();
            nextLine = 0;
            if (CalendarInfo == null)
                return;
            List<DateTime> days = CalendarInfo.SelectedDateRanges.Days();
            if (days.Count == 0)
            {
                DateTime active = CalendarInfo.ActiveDay.Date;
                for (DateTime d = new DateTime(active.Year, active.Month, 1); d.Month == active.Month; d = d.AddDays(1))
                    days.Add(d);
            }
            foreach (DateTime day in days)
            {
                List<Appointment> appointments = CalendarInfo.GetAppointments(day, day.AddDays(1));
                if (appointments.Count == 0)
                    continue;
                lines.Add(new KeyValuePair<string, bool>(day.ToString("D", CultureInfo.CurrentCulture), true));
                foreach (Appointment a in appointments)
                    lines.Add(new KeyValuePair<string, bool>(a.AllDay ? "        " + a.Subject
                        : string.Format("{0} - {1}  {2}", UltraScheduleControlBase.TimeText(a.Start), UltraScheduleControlBase.TimeText(a.End), a.Subject), false));
            }
        }

        /// <summary>
        /// Each page is drawn as plain text only, a bold line for each day and one line for each
        /// appointment, and nothing is drawn from CalendarLook; the Infragistics print document
        /// instead draws the schedule as calendar views in the chosen print style.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
            using (Font bold = new Font(font, FontStyle.Bold))
            {
                float y = e.MarginBounds.Top;
                float height = font.GetHeight(e.Graphics) + 2;
                while (nextLine < lines.Count && y + height <= e.MarginBounds.Bottom)
                {
                    KeyValuePair<string, bool> line = lines[nextLine++];
                    if (line.Value && y > e.MarginBounds.Top)
                        y += height / 2;
                    e.Graphics.DrawString(line.Key, line.Value ? bold : font, Brushes.Black,
                        new RectangleF(e.MarginBounds.Left, y, e.MarginBounds.Width, height));
                    y += height;
                }
            }
            e.HasMorePages = nextLine < lines.Count;
        }
    }
}
