/*
 * Checks that a DateSpan contains any time on its last day, excludes the following day, and throws
 * ArgumentException when the end precedes the start.
 */
using System;
using CyroTro.WinForms.Calendar;
using Xunit;

namespace CyroTro.Tests
{
    public class CalendarTests
    {
        [Fact]
        public void DateSpan_ContainsEveryTimeOfItsDays_AndRefusesAReversedRange()
        {
            DateSpan span = new DateSpan(new DateTime(2026, 12, 1), new DateTime(2026, 12, 3));

            Assert.True(span.Contains(new DateTime(2026, 12, 1, 18, 30, 0)));
            Assert.True(span.Contains(new DateTime(2026, 12, 3, 23, 59, 0)));
            Assert.False(span.Contains(new DateTime(2026, 12, 4)));
            Assert.Throws<ArgumentException>(() => new DateSpan(new DateTime(2026, 12, 3), new DateTime(2026, 12, 1)));
        }
    }
}
