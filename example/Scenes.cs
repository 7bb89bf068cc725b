/*
 * Builds the two scenes: Register gives Engine a builder for each scene name, and Engine.LoadScene
 * runs that builder after clearing the previous scene. The builders create objects through Make,
 * Solid, Body, Child and Label, which set the name, tag, world position, box collider, rigidbody
 * or parent. Objects passed through Engine.Prefab are taken out of the live scene and serve as
 * templates held in script fields.
 */
using UnityEngine;

/// <summary>
/// Builds the game's two scenes in code, as Unity's scene files would: the objects with the names,
/// tags, components and inspector values that the scripts look up. There is no art: sprites are
/// blank. The camera shows 7.2 × 12.8 units; the stations stand on the ground line, just below the
/// missiles' launch height (-2.8), and the ground is wide enough to catch every meteor.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names must match the strings given to Engine.LoadScene and Application.LoadLevel.
        // A second AddScene with the same name replaces the builder.
        Engine.AddScene("StartScreen", StartScreen);
        Engine.AddScene("Game", Game);
    }

    static void StartScreen()
    {
        // With the camera at y 0, the buttons below at y 3, 1, -1 and -3 show at screen y 940,
        // 740, 540 and 340, all at x 360.
        MainCamera(0);
        GameObject menu = Make("Menu", null, 0, 0);
        menu.AddComponent<MainMenuScript>();
        menu.AddComponent<AudioSource>();
        menu.AddComponent<ApplicationFunctions>();
        Solid("StartBtn", "StartBtn", 0, 3, 3, 1);
        Solid("HighScoresShow", "HighScoresShow", 0, 1, 3, 1);
        Solid("GooglePlay", "GooglePlay", 0, -1, 3, 1);
        Solid("QuitBtn", "QuitBtn", 0, -3, 3, 1);
    }

    static void Game()
    {
        // The camera is raised 0.21 units, so the stations at y -3.4 show at screen y (-3.4 -
        // 0.21) × 100 + 640 ≈ 279, and the ground's centre shows at 169.
        MainCamera(0.21f);

        // The effect is only a template, handed to the explosion, the stations and the ground.
        // Prefab takes it out of the scene, so it never updates on its own.
        ParticleSystem effect = Engine.Prefab(Make("ExplosionEffect", null, 0, 0)).AddComponent<ParticleSystem>();
        // Gravity scale 0 means Step adds no gravity, so a meteor moves only at the velocity it is
        // given.
        GameObject meteor = Body(Solid("Meteor", "Meteor", 0, 0, 0.5f, 0.5f), 0);
        GameObject missile = Body(Make("Missile", "Missile", 0, 0), 0);
        missile.AddComponent<SpriteRenderer>();
        missile.AddComponent<MissileCollision>();
        GameObject explosion = Engine.Prefab(Solid("Explosion", "Explosion", 0, 0, 1, 1));
        explosion.AddComponent<MissileExplosion>().ExplosionPS = effect;
        GameObject alien = Body(Solid("Alien", "Alien", 0, 0, 1, 0.5f), 0);
        // As a trigger, every contact with the alien raises OnTriggerEnter2D instead of a
        // collision, and OnTriggerExit2D once the pair parts.
        alien.collider2D.isTrigger = true;
        alien.AddComponent<AlienManager>().ScoreBonus = 500;
        // Gravity scale 0.05 adds 9.81 × 0.05 × 0.02 ≈ 0.0098 units/s of downward speed each
        // frame, so a package drifts down slowly.
        GameObject package = Body(Solid("CarePackage", "CarePackage", 0, 0, 0.6f, 0.6f), 0.05f);
        package.collider2D.isTrigger = true;
        package.AddComponent<CarePackageManager>().ScoreBonus = 1000;

        // Fire control updates before the game manager, so the touch that ends the level-complete
        // screen does not also fire a missile.
        Make("FireControl", null, 0, 0).AddComponent<FireControl>();
        GameObject manager = Make("GameManager", "GameManager", 0, 0);
        GameManager game = manager.AddComponent<GameManager>();
        game.AdsEnabled = true;
        manager.AddComponent<GameSaveLoad>();
        CarePackageManager packages = manager.AddComponent<CarePackageManager>();
        packages.PackagePrefab = package;
        packages.ScoreBonus = 1000;
        AlienManager aliens = manager.AddComponent<AlienManager>();
        aliens.AlienPrefab = alien;
        aliens.ScoreBonus = 500;
        aliens.Speed = 100;
        manager.AddComponent<AudioSource>();
        Make("AdHandler", null, 0, 0).AddComponent<AdHandlerScript>();
        Make("ApplicationFunctions", null, 0, 0).AddComponent<ApplicationFunctions>();
        // At y 10 the spawner sits above the view, whose top edge is 0.21 + 6.4 = 6.61.
        MeteorSpawner spawner = Make("MeteorSpawner", "MeteorSpawner", 1, 10).AddComponent<MeteorSpawner>();
        spawner.MeteorPrefab = new[] { meteor };
        spawner.SpawnTimerModifier = 0.6f;

        foreach (var station in new[] { ("MissileStationLeft", -2.5f), ("MissileStationCentre", 0f), ("MissileStationRight", 2.5f) })
        {
            GameObject launcher = Solid(station.Item1, "MissileStation", station.Item2, -3.4f, 1, 1);
            // The count label shares its station's position and is the station's child, so
            // removing the station also removes the label.
            GameObject label = Child(Make(station.Item1 + "Count", null, station.Item2, -3.4f), launcher);
            label.AddComponent<MeshRenderer>();
            FireMissile fire = launcher.AddComponent<FireMissile>();
            fire.MissilePrefab = missile;
            fire.MissileExplosionPrefab = explosion;
            fire.LaunchPower = 300;
            fire.MissileCountIndicator = label.AddComponent<TextMesh>();
            launcher.AddComponent<MissileStationStats>().ExplosionPrefab = effect;
            launcher.AddComponent<AudioSource>();
        }
        // At 20 units wide, the ground spans x -10 to 10, far beyond the 7.2-unit view. Its top
        // edge is at y -4.0.
        GameObject ground = Solid("Ground", "Ground", 0, -4.5f, 20, 1);
        ground.AddComponent<MeteorCleanUp>().ExplosionPrefab = effect;
        ground.AddComponent<AudioSource>();

        game.ScoreText = Label("ScoreText", "InGameGUI", null);
        game.ScoreModifierText = Label("ScoreModifierText", "InGameGUI", null);
        game.LevelText = Label("LevelText", "InGameGUI", null);
        game.CityHealthText = Label("PopulationText", "InGameGUI", null);

        GameObject levelComplete = Make("LevelCompleteGUI", "LevelCompleteGUI", 0, 0);
        LevelFinished finished = levelComplete.AddComponent<LevelFinished>();
        finished.ScoreText = Label("LevelScoreText", null, levelComplete);
        finished.LevelText = Label("LevelLevelText", null, levelComplete);
        finished.BonusScoreText = Label("BonusScoreText", null, levelComplete);
        // This button keeps the StartBtn tag, as RetryBtn does below, so only the names tell the
        // two apart.
        Child(Solid("NextLevelBtn", "StartBtn", 0, 2, 3, 1), levelComplete);
        Child(Solid("ToUpgradeBtn", "ToUpgradeBtn", 0, 0.5f, 3, 1), levelComplete);
        Child(Solid("QuitBtn", "QuitBtn", 0, -1, 3, 1), levelComplete);

        GameObject gameOver = Make("GameOverGUI", "GameOverGUI", 0, 0);
        GameOver over = gameOver.AddComponent<GameOver>();
        over.ScoreText = Label("GameOverScoreText", null, gameOver);
        over.LevelText = Label("GameOverLevelText", null, gameOver);
        Child(Solid("RetryBtn", "StartBtn", 0, 2, 3, 1), gameOver);
        Child(Solid("HighScoresPost", "HighScoresPost", 0, 0.5f, 3, 1), gameOver);
        Child(Solid("QuitBtn", "QuitBtn", 0, -1, 3, 1), gameOver);

        // The upgrade screen: a second background beside the first, where the camera moves.
        Make("Background", null, 0, 0).AddComponent<SpriteRenderer>();
        // With the camera moved to x 20, the upgrade buttons at x 18.4, 19.9, 21.4 and 22.9 show
        // at screen x 200, 350, 500 and 650, and OkBtn shows at 360.
        GameObject upgrades = Make("Background-2", null, 20, 0);
        upgrades.AddComponent<SpriteRenderer>();
        for (int tier = 1; tier <= 4; tier++)
        {
            Child(Solid("MLvl" + tier, null, 16.9f + 1.5f * tier, 2, 1, 1), upgrades).AddComponent<UpgradeActivated>();
            Child(Solid("SLvl" + tier, null, 16.9f + 1.5f * tier, 0, 1, 1), upgrades).AddComponent<UpgradeActivated>();
        }
        Child(Solid("OkBtn", "OkBtn", 20, -3, 3, 1), upgrades);
        game.UpgradeScreenScoreText = Child(Make("UpgradeScoreText", null, 20, 4), upgrades).AddComponent<TextMesh>();
    }

    static GameObject Make(string name, string tag, float x, float y)
    {
        GameObject obj = new GameObject(name);
        // A null tag keeps the tag that the new object already has.
        obj.tag = tag ?? obj.tag;
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    static void MainCamera(float y)
    {
        GameObject camera = Make("Main Camera", "MainCamera", 0, y);
        // The camera's z is -10, so WorldToScreenPoint gives every object at z 0 a depth of 10.
        camera.transform.position = new Vector3(0, y, -10);
        camera.AddComponent<Camera>();
    }

    /// <summary> A blank sprite with a box collider: a button, a station, the ground or a body. </summary>
    static GameObject Solid(string name, string tag, float x, float y, float width, float height)
    {
        GameObject obj = Make(name, tag, x, y);
        obj.AddComponent<SpriteRenderer>();
        // The box is centred on the object: a 3 × 1 button at (0, 3) holds the world points with
        // |x| < 1.5 and 2.5 < y < 3.5, with the edges excluded.
        obj.AddComponent<Collider2D>().size = new Vector2(width, height);
        return obj;
    }

    /// <summary> A prefab that moves: a Rigidbody2D with that gravity scale. </summary>
    static GameObject Body(GameObject prefab, float gravityScale)
    {
        prefab.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
        // Prefab keeps the template out of the physics step and out of the update calls.
        return Engine.Prefab(prefab);
    }

    static GameObject Child(GameObject obj, GameObject parent)
    {
        obj.transform.parent = parent.transform;
        return obj;
    }

    static GUIText Label(string name, string tag, GameObject parent)
    {
        GameObject label = Make(name, tag, 0, 0);
        if (parent != null)
        {
            Child(label, parent);
        }
        return label.AddComponent<GUIText>();
    }
}
