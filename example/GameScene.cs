// Does the engine's part of loading the game's scene: builds in code, through the stand-in's Unity
// calls, the scene objects and prefabs that the scripts look up or hold. Art is left blank; no Unity
// scene or prefab files stand behind it.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code. Build first resets the engine, then creates the live objects
/// (two cameras, the background and the sound handler) and a chain of prefabs from
/// Engine.CreatePrefab, which stay out of the scene until instantiated. Each prefab is wired into
/// the public fields of the game's components: the GameManager holds the gameplay handler, which
/// holds the level manager, which holds the paddles, 50 levels and the ball with its blast. The
/// UIHandler gets the six screen prefabs, and the Child, Label, Button and LabelOf helpers build
/// their UI trees. One Splash prefab is shared by the level manager and four screens.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// These must match the prefab names given to Screen below, because UIHandler.ShowScreen picks
    /// a prefab by name and Commands.Screen looks each one up as NAME(Clone), taking the first that
    /// is found.
    /// </summary>
    public static readonly string[] _strScreenNames = { "MainMenu", "HUDScreen", "GameOver", "LevelGameOver", "GameComplete", "LevelSelection" };

    public static void Build()
    {
        // Reset must come first: every new GameObject registers itself in the engine's object
        // list, which Reset clears, so anything built before it would drop out of the scene.
        Engine.Reset();

        GameObject goCamera = new GameObject("Main Camera");
        // Camera.main finds its camera by this tag.
        goCamera.tag = "MainCamera";
        goCamera.AddComponent<Camera>();
        goCamera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
        new GameObject("HUDCam").AddComponent<Camera>();

        GameObject goBg = new GameObject("Bg");
        goBg.AddComponent<SpriteRenderer>().color = new Color(0.2f, 0.6f, 0.9f);

        GameObject goSound = new GameObject("SoundHandler");
        // A clip has to be set, because the AudioSource prints the clip's name whenever Play or
        // Pause is called.
        goSound.AddComponent<AudioSource>().clip = new AudioClip("Music");
        SoundHandler soundHandler = goSound.AddComponent<SoundHandler>();
        soundHandler._audBtnClick = new AudioClip("BtnClick");
        soundHandler._audHit = new AudioClip("Hit");
        soundHandler._audSlow = new AudioClip("ShootSlow");
        soundHandler._audFast = new AudioClip("ShootFast");

        // This one Splash prefab is passed to the level manager and to four screens. It lies
        // outside their hierarchies, so a clone of any of them still refers to this prefab and not
        // to a copy of it.
        GameObject goSplash = Engine.CreatePrefab("Splash");
        goSplash.AddComponent<Splash>();
        goSplash.AddComponent<SpriteRenderer>();

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager._colorArray = new Color[] { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.9f, 0.7f, 0.2f) };
        gameManager._goBg = goBg;
        gameManager._goGameplayHandler = Engine.CreatePrefab("GameplayHandler");
        // The level manager prefab is reachable only through this field, not as a child, so
        // cloning the gameplay handler does not clone it; only the reference is carried over.
        gameManager._goGameplayHandler.AddComponent<GameplayHandler>()._goLevelManager = LevelManagerPrefab(goSplash);

        new GameObject("UIHandler").AddComponent<UIHandler>()._goScreenArray = new GameObject[]
        {
            MainMenuPrefab(goSplash), HUDScreenPrefab(), GameOverPrefab(goSplash), LevelGameOverPrefab(goSplash), GameCompletePrefab(goSplash), LevelSelectionPrefab()
        };
    }

    private static GameObject LevelManagerPrefab(GameObject goSplash)
    {
        GameObject goLevelManager = Engine.CreatePrefab("LevelManager");
        LevelManager levelManager = goLevelManager.AddComponent<LevelManager>();
        levelManager._goSplash = goSplash;
        levelManager._goPaddleUp = PaddlePrefab("PaddleUp", 3.52f);
        levelManager._goPaddleDown = PaddlePrefab("PaddleDown", -3.52f);
        // Level indices run from 0 to 49, and LevelPrefab names them Level1 to Level50.
        levelManager._goLevelArray = Enumerable.Range(0, 50).Select(LevelPrefab).ToArray();

        GameObject goBlast = Engine.CreatePrefab("Blast");
        goBlast.AddComponent<Blast>();
        // The four pieces start at the blast's origin. Each has a Rigidbody2D, so once a clone is
        // live the frame loop pulls them down under gravity.
        for (int i = 0; i < 4; i++)
        {
            GameObject goPiece = Child(goBlast, "Piece", 0.0f, 0.0f);
            goPiece.AddComponent<SpriteRenderer>();
            goPiece.AddComponent<Rigidbody2D>();
        }

        // The ball rests on the lower paddle.
        levelManager._goBall = Engine.CreatePrefab("Ball");
        // Instantiate gives a clone the prefab's world position, so a new ball appears at this
        // spot.
        levelManager._goBall.transform.position = new Vector3(0.0f, -3.52f);
        levelManager._goBall.AddComponent<PlayerBall>()._goBlast = goBlast;
        levelManager._goBall.AddComponent<SpriteRenderer>();
        levelManager._goBall.AddComponent<TrailRenderer>();
        // The engine treats this collider as a 0.3 by 0.3 box for triggers.
        levelManager._goBall.AddComponent<CircleCollider2D>().size = new Vector2(0.3f, 0.3f);
        return goLevelManager;
    }

    private static GameObject PaddlePrefab(string strName, float fY)
    {
        GameObject goPaddle = Engine.CreatePrefab(strName);
        goPaddle.tag = "Paddle";
        goPaddle.transform.position = new Vector3(0.0f, fY);
        goPaddle.AddComponent<SpriteRenderer>();
        // The 2.0-wide box means the paddle's edges sit at x = ±1.0, where its two particle
        // children are placed below.
        goPaddle.AddComponent<Collider2D>().size = new Vector2(2.0f, 0.3f);
        PaddleScale paddleScale = goPaddle.AddComponent<PaddleScale>();
        paddleScale._goParticle1 = Child(goPaddle, "Particle1", -1.0f, 0.0f);
        paddleScale._goParticle2 = Child(goPaddle, "Particle2", 1.0f, 0.0f);
        return goPaddle;
    }

    /// <summary>
    /// Level i has 2 + i % 3 passes, slow motion on odd passes, and one obstacle whose behaviour
    /// turns with the pass: a ping-pong across the ball's path, a spin, a revolution beside it.
    /// </summary>
    private static GameObject LevelPrefab(int iLevelNo)
    {
        GameObject goLevel = Engine.CreatePrefab("Level" + (iLevelNo + 1));
        Level level = goLevel.AddComponent<Level>();
        // Worked examples: index 0 gives 2 passes, index 1 gives 3, index 2 gives 4, and index 3
        // gives 2 again.
        level._iTotalPassNo = 2 + iLevelNo % 3;
        // The array has one slot more than there are passes and is indexed by pass number. With 3
        // passes it holds [false, true, false, true], so slot 0 is never slow.
        level._bSlowMotionEnabled = Enumerable.Range(0, level._iTotalPassNo + 1).Select(iPass => iPass % 2 == 1).ToArray();

        // The offset is local to the level object, so the obstacle starts 3 units to the left of
        // wherever the level is placed.
        GameObject goObstacle = Child(goLevel, "Obstacle", -3.0f, 0.0f);
        goObstacle.tag = "Obstacle";
        goObstacle.AddComponent<SpriteRenderer>();
        goObstacle.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.3f);
        // Each pass gets one behaviour entry.
        ObstacleBehaviour[] behaviourArray = new ObstacleBehaviour[level._iTotalPassNo];
        for (int i = 0; i < behaviourArray.Length; i++)
        {
            // Each distance is kept above 0, as PingPong over 0 gives no number.
            behaviourArray[i]._vMoveDistance = new Vector3(6.0f, 1.0f, 1.0f);
            // The kind cycles with the pass index, so a level with 4 passes gets ping-pong, spin,
            // revolution and then ping-pong again.
            if (i % 3 == 0)
            {
                behaviourArray[i]._vMoveDirection = new Vector3(1.0f, 0.0f, 0.0f);
                behaviourArray[i]._vMoveSpeed = new Vector3(4.0f, 0.0f, 0.0f);
            }
            else if (i % 3 == 1)
            {
                behaviourArray[i]._fRotationSpeed = 180.0f;
            }
            else
            {
                behaviourArray[i]._fRevolutionSpeed = 90.0f;
                behaviourArray[i]._vRevolutionPoint = new Vector3(-2.0f, 0.0f, 0.0f);
            }
        }
        goObstacle.AddComponent<Obstacle>()._mObstacleBehaviour = behaviourArray;
        return goLevel;
    }

    private static GameObject MainMenuPrefab(GameObject goSplash)
    {
        GameObject goScreen = Screen("MainMenu");
        MainMenu mainMenu = goScreen.AddComponent<MainMenu>();
        GameObject goTitle = Label(goScreen, "Title", "TITLE", 0.0f, 200.0f);
        goTitle.AddComponent<TitleRotate>()._fSpeed = 1.0f;
        GameObject[] goBtnArray = { Button(goScreen, "Play", 0.0f, 60.0f), Button(goScreen, "LeaderBoard", 0.0f, -20.0f), Button(goScreen, "MoreGames", 0.0f, -100.0f) };
        // The sound buttons are left out of both arrays below, so whatever the menu does to those
        // arrays does not reach them.
        mainMenu._goSoundOn = Button(goScreen, "SoundOn", 0.0f, -180.0f);
        mainMenu._goSoundOff = Button(goScreen, "SoundOff", 100.0f, -180.0f);
        // LabelOf takes each button's Text child, so this array holds the three button labels
        // followed by the title.
        mainMenu._goTextArray = goBtnArray.Select(LabelOf).Append(goTitle).ToArray();
        mainMenu._goAnimObjects = goBtnArray.Append(goTitle).ToArray();
        mainMenu._goSplash = goSplash;
        return goScreen;
    }

    private static GameObject HUDScreenPrefab()
    {
        GameObject goScreen = Screen("HUDScreen");
        HUDScreen hudScreen = goScreen.AddComponent<HUDScreen>();
        // Both HUD labels start with empty text.
        hudScreen._goLevelText = Label(goScreen, "LevelText", "", -200.0f, 300.0f);
        hudScreen._goTurnText = Label(goScreen, "TurnText", "", 200.0f, 300.0f);
        return goScreen;
    }

    private static GameObject GameOverPrefab(GameObject goSplash)
    {
        GameObject goScreen = Screen("GameOver");
        GameOver gameOver = goScreen.AddComponent<GameOver>();
        gameOver._goLevelNo = Label(goScreen, "LevelNo", "", 0.0f, 150.0f);
        gameOver._goAnimObjects = new GameObject[] { Button(goScreen, "Restart", -100.0f, 0.0f), Button(goScreen, "Home", 100.0f, 0.0f) };
        gameOver._goTextArray = new GameObject[] { gameOver._goLevelNo };
        gameOver._goSkipLevelBtn = Button(goScreen, "Skip", 0.0f, -100.0f);
        // The Skip button starts inactive. Commands' visibility walk skips inactive objects and
        // their children, so it cannot be clicked until something activates it.
        gameOver._goSkipLevelBtn.SetActive(false);
        gameOver._goSplash = goSplash;
        return goScreen;
    }

    private static GameObject LevelGameOverPrefab(GameObject goSplash)
    {
        GameObject goScreen = Screen("LevelGameOver");
        LevelGameOver levelGameOver = goScreen.AddComponent<LevelGameOver>();
        levelGameOver._goLevelNo = Label(goScreen, "LevelNo", "", 0.0f, 150.0f);
        levelGameOver._goAnimObjects = new GameObject[] { Button(goScreen, "Restart", -100.0f, 0.0f), Button(goScreen, "Home", 100.0f, 0.0f) };
        levelGameOver._goTextArray = new GameObject[] { levelGameOver._goLevelNo };
        levelGameOver._goSplash = goSplash;
        return goScreen;
    }

    private static GameObject GameCompletePrefab(GameObject goSplash)
    {
        GameObject goScreen = Screen("GameComplete");
        GameComplete gameComplete = goScreen.AddComponent<GameComplete>();
        // This label is not kept in any other field; GameComplete reaches it only through this
        // array.
        gameComplete._goTextArray = new GameObject[] { Label(goScreen, "Message", "GAME COMPLETE", 0.0f, 150.0f) };
        gameComplete._goAnimObjects = new GameObject[] { Button(goScreen, "LevelSelection", -100.0f, 0.0f), Button(goScreen, "Home", 100.0f, 0.0f) };
        gameComplete._goSplash = goSplash;
        return goScreen;
    }

    private static GameObject LevelSelectionPrefab()
    {
        GameObject goScreen = Screen("LevelSelection");
        // The template shows under the clone "1", which the screen places over it.
        GameObject goBtn = Button(goScreen, "LevelBtn", -100.0f, 130.0f);
        // Only the label changes: the object keeps the name LevelBtn, so Click can find it by
        // either "LevelBtn" or "1".
        LabelOf(goBtn).GetComponent<Text>().text = "1";
        goScreen.AddComponent<LevelSelection>()._goBtn1 = goBtn;
        return goScreen;
    }

    /// <summary>
    /// The Canvas is the only component every screen gets here. Its clone shows as strName(Clone),
    /// the form Commands looks for.
    /// </summary>
    private static GameObject Screen(string strName)
    {
        GameObject goScreen = Engine.CreatePrefab(strName);
        goScreen.AddComponent<Canvas>();
        return goScreen;
    }

    private static GameObject Child(GameObject goParent, string strName, float fX, float fY)
    {
        GameObject go = new GameObject(strName);
        // The parent setter keeps the world position, so localPosition is set after it. Done the
        // other way round, the offsets would end up relative to the world instead of the parent.
        go.transform.parent = goParent.transform;
        go.transform.localPosition = new Vector3(fX, fY);
        return go;
    }

    private static GameObject Label(GameObject goParent, string strName, string strText, float fX, float fY)
    {
        GameObject go = Child(goParent, strName, fX, fY);
        go.AddComponent<Text>().text = strText;
        return go;
    }

    /// <summary>
    /// A button named strName with a Text child showing the same name.
    /// </summary>
    private static GameObject Button(GameObject goParent, string strName, float fX, float fY)
    {
        GameObject goBtn = Child(goParent, strName, fX, fY);
        goBtn.AddComponent<Button>();
        // The label is named "Text" and shows the button's own name, so Click matches a button by
        // either its name or its label.
        Label(goBtn, "Text", strName, 0.0f, 0.0f);
        return goBtn;
    }

    private static GameObject LabelOf(GameObject goBtn)
    {
        // The search goes parents first, and the button object itself carries no Text, so this
        // returns the child label that Button created.
        return goBtn.GetComponentInChildren<Text>().gameObject;
    }
}
