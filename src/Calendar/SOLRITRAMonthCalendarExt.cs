/*
 * Extends the WinForms MonthCalendar so that chosen dates get a colored gradient and their day
 * number, drawn after the native control has painted itself. Callers fill HighlightDates, a list
 * of date and color pairs. On each WM_PAINT the control keeps only the pairs inside the displayed
 * range and asks a MonthCalendarDrawInfo for each one's cell rectangle. That helper measures the
 * native layout by hit-testing pixel by pixel, so it is cached. The cache is rebuilt when the
 * first displayed date changes, or when a size or font change discards it. Dates inside the
 * current selection are left to the native painting.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace CyroTro.WinForms.Calendar
{
    /// <summary>
    /// A date paired with the color its cell is filled with; the time part is kept as given, and
    /// the time matters wherever the painting code compares a date exactly.
    /// </summary>
    [Serializable()]
    public class dayInfo
    {
        private DateTime _day;

        /// <summary>
        /// Data
        /// </summary>
        [Description("Data"),
        Browsable(true),
        DisplayName("Data"),
        Category("Design")]
        public DateTime day
        {
            get { return _day; }
            set { _day = value; }
        }

        private Color _color;

        /// <summary>
        /// Cor de fundo da data
        /// </summary>
        [Description("Cor de fundo da data"),
        Browsable(true),
        Category("Design"),
        DisplayName("Cor")]
        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }   

        /// <summary>
        /// Defaults to the current moment, time included, and red.
        /// </summary>
        public dayInfo()
            : this(DateTime.Now, Color.Red)
        {
            
        }

        public dayInfo(DateTime day, Color color)
        {
            _day = day;
            _color = color;
        }

        /// <summary>
        /// Shows only the date, in the current culture's short format.
        /// </summary>
        public override string ToString()
        {
            return day.ToShortDateString();
        }
    }

    /// <summary>
    /// List of highlight entries; duplicates are kept, so a date added twice is painted twice, the
    /// later entry on top.
    /// </summary>
    public class HighLigthList : System.Collections.Generic.List<dayInfo>
    {
        /// <summary>
        /// Color used by the overloads that take no color; SOLRITRAMonthCalendarExt.highlightColor
        /// writes it as well.
        /// </summary>
        private Color _defaultColor = Color.Red;
        public Color defaultHighlightColor
        {
            get { return _defaultColor; }
            set { _defaultColor = value; }
        }

        public void Add(DateTime day, Color highlightColor)
        {
            this.Add(new dayInfo(day, highlightColor));
        }

        public void Add(DateTime day)
        {
            this.Add(new dayInfo(day, this._defaultColor));
        }

        /// <summary>
        /// Converts to an array and goes through the array overload, so every entry gets the same
        /// color.
        /// </summary>
        public void AddRange(System.Collections.Generic.List<System.DateTime> dates, System.Drawing.Color highlightColor)
        {
            this.AddRange(dates.ToArray(), highlightColor);
        }

        public void AddRange(System.DateTime[] dates, System.Drawing.Color highlightColor)
        {
            foreach (DateTime day in dates)
                this.Add(new dayInfo(day, highlightColor));
        }

        /// <summary>
        /// Takes the default color at the time of the call; changing defaultHighlightColor later
        /// does not recolor entries already added.
        /// </summary>
        public void AddRange(System.Collections.Generic.List<System.DateTime> dates)
        {
            this.AddRange(dates, this._defaultColor);
        }

        public void AddRange(System.DateTime[] dates)
        {
            this.AddRange(dates, this._defaultColor);
        }
    }

    /// <summary>
    /// Measures where the native MonthCalendar draws its date grids and maps a date to its cell
    /// rectangle. All measuring happens in the constructor, so an instance describes one layout and
    /// one set of displayed months.
    /// </summary>
    internal class MonthCalendarDrawInfo
    {
        // Destination start coordinates
        private readonly int[] startY;
        private readonly int[] startX;
        /// <summary>
        /// Fixed height of a month's date grid in pixels, split by dayBoxHeight into six week rows
        /// of 15; it is not measured.
        /// </summary>
        private readonly int dateAreaHeight=90;
        /// <summary>
        /// Width of one month's date grid, set by the horizontal scan to the pixel distance from a
        /// grid's start to where its Date hit area ends.
        /// </summary>
        private readonly int dateAreaWidth;

        /// <summary>
        /// First day of the first fully displayed month; after the constructor, endDate holds the
        /// last day of the last displayed month.
        /// </summary>
        public DateTime startDate;
        public DateTime endDate;

        /// <summary>
        /// Display range this layout was built for; the owner sets it after construction and
        /// compares its Start to decide whether to rebuild.
        /// </summary>
        public System.Windows.Forms.SelectionRange calendarRange;
        private readonly MonthCalendar calendar;

        /// <summary>
        /// Reads the comctl32 version so VisualStylesEnabled can tell whether version 6 common
        /// controls are loaded.
        /// </summary>
        [DllImport("Comctl32.dll")]
        public static extern int DllGetVersion(ref DLLVERSIONINFO pdvi);

        /// <summary>
        /// Layout passed to DllGetVersion; cbSize must hold the struct size before the call.
        /// </summary>
        public struct DLLVERSIONINFO
        {
          public int cbSize;
          public int dwMajorVersion;
          public int dwMinorVersion;
          public int dwBuildNumber;
          public int dwPlatformID;
        }  

      /// <summary>
      /// Pixel position and week-aligned date range of one displayed month.
      /// </summary>
      public struct calendarData
      {
        public Point Origin;
        public System.Windows.Forms.SelectionRange selectionRange;
        
        /// <summary>
        /// Start is moved back to the Sunday of startDate's week, so a month beginning on a
        /// Wednesday (DayOfWeek 3) starts its range 3 days earlier, in the grid's first column; End
        /// stays the month's last day.
        /// </summary>
        public calendarData(int x, int y, DateTime startDate, DateTime endDate)
        {
          Origin        = new Point(x,y);
          selectionRange = new SelectionRange(startDate.AddDays(-((int)startDate.DayOfWeek)), endDate);
        }
        /// <summary>
        /// First of the month, built from End because Start may fall in the previous month.
        /// </summary>
        public DateTime firsDay()
        {
            return new DateTime(this.selectionRange.End.Year, this.selectionRange.End.Month, 1);
        }
      };

        public System.Collections.Generic.List<calendarData> DateStartPoints = new System.Collections.Generic.List<calendarData>();
   
        /// <summary>
        /// Hit-tests the native control to find each month grid's top-left pixel, then assigns
        /// consecutive months to the grid slots.
        /// </summary>
        public MonthCalendarDrawInfo(MonthCalendar _calendar)
        {
          calendar = _calendar;

          MonthCalendar.HitArea currentHitArea = MonthCalendar.HitArea.TodayLink;

          // Calculate the vertical start coordinates
          int y = calendar.Height/(calendar.CalendarDimensions.Height*2);
          // Together with y, this is half the size of one month slot, the center of the first
          // month; the vertical scan runs down through the first column of months and the
          // horizontal scan across the first row.
          int x = calendar.Width/(calendar.CalendarDimensions.Width*2);
          
          // One entry per month row and one per month column of CalendarDimensions.
          startY = new int[calendar.CalendarDimensions.Height];          
          startX = new int[calendar.CalendarDimensions.Width];
          
          int calRow = 0;
          for(int i = 0; i < calendar.Height; i++)
          {
            // Adjacent-month days are folded into Date so the greyed leading and trailing cells
            // count as part of the same grid.
            MonthCalendar.HitArea hitArea = calendar.HitTest(x, i).HitArea;
            
            if(hitArea == MonthCalendar.HitArea.PrevMonthDate || hitArea == MonthCalendar.HitArea.NextMonthDate)
              hitArea = MonthCalendar.HitArea.Date;

            // A row start is recorded only on a change into Date, so the many pixels inside one
            // grid yield one entry; starting from TodayLink lets a grid at the very top still
            // count as a change.
            if(hitArea != currentHitArea)
            {
              if(hitArea == MonthCalendar.HitArea.Date)
              {
                startY[calRow] = i;
                calRow++;
              }
              currentHitArea = hitArea;
            }
          }
          
          // Calculate the horizontal start coordinates for the dates
          int calColumn = 0;
          // Reset so the horizontal scan also begins outside any date area.
          currentHitArea = MonthCalendar.HitArea.TodayLink;
          for(int i = 0; i < calendar.Width; i++)
          {
            MonthCalendar.HitArea hitArea = calendar.HitTest(i, y).HitArea;
            
            if(currentHitArea != hitArea)
            {
              if (hitArea == MonthCalendar.HitArea.Date)
              {
                startX[calColumn] = i ;
                calColumn++;
              }
              // Leaving a date area ends the grid that started at startX[calColumn - 1]; its pixel
              // width becomes dateAreaWidth, and the last grid measured sets the final value.
              if(currentHitArea == MonthCalendar.HitArea.Date)
                dateAreaWidth = i - startX[calColumn - 1];
                // Runs whenever the hit area changes, whatever the two checks above decided.
                currentHitArea = hitArea;
            }
          }

          SelectionRange selRange = calendar.GetDisplayRange(false); // Will bring a Range including the date cells for the previous and the next month
          // The display range starts in the trailing days of the month before the first full
          // month, so getFirstDay moves forward to that month's day 1.
          startDate = getFirstDay(selRange.Start);
          DateTime tmpDate = startDate;
          // Months run left to right, then top to bottom, matching the native layout.
          for(int iRow=0; iRow < calendar.CalendarDimensions.Height; iRow++)
          {
              for(int iColumn = 0; iColumn < calendar.CalendarDimensions.Width; iColumn++)
              {
                // Last day of tmpDate's month: day 1 plus one month, minus one day.
                endDate = tmpDate.AddMonths(1).AddDays(-1);

                // Origin is the slot's pixel start; calendarData widens the range back to the
                // Sunday.
                DateStartPoints.Add(new calendarData(startX[iColumn], startY[iRow],tmpDate,endDate));

                tmpDate = tmpDate.AddMonths(1);
              }
          }
        }


        
        /// <summary>
        /// Walks forward one day at a time to the next first of a month; a date already on day 1 is
        /// returned unchanged, and the 28th of a month moves to the 1st of the next month.
        /// </summary>
        private static DateTime getFirstDay(DateTime dateTime)
        {
            while (dateTime.Day != 1)
            {
                dateTime = dateTime.AddDays(1);
            }
            return dateTime;
        }


        /// <summary>
        /// True only on Windows NT 5.1 or later with comctl32 reporting a major version above 5;
        /// any other platform, an older system or a failing DllGetVersion gives false.
        /// </summary>
        public static bool VisualStylesEnabled
        {
          get
          {
            OperatingSystem OS = Environment.OSVersion;
            if (
                (OS.Platform == PlatformID.Win32NT)
                &&
                (((OS.Version.Major == 5) && (OS.Version.Minor >= 1)) ||
                OS.Version.Major > 5))
            {
              DLLVERSIONINFO dvi = new DLLVERSIONINFO();
              dvi.cbSize = Marshal.SizeOf(typeof(DLLVERSIONINFO));
            
              int hr = DllGetVersion(ref dvi);
              // Zero is S_OK; any other result leaves visual styles reported as off.
              if (hr == 0)
              {
                if (dvi.dwMajorVersion > 5) return true;
              }
            }
            return false;
          }
        }

        /// <summary>
        /// One of the seven day columns; integer division drops the remainder, so a 150-pixel grid
        /// gives 21-pixel boxes.
        /// </summary>
        public int dayBoxWidth 
        {
            get { return dateAreaWidth/7;}
        }
        /// <summary>
        /// 90 / 6 = 15 pixels per week row.
        /// </summary>
        public int dayBoxHeight
        {
            get { return dateAreaHeight / 6; }
        }

        /// <summary>
        /// Returns null when no displayed month contains the date, so callers skip it.
        /// </summary>
        internal Rectangle? getRect(DateTime visDate)
        {
            // A default struct has a null selectionRange, which marks "not found" below.
            calendarData pDate = new calendarData();
            // A month covers its own first day to its last; the first match in row-major order
            // wins.
            foreach (calendarData date in DateStartPoints)
                if (date.firsDay() <= visDate && date.selectionRange.End >= visDate)
                {
                    pDate = date;
                    break;
                }
            if (pDate.selectionRange == null)
                return null;

            // Days counted from the grid's first Sunday give the cell: with the 1st on a
            // Wednesday, the 10th is 12 days after Start, so row 12 / 7 = 1 and column 12 % 7 = 5.
            TimeSpan diff = visDate.Subtract(pDate.selectionRange.Start);
            int numRow = diff.Days / 7;
            int numCol = diff.Days % 7;
            // The box is inset 3 pixels on the left, 1 on top, and 2 on the right and bottom,
            // leaving a margin around the fill.
            Rectangle rect = adjustRect(new Rectangle(numCol * dayBoxWidth + pDate.Origin.X + 3, pDate.Origin.Y + numRow * dayBoxHeight + 1, dayBoxWidth - 5, dayBoxHeight - 3), visDate);

                return rect;
        }

        /// <summary>
        /// Hit-tests the box center; if the native control reports a different day there, the box
        /// moves down one row, and only one such correction is applied.
        /// </summary>
        private Rectangle adjustRect(Rectangle rect, DateTime visDate)
        {
            MonthCalendar.HitTestInfo hitTestInfo = calendar.HitTest(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            if (hitTestInfo.Time.Month != visDate.Month || visDate.Day != hitTestInfo.Time.Day)
                rect.Y += dayBoxHeight;
            return rect;
        }
    };


    public class SOLRITRAMonthCalendarExt : System.Windows.Forms.MonthCalendar
    {
        /// <summary>
        /// Layout cache; null makes PaintHighlights measure again.
        /// </summary>
        private MonthCalendarDrawInfo monthCalendarDrawInfo;
        /// <summary>
        /// Its default color starts as red, matching _highlightColor.
        /// </summary>
        private HighLigthList _highlightDates = new HighLigthList();

        /// <summary>
        /// The designer's code serializer does not write this list, so its contents come from code
        /// at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HighLigthList HighlightDates
        {
            get { return _highlightDates; }
            set { _highlightDates = value; }
        }

        private Color _highlightColor = Color.Red;

        /// <summary>
        /// Also changes the list's default color, which Add(DateTime) and the color-less AddRange
        /// overloads use; entries already in the list keep their color.
        /// </summary>
        public Color highlightColor
        {
            set
            {
                this._highlightColor = value;
                this._highlightDates.defaultHighlightColor = value;
            }
            get
            {
                return this._highlightColor;
            }
        }

        public SOLRITRAMonthCalendarExt()
        {
            
        }

        /// <summary>
        /// Dropping the cache makes the next paint remeasure the layout for the new size.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            this.monthCalendarDrawInfo = null;
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// A new font changes the native grid's metrics, so the cached layout is discarded here
        /// too.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            this.monthCalendarDrawInfo = null;
            base.OnFontChanged(e);
        }

        // Windows message flags needed        
        private static int WM_PAINT = 0x000F;
        
        // intercept the WM_PAINT message
        protected override void WndProc(ref Message m)
        {
          // The native control paints first; the highlights are then drawn over its output.
          base.WndProc(ref m);
        
          if(m.Msg == WM_PAINT)
          {
            // Drawing goes straight to the window through a Graphics made from its handle and
            // disposed after each paint.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
            PaintEventArgs e = new PaintEventArgs(g, new Rectangle(0, 0, this.Width, this.Height));
            
            // Highlight important events
            PaintHighlights(e);
            }
          }
        }
        
        
        // Paint highlights
        protected void PaintHighlights(PaintEventArgs e)
        {
          Graphics graphs = e.Graphics;
          // Nothing is measured or drawn while the list is empty.
          if (this.HighlightDates.Count > 0)
          {
            Rectangle? drawRect;

            // false includes the greyed days of adjacent months, so those days can be highlighted
            // too.
            SelectionRange calendarRange = this.GetDisplayRange(false);

            // Entries outside the displayed range are dropped before any layout work.
            System.Collections.Generic.List<dayInfo> ocorrencias = new System.Collections.Generic.List<dayInfo>();
            foreach (dayInfo day in this.HighlightDates)
                if (day.day >= calendarRange.Start && day.day <= calendarRange.End)
                    ocorrencias.Add(day);

            if (ocorrencias.Count > 0)
            {
            // Layout is measured again only when the first displayed date, size or font changes,
            // since measuring costs many HitTest calls.
            if(this.monthCalendarDrawInfo == null || calendarRange.Start != this.monthCalendarDrawInfo.calendarRange.Start)
            {
              // Rebuilt when the first displayed date differs, as after scrolling to other months.
              this.monthCalendarDrawInfo = new MonthCalendarDrawInfo(this);
              this.monthCalendarDrawInfo.calendarRange = calendarRange;
            }          

                foreach (dayInfo day in ocorrencias)
                {
                    // A day inside the control's current selection is skipped, leaving the native
                    // selection painting in place.
                    if ((this.monthCalendarDrawInfo.startDate > day.day && this.monthCalendarDrawInfo.endDate < day.day) ||
                        (this.SelectionRange.Start <= day.day && this.SelectionRange.End >= day.day))
                        continue;

                    drawRect = this.monthCalendarDrawInfo.getRect(day.day);
                    if (!drawRect.HasValue)
                        continue;
                    using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                       drawRect.Value, day.color, Color.White, LinearGradientMode.Vertical))
                    {
                        // Today gets an ellipse only when ShowToday is set and visual styles are
                        // off; the equality includes the time, so only an entry at midnight
                        // matches.
                        if (this.ShowToday && day.day == DateTime.Today
                            && !MonthCalendarDrawInfo.VisualStylesEnabled)
                            graphs.FillEllipse(brush, drawRect.Value);
                        else graphs.FillRectangle(brush, drawRect.Value);
                    }

                    // Bold is used only when BoldedDates holds exactly the same DateTime, time
                    // included.
                    bool isBolded = false;
                    foreach (DateTime d in this.BoldedDates)
                    {
                        if (d == day.day)
                        {
                            isBolded = true;
                        }
                    }
                    // With visual styles on, the text uses the system default font; otherwise it
                    // uses the control's Font.
                    using (Font boldFont = new Font((MonthCalendarDrawInfo.VisualStylesEnabled)
                        ? SystemFonts.DefaultFont : this.Font, isBolded ? FontStyle.Bold : FontStyle.Regular))
                    {
                        // PadLeft(2) gives single-digit days a leading space so every label is two
                        // characters.
                        TextRenderer.DrawText(graphs,
                            day.day.Day.ToString().PadLeft(2),
                            boldFont, drawRect.Value,
                            this.ForeColor,
                            TextFormatFlags.HorizontalCenter
                            | TextFormatFlags.VerticalCenter);
                    }
                }
            }
          }
        }


    }
}
