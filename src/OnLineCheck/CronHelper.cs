/*
 * Turns a Quartz cron string into the three-part Chinese summary. TranslateToChinese splits the
 * string into fields and builds the time from the second, minute and hour fields through TimePart.
 * It then chooses the repeat kind from the year, week, month and day fields, checked in that
 * order. Expand turns list and range fields, including SUN–SAT and JAN–DEC names, into numbers
 * that the caller maps to Chinese labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PingBossMain.OnLineCheck
{
    /// <summary>
    /// Quartz 表达式（秒 分 时 日 月 周 [年]）转中文："重复方式@日期@时间"。
    /// 例如 "0 0 8 * * ?" 为 "每天@@08:00:00"，"0 30 7 1,15 * ?" 为 "每月@1日,15日@07:30:00"，
    /// "0 0 20 ? * 2-3" 为 "周一,周二@@20:00:00"，"0 0 8 1 6 ? 2026" 为 "一次@2026-06-01@08:00:00"。
    /// </summary>
    public static class CronHelper
    {
        private static readonly string[] WeekNames = { "周天", "周一", "周二", "周三", "周四", "周五", "周六" };
        private static readonly string[] WeekKeys = { "SUN", "MON", "TUE", "WED", "THU", "FRI", "SAT" };
        private static readonly string[] MonthKeys = { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };

        public static string TranslateToChinese(string cron)
        {
            // A null separator splits on any whitespace. Fewer than six fields throw
            // IndexOutOfRangeException, because fields[5] is read whenever no seventh field
            // exists.
            string[] fields = cron.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // The fields are read as hour, minute and second, so "0 30 7" becomes "07:30:00".
            string time = $"{TimePart(fields[2], "每时")}:{TimePart(fields[1], "每分")}:{TimePart(fields[0], "每秒")}";
            // The day part stays empty for * or ?, and "1,15" gives "1日,15日". Steps or specials
            // such as "1/2" or "L" make Expand's int.Parse throw FormatException.
            string days = IsAny(fields[3]) ? "" : string.Join(",", Expand(fields[3], null).Select(d => d + "日"));
            string repeat;
            // A year that is not a wildcard overrides every other field and builds a one-time date
            // from the first month and the first day. For "0 0 8 1 6 ? 2026", months [6] and days
            // [1] give "2026-06-01". A day field of ? here throws in Expand.
            if (fields.Length > 6 && !IsAny(fields[6]))
            {
                repeat = "一次";
                days = $"{fields[6]}-{Expand(fields[4], MonthKeys)[0]:D2}-{Expand(fields[3], null)[0]:D2}";
            }
            else if (!IsAny(fields[5]))
            {
                // Weekdays count from SUN=1 to SAT=7, so a numeric "2-3" gives 周一,周二. A 0, or a
                // value above 7, indexes outside WeekNames and throws. Any day list computed
                // earlier still fills the middle part.
                repeat = string.Join(",", Expand(fields[5], WeekKeys).Select(w => WeekNames[w - 1]));
            }
            else if (!IsAny(fields[4]))
            {
                repeat = string.Join(",", Expand(fields[4], MonthKeys).Select(m => m + "月"));
            }
            else
            {
                // This is reached only when the week and month fields are both wildcards. With no
                // day list the schedule is daily; with a day list it is monthly.
                repeat = days == "" ? "每天" : "每月";
            }
            return repeat + "@" + days + "@" + time;
        }

        private static bool IsAny(string field)
        {
            return field == "*" || field == "?";
        }

        private static string TimePart(string field, string every)
        {
            // "5" becomes "05". Values that don't parse as whole numbers, such as "0/15", are kept
            // verbatim.
            return field == "*" ? every : int.TryParse(field, out int value) ? value.ToString("D2") : field;
        }

        /// <summary>"1,3-5" gives 1,3,4,5; names (MON, JAN…) count from 1.</summary>
        private static List<int> Expand(string field, string[] names)
        {
            List<int> values = new List<int>();
            foreach (string part in field.Split(','))
            {
                // Names are matched case-insensitively against the table, and anything else must
                // parse as an integer. "MON-WED" gives [2,4]. A lone value gives a one-element
                // array, whose first and last entries are the same.
                int[] range = part.Split('-').Select(p => names != null && Array.IndexOf(names, p.ToUpper()) >= 0 ? Array.IndexOf(names, p.ToUpper()) + 1 : int.Parse(p)).ToArray();
                // A reversed range like "5-3" adds nothing. The collected values are neither
                // sorted nor de-duplicated.
                for (int value = range[0]; value <= range[range.Length - 1]; value++)
                {
                    values.Add(value);
                }
            }
            return values;
        }
    }
}
