// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// The calendar the views share: the active day, the selected days, and the appointments,
    /// read from the items of DataBindingsForAppointments.DataSource.
    /// </summary>
    public class UltraCalendarInfo : Component
    {
        private readonly AppointmentsDataBinding appointmentsBinding;
        private readonly OwnersDataBinding ownersBinding = new OwnersDataBinding();
        private readonly SelectedDateRanges selectedDateRanges;
        private readonly Dictionary<DateTime, Day> days = new Dictionary<DateTime, Day>();
        private Day activeDay;
        /// <summary>
        /// Appointments exist here only as items read from the bound data source, and nothing
        /// public exposes them. Infragistics' UltraCalendarInfo also has a public Appointments
        /// collection that code can add to directly.
        /// </summary>
        private List<Appointment> appointments;

        public event AfterActiveDayChangedEventHandler AfterActiveDayChanged;

        /// <summary>Raised when anything the views show changed.</summary>
        internal event EventHandler Changed;

        public UltraCalendarInfo(IContainer container)
        {
            if (container != null)
                container.Add(this);
            appointmentsBinding = new AppointmentsDataBinding(this);
            selectedDateRanges = new SelectedDateRanges(this);
            activeDay = GetDay(DateTime.Today, true);
        }

        public AppointmentsDataBinding DataBindingsForAppointments
        {
            get { return appointmentsBinding; }
        }

        public OwnersDataBinding DataBindingsForOwners
        {
            get { return ownersBinding; }
        }

        public Day ActiveDay
        {
            get { return activeDay; }
            set
            {
                if (value == null || value.Date == activeDay.Date)
                    return;
                activeDay = value;
                if (AfterActiveDayChanged != null)
                    AfterActiveDayChanged(this, new AfterActiveDayChangedEventArgs());
                OnChanged();
            }
        }

        /// <summary>The Day object of date; the same object for the same date.</summary>
        public Day GetDay(DateTime date, bool create)
        {
            Day day;
            if (!days.TryGetValue(date.Date, out day) && create)
            {
                day = new Day(date.Date);
                days.Add(date.Date, day);
            }
            return day;
        }

        public SelectedDateRanges SelectedDateRanges
        {
            get { return selectedDateRanges; }
        }

        public DayOfWeek FirstDayOfWeekResolved
        {
            // This always gives the current culture's first day of the week, because the stub has
            // no FirstDayOfWeek setting to override. In Infragistics, this resolves the calendar's
            // own FirstDayOfWeek property and uses the culture only when that property is left at
            // its default.
            get { return CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek; }
        }

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        internal void AppointmentsChanged()
        {
            appointments = null;
            OnChanged();
        }

        /// <summary>The appointments that overlap [from, to), by start time.</summary>
        internal List<Appointment> GetAppointments(DateTime from, DateTime to)
        {
            if (appointments == null)
                appointments = appointmentsBinding.Read();
            List<Appointment> found = new List<Appointment>();
            foreach (Appointment appointment in appointments)
                if (appointment.Start < to && (appointment.End > from || appointment.Start >= from))
                    found.Add(appointment);
            found.Sort(delegate(Appointment a, Appointment b) { return a.Start.CompareTo(b.Start); });
            return found;
        }

        /// <summary>The selected days in order; the active day when none is selected.</summary>
        internal List<DateTime> ShownDays()
        {
            List<DateTime> shown = selectedDateRanges.Days();
            if (shown.Count == 0)
                shown.Add(activeDay.Date);
            return shown;
        }

        internal static DateTime StartOfWeek(DateTime date, DayOfWeek first)
        {
            date = date.Date;
            while (date.DayOfWeek != first)
                date = date.AddDays(-1);
            return date;
        }
    }

    /// <summary>A calendar day.</summary>
    public class Day
    {
        /// <summary>
        /// This stub keeps only the date. The Infragistics Day also exposes members such as the
        /// day's appointments and its week and month.
        /// </summary>
        private readonly DateTime date;

        internal Day(DateTime date)
        {
            this.date = date;
        }

        public DateTime Date
        {
            get { return date; }
        }
    }

    public delegate void AfterActiveDayChangedEventHandler(object sender, AfterActiveDayChangedEventArgs e);

    public class AfterActiveDayChangedEventArgs : EventArgs
    {
        internal AfterActiveDayChangedEventArgs()
        {
        }
    }

    /// <summary>The selected days, as ranges of whole days.</summary>
    public class SelectedDateRanges
    {
        private readonly UltraCalendarInfo info;
        private readonly List<KeyValuePair<DateTime, DateTime>> ranges = new List<KeyValuePair<DateTime, DateTime>>();

        internal SelectedDateRanges(UltraCalendarInfo info)
        {
            this.info = info;
        }

        public void Clear()
        {
            ranges.Clear();
            info.OnChanged();
        }

        /// <summary>Selects the days from start to end, both included.</summary>
        public void Add(DateTime start, DateTime end)
        {
            if (end < start)
            {
                DateTime swap = start;
                start = end;
                end = swap;
            }
            ranges.Add(new KeyValuePair<DateTime, DateTime>(start.Date, end.Date));
            info.OnChanged();
        }

        /// <summary>Selects start and the days that follow it.</summary>
        public void Add(DateTime start, int daysAfterStart)
        {
            Add(start, start.AddDays(daysAfterStart));
        }

        internal List<DateTime> Days()
        {
            SortedDictionary<DateTime, bool> days = new SortedDictionary<DateTime, bool>();
            foreach (KeyValuePair<DateTime, DateTime> range in ranges)
                for (DateTime d = range.Key; d <= range.Value; d = d.AddDays(1))
                    days[d] = true;
            return new List<DateTime>(days.Keys);
        }
    }

    /// <summary>
    /// Where appointments come from: each item of DataSource with a start (StartDateTimeMember),
    /// an end (EndDateTimeMember) and a subject (SubjectMember). Items with no start are skipped.
    /// </summary>
    public class AppointmentsDataBinding
    {
        private readonly UltraCalendarInfo info;
        private object dataSource;
        private IBindingList bindingList;
        private string startMember, endMember, subjectMember;

        internal AppointmentsDataBinding(UltraCalendarInfo info)
        {
            this.info = info;
        }

        /// <summary>Kept for the designer; the items are read straight from the data source.</summary>
        public Control BindingContextControl { get; set; }

        public string StartDateTimeMember
        {
            get { return startMember; }
            set { startMember = value; info.AppointmentsChanged(); }
        }

        public string EndDateTimeMember
        {
            get { return endMember; }
            set { endMember = value; info.AppointmentsChanged(); }
        }

        public string SubjectMember
        {
            get { return subjectMember; }
            set { subjectMember = value; info.AppointmentsChanged(); }
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (bindingList != null)
                    bindingList.ListChanged -= List_ListChanged;
                dataSource = value;
                bindingList = value == null ? null : ListBindingHelper.GetList(value) as IBindingList;
                if (bindingList != null)
                    bindingList.ListChanged += List_ListChanged;
                info.AppointmentsChanged();
            }
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            info.AppointmentsChanged();
        }

        internal List<Appointment> Read()
        {
            List<Appointment> read = new List<Appointment>();
            IEnumerable items = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IEnumerable;
            if (items == null || string.IsNullOrEmpty(startMember))
                return read;
            PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(dataSource);
            PropertyDescriptor start = properties.Find(startMember, true);
            PropertyDescriptor end = string.IsNullOrEmpty(endMember) ? null : properties.Find(endMember, true);
            PropertyDescriptor subject = string.IsNullOrEmpty(subjectMember) ? null : properties.Find(subjectMember, true);
            if (start == null)
                return read;
            foreach (object item in items)
            {
                object startValue = start.GetValue(item);
                if (!(startValue is DateTime))
                    continue;
                read.Add(new Appointment(item, start, end, subject));
            }
            return read;
        }

        /// <summary>Removes an appointment's item from the data source.</summary>
        internal void Delete(Appointment appointment)
        {
            DataRowView rowView = appointment.ListObject as DataRowView;
            IList list = ListBindingHelper.GetList(dataSource) as IList;
            if (rowView != null)
                rowView.Delete();
            else if (list != null && !list.IsFixedSize && !list.IsReadOnly)
                list.Remove(appointment.ListObject);
            info.AppointmentsChanged();
        }
    }

    /// <summary>Owners are not used: only the designer's BindingContextControl is kept.</summary>
    public class OwnersDataBinding
    {
        public Control BindingContextControl { get; set; }
    }

    /// <summary>An appointment: one item of the bound data source.</summary>
    public class Appointment
    {
        private readonly object listObject;
        private readonly PropertyDescriptor start, end, subject;

        internal Appointment(object listObject, PropertyDescriptor start, PropertyDescriptor end, PropertyDescriptor subject)
        {
            this.listObject = listObject;
            this.start = start;
            this.end = end;
            this.subject = subject;
        }

        internal object ListObject
        {
            get { return listObject; }
        }

        internal DateTime Start
        {
            get { return (DateTime)start.GetValue(listObject); }
        }

        /// <summary>The end; an appointment with no end, or ending before it starts, lasts 30 minutes.</summary>
        internal DateTime End
        {
            get
            {
                object value = end == null ? null : end.GetValue(listObject);
                DateTime s = Start;
                return (value is DateTime && (DateTime)value > s) ? (DateTime)value : s.AddMinutes(30);
            }
        }

        internal string Subject
        {
            get { return subject == null ? string.Empty : Convert.ToString(subject.GetValue(listObject), CultureInfo.CurrentCulture); }
        }

        /// <summary>Whether it covers whole days (midnight to midnight) rather than hours of one day.</summary>
        internal bool AllDay
        {
            get
            {
                DateTime s = Start, e = End;
                bool fitsOneDay = e <= s.Date.AddDays(1);
                bool wholeDays = s.TimeOfDay == TimeSpan.Zero && e.TimeOfDay == TimeSpan.Zero;
                return !fitsOneDay || wholeDays;
            }
        }

        internal void SetTimes(DateTime newStart, DateTime newEnd)
        {
            start.SetValue(listObject, newStart);
            if (end != null)
                end.SetValue(listObject, newEnd);
            EndEdit();
        }

        internal void SetSubject(string text)
        {
            if (subject == null)
                return;
            subject.SetValue(listObject, text);
            EndEdit();
        }

        private void EndEdit()
        {
            IEditableObject editable = listObject as IEditableObject;
            if (editable != null)
                editable.EndEdit();
        }
    }
}
