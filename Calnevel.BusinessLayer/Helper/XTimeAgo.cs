/*
 * Extension method turning a past DateTime into a short Turkish "time ago" phrase measured against
 * local DateTime.Now. It checks buckets in order: seconds, minutes, hours, days, 30-day months,
 * 365-day years. Minutes and hours show at least 1, and a span of one day or less shows "dün".
 */
using System;
namespace Calnevel.BusinessLayer.Helper
{
    public static class XTimeAgo
    {
        public static string XZaman(this DateTime date)
        {
            TimeSpan timeSpan = DateTime.Now - date;
            if (timeSpan <= TimeSpan.FromSeconds(60))
            {
                return string.Format("{0} sn önce", timeSpan.Seconds);
            }

            if (timeSpan <= TimeSpan.FromMinutes(60))
            {
                if (timeSpan.Minutes <= 1)
                    return "1 dk önce";
                return string.Format("{0} dk önce", timeSpan.Minutes);
            }

            if (timeSpan <= TimeSpan.FromHours(24))
            {
                if (timeSpan.Hours <= 1)
                    return "1 saat önce";
                return string.Format("{0} saat önce", timeSpan.Hours);
            }

            if (timeSpan <= TimeSpan.FromDays(30))
            {
                if (timeSpan.Days <= 1)
                    return "dün";
                return string.Format("{0} gün önce", timeSpan.Days);
            }

            if (timeSpan <= TimeSpan.FromDays(365))
            {
                if (timeSpan.Days <= 30)
                    return "1 ay önce";
                // Months are whole 30-day blocks. For example, 100 days gives 100/30 = 3.
                return string.Format("{0} ay önce", timeSpan.Days / 30);
            }

            // Years are whole 365-day blocks. For example, 800 days gives 800/365 = 2.
            return timeSpan.Days <= 365 ? "1 yıl önce" : string.Format("{0} yıl önce", timeSpan.Days / 365);
        }
    }
}
