using System;
using System.Globalization;
using Pelnelin;

public static class DalTimer
{
    /// <summary>
    /// Stores the date as text in the invariant culture, so a later change of language or region
    /// reads it back the same.
    /// </summary>
    public static void SetupTimer(string key, DateTime date)
    {
        DalDataManager.SetString(key, date.ToString(CultureInfo.InvariantCulture));
        DalDataManager.Save();
    }

    public static TimeSpan GetRemainingTime(string key)
    {
        string date = DalDataManager.GetString(key);
        // A missing or empty key counts as no time left.
        if (string.IsNullOrEmpty(date))
        {
            return new TimeSpan(0, 0, 0, 0);
        }

        var targetDate = Convert.ToDateTime(date, CultureInfo.InvariantCulture);
        // Negative once the stored date has passed; callers must treat that as expired.
        var result = targetDate.Subtract(DateTime.Now);
        return result;
    }
}
