/*
 * Runs one play session. It loads saved progress on wake, then while a level is running it shows
 * the score, spawns care packages and aliens on random 5 to 15 second timers, and ends the level
 * when the meteor spawner is empty. It then handles the level-complete and upgrade screens, or the
 * game-over state once population drops below 1. The static LevelComplete and IsGameOver flags are
 * shared with GameOver and LevelFinished, which check them before filling their labels. Each
 * frame, Update raycasts the first touch into hit, runs the in-level logic, then the button
 * handling, then GameOver while the game is over. Whether an upgrade is bought is stored on each
 * upgrade sprite's UpgradeActivated component.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// When true, an ad is triggered in Start, when leaving the game-over screen with Quit, and on
    /// every third NextLevel call.
    /// </summary>
    public bool AdsEnabled;
    public int Level = 1;
    /// <summary>
    /// Only CityHealth has an initializer in this declaration. It is shown as thousands of
    /// population, and a value below 1 ends the game.
    /// </summary>
    public int Score, ScoreModifier, CityHealth = 120;
    public GUIText ScoreText, ScoreModifierText, LevelText,CityHealthText;
    public TextMesh UpgradeScreenScoreText;
    /// <summary>
    /// Static so the label scripts can read it without a reference. Start resets it, because static
    /// values outlive a scene reload.
    /// </summary>
    public static bool IsGameOver;
    /// <summary>
    /// True while the camera shows the upgrade screen. It stops the level-complete buttons from
    /// reacting and enables the upgrade buttons.
    /// </summary>
    bool isUpgradeScreen = false;

    GameObject levelCompleteGUI, gameOverGUI;
    GameObject[] inGameGUI;
    /// <summary>
    /// twoRowAchievementProgress gets one entry per bought upgrade, holding that upgrade's level
    /// value. Only its Count is read, by the two-row achievement check.
    /// </summary>
    List<int> healthUpgradesMade, missileUpgradesMade, twoRowAchievementProgress;
    /// <summary>
    /// Result of the most recent touch raycast. It is refreshed only on frames that have a touch,
    /// so it can describe an earlier frame.
    /// </summary>
    RaycastHit2D hit;
    /// <summary>
    /// Both timers are started in Start and NextLevel and stopped on level complete and game over.
    /// Their elapsed seconds are compared with the two spawn delays below.
    /// </summary>
    TimeKeeper timeKeeperPackage,timeKeeperAlien;
    CarePackageManager newPackage;
    AlienManager newAlien;
    /// <summary>
    /// Delays in seconds, each redrawn from 5 to 15 after every spawn.
    /// </summary>
    float alienSpawnTime, packageSpawnTime;
    /// <summary>
    /// Counts NextLevel calls. On the third call it goes past 2, which triggers an ad and resets it
    /// to 0, so ads come every third level.
    /// </summary>
    int levelDifference = 0;
    /// <summary>
    /// Static like IsGameOver. While true, the in-level logic in Update is skipped and the
    /// level-complete buttons are live.
    /// </summary>
    public static bool LevelComplete = false;

    void Awake ()
    {
        // Loading in Awake puts the saved values in place before Start copies them into the
        // labels.
        GetComponent<GameSaveLoad>().LoadGame();
    }

    // Use this for initialization
    void Start ()
    {
        // Makes Google Play Games the Social.Active platform, so the later Social calls for
        // achievements and leaderboards go to it.
        GooglePlayGames.PlayGamesPlatform.Activate();

        newPackage = gameObject.GetComponent<CarePackageManager>();
        newAlien = gameObject.GetComponent<AlienManager>();
        // The modifier starts at 1 in each session, and NextLevel sets it back to 1 for each new
        // level.
        ScoreModifier = 1;
        // The two timers get separate delays, so packages and aliens do not arrive together.
        packageSpawnTime = Random.Range(5.0f, 15.0f);
        alienSpawnTime = Random.Range(5.0f, 15.0f);
        timeKeeperPackage = new TimeKeeper();
        timeKeeperAlien = new TimeKeeper();
        timeKeeperAlien.Start();
        timeKeeperPackage.Start();
        healthUpgradesMade = new List<int>();
        missileUpgradesMade = new List<int>();
        twoRowAchievementProgress = new List<int>();
        // Both statics must be cleared here. A restart from the game-over screen reloads the
        // scene, and the old true values would otherwise freeze the new level.
        LevelComplete = false;
        IsGameOver = false;

        ScoreText.text = "Score: " + Score;
        LevelText.text = "Level: " + Level;
        CityHealthText.text = "Population: " + CityHealth + "K";
        ScoreModifierText.text = "Modifier: " + ScoreModifier + "x";

        // FindGameObjectWithTag only finds active objects, so both panels are found and kept in
        // fields before they are hidden below. Later code reuses the fields instead of searching
        // again.
        levelCompleteGUI = GameObject.FindGameObjectWithTag("LevelCompleteGUI");
        gameOverGUI = GameObject.FindGameObjectWithTag("GameOverGUI");
        // Collected once here. These objects are hidden when a level ends or the game is over, and
        // shown again by NextLevel.
        inGameGUI = GameObject.FindGameObjectsWithTag("InGameGUI");
        levelCompleteGUI.SetActive(false);
        gameOverGUI.SetActive(false);

        // Upgrades already bought stay yellow across sessions and count toward the two-row
        // achievement, which relies on UpgradeActivated.UpgradeMade being restored before Start runs.
        if(GameObject.Find("MLvl1").GetComponent<UpgradeActivated>().UpgradeMade)
        {
            GameObject.Find("MLvl1").GetComponent<SpriteRenderer>().color = Color.yellow;
            twoRowAchievementProgress.Add(20);
        }
        if (GameObject.Find("MLvl2").GetComponent<UpgradeActivated>().UpgradeMade)
        {
            GameObject.Find("MLvl2").GetComponent<SpriteRenderer>().color = Color.yellow;
            twoRowAchievementProgress.Add(30);
        }
        if (GameObject.Find("MLvl3").GetComponent<UpgradeActivated>().UpgradeMade)
        {
            GameObject.Find("MLvl3").GetComponent<SpriteRenderer>().color = Color.yellow;
            twoRowAchievementProgress.Add(40);
        }
        if (GameObject.Find("MLvl4").GetComponent<UpgradeActivated>().UpgradeMade)
        {
            GameObject.Find("MLvl4").GetComponent<SpriteRenderer>().color = Color.yellow;
            twoRowAchievementProgress.Add(50);
        }
        if (GameObject.Find("SLvl1").GetComponent<UpgradeActivated>().UpgradeMade)
        {
            GameObject.Find("SLvl1").GetComponent<SpriteRenderer>().color = Color.yellow;
            twoRowAchievementProgress.Add(20);
        }
        if (GameObject.Find("SLvl2").GetComponent<UpgradeActivated>().UpgradeMade)
        {
            GameObject.Find("SLvl2").GetComponent<SpriteRenderer>().color = Color.yellow;
            twoRowAchievementProgress.Add(30);
        }
        if (GameObject.Find("SLvl3").GetComponent<UpgradeActivated>().UpgradeMade)
        {
            GameObject.Find("SLvl3").GetComponent<SpriteRenderer>().color = Color.yellow;
            twoRowAchievementProgress.Add(40);
        }
        if (GameObject.Find("SLvl4").GetComponent<UpgradeActivated>().UpgradeMade)
        {
            GameObject.Find("SLvl4").GetComponent<SpriteRenderer>().color = Color.yellow;
            twoRowAchievementProgress.Add(50);
        }

        // With ads on, an ad is requested as soon as the scene starts.
        if(AdsEnabled)
        {
            AdHandlerScript.Instance.TriggerAd();
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // The raycast runs only while a finger is down. Otherwise hit keeps its last value, and
        // the button code below reads it only while a finger is down and hit.collider is set.
        if (Input.touchCount > 0)
        {
            // Only the first touch is used, so a second finger never presses a button.
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            hit = Physics2D.Raycast(ray.origin, ray.direction);
        }

        // This block runs only during active play. Setting either flag stops it on the following
        // frames.
        if (!LevelComplete && !IsGameOver)
        {

            ScoreText.text = "Score: " + Score;
            // N1 shows one decimal, so a modifier of 1 appears as "1.0x", while the Start text
            // shows "1x".
            ScoreModifierText.text = string.Format("Modifier: {0:N1}x", ScoreModifier);

            // A value of 0 or below ends the game. The rest of this block still runs this frame,
            // and GameOver is called at the end of this same Update.
            if (CityHealth < 1)
            {
                IsGameOver = true;
            }

            // The level ends only when both meteor counts reach zero. The spawner is looked up by
            // tag twice in each frame.
            if (GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().NumberOfMeteors == 0 && GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().MeteorsRemaining == 0)
            {
                levelCompleteGUI.SetActive(true);
                foreach (var item in inGameGUI)
                {
                    item.SetActive(false);
                }
                // Because the flag is set here, this block runs only once per level. The
                // level-complete branch below already runs in this same frame.
                LevelComplete = true;
                // Stopping the timers keeps spawning paused, and NextLevel restarts them.
                timeKeeperAlien.Stop();
                timeKeeperPackage.Stop();
                // Leftover packages and aliens are removed so they don't remain behind the
                // level-complete screen.
                foreach (var careP in GameObject.FindGameObjectsWithTag("CarePackage"))
                {
                    Destroy(careP);
                }
                foreach (var alien in GameObject.FindGameObjectsWithTag("Alien"))
                {
                    Destroy(alien);
                }
                // This call must follow LevelComplete = true, because SetLabels does nothing
                // unless that flag or IsGameOver is set. It also adds the population bonus to
                // Score.
                GameObject.FindGameObjectWithTag("LevelCompleteGUI").GetComponent<LevelFinished>().SetLabels();
                Debug.Log("Level has been completed!");
            }


            // Once the package timer passes its delay, a package drops. The timer is then stopped
            // and restarted with a new random delay, so drops repeat for as long as the level
            // runs.
            if (timeKeeperPackage.CurrentElapsedTime.Seconds > packageSpawnTime)
            {
                newPackage.DropCarePackage();
                timeKeeperPackage.Stop();
                packageSpawnTime = Random.Range(5.0f, 15.0f);
                timeKeeperPackage.Start();
            }
            // Same cycle as the package timer, using the alien timer and its own delay.
            if (timeKeeperAlien.CurrentElapsedTime.Seconds > alienSpawnTime)
            {
                newAlien.SpawnAlien();
                timeKeeperAlien.Stop();
                alienSpawnTime = Random.Range(5.0f, 15.0f);
                timeKeeperAlien.Start();
            }
        }
        // Screen buttons are handled only after a level ends and while the game is not over.
        if(LevelComplete && !IsGameOver)
        {
            // A button turns grey on touch down and white on touch up, and it acts only on touch
            // up. The hit is taken from the raycast made earlier in this frame.
            if (Input.touchCount > 0 && !isUpgradeScreen && hit.collider != null)
            {
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                        if (hit.collider.tag == "StartBtn")
                        {
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
                        }
                        else if (hit.collider.tag == "QuitBtn")
                        {
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
                        }
                        else if (hit.collider.tag == "ToUpgradeBtn")
                        {
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
                        }

                        break;

                    case TouchPhase.Ended:

                        if (hit.collider.tag == "StartBtn")
                        {
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
                            // The GameManager's own AudioSource clip serves as the click sound for
                            // every button.
                            gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                            NextLevel();
                        }
                        else if (hit.collider.tag == "QuitBtn")
                        {
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
                            gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                            // The level is advanced before saving, so the stored level is the one
                            // after the level just finished.
                            Level++;
                            gameObject.GetComponent<GameSaveLoad>().SaveGame();
                            Application.LoadLevel("StartScreen");
                        }
                        else if (hit.collider.tag == "ToUpgradeBtn")
                        {
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
                            Debug.Log("Upgrade button pressed!");
                            gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                            // The upgrade screen shows the score after the population bonus has
                            // been added by SetLabels.
                            UpgradeScreenScoreText.text = Score.ToString();

                            // The upgrade screen sits at the x position of Background-2, and the
                            // camera moves there instead of loading a scene. Setting
                            // isUpgradeScreen shuts off the level-complete buttons until OK is
                            // pressed.
                            Camera.main.transform.position = new Vector3(GameObject.Find("Background-2").transform.position.x, 0f, -10f);
                            levelCompleteGUI.SetActive(false);
                            isUpgradeScreen = true;
                            Debug.Log("Button hit");
                        }

                        break;
                }
            }
            // This is checked after the block above, so it can run in the same frame that
            // isUpgradeScreen becomes true. The hit is still the upgrade button at that point,
            // which matches none of the cases below.
            if (isUpgradeScreen && Input.touchCount > 0 && hit.collider != null)
            {
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                        if (hit.collider.tag == "OkBtn")
                        {
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
                        }

                        break;

                    case TouchPhase.Ended:

                        if (hit.collider.tag == "OkBtn")
                        {
                            hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
                            gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                            // Moves the camera back to the main background, at y 0.21, and shows
                            // the level-complete panel again.
                            Camera.main.transform.position = new Vector3(GameObject.Find("Background").transform.position.x, 0.21f, -10f);
                            levelCompleteGUI.SetActive(true);
                            isUpgradeScreen = false;
                            Debug.Log("Ok Button hit");
                        }
                        // This name switch runs on every touch-up, whatever the tag. A tap on an
                        // upgrade plays the click even when the purchase conditions fail.
                        switch (hit.collider.gameObject.name)
                        {
                            case "MLvl1":
                                gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                                // MLvl1 needs only the score. Each higher level also needs the
                                // level before it in the same row. Missile costs are 1500, 5000,
                                // 10000 and 20000 points.
                                if (!GameObject.Find("MLvl1").GetComponent<UpgradeActivated>().UpgradeMade && Score >= 1500)
                                {
                                    // For example, a Score of 1600 buys this upgrade and leaves
                                    // 100 points.
                                    setMissileUpgrade("MLvl1", 20, 1500);
                                    if(Social.Active.localUser.authenticated)
                                    {
                                        // The first-upgrade achievement is reported from both
                                        // MLvl1 and SLvl1, whichever is bought first.
                                        Social.Active.ReportProgress("ACHIEVEMENT_ID_FIRST_UPGRADE", 100.0f, (bool success)=> {});
                                    }
                                }
                                break;
                            case "MLvl2":
                                gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                                if (!GameObject.Find("MLvl2").GetComponent<UpgradeActivated>().UpgradeMade && GameObject.Find("MLvl1").GetComponent<UpgradeActivated>().UpgradeMade && Score >= 5000)
                                {
                                    setMissileUpgrade("MLvl2", 30, 5000);
                                }
                                break;
                            case "MLvl3":
                                gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                                if (!GameObject.Find("MLvl3").GetComponent<UpgradeActivated>().UpgradeMade && GameObject.Find("MLvl2").GetComponent<UpgradeActivated>().UpgradeMade && Score >= 10000)
                                {
                                    setMissileUpgrade("MLvl3", 40, 10000);
                                }
                                break;
                            case "MLvl4":
                                gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                                if (!GameObject.Find("MLvl4").GetComponent<UpgradeActivated>().UpgradeMade && GameObject.Find("MLvl3").GetComponent<UpgradeActivated>().UpgradeMade && Score >= 20000)
                                {
                                    setMissileUpgrade("MLvl4", 50, 20000);
                                    // The max-upgrade and two-row checks run only when the fourth
                                    // level of a row is bought and the player is signed in.
                                    if (Social.Active.localUser.authenticated)
                                    {
                                        Social.Active.ReportProgress("ACHIEVEMENT_ID_MAX_UPGRADE", 100f, (bool success) => { });
                                        // The list gets one entry per upgrade bought, those
                                        // restored from the save included, so eight means all
                                        // eight are bought.
                                        if (twoRowAchievementProgress.Count == 8) //Checks to see if the player has acquired all 8 upgrades(max number of allowable 'two row' upgrades), and grants two row achievement
                                        {
                                            Social.Active.ReportProgress("ACHIEVEMENT_ID_TWO_ROW", 100f, (bool success) => { });
                                        }
                                    }
                                }
                                break;
                            case "SLvl1":
                                gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                                // Health upgrade costs are 3000, 6000, 10000 and 20000 points,
                                // with the same rule that each level needs the one before it.
                                if (!GameObject.Find("SLvl1").GetComponent<UpgradeActivated>().UpgradeMade && Score >= 3000)
                                {
                                    setHealthUpgrade("SLvl1", 20, 3000);
                                    if (Social.Active.localUser.authenticated)
                                    {
                                        Social.Active.ReportProgress("ACHIEVEMENT_ID_FIRST_UPGRADE", 100f, (bool success) => { });
                                    }
                                }
                                break;
                            case "SLvl2":
                                gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                                if (!GameObject.Find("SLvl2").GetComponent<UpgradeActivated>().UpgradeMade && GameObject.Find("SLvl1").GetComponent<UpgradeActivated>().UpgradeMade && Score >= 6000)
                                {
                                    setHealthUpgrade("SLvl2", 30, 6000);
                                }
                                break;
                            case "SLvl3":
                                gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                                if (!GameObject.Find("SLvl3").GetComponent<UpgradeActivated>().UpgradeMade && GameObject.Find("SLvl2").GetComponent<UpgradeActivated>().UpgradeMade && Score >= 10000)
                                {
                                    setHealthUpgrade("SLvl3", 40, 10000);
                                }
                                break;
                            case "SLvl4":
                                gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                                if (!GameObject.Find("SLvl4").GetComponent<UpgradeActivated>().UpgradeMade && GameObject.Find("SLvl3").GetComponent<UpgradeActivated>().UpgradeMade && Score >= 20000)
                                {
                                    // Same achievement reporting as MLvl4. Whichever row finishes
                                    // last can grant the two-row achievement once all eight
                                    // entries are present.
                                    setHealthUpgrade("SLvl4", 50, 20000);
                                    if (Social.Active.localUser.authenticated)
                                    {
                                        
                                        Social.Active.ReportProgress("ACHIEVEMENT_ID_MAX_UPGRADE", 100f, (bool success) => { });
                                        if (twoRowAchievementProgress.Count == 8)//Checks to see if the player has acquired all 8 upgrades(max number of allowable 'two row' upgrades), and grants two row achievement
                                        {
                                            Social.Active.ReportProgress("ACHIEVEMENT_ID_TWO_ROW", 100f, (bool success) => { });
                                        }
                                    }
                                }
                                break;
                        }

                        break;
                }
            }
        }

        if (IsGameOver)
        {
            GameOver();
        }
    }
    /// <summary>
    /// Applies a bought missile upgrade. It sets every missile station's MissileUpgradeLevel to
    /// this level (20 to 50), replacing the old value. It then marks the sprite bought, colours it
    /// yellow, takes the cost from Score, refreshes the upgrade-screen score and records the level.
    /// The caller checks the price first; nothing here does. The level takes effect as MissileCount
    /// when NextLevel runs.
    /// </summary>
    void setMissileUpgrade(string upgradeName, int level, int cost)
    {
        foreach (var missileStation in GameObject.FindGameObjectsWithTag("MissileStation"))
        {
            missileStation.GetComponent<MissileStationStats>().MissileUpgradeLevel = level;
        }

        GameObject.Find(upgradeName).GetComponent<UpgradeActivated>().UpgradeMade = true;
        GameObject.Find(upgradeName).GetComponent<SpriteRenderer>().color = Color.yellow;
        Score -= cost;
        UpgradeScreenScoreText.text = Score.ToString();
        Debug.Log("MLvl1 Button hit");
        twoRowAchievementProgress.Add(level);
    }
    /// <summary>
    /// Works the same way as setMissileUpgrade, but writes HealthUpgradeLevel on every missile
    /// station. The loop variable keeps the missile name.
    /// </summary>
    void setHealthUpgrade(string upgradeName, int level, int cost)
    {
        foreach (var missileStation in GameObject.FindGameObjectsWithTag("MissileStation"))
        {
            missileStation.GetComponent<MissileStationStats>().HealthUpgradeLevel = level;
        }

        GameObject.Find(upgradeName).GetComponent<UpgradeActivated>().UpgradeMade = true;
        GameObject.Find(upgradeName).GetComponent<SpriteRenderer>().color = Color.yellow;
        Score -= cost;
        UpgradeScreenScoreText.text = Score.ToString();
        Debug.Log("SLvl1 Button hit");
        twoRowAchievementProgress.Add(level);
    }

    /// <summary>
    /// Update calls this on every frame while IsGameOver is true. Stopping the timers, hiding
    /// panels, destroying objects and deleting the save therefore repeat each frame, and the
    /// game-over buttons are polled here instead of in Update.
    /// </summary>
    public void GameOver()
    {
        timeKeeperAlien.Stop();
        timeKeeperPackage.Stop();
        levelCompleteGUI.SetActive(false);
        gameOverGUI.SetActive(true);
        foreach (var item in inGameGUI)
        {
            item.SetActive(false);
        }
        // Fills the final score and level labels. It runs after IsGameOver is set, which its flag
        // check requires.
        GameObject.FindGameObjectWithTag("GameOverGUI").GetComponent<GameOver>().SetLabels();

        foreach (var careP in GameObject.FindGameObjectsWithTag("CarePackage"))
        {
            Destroy(careP);
        }
        foreach (var alien in GameObject.FindGameObjectsWithTag("Alien"))
        {
            Destroy(alien);
        }
        // Unlike the level-complete path, meteors are destroyed too, because the level stops
        // partway through.
        foreach (var meteor in GameObject.FindGameObjectsWithTag("Meteor"))
        {
            Destroy(meteor);
        }
        // Setting CityHealth to 0 keeps a negative population from being shown.
        CityHealth = 0;
        CityHealthText.text = "Population: " + CityHealth + "K";
        string path = Application.persistentDataPath + "/";
        string filename = "SaveData.xml";

        // The save file is removed, if it exists, once the game is over.
        if (System.IO.File.Exists(path + "/" + filename))
        {
            System.IO.File.Delete(path + "/" + filename);
        }

        if (Input.touchCount > 0 && hit.collider != null)
        {
            switch (Input.GetTouch(0).phase)
            {
                case TouchPhase.Began:

                    if (hit.collider.tag == "StartBtn")
                    {
                        hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
                    }
                    else if (hit.collider.tag == "QuitBtn")
                    {
                        hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
                    }
                    else if (hit.collider.tag == "HighScoresPost")
                    {
                        hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
                    }

                    break;

                case TouchPhase.Ended:

                    if (hit.collider.tag == "StartBtn")
                    {
                        hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
                        gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                        // Reloading the current scene restarts play, and Start then resets both
                        // static flags.
                        Application.LoadLevel(Application.loadedLevelName);
                    }
                    else if(hit.collider.tag == "QuitBtn")
                    {
                        hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
                        gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                        if (AdsEnabled)
                        {
                            AdHandlerScript.Instance.TriggerAd();
                        }
                        Application.LoadLevel("StartScreen");
                    }
                    else if (hit.collider.tag == "HighScoresPost")
                    {
                        hit.collider.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
                        gameObject.GetComponent<AudioSource>().PlayOneShot(gameObject.GetComponent<AudioSource>().clip);
                        if (Social.Active.localUser.authenticated)
                        {
                            // ReportScore completes asynchronously. The leaderboard opens only
                            // when its callback reports success.
                            Social.Active.ReportScore(Score, "LEADERBOARD_ID", (bool success) =>
                            {
                                if (success)
                                {
                                    Social.Active.ShowLeaderboardUI();
                                }
                            });
                           
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Starts the next level after Start is pressed on the level-complete screen. It counts toward
    /// the every-third-level ad, raises Level, reports the level 10, 25 or 50 achievement at
    /// exactly those values, refreshes the labels, adds one meteor, reloads missiles, saves, and
    /// resumes play.
    /// </summary>
    public void NextLevel()
    {
        levelDifference += 1;
        if (levelDifference > 2) {
            if (AdsEnabled)
            {
                AdHandlerScript.Instance.TriggerAd("MultiMissile");
            }
            levelDifference = 0;
        }
        Level += 1;
        if (Social.Active.localUser.authenticated)
        {
            if (Level == 10)
            {
                Social.Active.ReportProgress("ACHIEVEMENT_ID_LEVEL_10", 100f, (bool success) => { });
            }
            else if (Level == 25)
            {
                Social.Active.ReportProgress("ACHIEVEMENT_ID_LEVEL_25", 100f, (bool success) => { });
            }
            else if (Level == 50)
            {
                Social.Active.ReportProgress("ACHIEVEMENT_ID_LEVEL_50", 100f, (bool success) => { });
            }
        }
        ScoreText.text = "Score: " + Score;
        LevelText.text = "Level: " + Level;
        CityHealthText.text = "Population: " + CityHealth + "K";
        ScoreModifier = 1;
        // The meteor count grows by one each level. For example, a modifier of 3 becomes 4, which
        // gives NumberOfMeteors 10 + 4 = 14.
        GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().MeteorCountModifier += 1;
        GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().NumberOfMeteors = 10 + GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().MeteorCountModifier;
        foreach(var missileStation in GameObject.FindGameObjectsWithTag("MissileStation"))
        {
            // Each station's MissileCount is set from its MissileUpgradeLevel. A missile upgrade
            // bought on the upgrade screen therefore applies from this level on; for example,
            // MLvl2 gives 30.
            missileStation.GetComponent<FireMissile>().MissileCount = missileStation.GetComponent<MissileStationStats>().MissileUpgradeLevel;
            
        }
        // Saving happens after Level, the meteor values and the missile counts are updated, and
        // before play resumes.
        gameObject.GetComponent<GameSaveLoad>().SaveGame();

        levelCompleteGUI.SetActive(false);
        foreach (var item in inGameGUI)
        {
            item.SetActive(true);
        }
        // Clearing the flag lets the in-level block in Update run again on the next frame. The
        // timers restart from zero with the delays chosen earlier.
        LevelComplete = false;
        timeKeeperAlien.Start();
        timeKeeperPackage.Start();
    }
}
