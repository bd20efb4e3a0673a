/*
 * Checks the game's rules by calling its managers and utilities directly, and by playing rounds
 * through Play for the ad and rating prompts. Each fact that touches saved state first asks
 * Fresh.Elsewhere and returns at once when it gives true. SavedValuesSurviveARestart writes
 * values, then hands ReadSavedValues to Fresh.Run to read them back. Round is the shared driver:
 * it starts from home, ends the round by raising an event, clears any rating dialog and returns
 * home, collecting printed text so tests can search it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, related cases grouped, through the first commit's code.
public class RuleTests
{
    [Fact]
    public void LevelEasingMovesObstaclesDownAfterEveryTwoDeaths()
    {
        if (Fresh.Elsewhere(this)) return;
        GameData data = GameData.GetInstance();
        LevelManager levels = LevelManager.Instance;
        levels.Initialize();

        // The row chosen is the first whose level is above the saved level, else the last one.
        var rows = ResourceManager.LoadSheet("data_level_obstacle");
        // Rows are indexed by position; with the saved level equal to row 2's level, row 3 is the
        // first whose level is above it, and one below that level picks row 2 itself.
        int bound = (int)rows[2]["level"];
        data.SetInt("gd_current_level", bound);
        Assert.Equal((int)rows[3]["level"], levels.GetCurLevelData(0).maxLevel);
        data.SetInt("gd_current_level", 100000);
        Assert.Equal((int)rows[rows.Count - 1]["level"], levels.GetCurLevelData(0).maxLevel);
        data.SetInt("gd_current_level", bound - 1);
        Assert.Equal(bound, levels.GetCurLevelData(0).maxLevel);

        // b is the easing base; later calls pass the death count and compare whole arrays.
        int[] b = levels.GetCurLevelData(0).obsArr;
        int t = b[3], s = b[2];
        Assert.True(b[0] == 0 && t > 0 && s > 1, "the row needs obstacles at indexes 2 and 3");

        // One death eases nothing, so easing goes by whole pairs of deaths.
        Assert.Equal(b, levels.GetCurLevelData(1).obsArr);
        // Three deaths give one pair: one obstacle moves from index 3 to index 1, and indexes 0, 2
        // and 4 keep their counts.
        Assert.Equal(new[] { 0, b[1] + 1, s, t - 1, b[4] }, levels.GetCurLevelData(3).obsArr);
        // After 2t+1 deaths, t pairs have emptied index 3 into index 1.
        Assert.Equal(new[] { 0, b[1] + t, s, 0, b[4] }, levels.GetCurLevelData(2 * t + 1).obsArr);
        // The next pair finds index 3 empty and moves one obstacle from index 2 to index 0, which
        // is why b[0] must start at 0.
        Assert.Equal(new[] { 1, b[1] + t, s - 1, 0, b[4] }, levels.GetCurLevelData(2 * t + 2).obsArr);
        // Surplus pairs beyond t+s move nothing once indexes 2 and 3 are empty; index 4 is never
        // touched.
        Assert.Equal(new[] { s, b[1] + t, 0, 0, b[4] }, levels.GetCurLevelData(2 * (t + s) + 10).obsArr);
        // The loaded row is left as it was.
        Assert.Equal(b, levels.GetCurLevelData(0).obsArr);
    }

    [Fact]
    public void AchievementsUnlockAtTheirThresholdOnceAndStaySaved()
    {
        if (Fresh.Elsewhere(this)) return;
        GameData data = GameData.GetInstance();
        AchievementManager achievements = SingletonManager<AchievementManager>.Instance;
        var raised = new List<string>();
        // Each UnLockNewAchieve event adds its id here, so raised records events in order.
        EventSingleton<EventManager>.Instance.addEventListener<string>(EventName.UnLockNewAchieve, raised.Add);
        achievements.Initialize();
        Assert.Empty(achievements.GetAchievedList());

        achievements.AchieveSomeThing(AchieveType.GetScoreWhole, 999);
        Assert.Empty(raised);
        // 999 unlocks nothing and 1000 unlocks TOTAL_1000, so the threshold is inclusive.
        achievements.AchieveSomeThing(AchieveType.GetScoreWhole, 1000);
        Assert.Equal(new[] { "TOTAL_1000" }, raised);
        // One call unlocks every entry of the type at or below the value; a later call repeats none.
        achievements.AchieveSomeThing(AchieveType.CostDiamond, 100);
        achievements.AchieveSomeThing(AchieveType.CostDiamond, 100);
        achievements.AchieveSomeThing(AchieveType.GetScoreWhole, 5000);
        var saved = new[] { "TOTAL_1000", "DIAMO_20", "DIAMO_100" };
        Assert.Equal(saved, raised);
        Assert.Equal(saved, data.GetList("gd_achieved_str"));

        // After a restart the saved ids count as achieved.
        achievements.Initialize();
        // GetAchievedList puts DEFAULT ahead of the ids it loaded from gd_achieved_str.
        Assert.Equal(new[] { "DEFAULT", "TOTAL_1000", "DIAMO_20", "DIAMO_100" }, achievements.GetAchievedList());
        achievements.AchieveSomeThing(AchieveType.GetScoreWhole, 5000);
        achievements.AchieveSomeThing(AchieveType.CostDiamond, 100);
        Assert.Equal(saved, raised);
        Assert.Equal(saved, data.GetList("gd_achieved_str"));

        // On a new save, a skin bought with diamonds saves its id without an event.
        data.SetString("gd_achieved_str", "");
        achievements.Initialize();
        // The event count stays at three, and the saved list holds only this id.
        achievements.AchieveDiamond("DIAMO_100");
        Assert.Equal(new[] { "DIAMO_100" }, data.GetList("gd_achieved_str"));
        Assert.Equal(saved, raised);
    }

    [Fact]
    public void SavedValuesSurviveARestart()
    {
        if (Fresh.Elsewhere(this)) return;
        GameData data = GameData.GetInstance();
        // The list must start empty so three adds give exactly three items.
        Assert.Empty(data.GetList("gd_list"));
        data.SetInt("gd_int", -7);
        data.SetBool("gd_on", true);
        data.SetBool("gd_off", false);
        data.SetString("gd_text", "a b");
        // 5000000000 is above the int range, so this catches a long stored in 32 bits.
        data.SetLong("gd_long", 5000000000L);
        data.AddListItem("gd_list", "one");
        data.AddListItem("gd_list", "two");
        data.AddListItem("gd_list", "three");
        // ReadSavedValues runs through Fresh.Run with the GAME_SAVE_DIR setting, so its asserts
        // check what was stored here.
        Fresh.Run(typeof(RuleTests), nameof(ReadSavedValues), Environment.GetEnvironmentVariable("GAME_SAVE_DIR"));
    }

    public void ReadSavedValues()
    {
        GameData data = GameData.GetInstance();
        Assert.Equal(-7, data.GetInt("gd_int"));
        // Unset keys return the default passed in; GetLong with no default gives 0.
        Assert.Equal(3, data.GetInt("gd_unset", 3));
        Assert.Equal(2.5f, data.GetFloat("gd_unset", 2.5f));
        Assert.True(data.GetBool("gd_on"));
        // A saved false wins over the default true.
        Assert.False(data.GetBool("gd_off", true));
        Assert.True(data.GetBool("gd_unset", true));
        Assert.Equal("a b", data.GetString("gd_text"));
        Assert.Equal(5000000000L, data.GetLong("gd_long"));
        Assert.Equal(0L, data.GetLong("gd_unset"));
        Assert.Equal(new[] { "one", "two", "three" }, data.GetList("gd_list"));
    }

    [Fact]
    public void TimeUtilsCountCalendarDaysAndEpochSeconds()
    {
        // Local times in March 2024; DayGapBySeconds takes the later time first.
        long Seconds(int day, int hour, int minute) => TimeUtils.ConvertDateTimeToLong(new DateTime(2024, 3, day, hour, minute, 0));
        // Two minutes apart across midnight count as one day, so days are calendar days and not
        // 24-hour spans.
        Assert.Equal(1, TimeUtils.DayGapBySeconds(Seconds(11, 0, 1), Seconds(10, 23, 59)));
        Assert.Equal(0, TimeUtils.DayGapBySeconds(Seconds(10, 23, 59), Seconds(10, 0, 1)));
        // Just over 24 hours that span two midnights give 2.
        Assert.Equal(2, TimeUtils.DayGapBySeconds(Seconds(12, 0, 1), Seconds(10, 23, 59)));
        Assert.Equal(20261214, TimeUtils.DateToInt(new DateTime(2026, 12, 14)));
        // 1704067200 is the Unix time of 2024-01-01 00:00 UTC, plus the 10 seconds.
        Assert.Equal(1704067210L, TimeUtils.ConvertDateTimeToLong(new DateTime(2024, 1, 1, 0, 0, 10, DateTimeKind.Utc)));
    }

    [Theory]
    [InlineData("#FF8000", 255, 128, 0, 255)]
    [InlineData("0x102030", 16, 32, 48, 255)]
    [InlineData("#80FF0001", 255, 0, 1, 128)]
    public void HexToColorReadsRgbAndArgb(string hex, int r, int g, int b, int a)
    {
        // Both "#" and "0x" prefixes are read; eight digits put alpha first, so "#80FF0001" gives
        // a = 128.
        Color32 c = ColorUtil.HexToColor(hex);
        Assert.Equal(new[] { r, g, b, a }, new int[] { c.r, c.g, c.b, c.a });
        // ColorToHex writes six RGB digits with no prefix or alpha, equal to the input's last six
        // characters.
        Assert.Equal(hex.Substring(hex.Length - 6), ColorUtil.ColorToHex(c));
    }

    // Plays a round from the home screen that the ball ends at once, passed or hit on the first layer,
    // after the play times given; then goes back home. Gives what was printed.
    static string Round(Play play, bool pass, float roundTime = 0, float totalTime = 0)
    {
        string seen = play.Click("BtnStart");
        // Times are set before the end event so the end-of-round rules read them.
        GlobalRunningData.curPlayTime = roundTime;
        GlobalRunningData.totalPlayTime = totalTime;
        if (pass) EventSingleton<EventManager>.Instance.dispatchEvent(EventName.FinishGame);
        else EventSingleton<EventManager>.Instance.dispatchEvent<int>(EventName.BallCollider, 0);
        play.WaitFor(() => Play.Shown("Failed/BtnRestart") || Play.Shown("Passed/Next/BtnNext"), 5);
        seen += play.Do("wait 1");
        // The "[MarkView]" marker lets callers tell the rating dialog appeared.
        if (Play.Shown("StarDialog/BtnClose")) seen += "[MarkView]" + play.Click("StarDialog/BtnClose");
        return seen + play.Click(pass ? "Passed/Next/BtnNext" : "Failed/BtnRestart") + play.Do("wait 1");
    }

    [Fact]
    public void InterstitialShowsOnEveryThirdCountedRoundOrAfterAMinute()
    {
        if (Fresh.Elsewhere(this)) return;
        var play = new Play();
        bool Pass(float totalTime = 0) => Round(play, true, 0, totalTime).Contains("ad: interstitial shown");
        bool Die(float roundTime) => Round(play, false, roundTime).Contains("ad: interstitial shown");
        play.Do("wait 1");
        // Each pass raises the saved level: levels 1 to 3 are below the first ad level and not counted.
        Assert.False(Pass() || Pass() || Pass());
        // Three passes from a fresh save leave the saved level at 3.
        Assert.Equal(3, Play.Data.GetInt("gd_current_level"));
        Assert.False(Pass() || Pass());
        // The third counted pass shows the ad.
        Assert.True(Pass());
        // The count restarted; a death counts only when the round lasted more than 8 s.
        Assert.False(Pass() || Pass());
        Assert.False(Die(8));
        // After two passes, a 9 s death is the third counted round.
        Assert.True(Die(9));
        // The count had just restarted, so 61 s of total play alone brings the ad.
        Assert.True(Pass(61));
    }

    [Fact]
    public void MarkViewShowsAtMostTwiceADay()
    {
        if (Fresh.Elsewhere(this)) return;
        var play = new Play();
        bool Mark(int savedLevel, int winStreak)
        {
            // The pass raises this level by one before the check: 4 becomes 5, below the first
            // mark level.
            Play.Data.SetInt("gd_current_level", savedLevel);
            // GameController adds this win to the streak and raises the level before MarkController looks.
            GlobalRunningData.continueWinCount = winStreak - 1;
            return Round(play, true).Contains("[MarkView]");
        }
        Assert.False(Mark(4, 5));
        // The first mark level (6) needs no streak.
        Assert.True(Mark(5, 1));
        Assert.False(Mark(8, 1));
        Assert.True(Mark(8, 2));
        // Levels 6 and 9 already showed the dialog today, so a third is refused.
        Assert.False(Mark(8, 2));
        // Dating the last mark yesterday starts a new day's count, which 280 shows as 1.
        Play.Data.SetInt("gd_cur_mark_date", TimeUtils.DateToInt(DateTime.Today.AddDays(-1)));
        Assert.True(Mark(9, 3));
        Assert.Equal(1, Play.Data.GetInt("gd_cur_mark_date_count"));
        Play.Data.SetBool("gd_no_mark_forever", true);
        // The forever flag blocks even level 6, which needs no streak.
        Assert.False(Mark(5, 2));
    }

    [Fact]
    public void UnderThreeStarsNeverAsksAgainAndLeavesTheStoreClosed()
    {
        if (Fresh.Elsewhere(this)) return;
        var play = new Play();
        Singleton<UIManager>.Instance.ShowView<MarkView>(View.MarkView);
        Assert.DoesNotContain("host: open store", play.Click("StarDialog/StarGroup/Star2"));
        // Stars up to the one clicked use btn_star, later ones btn_star1.
        Assert.Equal("btn_star", Play.Image("StarDialog/StarGroup/Star2").sprite.name);
        Assert.Equal("btn_star1", Play.Image("StarDialog/StarGroup/Star3").sprite.name);
        Assert.True(Play.Data.GetBool("gd_no_mark_forever"));
    }
}
