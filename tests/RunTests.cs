/*
 * Drives a running game through a small set of helpers. Load or Relaunch rebuilds the scene, and
 * Bind re-reads the objects the tests poke at. Play and Started wait for the countdown. Every
 * later frame goes through Step, which Hop, ZigZag and Until repeat under different stop
 * conditions. Step, Hop and Started share three fields: the landing count, the x where the current
 * hop began, and whether this hop was already tapped. For that reason Started must run before the
 * first Step of a run. Cell and Put find and replace generated field objects by row and x so a
 * test can plant things on the hero's path, and Shown reads numbers back from the screen text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The run: tutorial, countdown, hopping, scoring, bonus mode, gifts, death and the pool. The hero stays at
/// y = MainScene.HeroY while rows of cells scroll up; a landing is the hero's "jump" trigger.
/// </summary>
public class RunTests
{
    /// <summary>
    /// Vertical distance between two rows; Cell divides a y difference by it to get a row count.
    /// </summary>
    const float RowStep = 0.869047f;
    /// <summary>
    /// Offset from the hero's y to the top of the first row under it, subtracted before dividing by
    /// RowStep.
    /// </summary>
    const float CellTop = 0.43421f;

    GameController game;
    Transform hero;
    Animator heroAnimator;
    ObjectsPool pool;
    BlocksGeneratorController generator;
    DifficultyLevelsController difficulty;
    /// <summary>
    /// Number of "jump" triggers already seen; when Jumps() differs, Step knows a landing happened
    /// since the last frame.
    /// </summary>
    int hopJumps;
    /// <summary>
    /// Where the current hop began, so Step can tell how far sideways the hero has moved in this
    /// hop.
    /// </summary>
    float hopStart;
    /// <summary>
    /// Set once the current hop got its turn tap, so Step taps at most once per hop; cleared at
    /// each landing.
    /// </summary>
    bool tapped;

    /// <summary>
    /// A fresh install whose tutorial was already seen.
    /// </summary>
    void Load()
    {
        Scene.Load();
        Bind();
        // Written after the load, so it only matters at the next Play click; the first-play test
        // uses Scene.Load directly to keep the tutorial.
        PlayerPrefs.SetInt("game.tutorial.needShow", 0);
    }

    /// <summary>
    /// The app started again: the scene loads anew and the saved prefs stay.
    /// </summary>
    void Relaunch()
    {
        // Unlike Scene.Load there is no Host.Reset, which is why PlayerPrefs written earlier in
        // the test survive.
        SceneManager.LoadScene(MainScene.Name);
        Host.Frame();
        // The scene's objects were replaced, so every cached field must be looked up again.
        Bind();
    }

    void Bind()
    {
        game = GameController.Get();
        hero = GameObject.Find("Hero").transform;
        heroAnimator = hero.GetComponent<Animator>();
        pool = Scene.Find<ObjectsPool>("ObjectsPool");
        generator = Scene.Find<BlocksGeneratorController>("BlocksGenerator");
        difficulty = Scene.Find<DifficultyLevelsController>("DifficultyLevels");
    }

    /// <summary>
    /// Set before Play: a field without chui or side killers, for tests about other things.
    /// </summary>
    void Calm()
    {
        // Zeroing both the start and max enemy chance together with the killer chance keeps random
        // chui and side killers out of runs whose timing a test depends on.
        difficulty.startEnemyChance = 0f;
        difficulty.maxEnemyChance = 0f;
        generator.killerChance = 0f;
    }

    /// <summary>
    /// Lobby Play, then the countdown.
    /// </summary>
    void Play()
    {
        Scene.Click("Play");
        Started();
    }

    /// <summary>
    /// Frames up to the frame where the countdown starts the run.
    /// </summary>
    void Started()
    {
        // Capped at 200 frames, so a countdown that never ends fails the assert below instead of
        // hanging.
        for (int i = 0; i < 200 && !game.IsGameStarted(); i++)
        {
            Host.Frame();
        }
        Assert.True(game.IsGameStarted());
        // Baseline for Step: landings before this point don't count, and the first hop is measured
        // from the hero's x at start.
        hopJumps = Jumps();
        hopStart = hero.position.x;
    }

    int Jumps()
    {
        // Counts every "jump" trigger recorded so far; a rising count marks a landing, which is
        // all Hop and Step watch.
        return heroAnimator.triggers.Count(t => t == "jump");
    }

    /// <summary>
    /// One frame; with turn, a tap mid-hop (past the quick-turn distance) queues the other direction.
    /// </summary>
    void Step(bool turn)
    {
        // A new landing starts a new hop: reset the start x and allow one more turn tap.
        if (Jumps() != hopJumps)
        {
            hopJumps = Jumps();
            hopStart = hero.position.x;
            tapped = false;
        }
        // Waiting until the hero has moved more than 0.25 sideways makes the tap queue a turn for
        // the next hop; an earlier tap reverses the current hop instead, as
        // AnEarlyTapTurnsTheHopAtOnceButOnlyOncePerHop shows.
        if (turn && !tapped && Mathf.Abs(hero.position.x - hopStart) > 0.25f)
        {
            Host.Tap();
            tapped = true;
        }
        Host.Frame();
    }

    /// <summary>
    /// Frames up to the next landing (or the game's end); returns the hero's x.
    /// </summary>
    float Hop(bool turn = false)
    {
        int jumps = Jumps();
        // Stops at the next landing, at game over or after 100 frames. The x is returned even when
        // the cap was hit, so a caller asserting an exact x catches a hop that never landed.
        for (int i = 0; i < 100 && Jumps() == jumps && !game.isGameOver; i++)
        {
            // With turn set, the hop still lands in the old direction and the following one turns:
            // from 0.5, Hop(true) lands at 1 and the next Hop() comes back to 0.5.
            Step(turn);
        }
        return hero.position.x;
    }

    /// <summary>
    /// Hops for the given time, turning every hop: the hero zig-zags between two cells.
    /// </summary>
    void ZigZag(float seconds)
    {
        // Measured in game time, so a zero or negative span runs no frames at all.
        float end = Time.time + seconds;
        while (Time.time < end && !game.isGameOver)
        {
            Step(true);
        }
    }

    /// <summary>
    /// Frames (zig-zagging with turn) until done, within 20 s.
    /// </summary>
    void Until(System.Func<bool> done, bool turn = false)
    {
        // Bounded at 1000 frames; the assert below then reports a condition that never came true.
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Step(turn);
        }
        Assert.True(done());
    }

    /// <summary>
    /// The field object at x in the row'th row below the hero (row 1 is the next landing).
    /// </summary>
    GameObject Cell(int row, float x, GameObject except = null)
    {
        // Searches the four tags a field object can carry and requires exactly one match, so an
        // empty or doubly filled cell throws. A value ceil(d / RowStep - 0.05), with d = heroY -
        // cellY - CellTop, maps d / RowStep in (r - 0.95, r + 0.05] to row r. For example, d =
        // RowStep gives ceil(0.95) = 1, and d = 0 gives ceil(-0.05) = 0. Rows therefore keep their
        // numbers while the field scrolls up between landings.
        return new[] { "Block", "Enemy", "BonusBlock", "GiftBlock" }.SelectMany(GameObject.FindGameObjectsWithTag)
            .Single(g => g != except && Mathf.Abs(g.transform.position.x - x) < 0.01f
                && (int)System.Math.Ceiling((hero.position.y - g.transform.position.y - CellTop) / RowStep - 0.05f) == row);
    }

    /// <summary>
    /// Test setup: puts a pooled object on that cell in place of what the generator laid there.
    /// </summary>
    GameObject Put(GameObject thing, int row, float x)
    {
        // Excluding thing keeps the planted object out of the search in case the pool handed it
        // out already sitting on that cell.
        GameObject cell = Cell(row, x, thing);
        thing.transform.position = cell.transform.position;
        // The replaced object goes back to the pool, so the cell holds only the planted one and
        // later Cell calls still find a single match.
        pool.Return(cell);
        return thing;
    }

    static int Shown(string name)
    {
        // Needs exactly one screen line "name: value"; for example, "Score: 12" is cut after
        // "Score: " and parses to 12. A missing or repeated label throws.
        string line = Host.ScreenText().Split('\n').Single(l => l.StartsWith(name + ": "));
        return int.Parse(line.Substring(name.Length + 2).Trim());
    }

    [Fact]
    public void FirstPlayShowsTheTutorialPageByPageThenCountsDownAndTheNextPlaySkipsIt()
    {
        GameController first = Scene.Load();
        UIGroupController panel = first.menus.tutorial.GetComponent<UIGroupController>();
        Scene.Click("Play");

        Assert.True(Scene.Visible(panel));
        Assert.False(first.IsGameStarted());
        foreach (string page in new[] { "Jump_Enemy", "Enemy_Combo", "Combo_Stun" })
        {
            // Each page's button refuses clicks until its wait has passed; 5.1 s of frames is
            // enough to unlock it.
            Assert.Equal("TutorialNext is locked", Host.Click("TutorialNext"));
            Scene.Seconds(5.1f);
            Scene.Click("TutorialNext");
            // Each Next fires the trigger of the page it moves to, in this order.
            Assert.Equal(page, first.menus.tutorial.tutorialAnimator.triggers.Last());
        }
        // On the last page Next is gone and Start takes its place, locked the same way.
        Assert.False(Scene.Shows("[TutorialNext"));
        Assert.Equal("TutorialStart is locked", Host.Click("TutorialStart"));
        Scene.Seconds(5.1f);
        Scene.Click("TutorialStart");
        Assert.False(Scene.Visible(panel));
        Assert.Equal(3, Shown("CountdownText"));

        // Prefs survive Relaunch, so the seen tutorial stays seen and Play goes straight to the
        // countdown.
        Relaunch();
        Scene.Click("Play");
        // Uses the field game, not first, because Relaunch rebound it to the new scene's
        // controller.
        Assert.False(Scene.Visible(game.menus.tutorial.GetComponent<UIGroupController>()));
        Assert.Equal(3, Shown("CountdownText"));
        Scene.NoErrors();
    }

    [Fact]
    public void CountdownShowsThreeTwoOneThenTheRunStartsAtZeroWithTheWheelBonusAndSpeedsUp()
    {
        Load();
        Calm();
        // A wheel prize stored for the next run; after start it must become 15 s of bonus time and
        // its key must be gone, so it applies once.
        PlayerPrefs.SetInt("game.fortunewheel.bonustime", 1);
        Scene.Click("Play");
        Assert.Equal(3, Shown("CountdownText"));
        // The extra 0.04 s gives the first digit change a little rounding slack.
        Scene.Seconds(1.04f);
        Assert.Equal(2, Shown("CountdownText"));
        Scene.Seconds(1f);
        Assert.Equal(1, Shown("CountdownText"));
        Assert.False(game.IsGameStarted());

        Started();
        Assert.False(Scene.Shows("CountdownText"));
        Assert.Equal(game.startGameSpeed, game.gameSpeed);
        Assert.Equal(15f, game.bonusModeInSeconds);
        Assert.False(PlayerPrefs.HasKey("game.fortunewheel.bonustime"));
        Host.Frames(3);
        Assert.Equal(0, Shown("Score"));
        // After about 1 s of hops the speed is halfway between start and end speed, to one
        // decimal; by 2.5 s it has reached the end speed.
        ZigZag(1f);
        Assert.Equal((game.startGameSpeed + game.endGameSpeed) / 2f, game.gameSpeed, 1);
        ZigZag(1.5f);
        Assert.Equal(game.endGameSpeed, game.gameSpeed);
        Assert.False(game.isGameOver);
        Scene.NoErrors();
    }

    [Fact]
    public void TheFieldScrollsUpAndTheHeroHopsOneCellPerRowTurningWhereTapped()
    {
        Load();
        Play();
        // Row 1 at x 0.5 is the first landing, since the first hop goes half a unit to the right.
        Transform block = Cell(1, 0.5f).transform;
        float y = block.position.y;

        Assert.Equal(0.5f, Hop());
        // The block rose by more than 0.8, close to RowStep, over one hop while the hero's y
        // stayed fixed: the field moves, not the hero.
        Assert.True(block.position.y > y + 0.8f);
        Assert.Equal(MainScene.HeroY, hero.position.y);
        Assert.Equal(1f, Hop(true));
        Assert.Equal(0.5f, Hop());
        Assert.Equal(0f, Hop());
        Scene.NoErrors();
    }

    [Fact]
    public void AnEarlyTapTurnsTheHopAtOnceButOnlyOncePerHop()
    {
        Load();
        Play();
        // One frame into the first hop the hero is already to the right of where it started.
        Host.Frame();
        float x = hero.position.x;
        Assert.True(x > 0f);

        // An early tap flips the current hop, so x shrinks on the very next frame.
        Host.Tap();
        Host.Frame();
        Assert.True(hero.position.x < x);
        // A second tap in the same hop does not flip it back: the hero still lands at -0.5, and
        // that tap turns the following hop, which lands at 0.
        Host.Tap();
        Host.Frame();

        Assert.Equal(-0.5f, Hop());
        Assert.Equal(0f, Hop());
        Scene.NoErrors();
    }

    [Fact]
    public void LandingsScoreAndKillsShutTheChuiAndBuildACombo()
    {
        Load();
        Play();
        // The two chui sit on the first two landings, x 0.5 then x 1.
        ChuiController first = Put(pool.GiveEnemyLeft(), 1, 0.5f).GetComponent<ChuiController>();
        ChuiController second = Put(pool.GiveEnemyRight(), 2, 1f).GetComponent<ChuiController>();
        ScoreController score = Scene.Find<ScoreController>("ScoreController");
        int before = Shown("Score");

        Hop();
        Assert.True(first.isShut());
        Assert.Contains("isShut", first.GetComponent<Animator>().triggers);
        // A kill adds scorePerKill on top of the landing's scorePerDistance; a single kill shows
        // no combo effect.
        Assert.Equal(before + score.scorePerKill + score.scorePerDistance, Shown("Score"));
        Assert.Null(GameObject.FindWithTag("ComboEffect"));

        Hop();
        Assert.True(second.isShut());
        // The second kill in a row is worth double, so kill score totals 1 + 2 = 3 times
        // scorePerKill, and the effect reads x2.
        Assert.Equal(before + 3 * score.scorePerKill + 2 * score.scorePerDistance, Shown("Score"));
        Assert.Equal("x2", GameObject.FindWithTag("ComboEffect").GetComponentInChildren<TextMesh>().text);

        Hop();
        // A landing with no kill adds only scorePerDistance.
        Assert.Equal(before + 3 * score.scorePerKill + 3 * score.scorePerDistance, Shown("Score"));
        Scene.NoErrors();
    }

    [Fact]
    public void KillsFurtherApartThanTheComboDurationScoreNoCombo()
    {
        Load();
        Calm();
        Play();
        ComboController combo = Scene.Find<ComboController>("ComboController");
        ScoreController score = Scene.Find<ScoreController>("ScoreController");
        Put(pool.GiveEnemyLeft(), 1, 0.5f);
        Hop(true);
        float firstKill = Time.time;
        Hop(true);
        // Planted after two hops, row 5 is reached on the fifth hop from here, the one checked
        // below; zig-zagging lands that hop at 0.5.
        Put(pool.GiveEnemyLeft(), 5, 0.5f);
        Hop(true);
        Hop(true);
        Hop(true);
        Hop(true);
        int before = Shown("Score");

        Assert.Equal(0.5f, Hop(true));
        // Confirms the gap between kills really exceeded the combo window, so the single kill
        // score below comes from that gap.
        Assert.True(Time.time - firstKill > combo.comboDuratation);
        Assert.Equal(before + score.scorePerKill + score.scorePerDistance, Shown("Score"));
        Assert.Null(GameObject.FindWithTag("ComboEffect"));
        Scene.NoErrors();
    }

    [Fact]
    public void AFullBonusBarPutsChuiToSleepForTheBonusTimeWhileTheBarDrains()
    {
        Load();
        Calm();
        Play();
        Image bar = Scene.Find<Image>("BonusBar");
        Sounds sounds = Scene.Find<Sounds>("Sounds");
        // Rows 1 to 5 alternate between 0.5 and 0, the cells a zig-zag from the start lands on, so
        // every hop picks up one bonus block.
        for (int row = 1; row <= 5; row++)
        {
            Put(pool.GiveBonusBlock(), row, row % 2 == 1 ? 0.5f : 0f);
        }
        for (int i = 1; i <= 4; i++)
        {
            Hop(true);
            // Each bonus block fills a fifth of the bar.
            Assert.Equal(i / 5f, bar.fillAmount, 3);
        }
        // Placed at x -1, away from the zig-zag path, so its shutting below comes from entering
        // bonus mode and not from a landing.
        ChuiController chui = Put(pool.GiveEnemyLeft(), 2, -1f).GetComponent<ChuiController>();
        Assert.False(game.IsInBonusMode());

        Hop(true);
        float start = Time.time;
        Assert.True(game.IsInBonusMode());
        Assert.Equal(1f, bar.fillAmount, 1);
        Assert.True(chui.isShut());
        Assert.Contains("sleep", chui.GetComponent<Animator>().triggers);
        Assert.True(sounds.game_Stun.isPlaying);
        Assert.True(game.playerController.effects.bonusMode.isPlaying);
        Hop(true);
        Assert.False(game.isGameOver);

        // Zig-zags until 4.9 s after bonus mode began, when the bar is about half drained.
        ZigZag(start + 4.9f - Time.time);
        Assert.InRange(bar.fillAmount, 0.45f, 0.55f);
        // Still in bonus mode at 9.8 s and out of it by 10.1 s, with the bar empty and the stun
        // sound stopped.
        ZigZag(4.9f);
        Assert.True(game.IsInBonusMode());
        ZigZag(0.3f);
        Assert.False(game.IsInBonusMode());
        Assert.Equal(0f, bar.fillAmount);
        Assert.False(sounds.game_Stun.isPlaying);
        Assert.False(game.isGameOver);
        Scene.NoErrors();
    }

    [Fact]
    public void AGiftBlockCountsInTheHudFliesToItAndLightsTheLobbyRedPoint()
    {
        Load();
        Play();
        GameObject gift = Put(pool.GiveGiftBlock(), 1, 0.5f);
        Image fly = Scene.Find<Image>("GiftFly");
        Assert.Equal(0, Shown("GiftCount"));
        Assert.False(Scene.Find<Image>("GiftRedPoint").enabled);

        Hop();
        Assert.Equal(1, Shown("GiftCount"));
        Assert.True(fly.enabled);
        Assert.False(gift.GetComponent<BonusBlockController>().pickup.activeSelf);
        // After 1.1 s the flying image is hidden, has arrived at the HUD gift icon, and the lobby
        // red point is lit.
        Scene.Seconds(1.1f);
        Assert.False(fly.enabled);
        Assert.True(Vector3.Distance(GameObject.Find("GiftIcon").transform.localPosition, fly.transform.localPosition) < 0.01f);
        Assert.True(Scene.Find<Image>("GiftRedPoint").enabled);
        Scene.NoErrors();
    }

    [Fact]
    public void ASideKillerEndsTheGameAtTheLandingAndHalfASecondLaterTheWheelShows()
    {
        Load();
        Play();
        // Killer at row 4, x 2, the cell after the three landings 0.5, 1 and 1.5.
        Put(pool.GiveKillerEnemy(false), 4, 2f);
        Hop();
        Hop();
        Assert.Equal(1.5f, Hop());
        // The killer death animation starts during the fourth hop, but the game ends only when
        // that hop lands.
        Until(() => heroAnimator.triggers.Contains("death_by_killer"));
        Assert.False(game.isGameOver);
        Assert.True(game.playerController.effects.killerSplash.isPlaying);

        Hop();
        Assert.True(game.isGameOver);
        // The wheel shows between 0.4 and 0.6 s after the game ends.
        Scene.Seconds(0.4f);
        Assert.False(Scene.Visible(game.menus.fortuneWheel));
        Scene.Seconds(0.2f);
        Assert.True(Scene.Visible(game.menus.fortuneWheel));
        Assert.False(Scene.Visible(game.menus.ingame));
        Assert.True(Scene.Find<BackgroundMusicController>("Music").menuMusic.isPlaying);
        Assert.False(Scene.Find<BackgroundMusicController>("Music").gameMusic.isPlaying);
        Scene.NoErrors();
    }

    [Fact]
    public void LeavingTheFieldPastTheEdgeEndsTheGameAtTheNextLanding()
    {
        Load();
        Play();
        Put(pool.GiveBlock(), 4, 2f);
        Hop();
        Hop();
        Hop();

        Assert.True(Mathf.Abs(Hop()) >= 2.2f);
        // Past the edge the game is not over yet; it ends at the following landing, without the
        // "death" trigger.
        Assert.False(game.isGameOver);
        Hop();
        Assert.True(game.isGameOver);
        Assert.DoesNotContain("death", heroAnimator.triggers);
        Scene.Seconds(0.6f);
        Assert.True(Scene.Visible(game.menus.fortuneWheel));
        Scene.NoErrors();
    }

    [Fact]
    public void AShutOrSleepingChuiDoesNotBiteAnAwakeOneKillsAndGiftsWaitingOpenTheGiftPanel()
    {
        Load();
        Play();
        // A gift at the first landing means a gift is waiting when this run ends.
        Put(pool.GiveGiftBlock(), 1, 0.5f);
        Put(pool.GiveEnemyLeft(), 1, -0.5f).GetComponent<ChuiController>().Shut();
        Put(pool.GiveEnemyLeft(), 2, 0f).GetComponent<ChuiController>().PutInSleep();
        GameObject awake = Put(pool.GiveEnemyLeft(), 3, 0.5f);

        Assert.Equal(0.5f, Hop());
        Assert.Equal(1f, Hop());
        Assert.False(game.isGameOver);
        Until(() => heroAnimator.triggers.Contains("death"));
        Assert.Contains("eat", awake.GetComponent<Animator>().triggers);
        Assert.False(game.isGameOver);
        Hop();
        Assert.True(game.isGameOver);
        Assert.True(Scene.Find<Sounds>("Sounds").char_Death_Enemy.isPlaying);
        Scene.Seconds(0.6f);
        // With a gift waiting, the end opens the gift panel instead of the wheel.
        Assert.True(Scene.Visible(game.menus.giftPanel));
        Assert.False(Scene.Visible(game.menus.fortuneWheel));
        Scene.NoErrors();
    }

    [Fact]
    public void TheWheelsBonusCubesDoubleTheBonusChanceAfterTheDifficultyResetForOneRunOnly()
    {
        Load();
        // Two prizes stored for the next run; both keys are removed when it starts.
        PlayerPrefs.SetInt("game.fortunewheel.additional_bonus_cubes", 1);
        PlayerPrefs.SetInt("game.fortunewheel.combotime", 1);
        float comboTime = Scene.Find<ComboController>("ComboController").comboDuratation;
        Play();

        Assert.Equal(2f, generator.currentBonusBlockAmountFactor);
        // Starting the run resets the enemy chance to the difficulty's start value; the factor of
        // 2 survives that reset.
        Assert.Equal(difficulty.startEnemyChance, generator.enemyChance);
        Assert.Equal(comboTime, Scene.Find<ComboController>("ComboController").comboDuratation);
        Assert.False(PlayerPrefs.HasKey("game.fortunewheel.additional_bonus_cubes"));
        Assert.False(PlayerPrefs.HasKey("game.fortunewheel.combotime"));

        // The keys were deleted at start, so the next launch's run is back to factor 1.
        Relaunch();
        Play();
        Assert.Equal(1f, generator.currentBonusBlockAmountFactor);
        Scene.NoErrors();
    }

    [Fact]
    public void ThePoolTakesBackAtTheTopBorderReusesResetAndGrowsWhenDry()
    {
        Load();
        Calm();
        Play();
        GameObject chui = Put(pool.GiveEnemyLeft(), 1, 0.5f);
        GameObject bonus = Put(pool.GiveBonusBlock(), 2, 0f);
        // A block off the zig-zag path, followed here only while it scrolls up to the top border
        // and comes back.
        GameObject block = Cell(3, -0.5f);
        // 1.2 s of zig-zag lands on both planted objects: the chui is shut and the bonus pickup
        // taken.
        ZigZag(1.2f);
        Assert.True(chui.GetComponent<ChuiController>().isShut());
        Assert.False(bonus.GetComponent<BonusBlockController>().pickup.activeSelf);

        // Objects scrolled past the top border are returned and deactivated; the block is more
        // than 1 above the hero when that happens.
        Until(() => !block.activeSelf, true);
        Assert.True(block.transform.position.y > MainScene.HeroY + 1f);
        Assert.False(chui.activeSelf);
        Assert.False(bonus.activeSelf);
        // The same block is handed out again and placed below the hero, so the pool recycles
        // objects.
        Until(() => block.activeSelf, true);
        Assert.True(block.transform.position.y < MainScene.HeroY);

        // Drawing up to 20 chui finds the returned one again, active and no longer shut, so reuse
        // resets its state.
        GameObject again = Enumerable.Range(0, 20).Select(i => pool.GiveEnemyLeft()).First(g => g == chui);
        Assert.True(again.activeSelf);
        Assert.False(again.GetComponent<ChuiController>().isShut());
        again = Enumerable.Range(0, 20).Select(i => pool.GiveBonusBlock()).First(g => g == bonus);
        Assert.True(again.GetComponent<BonusBlockController>().pickup.activeSelf);

        // Four gifts at once, all distinct and active; the log line shows the pool had to grow to
        // supply them.
        GameObject[] gifts = Enumerable.Range(0, 4).Select(i => pool.GiveGiftBlock()).ToArray();
        Assert.Equal(4, gifts.Distinct().Count(g => g.activeSelf));
        Assert.Contains(Host.Log, l => l.StartsWith("Pool for Gift_Block"));
        Scene.NoErrors();
    }
}
