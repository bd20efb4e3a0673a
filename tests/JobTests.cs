using System;
using UnityEngine;
using Xunit;

// One test a job of shared/jobs.md, each on a fresh game started as the example starts it.
public class JobTests
{
    [Fact]
    public void StartShowsHomeWithSavedValuesAndCountsTheLoginStreak()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Data.SetInt("gd_current_level", 4);
        Play.Data.SetInt("gd_best_score", 57);
        Play.Data.SetInt("gd_diamond_count", 12);
        Play.Data.SetInt("gd_continuous_login", 2);
        Play.Data.SetLong("gd_last_login_time", TimeUtils.ConvertDateTimeToLong(DateTime.Now.AddDays(-1)));
        var play = new Play();
        string shown = play.Do("show");
        Assert.Contains("HomeView", shown);
        Assert.Equal("5", Play.Text("TopStatus/LevelBar/Bg/LvLeft"));
        Assert.Equal("6", Play.Text("TopStatus/LevelBar/Bg/LvRight"));
        Assert.Equal("BEST:57", Play.Text("TopStatus/Score/BestScore"));
        Assert.Equal("12", Play.Text("TopStatus/Diamond/Num"));
        Assert.Equal(3, Play.Data.GetInt("gd_continuous_login"));
    }
}
