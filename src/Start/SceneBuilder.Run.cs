/*
 * Builds the run's objects: BuildRun makes the block, effect, tip and digit prefabs first, then
 * the inactive "SceneObject" tree around MainCanvas, then the root-level DJ and lights objects. It
 * finishes by pointing PlayerMove's fields at everything it made and by feeding MusicManager and
 * UICanvas. It looks up "UICanvasNew", "MusicManager" and "UICanvas" by name, so those objects
 * must already exist when it runs. The static run prefab fields keep the block and click prefabs
 * for other builders. The Run* helpers wrap Obj so that sizes, raycast flags and hidden overlays
 * are set the same way everywhere.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run: "SceneObject" (inactive until the JoinGame case of AnimationCallbackEvent shows it) with
/// the rows, the pointer, the combo counter, the countdown, pause / revive / game-over canvases and
/// the run's prefabs; the light layer "LayerGameObject", the DJ and spectrum bars "DJandPingPu", the
/// gold shown in a run (UICanvas/TextImage), MusicManager's tip prefab and the Resources prefab
/// "ShowGoldEffect".
/// Geometry (750 x 1334 canvas, centre 0,0): five strips 262 high with 6 between them, top strip
/// [0] at y 538, rows Block (1)..Block (4) at 270, 2, -266, -534 (the code lifts a line by 262 + 6
/// and starts the pointer at (362.5, 270), in MainCanvas space like the rows' x). Blocks are
/// children of their row, x from -375 to 375.
/// </summary>
public static partial class SceneBuilder
{
    /// <summary>The run's block and effect prefabs (the tutorial may share them).</summary>
    static GameObject runShallowPrefab, runDeepPrefab, runTouchPrefab, runClickPrefab;

    /// <summary>
    /// Each object is created and wired in place, so the order of steps matters: a prefab or object
    /// has to exist before the fields that reference it are set, which is why the PlayerMove wiring
    /// comes last.
    /// </summary>
    static void BuildRun()
    {
        // Read first because the pause, game-over and lights objects all take a reference to this
        // canvas or to its Animator.
        GameObject uiCanvasNew = Named("UICanvasNew");
        GameObject musicGO = Named("MusicManager");
        MusicManager music = musicGO.GetComponent<MusicManager>();

        // ---- number displays: one digit prefab per sprite family ----
        GameObject goldDigit = RunDigitPrefab("GoldenDigit", "Golden_");
        // Each digit family differs only in the sprite path prefix stored on its
        // CustomFontTextureNumber; all three share the same 18 x 30 size.
        GameObject numberDigit = RunDigitPrefab("NumberDigit", "number_");
        GameObject perfectDigit = RunDigitPrefab("PerfectDigit", "perfect_number_");

        // ---- prefabs ----
        GameObject special = Engine.MakePrefab(RunImg("SpecialClick", null, Vector3.zero, new Vector2(70, 70), typeof(SpecialClick)));

        // The light block is as tall as a row (262) and 100 wide; blocks are widened through their
        // x scale, which SpecialClick divides back out.
        GameObject shallow = RunImg("ShallowColorBlock", null, Vector3.zero, new Vector2(100, 262), typeof(ShallowColorBlock));
        // Set on the object before MakePrefab is called on it, so the light block prefab carries
        // the pickup prefab.
        shallow.GetComponent<ShallowColorBlock>().PrefabsSpecial = special;
        runShallowPrefab = Engine.MakePrefab(shallow);

        runDeepPrefab = Engine.MakePrefab(RunImg("DeepColorBlock", null, Vector3.zero, new Vector2(100, 262), typeof(DeepColorBlock)));
        // Same size and component as the dark block, but kept as its own prefab because
        // NormalGameLogic has a separate field for it.
        GameObject newSongDeep = Engine.MakePrefab(RunImg("NewSongDeepColorBlock", null, Vector3.zero, new Vector2(100, 262), typeof(DeepColorBlock)));

        // 25 wide, matching the pointer and TrulyPointer, so a mark left at the pointer's place
        // has the pointer's width.
        GameObject touch = RunImg("TouchColorBlock", null, Vector3.zero, new Vector2(25, 262), typeof(TouchColorBlock));
        touch.GetComponent<TouchColorBlock>().HuiImage = Resources.Load<Sprite>("newres/Game/HuiImage");
        runTouchPrefab = Engine.MakePrefab(touch);

        GameObject click = RunImg("ClickEffect", null, Vector3.zero, new Vector2(200, 200), typeof(ClickEffect));
        click.GetComponent<Image>().sprite = Resources.Load<Sprite>("GameUI/Click/Click_1_1");
        // An image with raycastTarget off is skipped by UI raycasts, so a click effect drawn over
        // the rows cannot take a tap meant for TouchArea.
        click.GetComponent<Image>().raycastTarget = false;
        click.GetComponent<ClickEffect>().OwnImage = click.GetComponent<Image>();
        runClickPrefab = Engine.MakePrefab(click);

        GameObject perfectText = Obj("Perfect", null, typeof(Text));
        perfectText.GetComponent<Text>().text = "Perfect";
        GameObject perfectTextPrefab = Engine.MakePrefab(perfectText);
        // 750 x 262 is exactly one row's size, so the white flash covers a whole row.
        GameObject perfectWhite = Engine.MakePrefab(RunImg("PerfectWhiteBlock", null, Vector3.zero, new Vector2(750, 262)));

        GameObject missionTip = Engine.MakePrefab(RunSongTip("MissionTip"));
        GameObject unlockTip = Engine.MakePrefab(RunSongTip("UnlockTip"));
        GameObject reachTip = Engine.MakePrefab(RunImg("ReachTip", null, Vector3.zero, new Vector2(300, 80)));

        // ---- SceneObject ----
        GameObject scene = Obj("SceneObject", null);
        // Everything built under it is inactive in the hierarchy until it is shown, so
        // GameStart.Click on any run object reports "inactive" before JoinGame.
        scene.SetActive(false);
        Transform sceneT = scene.transform;

        // The run's full-screen tap area (below everything else of the run).
        Button tapArea = Btn("TouchArea", sceneT);
        // A full-canvas button with a fully transparent colour: it is still listed by
        // GameStart.Screen, with "alpha 0.00", because Describe only skips objects whose
        // CanvasGroup alpha is near zero, not ones whose image alpha is.
        tapArea.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 1334);
        tapArea.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        // MainCanvas: the rows and the pointer share its space.
        GameObject mainCanvas = Obj("MainCanvas", sceneT, typeof(NormalGameLogic));
        mainCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 1334);
        NormalGameLogic logic = mainCanvas.GetComponent<NormalGameLogic>();
        var rows = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            // 268 is a strip height plus its gap (262 + 6); the formula gives y 538, 270, 2, -266,
            // -534 for i = 0 to 4, e.g. i = 2 gives 538 - 536 = 2.
            GameObject row = RunImg("Block (" + i + ")", mainCanvas.transform, new Vector3(0, 538 - 268 * i, 0), new Vector2(750, 262));
            row.GetComponent<Image>().color = new Color(0.1f, 0.45f, 0.55f);
            // Rows are only drawn; taps reach the run through TouchArea, so the rows must not
            // catch raycasts.
            row.GetComponent<Image>().raycastTarget = false;
            // Strip 0 gets no BaseColorBlock, which is why GameStart.Screen walks _ColorBlocks
            // from index 1.
            if (i > 0)
            {
                BaseColorBlock b = row.AddComponent<BaseColorBlock>();
                b.ShallowColorPreFabs = runShallowPrefab;
                b.PerfectPreFabs = perfectTextPrefab;
                b.perfectBlockPrefabs = perfectWhite;
            }
            rows[i] = row.GetComponent<Image>();
        }
        logic._ColorBlocks = rows;
        // Both fields hold the same array object, so the rows seen through one are the same Image
        // instances as through the other.
        logic._bianseBlocks = rows;
        logic.Hue = 181;
        logic.DeepColorPreFabs = runDeepPrefab;
        logic.NewSongDeepColorPreFabs = newSongDeep;
        logic.TouchBlockColorPreFabs = runTouchPrefab;
        logic.ShallowColorPreFabs = runShallowPrefab;
        logic.MissionTipPrefabs = missionTip;

        // The perfect counter: ComboPerfectText ends its shake at its parent's origin.
        GameObject perfectHolder = Obj("PerfectCount", mainCanvas.transform, new Vector3(300, 440, 0));
        // The perfect counter sits at (300, 440) inside the top strip, which spans y 407 to 669.
        GameObject comboPerfect = Obj("ComboPerfectText", perfectHolder.transform, typeof(ShowTextFromTexture), typeof(ComboPerfectText));
        RunNumberText(comboPerfect, perfectDigit, false);

        // The pointer. Its squares are sprite objects at scale 100 (sprite units of 100 canvas
        // units; the tap animation shrinks them to 0 and brings them back to 100).
        GameObject pointer = Obj("blockPointer", mainCanvas.transform, new Vector3(362.5f, 270, 0), typeof(PlayerMove));
        pointer.GetComponent<RectTransform>().sizeDelta = new Vector2(25, 262);
        // TrulyPointer fills the pointer's own rectangle; PlayerShake acts on this child rather
        // than on the pointer whose position PlayerMove drives.
        Image trulyPointer = RunImg("TrulyPointer", pointer.transform, Vector3.zero, new Vector2(25, 262), typeof(PlayerShake)).GetComponent<Image>();
        trulyPointer.raycastTarget = false;
        // The two squares get opposite signs, 60 and -90 passed as degreesPerSecond, so they turn
        // in opposite directions at different speeds.
        RunSprite(RunSquare("bigsquare", pointer.transform, 60), "bigSquare_blue");
        RunSprite(RunSquare("smallsquare", pointer.transform, -90), "smallSquare_blue");
        RunSprite(Obj("light", pointer.transform, typeof(SpriteRenderer)), "pointLight_blue");
        // A thin glow, 80 wide and a row tall, centred on the pointer.
        GameObject smallLight = RunImg("SmallLight", pointer.transform, Vector3.zero, new Vector2(80, 262), typeof(ControlEffectAlpha));
        RunEffect(smallLight, 0.05f, 0.2f);

        // Perfect flash with its "+" and number groups.
        GameObject lightEffect = RunImg("LightEffect", mainCanvas.transform, new Vector3(0, 270, 0), new Vector2(750, 262), typeof(ControlEffectAlpha));
        RunEffect(lightEffect, 0.1f, 0.5f);
        GameObject add = RunImg("add", lightEffect.transform, new Vector3(-30, 0, 0), new Vector2(40, 40), typeof(CanvasGroup));
        // Starts at alpha 0 so GameStart.Screen skips it, as Describe drops any branch whose
        // CanvasGroup alpha is 0.001 or less, until ControlEffectAlpha raises it.
        add.GetComponent<CanvasGroup>().alpha = 0;
        GameObject addNumber = Obj("number", lightEffect.transform, new Vector3(10, 0, 0), typeof(CanvasGroup), typeof(ShowTextFromTexture));
        addNumber.GetComponent<CanvasGroup>().alpha = 0;
        RunNumberText(addNumber, perfectDigit, false);
        lightEffect.GetComponent<ControlEffectAlpha>().AddCanvasGroup = add.GetComponent<CanvasGroup>();
        lightEffect.GetComponent<ControlEffectAlpha>().NumberCanvasGroup = addNumber.GetComponent<CanvasGroup>();

        // HUD: line speed number and gold.
        GameObject speedText = Obj("SpeedText", sceneT, new Vector3(-320, 600, 0), typeof(ShowTextFromTexture));
        RunNumberText(speedText, numberDigit, false);
        GameObject goldNumber = Obj("GoldNumber", sceneT, new Vector3(220, 600, 0), typeof(ShowTextFromTexture));
        RunNumberText(goldNumber, goldDigit, false);

        // Combo counter.
        GameObject shake = Obj("ShakeCanvas", sceneT, new Vector3(0, -240, 0), typeof(CanvasGroup), typeof(ComboControl));
        shake.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 200);
        // The four digit images start inactive and stacked at the centre; only the combo label is
        // passed to ComboControl by field here.
        foreach (string digit in new[] { "qian", "bai", "shi", "ge" })
            RunImg(digit, shake.transform, Vector3.zero, new Vector2(100, 150)).SetActive(false);
        GameObject comboLabel = RunImg("combo", shake.transform, new Vector3(0, -110, 0), new Vector2(200, 60));
        comboLabel.SetActive(false);
        ComboControl combo = shake.GetComponent<ComboControl>();
        combo.ComboTransform = comboLabel.transform;
        combo.reachPrefabs = reachTip;

        // Combo-driven effects.
        GameObject fast = RunImg("fastEffect", sceneT, Vector3.zero, new Vector2(750, 1334));
        // The combo overlays cover the whole canvas, so raycasts are turned off to keep TouchArea
        // reachable while one is shown.
        fast.GetComponent<Image>().raycastTarget = false;
        fast.SetActive(false);
        GameObject slow = RunImg("slowEffect", sceneT, Vector3.zero, new Vector2(750, 1334));
        slow.GetComponent<Image>().raycastTarget = false;
        slow.SetActive(false);

        // Bars that jump on each tap.
        GameObject ownPingPu = Obj("OwnDJandPingPu", sceneT, new Vector3(0, -600, 0), typeof(TouchPingPuControl));
        // Twelve bars 40 apart from x -330, so the last one sits at -330 + 11 * 40 = 110.
        ownPingPu.GetComponent<TouchPingPuControl>()._PingPuImages = RunBars(ownPingPu.transform, "Bar", 12, -330);

        // Pause button.
        Button pauseButton = Btn("pauseButton", sceneT);
        pauseButton.transform.localPosition = new Vector3(320, 610, 0);
        pauseButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
        // Starts inactive; DaojishiEffect gets it as PaseButton and PlayerMove as paseButton, so
        // those scripts decide when it appears.
        pauseButton.gameObject.SetActive(false);
        GameObject pauseCanvas = RunHiddenCanvas("PauseCanvas", sceneT, typeof(PauseEvent));
        // The listener belongs to the hidden pause canvas, which is why that canvas is made before
        // the button's listener is added.
        pauseButton.onClick.AddListener(pauseCanvas.GetComponent<PauseEvent>().pauseGame);

        // Countdown 3-2-1-Go. It comes after MainCanvas: on the run's first frame PlayerMove.Start
        // restarts the countdown (killing the one JoinGame began) before DaojishiEffect.Start
        // forgets its sequence, so only one countdown runs.
        GameObject daojishi = RunImg("daojishi", sceneT, Vector3.zero, new Vector2(200, 200), typeof(AudioSource), typeof(DaojishiEffect));
        daojishi.GetComponent<Image>().raycastTarget = false;
        daojishi.SetActive(false);
        DaojishiEffect count = daojishi.GetComponent<DaojishiEffect>();
        count.ownImage = daojishi.GetComponent<Image>();
        count.ownSource = daojishi.GetComponent<AudioSource>();
        count._Clips = new AudioClip[4];
        // Index 0 loads "sound/daojishi_go" and indexes 1 to 3 load "sound/daojishi_1" to
        // "sound/daojishi_3", so the array index equals the number shown.
        for (int i = 0; i < 4; i++) count._Clips[i] = Resources.Load<AudioClip>("sound/daojishi_" + (i == 0 ? "go" : i.ToString()));
        count.blockpointer = pointer;
        count.PaseButton = pauseButton.gameObject;

        // Pause canvas.
        PauseEvent pause = pauseCanvas.GetComponent<PauseEvent>();
        pause.normalGameLogic = logic;
        // Homepage at y 150, ReStart left at the centre, and Continue at y -150 stack the three
        // pause buttons vertically.
        pause.Homepage = Btn("Homepage", pauseCanvas.transform);
        pause.Homepage.transform.localPosition = new Vector3(0, 150, 0);
        pause.ReStart = Btn("ReStart", pauseCanvas.transform);
        pause.Continue = Btn("Continue", pauseCanvas.transform);
        pause.Continue.transform.localPosition = new Vector3(0, -150, 0);
        // The pause canvas is given the run root, the menu canvas, the pointer and the countdown,
        // which together cover what leaving or resuming a run touches.
        pause.SceneObject = scene;
        pause.UICanvas = uiCanvasNew;
        pause.pointer = pointer.GetComponent<PlayerMove>();
        pause.daojishi = count;
        pause.pauseButton = pauseButton.gameObject;

        // Revive prompt.
        GameObject reborn = RunHiddenCanvas("RebornCanvas", sceneT, typeof(RebornEvent));
        RebornEvent rebornEvent = reborn.GetComponent<RebornEvent>();
        rebornEvent.Continue = Btn("Continue", reborn.transform);
        rebornEvent.Continue.transform.localPosition = new Vector3(0, 0, 0);
        rebornEvent.Back = Btn("Back", reborn.transform);
        rebornEvent.Back.transform.localPosition = new Vector3(0, -200, 0);
        rebornEvent.blobkcpointer = pointer.GetComponent<PlayerMove>();

        // Game over.
        GameObject over = BuildRunGameOver(sceneT, scene, uiCanvasNew, logic, daojishi, goldDigit);

        // ---- DJ and spectrum bars (start screen, tutorial and run) ----
        GameObject dj = Obj("DJandPingPu", null, new Vector3(0, -420, 0), typeof(PingPuControl));
        dj.SetActive(false);
        GameObject djDancer = RunImg("DJ", dj.transform, Vector3.zero, new Vector2(200, 200), typeof(DJDance));
        PingPuControl pingPu = dj.GetComponent<PingPuControl>();
        // Left bars run from x -330 to -130 and right bars from 130 to 330 (x0 + 5 * 40), mirror
        // images about the DJ at x 0.
        pingPu._NotesImages = RunBars(dj.transform, "NoteLeft", 6, -330);
        pingPu._NotesImagesright = RunBars(dj.transform, "NoteRight", 6, 130);

        // ---- lights layer ----
        GameObject lightPrefab = Obj("Light", null, typeof(LightMoveFunction));
        Obj("guangmengbanxia", lightPrefab.transform, typeof(SpriteRenderer));
        Obj("guangshang", lightPrefab.transform, typeof(SpriteRenderer));
        // The light's speed and its own prefab reference are set on the object before MakePrefab
        // is called on it.
        lightPrefab.GetComponent<LightMoveFunction>().speed = 60;
        lightPrefab.GetComponent<LightMoveFunction>().LightPreFabs = lightPrefab;
        Engine.MakePrefab(lightPrefab);
        // A root object holding the light spawner and XmlManager; MaxNumber caps the spawner at
        // 30.
        GameObject layer = Obj("LayerGameObject", null, typeof(RandonLight), typeof(XmlManager));
        RandonLight lights = layer.GetComponent<RandonLight>();
        lights.LightPreFabs = lightPrefab;
        // RandonLight gets the menu Animator, so the lights layer depends on UICanvasNew being
        // built first.
        lights.UIAnimator = uiCanvasNew.GetComponent<Animator>();
        lights.MaxNumber = 30;
        lights.SavePointGameObject = Obj("SavePoint", layer.transform); // the point its SaveLightPoint flag records

        // ---- PlayerMove ----
        PlayerMove move = pointer.GetComponent<PlayerMove>();
        // These assignments refer to objects made throughout the method, so this block has to stay
        // after all of them.
        move.ComboPerfectText = comboPerfect;
        move.OwnDJandPingPu = ownPingPu;
        move.daojishi = daojishi;
        move.GoldNumber = goldNumber.GetComponent<ShowTextFromTexture>();
        move.SpeedText = speedText;
        move.paseButton = pauseButton.gameObject;
        move.TrulyPointer = trulyPointer;
        move.shakeCombo = combo;
        move.gameOverCanvas = over;
        move.LightScript = lights;
        move.blockpointer = pointer;
        move.ClickImagePrefabs = runClickPrefab;
        move.LightEffect = lightEffect.GetComponent<ControlEffectAlpha>();
        move.SmallLight = smallLight;
        move.RebornCanvas = reborn;
        move.fastEffect = fast;
        move.slowEffect = slow;
        move.DjDance = djDancer.GetComponent<DJDance>();
        // The only listener on TouchArea: a GameStart "click SceneObject/TouchArea" reaches
        // PlayerMove.normalTouch through this.
        tapArea.onClick.AddListener(move.normalTouch);

        // ---- objects of the shared scene that the run feeds ----
        // (AnimationCallbackEvent.SceneObject / daojishi are wired by BuildMenus with the UICanvasNew animator.)
        music.UnlockTipPrefabs = unlockTip;
        // MusicManager gets MainCanvas itself, the object that carries NormalGameLogic.
        music.NormalGameObject = mainCanvas;

        // The gold shown in a run (GameConfig.addGold sets its number): not a saved-gold display, whose Update
        // would put the saved gold back every frame.
        GameObject textImage = Obj("TextImage", Named("UICanvas").transform, new Vector3(220, 540, 0), typeof(ShowTextFromTexture));
        RunNumberText(textImage, goldDigit, false);

        // Resources prefab "ShowGoldEffect" (GetGoldEffect.CreateGoldEffect).
        GameObject goldEffect = Obj("ShowGoldEffect", null, typeof(CanvasGroup), typeof(GetGoldEffect));
        RunImg("GoldIcon", goldEffect.transform, new Vector3(-60, 0, 0), new Vector2(60, 60));
        GameObject goldEffectNumber = Obj("Number", goldEffect.transform, typeof(ShowTextFromTexture));
        RunNumberText(goldEffectNumber, goldDigit, false);
        goldEffect.GetComponent<GetGoldEffect>().Number = goldEffectNumber.GetComponent<ShowTextFromTexture>();
        // Registered under the name "ShowGoldEffect", the name GetGoldEffect.CreateGoldEffect
        // loads it by.
        Engine.MakePrefab(goldEffect, "ShowGoldEffect");
    }

    /// <summary>The game-over canvas (CanvasGroup hidden, Animator with JoinOver, GameOverEvent).</summary>
    static GameObject BuildRunGameOver(Transform sceneT, GameObject scene, GameObject uiCanvasNew, NormalGameLogic logic, GameObject daojishi, GameObject goldDigit)
    {
        // Hidden through its CanvasGroup like the other overlays, with an Animator and
        // GameOverEvent added after the group.
        GameObject over = RunHiddenCanvas("GameOverCanvas", sceneT, typeof(Animator), typeof(GameOverEvent));
        over.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().On("JoinOver", "GameOver", ClipLength, null);
        Transform t = over.transform;
        GameOverEvent e = over.GetComponent<GameOverEvent>();
        e.UICanvas = uiCanvasNew;
        e.SceneObject = scene;
        e.normalGameLogic = logic;
        e.daojishi = daojishi;

        e.MaxComboTextNumber = RunLabel("MaxComboText", t, new Vector3(0, 450, 0));
        e.GoldTextNumber = RunLabel("GoldText", t, new Vector3(0, 380, 0));
        // The gold total uses the gold digit prefab passed in from BuildRun, the same prefab as
        // the run's gold number.
        GameObject goldTotal = Obj("PlayerGold", t, new Vector3(0, 320, 0), typeof(ShowTextFromTexture));
        RunNumberText(goldTotal, goldDigit, false);
        e.GoldTextGameObject = goldTotal;

        GameObject ranks = Obj("LishiMaxConboText", t, new Vector3(0, 150, 0));
        for (int i = 1; i <= 3; i++)
        {
            // With the group at y 150, 89 - i * 60 gives local y 29, -31 and -91 for i = 1 to 3,
            // so the ranks sit at 179, 119 and 59 on the canvas.
            Text rank = RunLabel("Rank_" + i, ranks.transform, new Vector3(0, 89 - i * 60, 0));
            // Each rank gets its own inactive "new" tag 120 to the right of its text.
            RunImg("new", rank.transform, new Vector3(120, 0, 0), new Vector2(60, 30)).SetActive(false);
        }
        e.LishiMaxConboText = ranks;
        // At the same y 150 as the ranks and inactive, so it overlays the rank list only once
        // something activates it.
        GameObject record = Obj("NewRecordCanvas", t, new Vector3(0, 150, 0), typeof(Animator));
        record.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().On("NewRecrod", "NewRecord", ClipLength, null);
        RunImg("NewRecord", record.transform, Vector3.zero, new Vector2(120, 50));
        record.SetActive(false);
        e.NewRecordCanvas = record;
        GameObject particles = Obj("ParticleSystem", t, new Vector3(0, 150, 0), typeof(ParticleSystem));
        particles.SetActive(false);
        e.ParticleSystem = particles;

        // Mission results.
        e.DontComlete = RunImg("DontComplete", t, new Vector3(0, -20, 0), new Vector2(400, 60));
        e.CompleteTip = RunImg("CompleteTip", t, new Vector3(0, -20, 0), new Vector2(400, 60));
        e.ComboTip = RunImg("ComboTip", t, new Vector3(0, -80, 0), new Vector2(300, 50));
        e.ComboMission = RunLabel("ComboMission", t, new Vector3(100, -80, 0));
        e.ComboMissionReach = RunImg("ComboMissionReach", t, new Vector3(250, -80, 0), new Vector2(50, 50));
        e.UnlockSongTip = RunImg("UnlockSongTip", t, new Vector3(0, -140, 0), new Vector2(300, 50));
        e.completeSongName = RunImg("completeSongName", t, new Vector3(100, -140, 0), new Vector2(200, 50)).GetComponent<Image>();
        e.completeSongNameReach = RunImg("completeSongNameReach", t, new Vector3(250, -140, 0), new Vector2(50, 50));
        e.getSong = RunImg("getSong", t, new Vector3(0, -200, 0), new Vector2(300, 50));
        e.LevelUpText = RunLabel("LevelUpText", t, new Vector3(0, -260, 0)).gameObject;
        e.LevelUpText.GetComponent<Text>().text = "Club level up!";
        // DontComplete is left out of this list, so it starts visible while CompleteTip, at the
        // same spot, starts hidden.
        foreach (GameObject g in new[] { e.CompleteTip, e.ComboTip, e.ComboMission.gameObject, e.ComboMissionReach, e.UnlockSongTip,
                                         e.completeSongName.gameObject, e.completeSongNameReach, e.getSong, e.LevelUpText })
            g.SetActive(false);

        // Buttons.
        e.ADdoubleGold = Btn("ADdoubleGold", t);
        e.ADdoubleGold.transform.localPosition = new Vector3(0, -340, 0);
        e.AdGoldContent = RunImg("AdGoldContent", e.ADdoubleGold.transform, Vector3.zero, new Vector2(200, 60)).GetComponent<Image>();
        e.LevelUp = Btn("LevelUp", t).gameObject;
        // At (250, -260), beside LevelUpText, and inactive like that label.
        e.LevelUp.transform.localPosition = new Vector3(250, -260, 0);
        e.LevelUp.SetActive(false);
        e.AgainButton = Btn("AgainButton", t);
        e.AgainButton.transform.localPosition = new Vector3(-200, -500, 0);
        e.BackButton = Btn("BackButton", t);
        e.BackButton.transform.localPosition = new Vector3(0, -500, 0);
        e.ShareButton = Btn("ShareButton", t);
        e.ShareButton.transform.localPosition = new Vector3(200, -500, 0);
        e.CompleteBossButton = Btn("CompleteBossButton", t);
        // Shares AgainButton's place at (-200, -500) but starts inactive, so only AgainButton is
        // there at first.
        e.CompleteBossButton.transform.localPosition = new Vector3(-200, -500, 0);
        e.CompleteBossButton.gameObject.SetActive(false);
        return over;
    }

    // ---- small builders of the run ----

    /// <summary>A UI image of a size at a local position.</summary>
    static GameObject RunImg(string name, Transform parent, Vector3 position, Vector2 size, params Type[] components)
    {
        var list = new System.Collections.Generic.List<Type>(components);
        // Image is always put first in the list passed to Obj, ahead of any extra components a
        // caller asks for.
        list.Insert(0, typeof(Image));
        GameObject go = Obj(name, parent, position, list.ToArray());
        go.GetComponent<RectTransform>().sizeDelta = size;
        return go;
    }

    static Text RunLabel(string name, Transform parent, Vector3 position)
    {
        GameObject go = Obj(name, parent, position, typeof(Text));
        // Every label gets the same 300 x 50 box whatever its text.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 50);
        return go.GetComponent<Text>();
    }

    /// <summary>An overlay shown and hidden through its CanvasGroup; it starts hidden.</summary>
    static GameObject RunHiddenCanvas(string name, Transform parent, params Type[] components)
    {
        var list = new System.Collections.Generic.List<Type>(components);
        list.Insert(0, typeof(CanvasGroup));
        GameObject go = Obj(name, parent, list.ToArray());
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 1334);
        CanvasGroup g = go.GetComponent<CanvasGroup>();
        // Alpha 0 with blocksRaycasts off is the first condition GameStart.Blocked checks, so a
        // tap on any child is reported as "hidden" and not "not interactable".
        g.alpha = 0;
        g.interactable = false;
        g.blocksRaycasts = false;
        return go;
    }

    /// <summary>A digit prefab for ShowTextFromTexture (sprites path + digit from the atlas).</summary>
    static GameObject RunDigitPrefab(string name, string path)
    {
        // A digit is 18 x 30 and ignores raycasts, so a number built from digit copies never takes
        // taps.
        GameObject go = RunImg(name, null, Vector3.zero, new Vector2(18, 30), typeof(CustomFontTextureNumber));
        go.GetComponent<CustomFontTextureNumber>().path = path;
        go.GetComponent<Image>().raycastTarget = false;
        return Engine.MakePrefab(go);
    }

    static void RunNumberText(GameObject go, GameObject digitPrefab, bool isGold)
    {
        ShowTextFromTexture s = go.GetComponent<ShowTextFromTexture>();
        s.NumberPrefabs = digitPrefab;
        // Every call in this file passes false.
        s.isGold = isGold;
    }

    /// <summary>A tip that rises and fades: CanvasGroup with the song's name image "SongName".</summary>
    static GameObject RunSongTip(string name)
    {
        GameObject go = Obj(name, null, typeof(CanvasGroup));
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 80);
        // The tip's own CanvasGroup fades the name image with it; the image is 300 x 60 inside a
        // 400 x 80 tip.
        RunImg("SongName", go.transform, Vector3.zero, new Vector2(300, 60));
        return go;
    }

    static GameObject RunSquare(string name, Transform parent, float degreesPerSecond)
    {
        GameObject go = Obj(name, parent, typeof(SpriteRenderer), typeof(BigCDRotation));
        // A scale of 100 makes one sprite unit span 100 canvas units.
        go.transform.localScale = new Vector3(100, 100, 1);
        go.GetComponent<BigCDRotation>().isRotate = true;
        go.GetComponent<BigCDRotation>().rotatejiaodu = degreesPerSecond;
        return go;
    }

    static void RunSprite(GameObject go, string atlasName)
    {
        // Sprites come from the Resources folder "atlas/"; a name that is not found leaves the
        // renderer without a sprite.
        go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("atlas/" + atlasName);
    }

    static void RunEffect(GameObject go, float going, float disappear)
    {
        ControlEffectAlpha c = go.GetComponent<ControlEffectAlpha>();
        // The first value goes to durationGoing and the second to durationDisapper, e.g. 0.05 and
        // 0.2 for the pointer's small light.
        c.durationGoing = going;
        c.durationDisapper = disappear;
        // Effects are drawn over the rows and the pointer, so they must not catch raycasts.
        go.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>A row of bar images filled from the bottom, count of them from x0 rightwards.</summary>
    static Image[] RunBars(Transform parent, string name, int count, float x0)
    {
        var bars = new Image[count];
        for (int i = 0; i < count; i++)
        {
            // Bars are 30 wide and 40 apart, leaving a 10-unit gap between neighbours; names are
            // numbered from 1, e.g. "Bar_1" to "Bar_12".
            bars[i] = RunImg(name + "_" + (i + 1), parent, new Vector3(x0 + i * 40, 0, 0), new Vector2(30, 120)).GetComponent<Image>();
            // fillAmount 0 makes every bar start empty until its controller fills it.
            bars[i].fillAmount = 0;
            bars[i].raycastTarget = false;
        }
        return bars;
    }
}
