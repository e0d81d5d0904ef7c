// Stand-in for Interactor, the bridge to the phone's ad (banner, interstitial, rewarded video),
// analytics, leaderboard and "More Games" services, which are not rebuilt here: it prints each
// request and answers the rewarded-video ones in the forms that GameOver parses.
using System;

public class Interactor
{
    public static void CallStaticFun(string strCommand, Action<string> callback = null)
    {
        Console.WriteLine("Interactor: " + strCommand);
        if (callback == null)
        {
            return;
        }
        if (strCommand == "Check Rewarded Video")
        {
            callback("REWARDEDVIDEO,TRUE");
        }
        else if (strCommand == "Show Rewarded Video")
        {
            callback("VideoAd,0,TRUE");
        }
    }
}
