// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    public enum ViewStyle
    {
        Default,
        Office2007
    }

    public enum OwnerNavigationStyle
    {
        Default,
        ColumnAppointment
    }

    /// <summary>The look the views share: Office2007 gives them blue headers and borders.</summary>
    public class UltraCalendarLook : Component
    {
        private ViewStyle viewStyle;

        internal event EventHandler Changed;

        public UltraCalendarLook(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public ViewStyle ViewStyle
        {
            get { return viewStyle; }
            set
            {
                viewStyle = value;
                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            }
        }

        internal Color HeaderColor
        {
            get { return viewStyle == ViewStyle.Office2007 ? Color.FromArgb(213, 228, 242) : SystemColors.Control; }
        }

        internal Color BorderColor
        {
            get { return viewStyle == ViewStyle.Office2007 ? Color.FromArgb(141, 174, 217) : SystemColors.ControlDark; }
        }

        internal Color ShadeColor
        {
            get { return viewStyle == ViewStyle.Office2007 ? Color.FromArgb(230, 237, 247) : SystemColors.ControlLight; }
        }
    }

    /// <summary>An appointment as a view lays it out.</summary>
    internal class AppointmentBox
    {
        public Rectangle Bounds;
        public Appointment Appointment;
        public string Text;
        public bool Timed;
    }

    /// <summary>What the three views share: the calendar, the look, and finding appointments by point.</summary>
    public abstract class UltraScheduleControlBase : Control, ISupportInitialize
    {
        private UltraCalendarInfo calendarInfo;
        private UltraCalendarLook calendarLook;
        private static readonly UltraCalendarLook defaultLook = new UltraCalendarLook(null);

        internal UltraScheduleControlBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                     ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
        }

        /// <summary>The views open no appointment dialog of their own; double clicks are left to handlers.</summary>
        public bool AutoAppointmentDialog { get; set; }

        public UltraCalendarInfo CalendarInfo
        {
            get { return calendarInfo; }
            set
            {
                if (calendarInfo != null)
                    calendarInfo.Changed -= Calendar_Changed;
                calendarInfo = value;
                if (calendarInfo != null)
                    calendarInfo.Changed += Calendar_Changed;
                Invalidate();
            }
        }

        public UltraCalendarLook CalendarLook
        {
            get { return calendarLook; }
            set
            {
                if (calendarLook != null)
                    calendarLook.Changed -= Calendar_Changed;
                calendarLook = value;
                if (calendarLook != null)
                    calendarLook.Changed += Calendar_Changed;
                Invalidate();
            }
        }

        /// <summary>The appointment shown at (x, y) in client coordinates, or null.</summary>
        public Appointment GetAppointmentFromPoint(int x, int y)
        {
            if (calendarInfo == null)
                return null;
            List<AppointmentBox> boxes = Arrange();
            for (int i = boxes.Count - 1; i >= 0; i--)
                if (boxes[i].Bounds.Contains(x, y))
                    return boxes[i].Appointment;
            return null;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        internal virtual void Calendar_Changed(object sender, EventArgs e)
        {
            Invalidate();
        }

        internal UltraCalendarLook Look
        {
            get { return calendarLook ?? defaultLook; }
        }

        internal virtual Font ViewFont
        {
            get { return Font; }
        }

        internal int LineHeight
        {
            get { return ViewFont.Height + 4; }
        }

        /// <summary>Lays out the appointments shown, in client coordinates.</summary>
        internal abstract List<AppointmentBox> Arrange();

        internal abstract void PaintView(Graphics g);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (calendarInfo == null)
                return;
            PaintView(e.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }

        internal static string TimeText(DateTime time)
        {
            return time.ToString("HH:mm", CultureInfo.CurrentCulture);
        }

        internal void DrawHeader(Graphics g, Rectangle r, string text, bool active)
        {
            using (Brush brush = new SolidBrush(active ? Color.FromArgb(251, 230, 148) : Look.HeaderColor))
                g.FillRectangle(brush, r);
            using (Pen pen = new Pen(Look.BorderColor))
                g.DrawRectangle(pen, r);
            TextRenderer.DrawText(g, text, ViewFont, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        internal void DrawBox(Graphics g, AppointmentBox box, bool selected, bool shadow)
        {
            Rectangle r = box.Bounds;
            if (shadow)
                using (Brush brush = new SolidBrush(Color.FromArgb(90, Color.Gray)))
                    g.FillRectangle(brush, new Rectangle(r.X + 2, r.Y + 2, r.Width, r.Height));
            g.FillRectangle(Brushes.White, r);
            using (Pen pen = new Pen(selected ? Color.Black : Look.BorderColor, selected ? 2 : 1))
                g.DrawRectangle(pen, r);
            TextRenderer.DrawText(g, box.Text, ViewFont, Rectangle.Inflate(r, -2, 0), Color.Black,
                TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }

        /// <summary>Lists the appointments of day in lines inside area (for the week and month views).</summary>
        internal void ArrangeLines(List<AppointmentBox> boxes, DateTime day, Rectangle area, bool endTimeVisible)
        {
            int y = area.Top;
            foreach (Appointment appointment in CalendarInfo.GetAppointments(day, day.AddDays(1)))
            {
                if (y + LineHeight > area.Bottom)
                    break;
                AppointmentBox box = new AppointmentBox();
                box.Appointment = appointment;
                box.Bounds = new Rectangle(area.Left + 2, y, area.Width - 4, LineHeight - 1);
                box.Text = appointment.AllDay ? appointment.Subject
                    : TimeText(appointment.Start) + (endTimeVisible ? "-" + TimeText(appointment.End) : string.Empty) + " " + appointment.Subject;
                boxes.Add(box);
                y += LineHeight;
            }
        }
    }

    /// <summary>
    /// Time slots of half an hour for each selected day (the active day when none is selected),
    /// the appointments of those days in them and whole-day ones in the area above. An appointment
    /// can be moved (drag), resized (drag its lower edge), deleted (Delete) and renamed (F2);
    /// each raises its Before event first, and a cancelled event leaves the appointment as it was.
    /// </summary>
    public class UltraDayView : UltraScheduleControlBase
    {
        private const int TimeColumnWidth = 48;
        private const int WorkStartHour = 8, WorkEndHour = 17;
        private readonly VScrollBar scrollBar = new VScrollBar();
        private Appearance allDayEventAreaAppearance = new Appearance();
        private Appearance appearance = new Appearance();
        private Appearance nonWorkingHourTimeSlotAppearance = new Appearance();
        private Appearance selectedTimeSlotAppearance = new Appearance();
        private Appointment selected;
        private DateTime? selectedSlot;
        private Appointment dragged;
        private bool resizing;
        private Point dragStart, dragNow;
        private TextBox editor;

        public event BeforeAppointmentsMovedEventHandler BeforeAppointmentsMoved;
        public event BeforeAppointmentResizedEventHandler BeforeAppointmentResized;
        public event BeforeAppointmentEditedEventHandler BeforeAppointmentEdited;
        public event BeforeAppointmentsDeletedEventHandler BeforeAppointmentsDeleted;

        public UltraDayView()
        {
            scrollBar.Dock = DockStyle.Right;
            scrollBar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(scrollBar);
            ScrollToHour(WorkStartHour);
        }

        public Appearance AllDayEventAreaAppearance
        {
            get { return allDayEventAreaAppearance; }
            set { allDayEventAreaAppearance = value ?? new Appearance(); Invalidate(); }
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value ?? new Appearance(); Invalidate(); }
        }

        public Appearance NonWorkingHourTimeSlotAppearance
        {
            get { return nonWorkingHourTimeSlotAppearance; }
            set { nonWorkingHourTimeSlotAppearance = value ?? new Appearance(); Invalidate(); }
        }

        public Appearance SelectedTimeSlotAppearance
        {
            get { return selectedTimeSlotAppearance; }
            set { selectedTimeSlotAppearance = value ?? new Appearance(); Invalidate(); }
        }

        /// <summary>False draws appointments without their shadow.</summary>
        public DefaultableBoolean AppointmentShadowVisible { get; set; }

        /// <summary>Kept for the designer: the view shows no "click to add" hint.</summary>
        public DefaultableBoolean ShowClickToAddIndicator { get; set; }

        internal override Font ViewFont
        {
            get { return appearance.ResolveFont(Font); }
        }

        private int SlotHeight
        {
            get { return LineHeight + 2; }
        }

        private int HeaderHeight
        {
            get { return LineHeight + 4; }
        }

        private void ScrollToHour(int hour)
        {
            UpdateScrollBar();
            scrollBar.Value = Math.Max(scrollBar.Minimum, Math.Min(hour * 2 * SlotHeight, scrollBar.Maximum - scrollBar.LargeChange + 1));
        }

        private void UpdateScrollBar()
        {
            int visible = Math.Max(1, ClientSize.Height - BodyTop);
            scrollBar.Minimum = 0;
            scrollBar.Maximum = 48 * SlotHeight;
            scrollBar.LargeChange = Math.Min(visible, scrollBar.Maximum);
            scrollBar.SmallChange = SlotHeight;
            if (scrollBar.Value > scrollBar.Maximum - scrollBar.LargeChange + 1)
                scrollBar.Value = Math.Max(0, scrollBar.Maximum - scrollBar.LargeChange + 1);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        private List<DateTime> Days
        {
            get { return CalendarInfo.ShownDays(); }
        }

        private int AllDayHeight
        {
            get
            {
                List<DateTime> days = Days;
                int count = 0;
                foreach (Appointment a in CalendarInfo.GetAppointments(days[0], days[days.Count - 1].AddDays(1)))
                    if (a.AllDay)
                        count++;
                return Math.Max(1, count) * LineHeight + 4;
            }
        }

        private int BodyTop
        {
            get { return CalendarInfo == null ? HeaderHeight : HeaderHeight + AllDayHeight; }
        }

        private Rectangle Body
        {
            get
            {
                int top = BodyTop;
                return new Rectangle(TimeColumnWidth, top, Math.Max(1, ClientSize.Width - scrollBar.Width - TimeColumnWidth), Math.Max(0, ClientSize.Height - top));
            }
        }

        private int DayWidth
        {
            get { return Math.Max(1, Body.Width / Days.Count); }
        }

        private int SlotY(DateTime time, DateTime day)
        {
            double minutes = Math.Max(0, Math.Min(24 * 60, (time - day).TotalMinutes));
            return Body.Top - scrollBar.Value + (int)(minutes / 30 * SlotHeight);
        }

        /// <summary>The day column and the half hour under a point (the half hour rounded).</summary>
        private DateTime TimeAt(Point p, bool round)
        {
            List<DateTime> days = Days;
            int column = Math.Max(0, Math.Min(days.Count - 1, (p.X - TimeColumnWidth) / DayWidth));
            double slots = (double)(p.Y - Body.Top + scrollBar.Value) / SlotHeight;
            int slot = Math.Max(0, Math.Min(48, round ? (int)Math.Round(slots) : (int)Math.Floor(slots)));
            return days[column].AddMinutes(slot * 30);
        }

        internal override List<AppointmentBox> Arrange()
        {
            List<AppointmentBox> boxes = new List<AppointmentBox>();
            List<DateTime> days = Days;
            int dayWidth = DayWidth;
            DateTime first = days[0], last = days[days.Count - 1];

            int row = 0;
            foreach (Appointment a in CalendarInfo.GetAppointments(first, last.AddDays(1)))
            {
                if (!a.AllDay)
                    continue;
                int from = Math.Max(0, days.IndexOf(a.Start.Date < first ? first : a.Start.Date));
                DateTime lastDay = a.End.TimeOfDay == TimeSpan.Zero ? a.End.Date.AddDays(-1) : a.End.Date;
                int to = days.IndexOf(lastDay > last ? last : lastDay);
                if (to < from)
                    to = from;
                AppointmentBox box = new AppointmentBox();
                box.Appointment = a;
                box.Text = a.Subject;
                box.Bounds = new Rectangle(TimeColumnWidth + from * dayWidth + 2, HeaderHeight + 2 + row * LineHeight, (to - from + 1) * dayWidth - 4, LineHeight - 2);
                boxes.Add(box);
                row++;
            }

            for (int d = 0; d < days.Count; d++)
            {
                // Overlapping appointments share the column side by side, each in the first free lane.
                List<Appointment> timed = new List<Appointment>();
                foreach (Appointment a in CalendarInfo.GetAppointments(days[d], days[d].AddDays(1)))
                    if (!a.AllDay)
                        timed.Add(a);
                List<DateTime> laneEnds = new List<DateTime>();
                int[] lanes = new int[timed.Count];
                for (int i = 0; i < timed.Count; i++)
                {
                    int lane = laneEnds.FindIndex(delegate(DateTime end) { return end <= timed[i].Start; });
                    if (lane < 0)
                    {
                        lane = laneEnds.Count;
                        laneEnds.Add(timed[i].End);
                    }
                    else
                        laneEnds[lane] = timed[i].End;
                    lanes[i] = lane;
                }
                for (int i = 0; i < timed.Count; i++)
                {
                    int laneWidth = (dayWidth - 8) / Math.Max(1, laneEnds.Count);
                    int top = SlotY(timed[i].Start, days[d]);
                    int bottom = SlotY(timed[i].End, days[d]);
                    AppointmentBox box = new AppointmentBox();
                    box.Appointment = timed[i];
                    box.Timed = true;
                    box.Text = TimeText(timed[i].Start) + " " + timed[i].Subject;
                    box.Bounds = new Rectangle(TimeColumnWidth + d * dayWidth + 6 + lanes[i] * laneWidth, top + 1, laneWidth - 2, Math.Max(LineHeight, bottom - top - 2));
                    // A timed appointment scrolled above the slots is not under the pointer.
                    if (box.Bounds.Bottom > Body.Top)
                    {
                        if (box.Bounds.Top < Body.Top)
                            box.Bounds = Rectangle.FromLTRB(box.Bounds.Left, Body.Top, box.Bounds.Right, box.Bounds.Bottom);
                        boxes.Add(box);
                    }
                }
            }
            return boxes;
        }

        internal override void PaintView(Graphics g)
        {
            List<DateTime> days = Days;
            Rectangle body = Body;
            int dayWidth = DayWidth;
            UltraCalendarLook look = Look;
            Color working = appearance.BackColor.IsEmpty ? SystemColors.Window : appearance.BackColor;
            Color nonWorking = nonWorkingHourTimeSlotAppearance.BackColor.IsEmpty ? look.ShadeColor : nonWorkingHourTimeSlotAppearance.BackColor;
            Color selectedColor = selectedTimeSlotAppearance.BackColor.IsEmpty ? SystemColors.Highlight : selectedTimeSlotAppearance.BackColor;

            g.SetClip(body);
            using (Pen pen = new Pen(look.BorderColor))
                for (int slot = 0; slot < 48; slot++)
                {
                    int y = body.Top - scrollBar.Value + slot * SlotHeight;
                    if (y + SlotHeight < body.Top || y > body.Bottom)
                        continue;
                    int hour = slot / 2;
                    for (int d = 0; d < days.Count; d++)
                    {
                        Rectangle r = new Rectangle(TimeColumnWidth + d * dayWidth, y, dayWidth, SlotHeight);
                        bool isSelected = selectedSlot.HasValue && selectedSlot.Value == days[d].AddMinutes(slot * 30);
                        using (Brush brush = new SolidBrush(isSelected ? selectedColor : (hour < WorkStartHour || hour >= WorkEndHour ? nonWorking : working)))
                            g.FillRectangle(brush, r);
                        g.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                        g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                    }
                }
            g.ResetClip();

            // Hours on the left.
            g.SetClip(new Rectangle(0, body.Top, TimeColumnWidth, body.Height));
            using (Brush brush = new SolidBrush(look.HeaderColor))
                g.FillRectangle(brush, 0, body.Top, TimeColumnWidth, body.Height);
            for (int hour = 0; hour < 24; hour++)
            {
                Rectangle r = new Rectangle(0, body.Top - scrollBar.Value + hour * 2 * SlotHeight, TimeColumnWidth - 4, SlotHeight);
                TextRenderer.DrawText(g, hour.ToString("00", CultureInfo.InvariantCulture) + ":00", ViewFont, r, ForeColor, TextFormatFlags.Right | TextFormatFlags.Top);
            }
            g.ResetClip();

            // Day headers and the whole-day area.
            for (int d = 0; d < days.Count; d++)
                DrawHeader(g, new Rectangle(TimeColumnWidth + d * dayWidth, 0, dayWidth - 1, HeaderHeight - 1),
                    days[d].ToString("ddd d", CultureInfo.CurrentCulture), days[d] == CalendarInfo.ActiveDay.Date);
            Color allDay = allDayEventAreaAppearance.BackColor.IsEmpty ? look.ShadeColor : allDayEventAreaAppearance.BackColor;
            using (Brush brush = new SolidBrush(allDay))
                g.FillRectangle(brush, TimeColumnWidth, HeaderHeight, body.Width, body.Top - HeaderHeight);

            bool shadow = AppointmentShadowVisible != DefaultableBoolean.False;
            foreach (AppointmentBox box in Arrange())
            {
                if (box.Timed)
                    g.SetClip(body);
                DrawBox(g, box, box.Appointment.ListObject == (selected == null ? null : selected.ListObject), shadow);
                g.ResetClip();
            }

            if (dragged != null)
                using (Pen pen = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
                    g.DrawRectangle(pen, DragTarget());
        }

        private AppointmentBox BoxAt(Point p)
        {
            List<AppointmentBox> boxes = Arrange();
            for (int i = boxes.Count - 1; i >= 0; i--)
                if (boxes[i].Bounds.Contains(p))
                    return boxes[i];
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            EndEdit(true);
            if (CalendarInfo == null || e.Button != MouseButtons.Left)
                return;
            AppointmentBox box = BoxAt(e.Location);
            selected = box == null ? null : box.Appointment;
            selectedSlot = null;
            if (box != null)
            {
                dragged = box.Appointment;
                resizing = box.Timed && e.Y >= box.Bounds.Bottom - 4;
                dragStart = dragNow = e.Location;
            }
            else if (Body.Contains(e.Location))
                selectedSlot = TimeAt(e.Location, false);
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragged != null)
            {
                dragNow = e.Location;
                Invalidate();
            }
            else if (CalendarInfo != null)
            {
                AppointmentBox box = BoxAt(e.Location);
                Cursor = box != null && box.Timed && e.Y >= box.Bounds.Bottom - 4 ? Cursors.SizeNS : Cursors.Default;
            }
        }

        /// <summary>Where the dragged appointment would go: its new start and end.</summary>
        private void DragTimes(out DateTime start, out DateTime end)
        {
            start = dragged.Start;
            end = dragged.End;
            if (resizing)
            {
                DateTime newEnd = TimeAt(dragNow, true);
                end = newEnd.Date == start.Date || newEnd == start.Date.AddDays(1) ? newEnd : start.Date.AddDays(1);
                if (end <= start)
                    end = start.AddMinutes(30);
                return;
            }
            TimeSpan shift;
            if (dragged.AllDay)
                shift = TimeAt(dragNow, false).Date - TimeAt(dragStart, false).Date;
            else
                shift = TimeAt(dragNow, true) - TimeAt(dragStart, true);
            start += shift;
            end += shift;
        }

        private Rectangle DragTarget()
        {
            DateTime start, end;
            DragTimes(out start, out end);
            List<DateTime> days = Days;
            int column = Math.Max(0, days.IndexOf(start.Date));
            if (dragged.AllDay)
                return new Rectangle(TimeColumnWidth + column * DayWidth + 2, HeaderHeight + 2, DayWidth - 4, LineHeight - 2);
            int top = SlotY(start, start.Date);
            return new Rectangle(TimeColumnWidth + column * DayWidth + 4, top, DayWidth - 8, Math.Max(LineHeight, SlotY(end, start.Date) - top));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragged == null)
                return;
            Appointment appointment = dragged;
            dragNow = e.Location;
            DateTime start, end;
            DragTimes(out start, out end);
            bool moved = start != appointment.Start || end != appointment.End;
            dragged = null;
            if (moved)
            {
                CancelEventArgs args;
                if (resizing)
                {
                    BeforeAppointmentResizedEventArgs resized = new BeforeAppointmentResizedEventArgs();
                    if (BeforeAppointmentResized != null)
                        BeforeAppointmentResized(this, resized);
                    args = resized;
                }
                else
                {
                    CancelableAppointmentsEventArgs moving = new CancelableAppointmentsEventArgs();
                    if (BeforeAppointmentsMoved != null)
                        BeforeAppointmentsMoved(this, moving);
                    args = moving;
                }
                if (!args.Cancel)
                {
                    appointment.SetTimes(start, end);
                    CalendarInfo.AppointmentsChanged();
                }
            }
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (selected == null || CalendarInfo == null)
                return;
            if (e.KeyCode == Keys.Delete)
            {
                BeforeAppointmentsDeletedEventArgs args = new BeforeAppointmentsDeletedEventArgs();
                if (BeforeAppointmentsDeleted != null)
                    BeforeAppointmentsDeleted(this, args);
                if (!args.Cancel)
                {
                    CalendarInfo.DataBindingsForAppointments.Delete(selected);
                    selected = null;
                }
            }
            else if (e.KeyCode == Keys.F2)
                BeginEdit();
        }

        /// <summary>Renames the selected appointment in a text box over it, once BeforeAppointmentEdited allows it.</summary>
        private void BeginEdit()
        {
            AppointmentBox box = null;
            foreach (AppointmentBox b in Arrange())
                if (b.Appointment.ListObject == selected.ListObject)
                    box = b;
            if (box == null)
                return;
            CancelableAppointmentEventArgs args = new CancelableAppointmentEventArgs();
            if (BeforeAppointmentEdited != null)
                BeforeAppointmentEdited(this, args);
            if (args.Cancel)
                return;
            editor = new TextBox();
            editor.Bounds = new Rectangle(box.Bounds.X, box.Bounds.Y, box.Bounds.Width, LineHeight);
            editor.Text = selected.Subject;
            editor.Tag = selected;
            editor.KeyDown += delegate(object sender, KeyEventArgs k)
            {
                if (k.KeyCode == Keys.Enter || k.KeyCode == Keys.Escape)
                {
                    EndEdit(k.KeyCode == Keys.Enter);
                    k.Handled = true;
                }
            };
            editor.LostFocus += delegate { EndEdit(true); };
            Controls.Add(editor);
            editor.Focus();
        }

        private void EndEdit(bool commit)
        {
            TextBox box = editor;
            if (box == null)
                return;
            editor = null;
            if (commit)
            {
                ((Appointment)box.Tag).SetSubject(box.Text);
                CalendarInfo.AppointmentsChanged();
            }
            Controls.Remove(box);
            box.Dispose();
            Focus();
        }
    }

    /// <summary>The seven days of the week of the first selected (or the active) day, each listing its appointments.</summary>
    public class UltraWeekView : UltraScheduleControlBase
    {
        private bool appointmentEndTimeVisible;

        /// <summary>True shows each appointment's end time after its start time.</summary>
        public bool AppointmentEndTimeVisible
        {
            get { return appointmentEndTimeVisible; }
            set { appointmentEndTimeVisible = value; Invalidate(); }
        }

        /// <summary>Kept for the designer; the view has no owners to navigate.</summary>
        public OwnerNavigationStyle OwnerNavigationStyle { get; set; }

        /// <summary>Kept for the designer; the view fits its days in the control and never scrolls.</summary>
        public bool ScrollbarVisible { get; set; }

        private DateTime FirstDay
        {
            get { return UltraCalendarInfo.StartOfWeek(CalendarInfo.ShownDays()[0], CalendarInfo.FirstDayOfWeekResolved); }
        }

        /// <summary>Days 1-4 of the week in the left column, days 5-7 in the right one.</summary>
        private Rectangle DayRect(int index)
        {
            int width = ClientSize.Width / 2, height = ClientSize.Height / 4;
            return new Rectangle((index / 4) * width, (index % 4) * height, width - 1, height - 1);
        }

        internal override List<AppointmentBox> Arrange()
        {
            List<AppointmentBox> boxes = new List<AppointmentBox>();
            DateTime first = FirstDay;
            for (int i = 0; i < 7; i++)
            {
                Rectangle r = DayRect(i);
                ArrangeLines(boxes, first.AddDays(i), Rectangle.FromLTRB(r.Left, r.Top + LineHeight + 2, r.Right, r.Bottom), appointmentEndTimeVisible);
            }
            return boxes;
        }

        internal override void PaintView(Graphics g)
        {
            DateTime first = FirstDay;
            using (Pen pen = new Pen(Look.BorderColor))
                for (int i = 0; i < 7; i++)
                {
                    Rectangle r = DayRect(i);
                    g.DrawRectangle(pen, r);
                    DateTime day = first.AddDays(i);
                    DrawHeader(g, new Rectangle(r.Left, r.Top, r.Width, LineHeight), day.ToString("dddd, d MMMM", CultureInfo.CurrentCulture), day == CalendarInfo.ActiveDay.Date);
                }
            foreach (AppointmentBox box in Arrange())
                DrawBox(g, box, false, false);
        }
    }

    /// <summary>Six weeks from the week of the active day's month's first day, each day listing its appointments.</summary>
    public class UltraMonthViewSingle : UltraScheduleControlBase
    {
        private DateTime FirstDay
        {
            get
            {
                DateTime active = CalendarInfo.ActiveDay.Date;
                return UltraCalendarInfo.StartOfWeek(new DateTime(active.Year, active.Month, 1), CalendarInfo.FirstDayOfWeekResolved);
            }
        }

        private Rectangle DayRect(int index)
        {
            int top = LineHeight;
            int width = ClientSize.Width / 7, height = Math.Max(1, (ClientSize.Height - top) / 6);
            return new Rectangle((index % 7) * width, top + (index / 7) * height, width - 1, height - 1);
        }

        internal override List<AppointmentBox> Arrange()
        {
            List<AppointmentBox> boxes = new List<AppointmentBox>();
            DateTime first = FirstDay;
            for (int i = 0; i < 42; i++)
            {
                Rectangle r = DayRect(i);
                ArrangeLines(boxes, first.AddDays(i), Rectangle.FromLTRB(r.Left, r.Top + LineHeight, r.Right, r.Bottom), false);
            }
            return boxes;
        }

        internal override void PaintView(Graphics g)
        {
            DateTime first = FirstDay;
            int month = CalendarInfo.ActiveDay.Date.Month;
            for (int i = 0; i < 7; i++)
            {
                Rectangle r = DayRect(i);
                DrawHeader(g, new Rectangle(r.Left, 0, r.Width, LineHeight - 1), first.AddDays(i).ToString("ddd", CultureInfo.CurrentCulture), false);
            }
            using (Pen pen = new Pen(Look.BorderColor))
            using (Brush shade = new SolidBrush(Look.ShadeColor))
                for (int i = 0; i < 42; i++)
                {
                    Rectangle r = DayRect(i);
                    DateTime day = first.AddDays(i);
                    if (day.Month != month)
                        g.FillRectangle(shade, r);
                    g.DrawRectangle(pen, r);
                    Rectangle number = new Rectangle(r.Left, r.Top, r.Width, LineHeight);
                    if (day == CalendarInfo.ActiveDay.Date)
                        DrawHeader(g, number, day.Day.ToString(CultureInfo.CurrentCulture), true);
                    else
                        TextRenderer.DrawText(g, day.Day.ToString(CultureInfo.CurrentCulture), ViewFont, number, ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
                }
            foreach (AppointmentBox box in Arrange())
                DrawBox(g, box, false, false);
        }
    }

    public delegate void BeforeAppointmentsMovedEventHandler(object sender, CancelableAppointmentsEventArgs e);
    public delegate void BeforeAppointmentResizedEventHandler(object sender, BeforeAppointmentResizedEventArgs e);
    public delegate void BeforeAppointmentEditedEventHandler(object sender, CancelableAppointmentEventArgs e);
    public delegate void BeforeAppointmentsDeletedEventHandler(object sender, BeforeAppointmentsDeletedEventArgs e);

    /// <summary>Raised before appointments are moved; Cancel leaves them where they were.</summary>
    public class CancelableAppointmentsEventArgs : CancelEventArgs
    {
        /// <summary>
        /// This stub carries only Cancel, unlike the Infragistics class, which also names the
        /// appointments being moved, so a handler here cannot tell which ones they are.
        /// </summary>
        internal CancelableAppointmentsEventArgs()
        {
        }
    }

    /// <summary>Raised before an appointment is resized; Cancel keeps its times.</summary>
    public class BeforeAppointmentResizedEventArgs : CancelEventArgs
    {
        internal BeforeAppointmentResizedEventArgs()
        {
        }
    }

    /// <summary>Raised before an appointment is edited; Cancel prevents the edit.</summary>
    public class CancelableAppointmentEventArgs : CancelEventArgs
    {
        /// <summary>
        /// This stub carries only Cancel, unlike the Infragistics class, which also carries the
        /// appointment about to be edited, so a handler here cannot inspect it.
        /// </summary>
        internal CancelableAppointmentEventArgs()
        {
        }
    }

    /// <summary>Raised before appointments are deleted; Cancel keeps them.</summary>
    public class BeforeAppointmentsDeletedEventArgs : CancelEventArgs
    {
        internal BeforeAppointmentsDeletedEventArgs()
        {
        }
    }
}
