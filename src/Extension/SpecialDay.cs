using System;

namespace CALRIBEX.TELRARA.Extension {
    /// <summary>
    /// Computes church and civil holiday dates for a year. Each "End" method returns the day after
    /// the holiday.
    /// </summary>
    public class SpecialDay {

        /// <summary>
        /// Ascension falls 10 days before Whit Sunday, which is 39 days after Easter Sunday.
        /// </summary>
        public static DateTime AscensionDay(int year) {
            return WhitSunday(year).AddDays(-10);
        } // Christi Himmelfahrt
        public static DateTime AscensionDayEnd(int year) {
            return WhitSunday(year).AddDays(-9);
        }
        public static DateTime ChristmasEnd(int year) {

            return new DateTime(year, 12, 27);
        }
        public static DateTime EasterEnd(int year) {
            return EasterSunday(year).AddDays(2);
        }
        public static DateTime EasterMonday(int year) {
            return EasterSunday(year).AddDays(1);
        }
        /// <summary>
        /// Computes Easter Sunday for the Gregorian calendar. Example for 2024: goldenNumber 11,
        /// century 21, leapCorrection 3, moonCorrection 1, sundayOffset 2517, epact 19, fullMoon
        /// 25, weekdayShift 1, day 31, which gives March 31.
        /// </summary>
        public static DateTime EasterSunday(int year) {
            int moonCorrection;
            int century;
            int fullMoon;

            int leapCorrection;
            int goldenNumber;

            goldenNumber = year % 19 + 1;
            century = ((year / 100) + 1);
            leapCorrection = ((century * 3) / 4 - 12);
            moonCorrection = (((century * 8 + 5) / 25) - 5);
            int sundayOffset = ((year * 5) / 4 - leapCorrection - 10);
            int epact = (((((goldenNumber * 11) + 20) + moonCorrection) - leapCorrection) % 30);

            // Epact correction: 25 with a golden number above 11 (and 24) is moved one day later.
            if ((epact == 24 | (epact == 25 & goldenNumber > 11))) { epact += 1; }
            fullMoon = (44 - epact);

            // A paschal full moon before March 21 is moved to the next lunation.
            if ((fullMoon < 21)) {
                fullMoon += 30;
            }

            int weekdayShift = ((sundayOffset + fullMoon) % 7);
            int day = (fullMoon + 7 - weekdayShift);

            // Day numbers above 31 run over into April, for example 33 becomes April 2.
            if ((day > 31)) {

                return new DateTime(year, 4, (day - 31));
            } else {
                return new DateTime(year, 3, day);
            }
        }
        public static DateTime FirstChristmasDay(int year) {
            return new DateTime(year, 12, 25);
        }


        public static DateTime GetDate(int year, int month, int day) {
            return new DateTime(year, month, day);
        }
        public static DateTime GoodFriday(int year) {
            return EasterSunday(year).AddDays(-2);
        }
        public static DateTime GoodFridayEnd(int year) {
            return EasterSunday(year).AddDays(-1);
        }
        public static DateTime LastDayOfYear(int year) {
            return new DateTime(year, 12, 31);
        }

        public static DateTime NewYearsday(int year) {
            return new DateTime(year, 1, 1);
        }
        public static DateTime NewYearsdayEnd(int year) {
            return new DateTime(year, 1, 2);
        }


        public static DateTime SecondChristmasDay(int year) {
            return new DateTime(year, 12, 26);
        }
        public static DateTime WhitEnd(int year) {
            return EasterSunday(year).AddDays(51);
        }
        public static DateTime WhitMonday(int year) {
            return EasterSunday(year).AddDays(50);
        }
        public static DateTime WhitSunday(int year) {
            return EasterSunday(year).AddDays(49);
        }
    }
}
