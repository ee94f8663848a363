// Stand-in for the rewarded-video ad service: no ad is ever shown. It answers "not watched",
// unless a test's own call to SetWatchedForTest said otherwise. Not a real ad service.
using System;

public static class RewardedVideo
{
    private static bool _Watched;

    /// <summary>For tests only: the answer the next videos give.</summary>
    public static void SetWatchedForTest(bool watched)
    {
        _Watched = watched;
    }

    /// <summary>Plays the ad; onFinished says whether it was watched to the end.</summary>
    public static void Show(string adID, Action<bool> onFinished)
    {
        Console.WriteLine($"[RewardedVideo] {adID}: {(_Watched ? "watched" : "not watched")}");
        onFinished(_Watched);
    }
}
