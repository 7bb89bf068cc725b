/*
 * Each test starts from a fresh engine: a fixed random seed, a temporary save directory, the
 * default social platform, a cleared quit flag and console output captured into a log, with the
 * start screen loaded. The game is then driven either by text commands handed to Program.Run
 * ("tap" with an object name or a screen point, "key", "wait") or directly through Engine.Tap,
 * Engine.Touch and Engine.Frame. State is read back from scene objects found by name or tag, and
 * from text the game writes to the console. Dispose puts the console writers back and deletes the
 * save directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that the example host builds, through its commands and the engine's frames.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own directory, so a save written by one test can never be loaded
    /// by another.
    /// </summary>
    readonly string saveDir = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// The real writers are kept here so that Dispose can restore them after the constructor sends
    /// all output to log.
    /// </summary>
    readonly TextWriter console = Console.Out, errors = Console.Error;

    public GameTests()
    {
        // Setting the seed replaces the generator, so spawn intervals and positions repeat from
        // run to run; it has to come before the scene loads and draws its first values.
        UnityEngine.Random.seed = 7;
        Application.persistentDataPath = saveDir;
        // Null makes Social.Active build a fresh signed-out platform on its next use, dropping
        // whatever platform an earlier test installed with "tap GooglePlay".
        Social.Active = null;
        Engine.QuitRequested = false;
        Console.SetOut(log);
        Console.SetError(log);
        // Scenes must be registered before one can be loaded by name.
        Scenes.Register();
        Engine.LoadScene("StartScreen");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Console.SetError(errors);
        Directory.Delete(saveDir, true);
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    /// <summary>
    /// These are looked up on every use, so after a scene reload they return the new scene's
    /// objects rather than stale ones.
    /// </summary>
    static GameManager Manager { get { return Find("GameManager").GetComponent<GameManager>(); } }
    static MeteorSpawner Spawner { get { return Find("MeteorSpawner").GetComponent<MeteorSpawner>(); } }
    string SavePath { get { return Path.Combine(saveDir, "SaveData.xml"); } }

    static FireMissile Station(string side)
    {
        return Find("MissileStation" + side).GetComponent<FireMissile>();
    }

    static string Text(string label)
    {
        return Find(label).GetComponent<GUIText>().text;
    }

    static Color Colour(string name)
    {
        return Find(name).GetComponent<SpriteRenderer>().color;
    }

    /// <summary>
    /// Taps are given in screen coordinates, so world points are converted through the main camera.
    /// </summary>
    static Vector3 OnScreen(float x, float y)
    {
        return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
    }

    static GameObject Drop(GameObject prefab, float x, float y)
    {
        return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    }

    /// <summary>
    /// Destruction is checked by absence from the same list that Find searches.
    /// </summary>
    static bool InScene(GameObject obj)
    {
        return Engine.Active().Contains(obj);
    }

    /// <summary> Runs frames until the condition holds, for at most that much game time. </summary>
    static void Until(Func<bool> condition, float seconds)
    {
        // The condition is tested before every frame and t grows by one frame's time, so at most
        // seconds / DeltaTime frames run; the final assert fails if the condition never held.
        for (float t = 0; t < seconds && !condition(); t += Engine.DeltaTime)
        {
            Engine.Frame();
        }
        Assert.True(condition());
    }

    /// <summary> No meteor left to spawn and none in play: the next frame completes the level. </summary>
    static void FinishLevel()
    {
        Spawner.NumberOfMeteors = 0;
        Engine.Frame();
    }

    [Fact]
    public void MenuSignsInShowsTheBoardsQuitsAndStartsTheGameWithItsAchievement()
    {
        // Pressing should grey the button, and only lifting the finger should turn it white again
        // and sign the user in.
        Engine.Touch(TouchPhase.Began, OnScreen(0, 1));
        Assert.Equal(Color.gray, Colour("HighScoresShow"));
        Engine.Touch(TouchPhase.Ended, OnScreen(0, 1));
        Assert.Equal(Color.white, Colour("HighScoresShow"));
        Assert.True(Social.localUser.authenticated);

        Run("tap HighScoresShow", "tap GooglePlay", "tap QuitBtn");
        Assert.Contains("Leaderboard best scores", log.ToString());
        Assert.Contains("Achievements unlocked", log.ToString());
        Assert.True(Engine.QuitRequested);

        Run("tap StartBtn");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Contains("Successfully unlocked!", log.ToString());
    }

    [Fact]
    public void EscapeReturnsFromTheGameToTheMenuAndQuitsFromTheMenu()
    {
        Run("tap StartBtn", "key Escape");
        Assert.Equal("StartScreen", Application.loadedLevelName);
        Assert.False(Engine.QuitRequested);
        Run("key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AWaveSendsTenMeteorsAtRandomIntervalsOntoTheStationsAndTheGround()
    {
        Run("tap StartBtn");
        List<float> spawns = new List<float>();
        Until(() =>
        {
            // A spawn shows as the remaining count dropping below 10 minus the spawns already
            // seen: with none recorded, 10 to 9 gives 9 < 10 and records the time. This only sees
            // one spawn per frame.
            if (Spawner.NumberOfMeteors < 10 - spawns.Count)
            {
                spawns.Add(Time.time);
            }
            return spawns.Count == 10;
        }, 60);
        // Ten spawns give nine gaps; each must lie between 3 and 5.1 s, and a spread above 0.5 s
        // rules out a fixed interval.
        List<float> gaps = spawns.Zip(spawns.Skip(1), (a, b) => b - a).ToList();
        Assert.All(gaps, gap => Assert.InRange(gap, 3f, 5.1f));
        Assert.True(gaps.Max() - gaps.Min() > 0.5f);

        // Twelve more seconds let the meteors land, hurting the city and killing at least one
        // station.
        Run("wait 12");
        Assert.True(Manager.CityHealth < 120);
        Assert.Contains(GameObject.FindGameObjectsWithTag("MissileStation"), s => !s.GetComponent<MissileStationStats>().Alive);
    }

    [Fact]
    public void ATapFiresFromTheNearestStationAndItsMissileExplodesThereAndReArms()
    {
        // Signing in first lets ShowAchievementsUI later list the achievement that the first shot
        // reports.
        Run("tap GooglePlay", "tap StartBtn");
        FireMissile left = Station("Left");
        // The point (-2, 2) is meant to be closest to the left station, so only its count drops
        // from 10 to 9 and it stays unready until its missile explodes.
        Engine.Tap(OnScreen(-2, 2));
        Assert.Equal("9", left.MissileCountIndicator.text);
        Assert.False(left.ReadyToFire);
        Assert.Equal(10, Station("Centre").MissileCount);

        Until(() => GameObject.FindGameObjectWithTag("Explosion") != null, 3);
        Assert.True(Vector2.Distance(GameObject.FindGameObjectWithTag("Explosion").transform.position, new Vector2(-2, 2)) < 0.5f);
        Assert.True(left.ReadyToFire);
        Social.Active.ShowAchievementsUI();
        Assert.Contains("YOUR_ACHIEVEMENT_ID 1", log.ToString());
    }

    [Fact]
    public void AMissileThatLeavesTheScreenIsRemovedAndReArmsTheStations()
    {
        Run("tap StartBtn");
        Engine.Tap(OnScreen(2, 2));
        GameObject missile = GameObject.FindGameObjectWithTag("Missile");
        // y = 9 is taken as off screen, so the next frame should remove the missile.
        missile.transform.position = new Vector3(2, 9, 0);
        Engine.Frame();
        Assert.False(InScene(missile));
        Assert.True(Station("Right").ReadyToFire);
    }

    [Fact]
    public void TheNearestLivingStationWithMissilesFires()
    {
        Run("tap StartBtn");
        // With the left station dead and the right one empty, both taps must fall to the centre
        // station: 10 becomes 8. The one-second wait lets it re-arm between shots.
        Find("MissileStationLeft").GetComponent<MissileStationStats>().Alive = false;
        Station("Right").MissileCount = 0;
        Engine.Tap(OnScreen(-2.5f, 1));
        Run("wait 1");
        Engine.Tap(OnScreen(2.5f, 1));
        Assert.Equal(10, Station("Left").MissileCount);
        Assert.Equal(8, Station("Centre").MissileCount);
        Assert.Equal(0, Station("Right").MissileCount);
    }

    [Fact]
    public void ExplosionsDestroyMeteorsByTheModifierAliensAndPackagesForBonusesThenVanish()
    {
        Run("tap StartBtn");
        // An explosion and a meteor are placed on the same point; with modifier 3 the meteor must
        // give 300, that is 100 times the modifier.
        GameObject explosion = Drop(Station("Left").MissileExplosionPrefab, 0, 3);
        Manager.ScoreModifier = 3;
        GameObject meteor = Drop(Spawner.MeteorPrefab[0], 0, 3);
        Engine.Frame();
        Assert.False(InScene(meteor));
        Assert.Equal(300, Manager.Score);

        GameObject alien = Drop(Manager.GetComponent<AlienManager>().AlienPrefab, 0, 3);
        Engine.Frame();
        Assert.False(InScene(alien));
        // The alien adds at least another 500 on top of the 300.
        Assert.True(Manager.Score >= 800);

        int score = Manager.Score;
        // With the modifier at 0, the package must either add 1000 or raise the modifier.
        Manager.ScoreModifier = 0;
        GameObject package = Drop(Manager.GetComponent<CarePackageManager>().PackagePrefab, 0, 3);
        Engine.Frame();
        Assert.False(InScene(package));
        Assert.True(Manager.Score == score + 1000 || Manager.ScoreModifier > 0);

        Run("wait 1");
        Assert.False(InScene(explosion));
    }

    [Fact]
    public void AMeteorCostsAStationTenHealthAndTheCityTwentyThousand()
    {
        Run("tap StartBtn");
        MissileStationStats centre = Find("MissileStationCentre").GetComponent<MissileStationStats>();
        // A meteor at (0, -3.4) lands on the centre station: its health goes from 10 to 0, so it
        // dies and stops colliding.
        Drop(Spawner.MeteorPrefab[0], 0, -3.4f);
        Engine.Frame();
        Assert.Equal(0, centre.Health);
        Assert.False(centre.Alive);
        Assert.False(centre.gameObject.collider2D.enabled);

        // A meteor at (1.2, -4.4) hits the ground: city health goes from 120 to 100, shown as
        // "100K".
        Drop(Spawner.MeteorPrefab[0], 1.2f, -4.4f);
        Engine.Frame();
        Assert.Equal(100, Manager.CityHealth);
        Assert.Equal("Population: 100K", Text("PopulationText"));
    }

    [Fact]
    public void PackagesAndAliensArriveEveryFiveToFifteenSecondsAndAPackageOnTheGroundIsRemoved()
    {
        Run("tap StartBtn");
        // With meteors switched off, only packages and aliens appear.
        Spawner.enabled = false;
        List<GameObject> packages = new List<GameObject>(), aliens = new List<GameObject>();
        for (float t = 0; t < 30; t += Engine.DeltaTime)
        {
            // Nothing may arrive in the first 5 s. With gaps of 5 to 15 s, 30 s hold at most 5
            // arrivals (near 5, 10, 15, 20 and 25) and at least 2.
            Assert.True(t > 5 || packages.Count + aliens.Count == 0);
            Engine.Frame();
            packages.AddRange(GameObject.FindGameObjectsWithTag("CarePackage").Except(packages));
            aliens.AddRange(GameObject.FindGameObjectsWithTag("Alien").Except(aliens));
        }
        Assert.InRange(packages.Count, 2, 5);
        Assert.InRange(aliens.Count, 2, 5);
        // The first package must have fallen below y = -3.5 and then been removed.
        Assert.False(InScene(packages[0]));
        Assert.True(packages[0].transform.position.y < -3.5f);
    }

    [Fact]
    public void TheHudShowsScoreModifierLevelAndPopulation()
    {
        Run("tap StartBtn");
        Manager.Score = 300;
        Manager.ScoreModifier = 2;
        Engine.Frame();
        Assert.Equal("Score: 300", Text("ScoreText"));
        // The modifier is shown with one decimal place and the starting population is 120K.
        Assert.Equal("Modifier: 2.0x", Text("ScoreModifierText"));
        Assert.Equal("Level: 1", Text("LevelText"));
        Assert.Equal("Population: 120K", Text("PopulationText"));
    }

    [Fact]
    public void AFinishedLevelAddsThePopulationBonusOnceAndNextLevelMovesOn()
    {
        Run("tap GooglePlay", "tap StartBtn");
        // After one second the score must still equal the 1200 bonus, which shows the bonus was
        // added only once.
        Manager.Level = 9;
        Manager.ScoreModifier = 3;
        Station("Left").MissileCount = 4;
        FinishLevel();
        Run("wait 1");
        Assert.Equal("Population Bonus: 1200", Text("BonusScoreText"));
        Assert.Equal(1200, Manager.Score);
        // A tap at screen point (360, 1200) on this screen must not log an exception.
        Run("tap 360 1200");
        Assert.DoesNotContain("Exception", log.ToString());

        // The next level refills the stations to 10 missiles, resets the modifier to 1 and writes
        // the save file.
        Run("tap NextLevelBtn");
        Assert.Null(Find("LevelCompleteGUI"));
        Assert.Equal("Level: 10", Text("LevelText"));
        Assert.Equal(1, Manager.ScoreModifier);
        Assert.Equal(11, Spawner.NumberOfMeteors);
        Assert.Equal(10, Station("Left").MissileCount);
        Assert.True(File.Exists(SavePath));
        Social.Active.ShowAchievementsUI();
        Assert.Contains("ACHIEVEMENT_ID_LEVEL_10", log.ToString());
    }

    [Fact]
    public void QuitFromAFinishedLevelSavesTheNextLevelAndReturnsToTheMenu()
    {
        Run("tap StartBtn");
        FinishLevel();
        Run("tap QuitBtn");
        Assert.Equal("StartScreen", Application.loadedLevelName);
        Run("tap StartBtn");
        // Quitting from the finished first level saves level 2 and the 1200 bonus, so starting
        // again resumes with both.
        Assert.Equal(2, Manager.Level);
        Assert.Equal(1200, Manager.Score);
    }

    [Fact]
    public void UpgradesAreBoughtInOrderOnceEachAndOnlyWithEnoughScore()
    {
        Run("tap GooglePlay", "tap StartBtn");
        Manager.Score = 5300;
        FinishLevel();
        Run("tap ToUpgradeBtn", "tap MLvl2");
        // 5300 plus the 1200 bonus is 6500. It is unchanged, because MLvl2 is refused before MLvl1
        // is bought.
        Assert.Equal("6500", Manager.UpgradeScreenScoreText.text);

        // The second MLvl1 and the early MLvl2 must cost nothing: 6500 - 2000 = 4500 pays for
        // MLvl1 and SLvl1 together. Bought buttons turn yellow and unbought ones stay white.
        Run("tap MLvl1", "tap MLvl1", "tap SLvl1", "tap MLvl2");
        Assert.Equal(2000, Manager.Score);
        Assert.Equal(Color.yellow, Colour("MLvl1"));
        Assert.Equal(Color.white, Colour("MLvl2"));
        Assert.All(GameObject.FindGameObjectsWithTag("MissileStation"), s =>
        {
            Assert.Equal(20, s.GetComponent<MissileStationStats>().MissileUpgradeLevel);
            Assert.Equal(20, s.GetComponent<MissileStationStats>().HealthUpgradeLevel);
        });
        Social.Active.ShowAchievementsUI();
        Assert.Contains("ACHIEVEMENT_ID_FIRST_UPGRADE", log.ToString());

        // OK must lead back to the level-complete screen, where the next-level button exists.
        Run("tap 360 1200", "tap OkBtn");
        Assert.NotNull(Find("NextLevelBtn"));
        Assert.DoesNotContain("Exception", log.ToString());

        Run("tap NextLevelBtn");
        // Reloading the scene resumes from the save just written; after one frame the score is
        // raised so that every remaining upgrade can be bought.
        Engine.LoadScene("Game");
        Engine.Frame();
        Manager.Score = 70000;
        FinishLevel();
        Run("tap ToUpgradeBtn", "tap MLvl2", "tap MLvl3", "tap MLvl4", "tap SLvl2", "tap SLvl3", "tap SLvl4");
        Social.Active.ShowAchievementsUI();
        Assert.Contains("ACHIEVEMENT_ID_TWO_ROW", log.ToString());
    }

    [Theory]
    [InlineData(10, 10)]
    [InlineData(20, 20)]
    [InlineData(30, 30)]
    [InlineData(40, 40)]
    [InlineData(50, 50)]
    [InlineData(35, 10)]
    public void UpgradeLevelsSetStationHealthAndMissiles(int level, int value)
    {
        Run("tap StartBtn");
        MissileStationStats stats = Find("MissileStationLeft").GetComponent<MissileStationStats>();
        stats.HealthUpgradeLevel = level;
        stats.MissileUpgradeLevel = level;
        Assert.Equal(value, stats.Health);
        Assert.Equal(value, Station("Left").MissileCount);
    }

    [Fact]
    public void PopulationZeroEndsTheGameWithTheFinalScoreDeletesTheSaveAndOffersRetryAndPost()
    {
        Run("tap GooglePlay", "tap StartBtn");
        FinishLevel();
        Run("tap NextLevelBtn");
        Assert.True(File.Exists(SavePath));
        // At this point the save holds level 2 and the 1200 bonus. Zero population ends the game
        // and must delete the save.
        Manager.CityHealth = 0;
        Engine.Frame();
        Assert.Equal("Final Score: 1200", Text("GameOverScoreText"));
        Assert.Equal("Level: 2", Text("GameOverLevelText"));
        Assert.False(File.Exists(SavePath));
        Run("tap 360 1200");
        Assert.DoesNotContain("Exception", log.ToString());

        Run("tap HighScoresPost");
        Assert.Contains("Leaderboard best scores: LEADERBOARD_ID 1200", log.ToString());
        Run("tap RetryBtn");
        // Retry starts over from level 1 with no score.
        Assert.Equal(1, Manager.Level);
        Assert.Equal(0, Manager.Score);
    }

    [Fact]
    public void ANewGameSceneResumesFromTheSave()
    {
        Run("tap StartBtn");
        Manager.Score = 3800;
        FinishLevel();
        // 3800 plus the 1200 bonus is 5000, and the score is 2000 after SLvl1, so SLvl1 costs
        // 3000.
        Run("tap ToUpgradeBtn", "tap SLvl1", "tap OkBtn");
        // Changes made after the level ends but before moving on must also reach the save that the
        // reload reads.
        Manager.CityHealth = 80;
        Find("MissileStationRight").GetComponent<MissileStationStats>().Alive = false;
        Run("tap NextLevelBtn");

        Engine.LoadScene("Game");
        Engine.Frame();
        Assert.Equal(2000, Manager.Score);
        Assert.Equal(2, Manager.Level);
        Assert.Equal(80, Manager.CityHealth);
        Assert.Equal(11, Spawner.NumberOfMeteors);
        Assert.Equal(20, Find("MissileStationLeft").GetComponent<MissileStationStats>().Health);
        Assert.False(Find("MissileStationRight").GetComponent<MissileStationStats>().Alive);
        Assert.Equal(Color.yellow, Colour("SLvl1"));
        Assert.Equal(Color.white, Colour("MLvl1"));
    }

    [Fact]
    public void AdsShowAtTheStartEveryThirdLevelAndOnGameOverQuitAndMultiMissileLetsStationsFireAgain()
    {
        Run("tap StartBtn");
        Assert.Contains("Ad shown: default zone", log.ToString());
        // The MultiMissile ad must not appear until three levels are done.
        for (int level = 1; level <= 3; level++)
        {
            Assert.DoesNotContain("Ad shown: MultiMissile", log.ToString());
            FinishLevel();
            Run("tap NextLevelBtn");
        }
        Assert.Contains("Ad shown: MultiMissile", log.ToString());
        // Two quick taps both fire from the left station, 10 becomes 8, without waiting for the
        // first explosion.
        Engine.Tap(OnScreen(-2.5f, 3));
        Engine.Tap(OnScreen(-2.5f, 3));
        Assert.Equal(8, Station("Left").MissileCount);

        Manager.CityHealth = 0;
        Engine.Frame();
        Run("tap QuitBtn");
        // Splitting on the text gives one more piece than there are matches: one ad at the start
        // and one on quitting after game over.
        Assert.Equal(2, log.ToString().Split("Ad shown: default zone").Length - 1);
        Assert.Equal("StartScreen", Application.loadedLevelName);
    }
}
