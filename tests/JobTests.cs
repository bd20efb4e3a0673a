/*
 * Checks one job per test, each on a freshly started game. Every [Fact] first calls
 * Fresh.Elsewhere, which reruns the same method in a new load context and returns true outside it,
 * so each body only runs with fresh statics, a fresh save folder and the ad and debug switches
 * cleared. A test may seed saved values through Play.Data before constructing Play. It then drives
 * the game with Click, Do, RoundsUntil and WaitFor, and asserts on shown objects, UI texts, saved
 * data and the log lines that Saw finds. Two tests end by calling Fresh.Run on a plain public
 * method with the same GAME_SAVE_DIR, so a second fresh context must read back what the first one
 * saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// One test a job of shared/jobs.md, each on a fresh game started as the example starts it.
public class JobTests
{
    /// <summary>
    /// Gathers the ObstacleBase of each direct child of ObstacleParent, in child order, and skips
    /// children without one. By default only objects active themselves are kept; inactiveToo also
    /// finds a layer that has already been switched off.
    /// </summary>
    static List<ObstacleBase> Layers(bool inactiveToo = false)
    {
        var layers = new List<ObstacleBase>();
        Transform parent = GameObject.Find("ObstacleParent").transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            ObstacleBase layer = parent.GetChild(i).GetComponent<ObstacleBase>();
            if (layer != null && (inactiveToo || layer.gameObject.activeSelf)) layers.Add(layer);
        }
        return layers;
    }

    /// <summary>
    /// The EventManager singleton is loaded anew with each fresh context, so a listener added here
    /// does not outlive its test.
    /// </summary>
    static void Listen<T>(string name, Action<T> listener) => EventSingleton<EventManager>.Instance.addEventListener(name, listener);

    [Fact]
    public void StartShowsHomeWithSavedValuesAndCountsTheLoginStreak()
    {
        // Outside a fresh context this runs the whole test in one and returns true, so the body
        // below only runs inside.
        if (Fresh.Elsewhere(this)) return;
        Play.Data.SetInt("gd_current_level", 4);
        Play.Data.SetInt("gd_best_score", 57);
        Play.Data.SetInt("gd_diamond_count", 12);
        Play.Data.SetInt("gd_continuous_login", 2);
        // A last login yesterday with a streak of 2 should raise the streak to 3 at start. The
        // saved level 4 should show as 5 and 6 on the level bar.
        Play.Data.SetLong("gd_last_login_time", TimeUtils.ConvertDateTimeToLong(DateTime.Now.AddDays(-1)));
        var play = new Play();
        Assert.Contains("HomeView", play.Do("show"));
        Assert.Equal("5", Play.Text("TopStatus/LevelBar/Bg/LvLeft"));
        Assert.Equal("6", Play.Text("TopStatus/LevelBar/Bg/LvRight"));
        Assert.Equal("BEST:57", Play.Text("TopStatus/Score/BestScore"));
        Assert.Equal("12", Play.Text("TopStatus/Diamond/Num"));
        Assert.Equal(3, Play.Data.GetInt("gd_continuous_login"));
    }

    [Fact]
    public void StartingALevelShowsTheGameAndBuildsTheLevelFromTheSheets()
    {
        if (Fresh.Elsewhere(this)) return;
        var play = new Play();
        play.Click("BtnStart");
        play.Do("wait 0.3");
        Assert.False(Play.Shown("BtnStart"));
        Assert.Equal("0", Play.Text("TopStatus/Score/CurScore"));
        // The layer count is the first sheet row's obstacle_num plus one.
        Assert.Equal(ResourceManager.LoadSheet("data_level_obstacle")[0]["obstacle_num"].AsInt + 1, Play.Model.totalLayer);
        List<ObstacleBase> layers = Layers();
        // Six layers are active at once, which is why the loop below checks five gaps against five
        // diamonds.
        Assert.Equal(6, layers.Count);
        var themes = ResourceManager.LoadSheet("color_theme_Sheet1");
        var colours = new List<Color>();
        for (int i = 0; i < themes.Count; i++) colours.Add(ColorUtil.HexToColor(themes[i]["obs"]));
        // The shared obstacle material must take one of the theme sheet's obs colours.
        Assert.Contains(Resources.Load<Material>("Materials/obstacle").color, colours);
        var diamonds = new List<float>();
        foreach (Diamond diamond in GameObject.Find("DiamondParent").GetComponentsInChildren<Diamond>()) diamonds.Add(diamond.transform.position.y);
        Assert.Equal(5, diamonds.Count);
        // Each of layers 1 to 5 lies below the ball, and some diamond sits between each layer and
        // the one above it.
        for (int i = 1; i < 6; i++)
        {
            Assert.True(layers[i].transform.position.y < Play.Ball.transform.position.y);
            Assert.Contains(diamonds, y => y < layers[i - 1].transform.position.y && y > layers[i].transform.position.y);
        }
    }

    [Fact]
    public void PlayBouncesOnTapScoresPassesAndDiamondsRecyclesLayersAndPaysTheBonus()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Data.SetInt("gd_current_level", 1);
        var play = new Play();
        play.Click("BtnStart");
        Transform ball = Play.Ball.transform;
        float y = ball.position.y;
        // A tap followed by 0.08 s must lift the ball; afterwards it must fall again within a
        // second.
        play.Do("tap", "wait 0.08");
        Assert.True(ball.position.y > y);
        Assert.True(play.WaitFor(() => Play.Ball.GetBallState() == Play.Ball.DownState, 1));

        // Three passes and three diamonds give a score of 12, and the bonus text reads +2X3. The
        // bar fills to 3/totalLayer, to three decimals.
        play.RoundsUntil(() => Play.Model.curPass >= 3 && GlobalRunningData.curDiamond >= 3 && Play.Model.totalPass == 3);
        Assert.True(play.Saw("sound: down_1") && play.Saw("sound: down_2") && play.Saw("sound: down_3"));
        Assert.Equal(3f / Play.Model.totalLayer, Play.Image("TopStatus/LevelBar/Slider/Bar").fillAmount, 3);
        Assert.Equal("12", Play.Text("TopStatus/Score/CurScore"));
        Assert.Equal("+2X3", Play.Text("ScoreGroup/GetScore"));
        // Passing layer 0 recycles it: it is no longer among the active layers, and layer 6 now
        // is.
        Assert.DoesNotContain(Layers(), layer => layer.index == 0);
        Assert.Contains(Layers(), layer => layer.index == 6);

        // The next tap pays a bonus of 20, so the score goes from 12 to 32.
        Assert.Contains("sound: fireworks", play.Do("tap"));
        Assert.Equal("+20", Play.Text("ScoreGroup/Bonus/BounsScore"));
        Assert.Equal("32", Play.Text("TopStatus/Score/CurScore"));
        Assert.True(GameObject.Find("Fireworks").activeSelf);
    }

    [Fact]
    public void AStreakCrushesALayerAndADiamondAfterSixStartsTheSuperBall()
    {
        if (Fresh.Elsewhere(this)) return;
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        var play = new Play();
        ObstacleBase hit = null;
        // Records the layer whose index the collision event carries. Layers(true) is used so a
        // layer already switched off is still found.
        Listen<int>(EventName.BallCollider, index => hit = Layers(true).Find(layer => layer.index == index));
        play.RoundsUntil(() => play.Saw("sound: crush_1"));
        ObstacleBase crushed = hit;
        Assert.NotNull(crushed);
        Assert.Equal(GameState.RUN, Play.Game.state);
        Assert.True(play.Saw("host: vibrate 100"));
        play.Do("wait 1.1");
        // After 1.1 s, a crushed layer counts whether it was destroyed or only deactivated.
        Assert.True(crushed == null || !crushed.gameObject.activeInHierarchy);

        // Slowing starts only after at least six passes. Within 2 s it must turn into the super
        // state, and then end within 10 s.
        play.RoundsUntil(() => Play.Ball.GetBallState() is BallSlowState);
        Assert.True(Play.Model.curPass >= 6);
        int passed = Play.Model.totalPass, layers = Play.Model.totalLayer - 1;
        Assert.True(play.WaitFor(() => Play.Ball.GetBallState() is BallSuperState, 2));
        Assert.True(play.WaitFor(() => Play.Ball.GetBallState() == Play.Ball.DownState || Play.Game.state == GameState.OVER, 10));
        Assert.True(play.Saw("sound: crush_2"));
        // The super ball passes five layers, or the ones left if fewer. For example, with 8 passed
        // of 10, min(5, 2) gives 10.
        Assert.Equal(passed + Math.Min(5, layers - passed), Play.Model.totalPass);

        // A ball that is gone, as after a scene unload, hears no more events.
        UnityEngine.Object.DestroyImmediate(Play.Ball.gameObject);
        // An empty Do drains what has been logged so far, so the next Do's result holds only what
        // the dispatch causes.
        play.Do();
        EventSingleton<EventManager>.Instance.dispatchEvent(EventName.TransSuperBall);
        Assert.DoesNotContain("sound: slow", play.Do());
    }

    [Fact]
    public void DeathShowsFailedThenContinueWithAWatchedVideoOrRestart()
    {
        if (Fresh.Elsewhere(this)) return;
        var play = new Play();
        play.RoundsUntil(() => Play.Shown("Failed/Title"));
        // The percentage is curProgress times 100, cut toward zero, so 0.456 shows as "45%
        // Completed".
        Assert.Equal((int)(GlobalRunningData.curProgress * 100) + "% Completed", Play.Text("Failed/TxtComplete"));
        // Restart stays hidden while the continue timer runs, and its fill must shrink over half a
        // second.
        Assert.False(Play.Shown("Failed/BtnRestart"));
        float fill = Play.Image("Failed/Continue/Time").fillAmount;
        play.Do("wait 0.5");
        Assert.True(Play.Image("Failed/Continue/Time").fillAmount < fill);
        // The log line may come from the click or from the half second after it, so both outputs
        // are joined.
        Assert.Contains("ad: rewarded video shown", play.Click("Failed/Continue/BtnContinue") + play.Do("wait 0.5"));
        Assert.False(Play.Shown("Failed/Title"));
        Assert.Equal(GameState.TOBEGIN, Play.Game.state);
        // After continuing, the ball waits above the layer whose index equals totalPass. The game
        // stays in TOBEGIN until the next tap.
        ObstacleBase next = Layers().Find(layer => layer.index == Play.Model.totalPass);
        Assert.True(Play.Ball.transform.position.y > next.transform.position.y);
        play.Do("tap");
        Assert.Equal(GameState.RUN, Play.Game.state);

        // The second video closes early, so it pays no continue and Restart appears instead.
        Environment.SetEnvironmentVariable("ADS_CLOSE_EARLY", "1");
        play.RoundsUntil(() => Play.Shown("Failed/Continue/BtnContinue"));
        Assert.Contains("ad: rewarded video closed early", play.Click("Failed/Continue/BtnContinue") + play.Do("wait 0.5"));
        Assert.True(Play.Shown("Failed/BtnRestart"));
        ObstacleBase old = Layers()[0];
        play.Click("Failed/BtnRestart");
        Assert.True(Play.Shown("BtnStart"));
        // Restart destroys the old layers and builds six new ones.
        Assert.True(old == null);
        Assert.Equal(6, Layers().Count);
    }

    [Fact]
    public void DeathWithNoVideoReadyShowsRestartAtOnce()
    {
        if (Fresh.Elsewhere(this)) return;
        // With no video ready, the failed screen offers Restart at once and no Continue.
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        var play = new Play();
        play.RoundsUntil(() => Play.Shown("Failed/Title"));
        Assert.True(Play.Shown("Failed/BtnRestart"));
        Assert.False(Play.Shown("Failed/Continue/BtnContinue"));
    }

    [Fact]
    public void FinishingRaisesTheLevelShowsPassedDoublesDiamondsOnceAndIsSaved()
    {
        if (Fresh.Elsewhere(this)) return;
        var play = new Play();
        GlobalRunningData.isWudi = true;
        play.RoundsUntil(() => Play.Shown("Passed/Title"));
        // The saved level rises from 0 to 1. The total score equals this round's score, and the
        // saved diamonds equal those collected.
        int score = GlobalRunningData.curScore, diamonds = Play.Data.GetInt("gd_diamond_count");
        Assert.True(play.Saw("sound: bottom"));
        Assert.Equal(1, Play.Data.GetInt("gd_current_level"));
        Assert.Equal(score, Play.Data.GetInt("gd_total_score"));
        Assert.Equal(score.ToString(), Play.Text("Passed/Score/CurScore"));
        Assert.Equal("BEST:" + score, Play.Text("Passed/Score/BestScore"));
        Assert.Equal(GlobalRunningData.curDiamond, diamonds);
        // The video doubles the saved diamonds and the shown count. Its button is then hidden, so
        // it pays only once.
        play.Click("Passed/Video/BtnVideo");
        play.Do("wait 0.5");
        Assert.Equal(2 * diamonds, Play.Data.GetInt("gd_diamond_count"));
        Assert.Equal((2 * diamonds).ToString(), Play.Text("TopStatus/Diamond/Num"));
        Assert.False(Play.Shown("Passed/Video/BtnVideo"));
        play.Click("Passed/Next/BtnNext");
        Assert.Equal("2", Play.Text("TopStatus/LevelBar/Bg/LvLeft"));
        Assert.Equal(6, Layers().Count);
        // Reruns AfterRestart in a new context with the same save folder, checking that a restart
        // reads back what this run saved.
        Fresh.Run(typeof(JobTests), nameof(AfterRestart), Environment.GetEnvironmentVariable("GAME_SAVE_DIR"));
    }

    /// <summary>
    /// Has no [Fact] and no Elsewhere call, so it only runs through Fresh.Run from a test.
    /// </summary>
    public void AfterRestart()
    {
        new Play();
        Assert.Equal("2", Play.Text("TopStatus/LevelBar/Bg/LvLeft"));
        Assert.Equal("BEST:" + Play.Data.GetInt("gd_total_score"), Play.Text("TopStatus/Score/BestScore"));
        Assert.Equal(Play.Data.GetInt("gd_diamond_count").ToString(), Play.Text("TopStatus/Diamond/Num"));
    }

    [Fact]
    public void TheHomeVideoGivesThreeShieldsAndAShieldCrushesInsteadOfDying()
    {
        if (Fresh.Elsewhere(this)) return;
        Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        var play = new Play();
        // With no fill, the video button shows the NoVideos panel, which the close button hides
        // again.
        play.Click("SideMenu/List/Video/BtnVideo");
        Assert.True(Play.Shown("NoVideos/Text"));
        play.Click("NoVideos/BtnCloseNoVideo");
        Assert.False(Play.Shown("NoVideos/Text"));

        Environment.SetEnvironmentVariable("ADS_NO_FILL", null);
        play.Do("wait 7");
        Assert.Contains("ad: rewarded video shown", play.Click("SideMenu/List/Video/BtnVideo") + play.Do("wait 0.5"));
        // The video grants three shields and hides its button. Play then runs until one shield is
        // used up, and that hit must crush rather than end the game.
        Assert.Equal("3", Play.Text("SideMenu/List/Video/TxtVideo/Num"));
        Assert.False(Play.Shown("SideMenu/List/Video/BtnVideo"));
        play.RoundsUntil(() => Play.Data.GetInt("aw_video_defend") == 2);
        Assert.True(play.Saw("sound: crush_1"));
        Assert.Equal(GameState.RUN, Play.Game.state);
    }

    [Fact]
    public void SettingsShowTheSwitchesWhichAreSavedAndSilenceSoundsAndVibration()
    {
        if (Fresh.Elsewhere(this)) return;
        var play = new Play();
        // The sound switch is hidden until the settings button opens the list.
        Assert.False(Play.Shown("SideMenu/List/Setting/Sound/BtnSound"));
        play.Click("SideMenu/List/Setting/BtnSetting");
        play.Click("SideMenu/List/Setting/Sound/BtnSound");
        play.Click("SideMenu/List/Setting/Vibrate/BtnVibrate");
        Assert.True(Play.Shown("SideMenu/List/Setting/Sound/BtnSoundOff") && Play.Shown("SideMenu/List/Setting/Vibrate/BtnVibrateOff"));
        // GetBool defaults to true here, so this passes only when both switches were saved as
        // false.
        Assert.False(Play.Data.GetBool("gd_sound_switch", true) || Play.Data.GetBool("gd_vibrate_switch", true));
        play.Click("SideMenu/List/Setting/BtnSetting");
        play.Do("wait 0.5");
        Assert.False(Play.Shown("SideMenu/List/Setting/Sound/BtnSoundOff"));
        // Forget clears the seen log, so the Saw checks below look only at what follows.
        play.Forget();

        int hits = 0;
        Listen<int>(EventName.BallCollider, index => hits++);
        GlobalRunningData.isWudi = true;
        // hits > 0 makes sure some collision happened, so the silence checked below is not just a
        // lack of events.
        play.RoundsUntil(() => hits > 0 && Play.Shown("Passed/Next/BtnNext"));
        play.Click("Passed/Next/BtnNext");
        play.Click("SideMenu/List/Skin/BtnSkin");
        Assert.False(play.Saw("sound:"));
        Assert.False(play.Saw("host: vibrate"));
    }

    [Fact]
    public void SkinsAreChosenBoughtWithEnoughDiamondsAndExplained()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Data.SetInt("gd_diamond_count", 25);
        var play = new Play();
        play.Click("SideMenu/List/Skin/BtnSkin");
        const string items = "Content/Scroll View/Viewport/Content/SkinItem(Clone)";
        // Ten skin items are listed, [0] to [9], and the item named without an index starts in
        // Using.
        Assert.True(Play.Shown(items + "[9]") && !Play.Shown(items + "[10]"));
        Assert.True(Play.Shown(items + "/State/Using"));
        // Item 9 stays locked and costs nothing with 25 diamonds. Item 8 costs 20, leaving 5.
        play.Click(items + "[9]/BtnChoose");
        Assert.Equal(25, Play.Data.GetInt("gd_diamond_count"));
        Assert.True(Play.Shown(items + "[9]/Img/Lock"));
        play.Click(items + "[8]/BtnChoose");
        Assert.Equal(5, Play.Data.GetInt("gd_diamond_count"));
        Assert.True(Play.Shown(items + "[8]/State/Select"));
        // A second click on a selected item puts it in use, and the item formerly in use drops
        // back to Select.
        play.Click(items + "[8]/BtnChoose");
        Assert.True(Play.Shown(items + "[8]/State/Using") && Play.Shown(items + "/State/Select"));
        Assert.Equal("tex_check", Play.Data.GetString("gd_cur_use_skin_id"));
        Assert.Equal("tex_check", GameObject.Find("Ball").transform.Find("Sphere").GetComponent<MeshRenderer>().material.mainTexture.name);

        // Item 2 explains an achievement with a progress of 0/50; item 3 shows no progress text.
        play.Click(items + "[2]/BtnChoose");
        Assert.Equal("Cross 50 obstacles", Play.Text("Explain/More/ExplainTxt"));
        Assert.Equal("0/50", Play.Text("Explain/More/Progress/Text"));
        play.Click(items + "[3]/BtnChoose");
        Assert.False(Play.Shown("Explain/More/Progress/Text"));
        play.Click("Content/BtnClose");
        Assert.False(Play.Shown("Content/BtnClose"));
        Assert.Equal("5", Play.Text("TopStatus/Diamond/Num"));
    }

    [Fact]
    public void AchievementsUnlockSkinsLiveInTheGalleryAndAcrossRestarts()
    {
        if (Fresh.Elsewhere(this)) return;
        // The cross count is one short of 50, and the login streak rises to 3 on this start, which
        // should already show item 5 as Select.
        Play.Data.SetInt("ac_cross_obs_count", 49);
        Play.Data.SetInt("gd_continuous_login", 2);
        Play.Data.SetLong("gd_last_login_time", TimeUtils.ConvertDateTimeToLong(DateTime.Now.AddDays(-1)));
        var play = new Play();
        play.Click("SideMenu/List/Skin/BtnSkin");
        Assert.True(Play.Shown(CrossItem + "/Img/Lock"));
        Assert.True(Play.Shown(LoginItem + "/State/Select"));
        play.Click("Content/BtnClose");
        // One more crossed obstacle must unlock item 2 during play.
        play.RoundsUntil(() => Play.Data.GetInt("ac_cross_obs_count") >= 50);
        play.Click("SideMenu/List/Skin/BtnSkin");
        Assert.True(Play.Shown(CrossItem + "/State/Select"));
        // Reruns in a new context on the same save to check that both unlocks outlive a restart.
        Fresh.Run(typeof(JobTests), nameof(AchievementsAfterRestart), Environment.GetEnvironmentVariable("GAME_SAVE_DIR"));
    }

    const string CrossItem = "Content/Scroll View/Viewport/Content/SkinItem(Clone)[2]", LoginItem = "Content/Scroll View/Viewport/Content/SkinItem(Clone)[5]";

    public void AchievementsAfterRestart()
    {
        var play = new Play();
        play.Click("SideMenu/List/Skin/BtnSkin");
        Assert.True(Play.Shown(CrossItem + "/State/Select") && Play.Shown(LoginItem + "/State/Select"));
    }

    [Fact]
    public void TheRateDialogShowsAtTheFirstMarkLevelAndLightsTheStars()
    {
        if (Fresh.Elsewhere(this)) return;
        // Starts from saved level 5 and plays until the rating dialog appears.
        Play.Data.SetInt("gd_current_level", 5);
        var play = new Play();
        GlobalRunningData.isWudi = true;
        play.RoundsUntil(() => Play.Shown("StarDialog/StarGroup/Star4"));
        // Star 4 lights stars 1 to 4 with btn_star and leaves star 5 dim as btn_star1. The dialog
        // closes without setting gd_no_mark_forever, so it can return.
        play.Click("StarDialog/StarGroup/Star4");
        Assert.Equal("btn_star", Play.Image("StarDialog/StarGroup/Star4").sprite.name);
        Assert.Equal("btn_star1", Play.Image("StarDialog/StarGroup/Star5").sprite.name);
        play.Do("wait 0.5");
        Assert.False(Play.Shown("StarDialog/StarGroup/Star4"));
        Assert.False(Play.Data.GetBool("gd_no_mark_forever"));

        play.RoundsUntil(() => Play.Shown("StarDialog/StarGroup/Star5"));
        // Star 5 opens the store and sets gd_no_mark_forever. After that, no dialog may appear by
        // level 9.
        Assert.Contains("host: open store", play.Click("StarDialog/StarGroup/Star5"));
        Assert.True(Play.Data.GetBool("gd_no_mark_forever"));
        play.Do("wait 0.5");
        play.RoundsUntil(() => Play.Data.GetInt("gd_current_level") == 9);
        // WaitFor returns false when the condition has not held within the given second.
        Assert.False(play.WaitFor(() => Play.Shown("StarDialog/StarGroup/Star5"), 1));
    }

    [Fact]
    public void RemoveAdsSendsTheRequestAndOnlyAPurchaseReplyRemovesTheAds()
    {
        if (Fresh.Elsewhere(this)) return;
        var play = new Play();
        // The click only sends request 4004 with the product id; two seconds later the button is
        // still shown.
        Assert.Contains("host: sendMessage 4004 0 0 " + IapDef.IAP_REMOVE_ADS, play.Click("SideMenu/List/NoAds/BtnNoAds"));
        play.Do("wait 2");
        Assert.True(Play.Shown("SideMenu/List/NoAds/BtnNoAds"));
        // A purchase reply with what 4007 and the same product removes the banner and the button,
        // and saves the product as bought.
        GameObject.Find("GameManager").GetComponent<MessageRev>().HandleMessage("{\"what\":4007,\"arg1\":0,\"arg2\":0,\"extra\":\"" + IapDef.IAP_REMOVE_ADS + "\"}");
        Assert.Contains("ad: banner hidden", play.Do());
        Assert.False(Play.Shown("SideMenu/List/NoAds/BtnNoAds"));
        Assert.Equal(new List<string> { IapDef.IAP_REMOVE_ADS }, Play.Data.GetList("gp_buyed_product"));
        // With ads removed, starting play shows no banner and ShowInterstitial returns false.
        Assert.DoesNotContain("ad: banner shown", play.Click("BtnStart") + play.Do("wait 1"));
        Assert.False(SingletonManager<MyAdManager>.Instance.ShowInterstitial());
    }

    [Fact]
    public void TheBannerShowsInPlayAndAnInterstitialFollowsEveryThirdRoundFromTheFirstAdLevel()
    {
        if (Fresh.Elsewhere(this)) return;
        Play.Data.SetInt("gd_current_level", 4);
        var play = new Play();
        // From saved level 4, the banner shows in play and hides on Next. There is no interstitial
        // after the second round, and one follows the third within a second.
        Assert.Contains("ad: banner shown", play.Click("BtnStart") + play.Do("wait 0.5"));
        GlobalRunningData.isWudi = true;
        play.RoundsUntil(() => Play.Shown("Passed/Title"));
        Assert.Contains("ad: banner hidden", play.Click("Passed/Next/BtnNext"));
        play.RoundsUntil(() => Play.Shown("Passed/Title"));
        play.Click("Passed/Next/BtnNext");
        Assert.False(play.Saw("ad: interstitial shown"));
        play.RoundsUntil(() => Play.Shown("Passed/Title"));
        play.Do("wait 1");
        Assert.True(play.Saw("ad: interstitial shown"));

        // A video's reward may ask for the next video, whose reward is paid in turn.
        int paid = 0;
        MyAdManager ads = SingletonManager<MyAdManager>.Instance;
        // The outer reward asks for another video. paid is 1 only if that inner reward is paid
        // after the outer one.
        Assert.True(ads.ShowRewardVideo(() => ads.ShowRewardVideo(() => paid++)));
        play.Do("wait 1");
        Assert.Equal(1, paid);
    }

    [Fact]
    public void SoundsPlayAndCrushesVibrateWhileOnAndTheStoreOpens()
    {
        if (Fresh.Elsewhere(this)) return;
        var play = new Play();
        // The star button opens the store and plays the button sound.
        Assert.Contains("host: open store", play.Click("SideMenu/List/Star/BtnStar"));
        Assert.True(play.Saw("sound: button"));
        int hits = 0;
        Listen<int>(EventName.BallCollider, index => hits++);
        GlobalRunningData.isWudi = true;
        play.RoundsUntil(() => hits > 0 && Play.Shown("Passed/Title"));
        // During play, passes, electric hits and crushes all play their sounds, and a crush
        // vibrates for 100.
        Assert.True(play.Saw("sound: down_1") && play.Saw("sound: eletic") && play.Saw("sound: crush_1"));
        Assert.True(play.Saw("host: vibrate 100"));
        // A name with no clip plays nothing, and play goes on.
        play.Do();
        // An unknown clip must not write to the error stream, since Fresh.Run asserts it stays
        // empty, and the next clip still plays.
        EventSingleton<EventManager>.Instance.dispatchEvent<string>(EventName.PlaySound, "no_such_clip");
        EventSingleton<EventManager>.Instance.dispatchEvent<string>(EventName.PlaySound, "jump");
        Assert.Equal("sound: jump", play.Do().Trim());
    }
}
