/*
 * Holds the daily sign-up record: the date string of the last sign-up and the number of days
 * signed. GetDefault returns a record with an empty date and zero days.
 */
using UnityEngine;

public class PlayerRecordInfo
{
    public string lastSignupDate;
    public int signupDays;

    public static PlayerRecordInfo GetDefault()
    {
        return new PlayerRecordInfo()
        {
            lastSignupDate = string.Empty,
            signupDays = 0,
        };
    }
}
