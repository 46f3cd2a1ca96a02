using System;
using System.Globalization;
using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// Tracks days since first launch, with the first open date kept in PlayerPrefs.
    /// </summary>
    public static class DalDay
    {
        private const string FirstOpenDayKey = "DalDay.firstOpen";
        
        public static void Init()
        {
            // If this PlayerPref key doesn't exist (first open) then save current date to it
            string firstOpenDate = PlayerPrefs.GetString(FirstOpenDayKey, null);
            // Only the first call with no stored date writes. Later calls leave the date as is.
            if (string.IsNullOrEmpty(firstOpenDate))
            {
                // Long date text in the invariant culture carries no time of day, so the install
                // counts from midnight, and reads back the same in any language or region.
                firstOpenDate = DateTime.Now.ToString("D", CultureInfo.InvariantCulture);
                PlayerPrefs.SetString(FirstOpenDayKey, firstOpenDate);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Returns current day since game install.
        /// </summary>
        public static int GetCurrentDay()
        {
            string firstOpenDate = PlayerPrefs.GetString(FirstOpenDayKey, null);
            if (string.IsNullOrEmpty(firstOpenDate))
            {
                // Recovers by recording today as the install date, which then gives day 0.
                Debug.LogWarning("DalDay wasn't initialized properly");
                Init();
                firstOpenDate = PlayerPrefs.GetString(FirstOpenDayKey, null);
            }
            
            var currentDate = DateTime.Now;
            var installDate = Convert.ToDateTime(firstOpenDate, CultureInfo.InvariantCulture);

            // Whole days since midnight of the install date. E.g. installed at 23:00 on one day
            // and checked at 09:00 the next gives 33 hours, which floors to 1.
            return Mathf.FloorToInt((float) (currentDate - installDate).TotalDays);
        }

        /// <summary>
        /// Returns first open date in long date format.
        /// </summary>
        public static string GetFirstOpenDate()
        {
            string firstOpenDate = PlayerPrefs.GetString(FirstOpenDayKey, null);
            if (string.IsNullOrEmpty(firstOpenDate))
            {
                // Recovers by recording today as the install date.
                Debug.LogWarning("DalDay wasn't initialized properly");
                Init();
                firstOpenDate = PlayerPrefs.GetString(FirstOpenDayKey, null);
            }

            return firstOpenDate;
        }
    }
}
