using System;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.GIS;
using CALRIBEX.TELRARA.Model.Scheduling;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class ModelRuleTests
    {
        [Fact]
        public void NextDateOfADailyScheduleIsTheFirstSelectedDayAtTheStartTime()
        {
            // Two days ahead at 08:30, so the start lies in the future whatever time the test
            // runs.
            var start = DateTime.Today.AddDays(2).AddHours(8).AddMinutes(30);
            var day = start.AddDays(1).DayOfWeek;
            // DaysOfWeek holds one bit per DayOfWeek value, so Sunday (0) is 1 and Monday is 2.
            // Only the day after the start is selected, so the start day itself is skipped.
            var flag = (DaysOfWeek)(1 << (int)day);
            var schedule = new ScheduleSettings(flag, start, null, (int)ScheduleInterval.OncePerDay);

            Assert.Equal(start.AddDays(1), schedule.NextDate());
        }

        [Fact]
        public void NextDateOfAnImmediateScheduleIsNowOnASelectedDayAndNullPastTheEnd()
        {
            var now = DateTime.Now;
            var running = new ScheduleSettings(DaysOfWeek.All, now.AddDays(-1), null, (int)ScheduleInterval.Immediately);
            // An immediate schedule inside its range yields the current time, between the two
            // readings of Now.
            Assert.InRange(running.NextDate().Value, now, DateTime.Now);

            var ended = new ScheduleSettings(DaysOfWeek.All, now.AddDays(-3), now.AddDays(-2), (int)ScheduleInterval.Immediately);
            Assert.Null(ended.NextDate());
            // With no days selected there is never a next date.
            Assert.Null(new ScheduleSettings(DaysOfWeek.None, now, null, 0).NextDate());
        }

        [Fact]
        public void DistanceBetweenTwoCoordinatesIsTheGreatCircleDistanceInKilometres()
        {
            var amsterdam = new Coordinate(CoordinateFormat.Degree, 52.3676, 4.9041);
            var utrecht = new Coordinate(CoordinateFormat.Degree, 52.0907, 5.1214);

            // Amsterdam to Utrecht is roughly 34.5 km.
            Assert.InRange(amsterdam.GetDistance(utrecht), 34.0, 35.0);
            // Compared to nine decimals: passing the other coordinate or its degrees gives the
            // same result.
            Assert.Equal(amsterdam.GetDistance(utrecht), amsterdam.GetDistanceFromDegree(52.0907, 5.1214), 9);
            Assert.Equal(0, amsterdam.GetDistance(amsterdam), 9);
        }
    }
}
