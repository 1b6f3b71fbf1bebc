/*
 * Builds every menu screen, fills each screen script's public fields with the buttons, images and
 * prefabs made here, and gives four animators (achievements layer, UICanvas, shop content,
 * UICanvasNew) their states. BuildMenus expects UICanvasNew, UICanvas with its BlockLayer,
 * GameData and BuildRun's objects and prefabs to exist already. Three static fields outlive the
 * build: the UICanvasNew closures call MenuShow, which reads menuCanvas and menuChooseCanvas and
 * records menuShownLayer, and the leave state reads that record to decide what to undo.
 * Coordinates are local to the 750 x 1334 canvas centred on the origin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The screens (layers) under "UICanvasNew", the achievements layer under "UICanvas", and the two
/// canvases' animator controllers. Each layer has a CanvasGroup; a state of the UICanvasNew
/// animator shows its layer (ShowLayer) and calls the layer's events when its clip ends.
/// Layout: taps without coordinates land on an object's position, so the tappable objects sit
/// apart; the album CDs lie on the screen's middle line (y 0), where CDDragEvent and TestScroll
/// look for them (both take the canvas centre as their origin).
/// </summary>
public static partial class SceneBuilder
{
    /// <summary>
    /// Static so the animator closures built in BuildMenus can still reach it when the states run
    /// later.
    /// </summary>
    static GameObject menuCanvas;       // UICanvasNew
    /// <summary>
    /// Set by BuildMenuChoose, so MenuShow with a layer name must not run before that builder.
    /// </summary>
    static GameObject menuChooseCanvas; // active only while shown: TestScroll takes every tap on its CDs' line
    /// <summary>
    /// Null means nothing shown; the JoinLeave state reads it to decide whether to slide the shop
    /// back and whether to run LeaveTHeChoose.
    /// </summary>
    static string menuShownLayer;       // the layer the UICanvasNew animator last showed

    static void BuildMenus(bool pressStartFirst)
    {
        menuCanvas = GameStart.Find("UICanvasNew");
        // Cleared on every build so a leftover value from an earlier scene cannot steer the first
        // leave.
        menuShownLayer = null;
        Transform ui = menuCanvas.transform;
        GameObject uiCanvas = GameStart.Find("UICanvas");
        GameObject blockLayer = uiCanvas.transform.Find("BlockLayer").gameObject;
        // One digit prefab serves both the task layer's and the level-up layer's number displays.
        GameObject number = MenuNumberPrefab();

        // The splash first: it is the one layer shown at start.
        GameObject splash = MenuLayer("LoadingCanvas", ui, 1, typeof(LoadingControll));
        Obj("Logo", splash.transform, typeof(Image));

        // Every layer but the splash starts at alpha 0; the UICanvasNew states raise one at a time
        // through MenuShow.
        GameObject start = MenuLayer("StartLayer", ui, 0, typeof(HomePageEvent));
        // BuildRun has to have run already, or the splash, tutorial and press-start screens get no
        // DJ object.
        GameObject djAndPingPu = Named("DJandPingPu"); // built by BuildRun

        GameObject option = MenuLayer("OptionLayer", ui, 0, typeof(OptionEvent));
        GameObject choose = MenuLayer("ChooseCanvas", ui, 0, typeof(ChooseSongEvent));
        GameObject task = MenuLayer("TaskLayer", ui, 0, typeof(TaskEvent));   // before the shop: GameTimeManager finds the task's "leftImage3"
        GameObject shop = MenuLayer("ShopLayer", ui, 0, typeof(ShopLayer));
        GameObject levelUp = MenuLayer("LevelUpCanvas", ui, 0, typeof(LevelUpEvent));
        GameObject teach = MenuLayer("TeachCanvas", ui, 0, typeof(TeachControll), typeof(TeachAlphaControl));
        GameObject press = MenuLayer("LoadingLayer", ui, 0, typeof(LoadingLayerEvent));

        // Splash: after 8 s it fades and sends a first-time player to the tutorial, else to the start screen.
        LoadingControll loading = splash.GetComponent<LoadingControll>();
        loading.MainCanvas = djAndPingPu; // the splash's end shows the DJ, as the tutorial's and the press-start screen's do
        loading.LayerAnimator = menuCanvas.GetComponent<Animator>();
        loading.TeachCanvas = teach.GetComponent<TeachControll>();
        loading.canvas = splash.GetComponent<CanvasGroup>();

        // Start screen. HomePageEvent.Start wires its five buttons; the options and achievements buttons are the scene's.
        HomePageEvent home = start.GetComponent<HomePageEvent>();
        // Start goes low in the centre and the four small buttons share the row y -580, about 165
        // apart, so each tap lands on a different spot.
        home.StartButton = MenuBtn("StartButton", start.transform, 0, -400);
        home.ZanButton = MenuBtn("ZanButton", start.transform, -250, -580);
        home.RankButton = MenuBtn("RankButton", start.transform, -85, -580);
        home.ShareButton = MenuBtn("ShareButton", start.transform, 85, -580);
        home.TeachButton = MenuBtn("TeachButton", start.transform, 250, -580);
        home.UICanvas = menuCanvas;
        home.TeachGameObject = teach;
        MenuBtn("OptionButton", start.transform, 300, 580, home.GotoOption);

        // Options.
        OptionEvent opt = option.GetComponent<OptionEvent>();
        // The four option buttons stack on the centre column; Back sits in the top left corner
        // (-300, 580), where every layer's back button goes.
        opt.rank = MenuBtn("rank", option.transform, 0, 300);
        opt.share = MenuBtn("share", option.transform, 0, 150);
        opt.sound = MenuBtn("sound", option.transform, 0, -150);
        opt.Evaluate = MenuBtn("Evaluate", option.transform, 0, -300);
        opt.Back = MenuBtn("Back", option.transform, -300, 580);
        opt.UICanvas = menuCanvas;

        // BuildMenuChoose must come first among these: it sets menuChooseCanvas, which later
        // MenuShow calls use.
        BuildMenuChoose(choose);
        BuildMenuTask(task, number);
        // The returned content is kept because its animator is triggered from the UICanvasNew shop
        // and leave states.
        AnimationCallbackToMoveContent shopContent = BuildMenuShop(shop, blockLayer.GetComponent<Image>());
        BuildMenuLevelUp(levelUp, number);
        BuildMenuTeach(teach, djAndPingPu);

        // Press-start screen: its start button does what the splash does; the scripts show it only as the first
        // screen (it fades itself out), so it replaces the splash in the PressStart scene. BlockLayer: its own fade-in cover.
        LoadingLayerEvent pressStart = press.GetComponent<LoadingLayerEvent>();
        pressStart.StartBox = new[] {
            Obj("StartBox_1", press.transform, new Vector3(-150, 200, 0), typeof(Image)).GetComponent<Image>(),
            Obj("StartBox_2", press.transform, new Vector3(150, 200, 0), typeof(Image)).GetComponent<Image>() };
        pressStart.StartButton = MenuBtn("StartButton", press.transform, 0, -400);
        pressStart.TeachCanvas = teach;
        pressStart.LayerCanvas = menuCanvas;
        // Starts transparent and not a raycast target, so it neither shows nor catches pointer
        // hits until it is faded in.
        pressStart.BlockLayer = Obj("BlockLayer", press.transform, typeof(Image), typeof(CanvasGroup));
        pressStart.BlockLayer.GetComponent<CanvasGroup>().alpha = 0;
        pressStart.BlockLayer.GetComponent<Image>().raycastTarget = false;
        pressStart.DJandPingPu = djAndPingPu;
        // In the PressStart scene the splash is switched off and the press layer shown at once;
        // otherwise the splash, the only layer at alpha 1, comes first.
        if (pressStartFirst) { splash.SetActive(false); press.GetComponent<CanvasGroup>().alpha = 1; }

        // Achievements: under UICanvas, whose "StartLayer" animation leads back to the start screen.
        GameObject achieve = Obj("AchievementLayer", uiCanvas.transform, typeof(Animator), typeof(AchievementLayer), typeof(AchieveCallBack));
        // Stays off until the AchievementButton below switches it on.
        achieve.SetActive(false);
        AchievementLayer achieveLayer = achieve.GetComponent<AchievementLayer>();
        achieveLayer.AchimentDataName = "Achievement";
        var contents = new List<Button>();
        // Five rows 170 apart from y 330 down: 330, 160, -10, -180, -350.
        for (int i = 1; i <= 5; i++)
        {
            Button content = MenuBtn("Content_" + i, achieve.transform, 0, 500 - 170 * i);
            content.gameObject.AddComponent<AchieveContentClass>();
            Obj("Text", content.transform, typeof(Text));
            contents.Add(content);
        }
        achieveLayer.ContentButtons = contents.ToArray();
        MenuBtn("init", achieve.transform, 200, 580);
        MenuBtn("BackBox", achieve.transform, -300, 580);
        achieve.GetComponent<AchieveCallBack>().BlockImage = blockLayer.GetComponent<Image>();
        // Closing plays the "CloseLayer" clip, whose end event is JoinTheStartLayer.
        achieve.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .On("CloseLayer", "CloseLayer", ClipLength, null, "JoinTheStartLayer");
        // Hides every UICanvasNew layer and switches the achievements layer on directly, with no
        // animator trigger; MenuShow(null) leaves the choose screen's active state as it is.
        MenuBtn("AchievementButton", start.transform, -300, 580, () =>
        {
            MenuShow(null);
            achieve.SetActive(true);
        });

        // UICanvas: its "StartLayer" animation ends in StartSceneActionCallBack.StartLayerCallBack.
        uiCanvas.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .On("StartLayer", "StartLayer", ClipLength, null, "StartLayerCallBack");

        // UICanvasNew: its fields, the timer's animator and the screens' states.
        AnimationCallbackEvent callbacks = menuCanvas.GetComponent<AnimationCallbackEvent>();
        callbacks.TeachCanvas = teach;
        callbacks.ChooseCanvas = choose;
        callbacks.LevelUpCanvas = levelUp;
        callbacks.TaskLayer = task;
        callbacks.SceneObject = Named("SceneObject"); // built by BuildRun
        callbacks.daojishi = Named("daojishi");       // built by BuildRun
        Animator anim = menuCanvas.GetComponent<Animator>();
        // GameData must already exist; its GameTimeManager drives the same UICanvasNew animator
        // the screens use.
        GameStart.Find("GameData").GetComponent<GameTimeManager>().UiCanvasAnimator = anim;

        // Captured by the JoinLeave and JoinShop closures, so the shop rows slide in and out along
        // with the shop layer.
        Animator shopAnim = shopContent.GetComponent<Animator>();
        // Clip names and event lists given as lambdas follow menuShownLayer and the saved last UI
        // at run time, not at build time. JoinLeave checks menuShownLayer for the shop before
        // MenuShow(null) clears it; reversing the two would never send LeaveShop. Its final event,
        // eachTypeChangeUIFromLayerType, picks the next screen from InitData.curLayerEnum, so that
        // must be set before JoinLeave is triggered. JoinTask plays NOBossTaskAnimation when the
        // last UI was "JoinNoBossTask".
        anim.runtimeAnimatorController = new RuntimeAnimatorController()
            .On("JoinLeave", () => "LeaveAnimation", ClipLength, a => { if (menuShownLayer == "ShopLayer") shopAnim.SetTrigger("LeaveShop"); MenuShow(null); },
                () => menuShownLayer == "ChooseCanvas"
                    ? new[] { "LeaveTHeChoose", "eachTypeChangeUIFromLayerType" }
                    : new[] { "eachTypeChangeUIFromLayerType" })
            .On("JoinTaskLeave", "TaskLeaveAnimation", ClipLength, a => MenuShow(null), "LeaveTHeChoose", "eachTypeChangeUIFromLayerType")
            .On("JoinStart", "StartAnimation", ClipLength, a => MenuShow("StartLayer"), "initStartLayerData")
            .On("JoinChoose", "ChooseAnimation", ClipLength, a => MenuShow("ChooseCanvas"), "ChooseSceneCallBack")
            .On("JoinLevelUp", "LevelUpAnimation", ClipLength, a => MenuShow("LevelUpCanvas"), "LevelUpSceneCallBack")
            .On("JoinTask", () => UserData.getLastUI() == "JoinNoBossTask" ? "NOBossTaskAnimation" : "TaskAnimation", ClipLength,
                a => MenuShow("TaskLayer"), () => new[] { "initMission", "initTaskLayerText" })
            .On("JoinShop", "ShopAnimation", ClipLength, a => { MenuShow("ShopLayer"); shopAnim.SetTrigger("JoinShop"); })
            .On("JoinGame", "GameState", ClipLength, a => MenuShow(null))
            .On("JoinOption", "OptionAnimation", ClipLength, a => MenuShow("OptionLayer"))
            .On("JoinTeach", "TeachAnimation", ClipLength, a => MenuShow("TeachCanvas"));

        // Switched off only after their children are built; the choose screen comes back through
        // MenuShow("ChooseCanvas").
        choose.SetActive(false);
        teach.SetActive(false);
    }

    /// <summary>Shows one layer of UICanvasNew (null: none); the choose screen is active only while shown.</summary>
    static void MenuShow(string layer)
    {
        ShowLayer(menuCanvas, layer ?? "");
        // Any other named layer switches the choose screen off: MenuShow("ShopLayer") deactivates
        // it, MenuShow(null) leaves it alone.
        if (layer != null) menuChooseCanvas.SetActive(layer == "ChooseCanvas"); // a leaving choose screen stays until its leave events ran
        menuShownLayer = layer;
    }

    static void BuildMenuChoose(GameObject choose)
    {
        menuChooseCanvas = choose;
        Transform t = choose.transform;
        ChooseSongEvent ev = choose.GetComponent<ChooseSongEvent>();
        ev.UICanvas = menuCanvas;
        ev.BackButton = MenuBtn("BackButton", t, -300, 580);
        ev.ShopButton = MenuBtn("ShopButton", t, 300, 580);
        ev.LevelUpButton = MenuBtn("LevelUpButton", t, 300, 460);
        ev.LevelUpTip = Obj("LevelUpTip", ev.LevelUpButton.transform, new Vector3(40, 40, 0), typeof(Image));
        ev.LevelUpTip.SetActive(false);
        ev.BigCDImage = Obj("BigCDImage", t, new Vector3(0, 330, 0), typeof(Image), typeof(BigCDRotation));
        ev.BigCDImage.GetComponent<BigCDRotation>().rotatejiaodu = -60;
        ev.PlayMusicButton = MenuBtn("PlayMusicButton", t, -250, 330);
        ev.StopMusicButton = MenuBtn("StopMusicButton", t, 250, 330);
        ev.StopMusicButton.gameObject.SetActive(false);
        ev.StartButton = MenuBtn("StartButton", t, 0, -620);

        // Song rows: SongList/CDSong_a, one SongItem button a row, in song order.
        GameObject songList = Obj("SongList", t, typeof(SongListTouch));
        // The list points at its own object, so SetTheSongListFromIndex finds CDSong_1..CDSong_6
        // among its own children.
        songList.GetComponent<SongListTouch>().SongList = songList;
        ev.songlisttouch = songList.GetComponent<SongListTouch>();
        // Rows per album, 46 in all; a SongItem index is 0-based within its album.
        int[] songs = { 8, 8, 8, 7, 8, 7 };
        for (int a = 1; a <= 6; a++)
        {
            GameObject album = Obj("CDSong_" + a, songList.transform);
            for (int s = 1; s <= songs[a - 1]; s++)
            {
                // Rows run 60 apart from y -140 down; an album of eight ends at -560, above the
                // start button at -620.
                GameObject row = Obj("Song_" + s, album.transform, new Vector3(0, -140 - 60 * (s - 1), 0), typeof(Image), typeof(Button), typeof(SongItem));
                SongItem item = row.GetComponent<SongItem>();
                item.index = s - 1;
                item.chooseSongEvent = ev;
                // SongItem tints this child image at x -250, not the row's own Image.
                item.LeftButton = Obj("LeftButton", row.transform, new Vector3(-250, 0, 0), typeof(Image)).GetComponent<Image>();
                item.NewSongImage = Obj("NewSongImage", row.transform, new Vector3(250, 0, 0), typeof(Image));
                item.NewSongImage.SetActive(false);
                // GameStart's tap check already refuses a non-interactable Button, and
                // ChooseTheSong checks again for direct calls.
                row.GetComponent<Button>().onClick.AddListener(item.ChooseTheSong);
            }
            // Only album 1's list starts visible, as SetTheSongListFromIndex(0) would leave it.
            album.SetActive(a == 1);
        }
        // Starts on the first row's height, y -140.
        ev.SelectImage = Obj("SelectImage", t, new Vector3(0, -140, 0), typeof(Image));
        Obj("SelectControl", ev.SelectImage.transform, typeof(Image));

        // The CD scroll on the middle line: CDScroll (scroll view, drag and tap) / Grid / CD_1..CD_6.
        GameObject scroll = Obj("CDScroll", t, typeof(Image), typeof(ScrollRect), typeof(TestScroll), typeof(CDDragEvent));
        // Full canvas width and one CD tall.
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 189);
        const float cell = 264.75f; // three CDs in view; a drag moves the grid over two cells (-259.5 .. -789)
        GameObject grid = Obj("Grid", scroll.transform, new Vector3(-259.5f, 0, 0), typeof(GridLayoutGroup));
        grid.GetComponent<RectTransform>().sizeDelta = new Vector2(6 * cell, 200);
        grid.GetComponent<GridLayoutGroup>().cellSize = new Vector2(189, 189);
        // Spacing is 264.75 - 189 = 75.75, so each CD starts one cell after the last.
        grid.GetComponent<GridLayoutGroup>().spacing = new Vector2(cell - 189, 0);
        scroll.GetComponent<ScrollRect>().content = grid.GetComponent<RectTransform>();
        var cds = new GameObject[6];
        var cdImages = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            // Placed at 0, 264.75, 529.5 and so on, the same pitch the grid spacing gives.
            GameObject cd = Obj("CD_" + (i + 1), grid.transform, new Vector3(i * cell, 0, 0), typeof(Image), typeof(CDBoxItem));
            cd.GetComponent<RectTransform>().sizeDelta = new Vector2(189, 189);
            CDBoxItem box = cd.GetComponent<CDBoxItem>();
            // 1-based (1..6), whereas SongListTouch takes album indexes 0..5.
            box.index = i + 1;
            box.OwnImage = cd.GetComponent<Image>();
            box.ChildImage = Obj("CDName", cd.transform, typeof(Image)).GetComponent<Image>();
            box.square = Obj("square", cd.transform, typeof(Image));
            box.square.SetActive(false);
            cds[i] = cd;
            cdImages[i] = cd.GetComponent<Image>();
        }
        // ChooseSongEvent and TestScroll share one CD array; CDDragEvent gets the same CDs'
        // Images.
        ev._CDs = cds;
        TestScroll testScroll = scroll.GetComponent<TestScroll>();
        testScroll._CDs = cds;
        // TestScroll and ChooseSongEvent switch album lists through the same SongListTouch.
        testScroll.songlisttouch = ev.songlisttouch;
        CDDragEvent drag = scroll.GetComponent<CDDragEvent>();
        drag.CDarray = grid;
        drag._CDs = cdImages;
        drag._chooseSongEvent = ev;
    }

    static void BuildMenuTask(GameObject task, GameObject number)
    {
        TaskEvent ev = task.GetComponent<TaskEvent>();
        var texts = new Text[3];
        for (int i = 1; i <= 3; i++)
        {
            // Slots 250 apart from y 450: 450, 200, -50.
            GameObject slot = Obj("leftImage" + i, task.transform, new Vector3(0, 450 - 250 * (i - 1), 0), typeof(Image));
            Text text = Obj("Text_" + i, slot.transform, typeof(Text)).GetComponent<Text>();
            // The first mission line shows a CD name image; the other two show a digit count with
            // a gold icon.
            if (i == 1)
                Obj("CDName", text.transform, new Vector3(200, 0, 0), typeof(Image));
            else
            {
                ShowTextFromTexture gold = Obj("TextImage", text.transform, new Vector3(150, -40, 0), typeof(ShowTextFromTexture)).GetComponent<ShowTextFromTexture>();
                // Task digits are not a gold display; the level-up screen's stays one.
                gold.isGold = false;
                gold.NumberPrefabs = number;
                Obj("GoldImage", text.transform, new Vector3(250, -40, 0), typeof(Image));
            }
            texts[i - 1] = text;
        }
        ev.MissionTexts = texts;
        // PlayButton and BossButton sit 200 apart at y -350 and -550.
        MenuBtn("PlayButton", task.transform, 0, -350, ev.PlayGame);
        ev.BossButton = MenuBtn("BossButton", task.transform, 0, -550, ev.PlayBoss).gameObject;
    }

    static AnimationCallbackToMoveContent BuildMenuShop(GameObject shop, Image blockImage)
    {
        ShopLayer ev = shop.GetComponent<ShopLayer>();
        // The content slides its rows in (AnimationCallbackToMoveContent's events, on its own animator).
        GameObject content = Obj("Content", shop.transform, typeof(Animator), typeof(AnimationCallbackToMoveContent));
        var rows = new Button[3];
        for (int i = 1; i <= 3; i++)
        {
            // Rows start at x 1089, beyond the canvas's right edge at 375, and are slid into view
            // by the content animator.
            rows[i - 1] = MenuBtn("leftImage" + i, content.transform, 1089, 350 - 250 * (i - 1));
            // The tappable ShopItem is this inner "Text" button; its index is 1-based like the row
            // names.
            GameObject text = Obj("Text", rows[i - 1].transform, typeof(Image), typeof(Button), typeof(ShopItem));
            ShopItem item = text.GetComponent<ShopItem>();
            item.index = i;
            item.ownButton = text.GetComponent<Button>();
            item.shopLayer = ev;
            Obj("control", rows[i - 1].transform, new Vector3(250, 0, 0), typeof(Image)).SetActive(false);
        }
        ev.ContentButtons = rows;
        ev.GetGoldButton = MenuBtn("GetGoldButton", shop.transform, -200, -500);
        ev.ADbutton = MenuBtn("ADbutton", shop.transform, 200, -500);
        ev.BackButton = MenuBtn("BackButton", shop.transform, -300, 580);
        ev.UICanvas = menuCanvas;
        AnimationCallbackToMoveContent move = content.GetComponent<AnimationCallbackToMoveContent>();
        move.layer = ev;
        move.BlockImage = blockImage;
        // JoinShop plays ShopContentMove with BLockLayerCallBack around playMoveCallBack;
        // LeaveShop plays the move back and calls playMoveCallBackReverse.
        content.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .On("JoinShop", "ShopContentMove", ClipLength, null, "BLockLayerCallBack", "playMoveCallBack", "BLockLayerCallBack")
            .On("LeaveShop", "ShopContentMoveBack", ClipLength, null, "playMoveCallBackReverse");
        return move;
    }

    static void BuildMenuLevelUp(GameObject levelUp, GameObject number)
    {
        Transform t = levelUp.transform;
        LevelUpEvent ev = levelUp.GetComponent<LevelUpEvent>();
        ev.UICanvas = menuCanvas;
        ev.BackButton = MenuBtn("BackButton", t, -300, 580);
        ev.DownShopButton = MenuBtn("DownShopButton", t, 300, -580);
        ev.GoShop = MenuBtn("GoShop", t, 300, 580);
        ev.LevelUpClub = MenuBtn("LevelUpClub", t, 0, -300);
        ev.curLevelText = Obj("curLevelText", t, new Vector3(0, 300, 0), typeof(Image)).GetComponent<Image>();
        ShowTextFromTexture gold = Obj("curGoldText", t, new Vector3(0, 150, 0), typeof(ShowTextFromTexture)).GetComponent<ShowTextFromTexture>();
        gold.NumberPrefabs = number;   // a gold display: isGold stays true
        ev.curGoldText = gold.gameObject;
        ev.LevelParticle = Obj("LevelParticle", t, typeof(Image), typeof(CanvasGroup), typeof(RotateAndScale), typeof(AlphaAction));
        RotateAndScale burst = ev.LevelParticle.GetComponent<RotateAndScale>();
        burst.isBegin = true;       // spins and pulses (one shrink and regrow) while shown for its second
        burst.duration = 0.5f;
        burst.rotatejiaodu = 360;
        ev.LevelParticle.SetActive(false);
        ev.GoalBgGameObject = MenuBtn("GoalBg", t, -300, -580).gameObject;
        ev.completeMission = Obj("completeMission", t, typeof(Image));
        ev.completeMission.SetActive(false);
        // A full-width button at y -450 whose taps go to LevelUpEvent.blocktouch.
        MenuBtn("blocklayer", t, 0, -450, ev.blocktouch);
    }

    static void BuildMenuTeach(GameObject teach, GameObject djAndPingPu)
    {
        Transform t = teach.transform;
        TeachControll ev = teach.GetComponent<TeachControll>();

        // The tutorial bar (pointer and blocks share the canvas's space, x -375 .. 375).
        GameObject bg = Obj("blockbg", t, typeof(Image), typeof(BaseColorBlock), typeof(CanvasGroup));
        // As wide as the canvas and 262 tall, the height of the tutorial's light block prefab.
        bg.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 262);
        ev.blockbg = bg.GetComponent<BaseColorBlock>();
        // The pointer starts at x 363, 12 inside the right edge.
        GameObject pointer = Obj("blockPointer", t, new Vector3(363, 0, 0), typeof(Image), typeof(CanvasGroup), typeof(TeachPlayerShake));
        foreach (string sq in new[] { "bigsquare", "smallsquare" })
        {
            GameObject square = Obj(sq, pointer.transform, typeof(SpriteRenderer), typeof(BigCDRotation));
            square.transform.localScale = new Vector3(100, 100, 1);
            square.GetComponent<BigCDRotation>().isRotate = true;
            // The two squares turn in opposite directions, 90 and -90.
            square.GetComponent<BigCDRotation>().rotatejiaodu = sq == "bigsquare" ? 90 : -90;
        }
        ev.blockPointer = pointer;
        ev.SmallLight = Obj("SmallLight", t, typeof(Image), typeof(ControlEffectAlpha));
        ev.SmallLight.GetComponent<ControlEffectAlpha>().durationGoing = 0.1f;
        ev.SmallLight.GetComponent<ControlEffectAlpha>().durationDisapper = 0.3f;

        // The tap area: the whole screen.
        Button touch = MenuBtn("TouchArea", t, 0, 0, ev.normalTouch);
        touch.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 1334);
        // Transparent through the Image colour, not a CanvasGroup, so GameStart's tap check still
        // lets taps through to normalTouch.
        touch.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        ev.DJWord = Obj("DJWord", t, new Vector3(0, 400, 0), typeof(Image));
        ev.DJHint = Obj("DJHint", t, new Vector3(0, 450, 0), typeof(CanvasGroup));
        ev.DjHintText = new[] {
            Obj("HintText_1", ev.DJHint.transform, typeof(Text)).GetComponent<Text>(),
            Obj("HintText_2", ev.DJHint.transform, new Vector3(0, -80, 0), typeof(Text)).GetComponent<Text>() };
        ev.reachArray = Obj("reachArray", t, new Vector3(0, -350, 0));
        for (int i = 1; i <= 3; i++)
            Obj("Mission_" + i, ev.reachArray.transform, new Vector3(-200 + 200 * (i - 1), 0, 0), typeof(Image));
        ev.backButton = MenuBtn("BackButton", t, -300, 580);
        GameObject ownPingPu = Obj("TeachPingPu", t, new Vector3(0, -550, 0), typeof(TouchPingPuControl));
        // Six bars from x -150 in steps of 30, ending at 0.
        ownPingPu.GetComponent<TouchPingPuControl>()._PingPuImages = MenuBars("Bar_", ownPingPu.transform, -150);
        ev.OwnDJandPingPu = ownPingPu;
        ev.DJandPingPu = djAndPingPu;
        ev.LayerCanvas = menuCanvas;

        // Block and tap-effect prefabs: the run's (BuildRun), but light blocks 1 wide (the tutorial scales them to their width).
        ev.ShallowColorPreFabs = Engine.MakePrefab(RunImg("TeachShallowColorBlock", null, Vector3.zero, new Vector2(1, 262), typeof(ShallowColorBlock)));
        // These three prefabs come from BuildRun and must already be set when this runs.
        ev.DeepColorPreFabs = runDeepPrefab;
        ev.TouchBlockColorPreFabs = runTouchPrefab;
        ev.ClickImagePrefabs = runClickPrefab;
    }

    // ---- helpers of this part ----

    /// <summary>A layer of UICanvasNew: a UI object with a CanvasGroup at the given alpha.</summary>
    static GameObject MenuLayer(string name, Transform parent, float alpha, params Type[] types)
    {
        // CanvasGroup is added after the script types passed in.
        var list = new List<Type>(types) { typeof(CanvasGroup) };
        GameObject go = Obj(name, parent, list.ToArray());
        // Every layer covers the full 750 x 1334 canvas.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 1334);
        go.GetComponent<CanvasGroup>().alpha = alpha;
        return go;
    }

    /// <summary>A button at a local position.</summary>
    static Button MenuBtn(string name, Transform parent, float x, float y, UnityAction onClick = null)
    {
        Button b = Btn(name, parent, onClick);
        b.transform.localPosition = new Vector3(x, y, 0);
        return b;
    }

    /// <summary>Six bar images in a row (spectrum bars).</summary>
    static Image[] MenuBars(string prefix, Transform parent, float x0)
    {
        var bars = new Image[6];
        for (int i = 0; i < 6; i++)
            bars[i] = Obj(prefix + (i + 1), parent, new Vector3(x0 + 30 * i, 0, 0), typeof(Image)).GetComponent<Image>();
        return bars;
    }

    /// <summary>The digit prefab of ShowTextFromTexture (atlas sprites "Golden_n").</summary>
    static GameObject MenuNumberPrefab()
    {
        // Built with no parent before it becomes a prefab.
        return Engine.MakePrefab(Obj("MenuNumber", null, typeof(Image), typeof(CustomFontTextureNumber)));
    }
}
