/*
 * Daily sign-up on the saved PlayerInfo: a sign-up is allowed once per calendar day, judged by
 * comparing the stored date with today's local date.
 */
using UnityEngine;
using System;

public class SignupUtils
{
    public static int GetSignupDays()
    {
        PlayerInfo pi = Mgr.saveMgr.Load<PlayerInfo>();
        return pi.signupDays;
    }

    public static bool Signup()
    {
        PlayerInfo pi = Mgr.saveMgr.Load<PlayerInfo>();
        // An empty stored date counts as never signed; otherwise only a different calendar day
        // qualifies, so a second sign-up on the same day returns false without saving.
        if (string.IsNullOrEmpty(pi.lastSignupDate) || TimeUtils.GetDateTime(pi.lastSignupDate).Date != DateTime.Now.Date)
        {
            pi.lastSignupDate = TimeUtils.GetDateTimeStr();
            pi.signupDays++;
            Mgr.saveMgr.Save<PlayerInfo>(pi);
            return true;
        }

        return false;
    }

    public static bool CanSignup()
    {
        PlayerInfo pi = Mgr.saveMgr.Load<PlayerInfo>();

        if (string.IsNullOrEmpty(pi.lastSignupDate) || TimeUtils.GetDateTime(pi.lastSignupDate).Date != DateTime.Now.Date)
        {
            // Caps the count: it allows sign-up while 0 to 6 days are recorded, which means up to
            // seven sign-ups. Signup itself has no such cap.
            if (GetSignupDays() <= 6)
            {
                return true;
            }
        }

        return false;
    }

}
