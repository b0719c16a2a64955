/*
 * Builds the whole main scene in code when Build runs: camera, game controller, sounds and music,
 * the game world with its pooled prototypes, and a canvas of menu panels and dialogs. Build runs
 * in one pass: it creates objects, joins them through their public fields, and wires button clicks
 * as UnityAction lambdas. Some lambdas refer to locals that are assigned only later in Build
 * (menus' fields, selectCharacter, shop); closures capture the variables, so clicks see the final
 * values. The static texts list collects every localized label that Label makes, and Build hands
 * it to the LocalizationController as its last step. The private helpers make one kind of object
 * each, and several call one another, for example Pickup through Cell and Box.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part for mainScene: builds in code every object the scene file would hold, with the
/// inspector's values and the buttons' onClick connections. Art is blank placeholders.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Key under which Register stores Build.
    /// </summary>
    public const string Name = "mainScene";

    /// <summary>
    /// The store's catalog, as the Android store holds it.
    /// </summary>
    public const string StoreCatalog = "[" +
        "{\"productId\":\"ticket_stack\",\"price\":\"$0.99\",\"title\":\"Stack of tickets\",\"description\":\"30 tickets\",\"price_amount_micros\":\"990000\",\"price_currency_code\":\"USD\"}," +
        "{\"productId\":\"ticket_pile\",\"price\":\"$2.99\",\"title\":\"Pile of tickets\",\"description\":\"135 tickets\",\"price_amount_micros\":\"2990000\",\"price_currency_code\":\"USD\"}," +
        "{\"productId\":\"ticket_heap\",\"price\":\"$5.99\",\"title\":\"Heap of tickets\",\"description\":\"350 tickets\",\"price_amount_micros\":\"5990000\",\"price_currency_code\":\"USD\"}," +
        "{\"productId\":\"no_ads\",\"price\":\"$1.99\",\"title\":\"Remove ads\",\"description\":\"No more interstitial ads\",\"price_amount_micros\":\"1990000\",\"price_currency_code\":\"USD\"}]";

    /// <summary>
    /// World y of the hero's start; the start block, the top border and the hero all take their
    /// heights from it.
    /// </summary>
    public const float HeroY = 2f;
    /// <summary>
    /// Height above a cell's pivot of the thin collider that marks its top; kill zones use the same
    /// height.
    /// </summary>
    const float CellTop = 0.43421f;
    /// <summary>
    /// Layer for blocks, enemies, pickups and the combo effect; Build stops field objects from
    /// colliding with each other.
    /// </summary>
    const int FieldLayer = 8;
    /// <summary>
    /// Layer of the head, mouth and blade zones on enemies; they ignore the field layer, each other
    /// and the border.
    /// </summary>
    const int KillZoneLayer = 9;
    /// <summary>
    /// Layer of the top border; of the ignored pairs set in Build, its only one is with kill zones.
    /// </summary>
    const int BorderLayer = 10;

    /// <summary>
    /// Localized labels gathered by Label during Build. It is null until Build runs, so Label must
    /// not be called before Build starts.
    /// </summary>
    static List<LocalizationUiText> texts;

    /// <summary>
    /// Pairs Build with Name in SceneManager; nothing is built here.
    /// </summary>
    public static void Register()
    {
        // Build is passed as a method, not called, so the scene is made only when SceneManager
        // invokes it.
        SceneManager.Register(Name, Build);
    }

    /// <summary>
    /// Creates every object in a fixed order. Fields that name other objects are filled once those
    /// objects exist. The Menus fields are filled near the end, after the buttons whose lambdas
    /// read them.
    /// </summary>
    public static void Build()
    {
        // A fresh list on each Build, so labels from an earlier build are not handed to the new
        // LocalizationController.
        texts = new List<LocalizationUiText>();
        // Only these four layer pairs are switched off. Hero and border contacts with field
        // objects, and every pair not listed, keep their current collision setting.
        Physics2D.IgnoreLayerCollision(FieldLayer, FieldLayer);
        Physics2D.IgnoreLayerCollision(FieldLayer, KillZoneLayer);
        Physics2D.IgnoreLayerCollision(KillZoneLayer, KillZoneLayer);
        Physics2D.IgnoreLayerCollision(KillZoneLayer, BorderLayer);

        // The camera is given CameraAspectRatio along with Camera and is later set as the canvas's
        // worldCamera.
        GameObject cameraGO = new GameObject("Main Camera", typeof(Camera), typeof(CameraAspectRatio));
        cameraGO.tag = "MainCamera";
        // Set back at z -10 so that sprites at z 0 lie in front of it along the camera's forward
        // axis.
        cameraGO.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cameraGO.GetComponent<Camera>();

        GameObject controllerGO = new GameObject("GameController");
        controllerGO.tag = "GameController";
        // This controller is the hub: most objects below get a reference to it, and its own fields
        // are filled at the end of Build.
        GameController gc = controllerGO.AddComponent<GameController>();

        // Sounds and music.
        GameObject soundsGO = new GameObject("Sounds");
        // Each sound is its own AudioSource component on the one Sounds object. The array fields
        // hold two sources each, for two variants of the same event.
        Sounds sounds = soundsGO.AddComponent<Sounds>();
        soundsGO.AddComponent<SoundManager>();
        sounds.game_Stun = soundsGO.AddComponent<AudioSource>();
        sounds.fortuneWheel_Spin = soundsGO.AddComponent<AudioSource>();
        sounds.fortuneWheel_ShowPrize = soundsGO.AddComponent<AudioSource>();
        sounds.char_Base_Emotion = new[] { soundsGO.AddComponent<AudioSource>(), soundsGO.AddComponent<AudioSource>() };
        sounds.char_Death_Enemy = soundsGO.AddComponent<AudioSource>();
        sounds.char_Death_SideKiller = soundsGO.AddComponent<AudioSource>();
        sounds.enemy_Pain = new[] { soundsGO.AddComponent<AudioSource>(), soundsGO.AddComponent<AudioSource>() };
        sounds.playerJumpSound = new[] { soundsGO.AddComponent<AudioSource>(), soundsGO.AddComponent<AudioSource>() };
        sounds.char_Jump_Bonus = soundsGO.AddComponent<AudioSource>();
        sounds.newRecordSound = soundsGO.AddComponent<AudioSource>();
        sounds.gameComplete_PointBar = soundsGO.AddComponent<AudioSource>();
        sounds.gameComplete_CharUnlock = soundsGO.AddComponent<AudioSource>();
        sounds.game_BonusShow = soundsGO.AddComponent<AudioSource>();
        GameObject musicGO = new GameObject("Music");
        BackgroundMusicController music = musicGO.AddComponent<BackgroundMusicController>();
        music.menuMusic = musicGO.AddComponent<AudioSource>();
        music.gameMusic = musicGO.AddComponent<AudioSource>();
        // Both music tracks loop. Setting this once on the shared objects covers menu and game
        // music.
        music.menuMusic.loop = music.gameMusic.loop = true;

        // The world: hero, field, pool and border.
        GameObject background = new GameObject("LevelBackground", typeof(SpriteRenderer));
        // The background's Skin gets one blank sprite. SkinManager later receives this Skin in
        // levelObjects.
        Skin backgroundSkin = background.AddComponent<Skin>();
        backgroundSkin.sprites = new[] { Blank() };

        GameObject hero = new GameObject("Hero", typeof(Animator));
        hero.tag = "Player";
        // The hero starts at HeroY. Its 0.3 by 0.3 box is centred on it, and it carries the
        // "Player" tag.
        hero.transform.position = new Vector3(0f, HeroY, 0f);
        Box(hero, Vector2.zero, new Vector2(0.3f, 0.3f));
        PlayerController player = hero.AddComponent<PlayerController>();
        player.exclaminationTime = 4f;
        // Left and right sprites are separate child renderers assigned to PlayerController, not
        // the hero's own renderer.
        player.leftSprite = Child("HeroLeft", hero.transform).AddComponent<SpriteRenderer>();
        player.rightSprite = Child("HeroRight", hero.transform).AddComponent<SpriteRenderer>();
        player.effects = new Effects();
        // Both particle systems sit on children of the hero, so they follow it.
        player.effects.killerSplash = Child("KillerSplash", hero.transform).AddComponent<ParticleSystem>();
        player.effects.bonusMode = Child("BonusModeEffect", hero.transform).AddComponent<ParticleSystem>();
        player.gameController = gc;

        // Made like any pooled block, but with the Dont_destroy_object pool type. It is the only
        // cell that Build activates.
        GameObject startBlock = Cell("StartBlock", "Block", ObjectsPool.ObjPoolType.Dont_destroy_object);
        startBlock.AddComponent<BlockController>();
        startBlock.SetActive(true);
        // Places the block so its top collider is at the hero's height: the pivot is at 2 -
        // 0.43421 = 1.56579, and the collider sits CellTop above it, at y 2.
        startBlock.transform.position = new Vector3(0f, HeroY - CellTop, 0f);

        new GameObject("MoveController").AddComponent<MoveController>();

        // The pool receives inactive prototypes, one per kind of field object. Each prototype
        // carries an ObjectPoolType naming its kind.
        ObjectsPool pool = new GameObject("ObjectsPool").AddComponent<ObjectsPool>();
        GameObject block = Cell("block", "Block", ObjectsPool.ObjPoolType.Blocks);
        block.AddComponent<BlockController>();
        pool.blocks = new[] { block };
        // The facing argument sets the mouth's x offset: +1 for chui_left and -1 for chui_right,
        // so each mouth reaches the neighbouring cell on the side it faces.
        pool.enemyLeft = Chui("chui_left", ObjectsPool.ObjPoolType.Chui_Left, 1f);
        pool.enemyRight = Chui("chui_right", ObjectsPool.ObjPoolType.Chui_Right, -1f);
        pool.killer_left = Killer("killer_left", ObjectsPool.ObjPoolType.Killer_left);
        pool.killer_right = Killer("killer_right", ObjectsPool.ObjPoolType.Killer_right);
        pool.bonusBlock = Pickup("bonus_block", "BonusBlock", ObjectsPool.ObjPoolType.Bonus_Block);
        pool.giftBlock = Pickup("gift_block", "GiftBlock", ObjectsPool.ObjPoolType.Gift_Block);
        // The combo effect is built inline rather than by Cell. Its 0.5 by 0.5 box is centred on
        // it, and a TextMesh child holds the combo text.
        GameObject comboEffect = new GameObject("combo_effect", typeof(Animator));
        comboEffect.tag = "ComboEffect";
        comboEffect.layer = FieldLayer;
        Box(comboEffect, Vector2.zero, new Vector2(0.5f, 0.5f));
        comboEffect.AddComponent<ComboEffectController>();
        comboEffect.AddComponent<ObjectPoolType>().objType = ObjectsPool.ObjPoolType.ComboEffect;
        Child("ComboText", comboEffect.transform).AddComponent<TextMesh>();
        // Kept inactive like the other prototypes, so only copies taken from the pool appear in
        // play.
        comboEffect.SetActive(false);
        pool.comboEffect = comboEffect;

        GameObject border = new GameObject("TopBorder");
        border.layer = BorderLayer;
        // Sits 2 units above the hero's start, at y 4, and spans 20 units so it covers the width
        // of the field.
        border.transform.position = new Vector3(0f, HeroY + 2f, 0f);
        Box(border, Vector2.zero, new Vector2(20f, 0.2f));
        // The border's KillByContact gets the pool, the same one the generator and combo
        // controller use.
        border.AddComponent<KillByContact>().objectsPool = pool;

        BlocksGeneratorController generator = new GameObject("BlocksGenerator").AddComponent<BlocksGeneratorController>();
        generator.objectsPool = pool;
        // The generator gets the hero's transform, and rowsBelowPlayer is 5. killerChance is set
        // to 1.
        generator.player = hero.transform;
        generator.rowsBelowPlayer = 5;
        generator.killerChance = 1f;
        // Difficulty gets the generator it adjusts and the GameController.
        DifficultyLevelsController difficulty = new GameObject("DifficultyLevels").AddComponent<DifficultyLevelsController>();
        difficulty.blocksGenerator = generator;
        difficulty.gameController = gc;

        SkinManager skinManager = new GameObject("SkinManager").AddComponent<SkinManager>();
        skinManager.player = player;
        skinManager.levelObjects = new[] { backgroundSkin };
        // Ten character skins, the same count as the ten score costs built below. Each left and
        // right sprite is a fresh blank.
        skinManager.characters = new SkinManager.CharacterSkin[10];
        for (int i = 0; i < skinManager.characters.Length; i++)
        {
            skinManager.characters[i] = new SkinManager.CharacterSkin();
            skinManager.characters[i].left = Blank();
            skinManager.characters[i].right = Blank();
        }
        player.skinManager = skinManager;

        SocialManager social = new GameObject("SocialManager").AddComponent<SocialManager>();
        // Five achievement ids, passed as plain strings.
        social.achievementIds = new[] { "achievement_tickets", "achievement_characters", "achievement_first_gift", "achievement_1000", "achievement_3000" };
        new GameObject("SkyNetController").AddComponent<SkyNetController>();
        ScreenShotController screenShot = new GameObject("ScreenShot").AddComponent<ScreenShotController>();

        ScoreController score = new GameObject("ScoreController").AddComponent<ScoreController>();
        score.gameController = gc;
        TicketsController tickets = new GameObject("Tickets").AddComponent<TicketsController>();
        tickets.socialManager = social;
        ComboController combo = new GameObject("ComboController").AddComponent<ComboController>();
        combo.scoreController = score;
        combo.objectsPool = pool;

        GameObject cnFont = new GameObject("CnFont");
        cnFont.tag = "CnFontObj";
        // A Text component on an object tagged "CnFontObj", carrying a new empty Font.
        cnFont.AddComponent<Text>().font = new Font();

        // The canvas and its panels.
        GameObject canvasGO = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
        // Gives the canvas the scene camera.
        canvasGO.GetComponent<Canvas>().worldCamera = camera;
        Transform canvas = canvasGO.transform;

        // The background panel is the only one created visible.
        UIGroupController backgroundPanel = Panel("Background", canvas, true);
        Ui("BackgroundImage", backgroundPanel.transform).AddComponent<Image>().sprite = Blank();

        // Lobby.
        UIGroupController lobby = Panel("Lobby", canvas, false);
        Label("Title", lobby.transform, "ui.lobby.title");
        Image logo = Ui("Logo", lobby.transform).AddComponent<Image>();
        logo.sprite = Blank();
        Label("TicketsCaption", lobby.transform, "ui.lobby.tickets");
        // A null key leaves this label out of localization; the TicketsController writes the
        // ticket count into it.
        Text lobbyTickets = Label("Tickets", lobby.transform, null);
        // Created empty before any button so the click lambdas can capture it; its panel fields
        // are assigned after all panels exist.
        Menus menus = new Menus();
        // Play's listeners are added in the order given: hide the lobby, show the in-game panel,
        // hide the background, then start the game.
        Button play = MakeButton("Play", lobby.transform, "ui.lobby.play", () => menus.lobby.Hide(), () => menus.ingame.Show(),
            () => menus.background.Hide(), () => gc.GameStart());
        // Null here and assigned when the character and shop panels are built further down. The
        // lambdas below capture the variables, not their current values.
        UISelectCharacter selectCharacter = null;
        ShopController shop = null;
        // Calls the character panel's OnClose_ReturnToLobby before it is shown. The game-complete
        // copy of this button uses OnClose_ReturnToGamecoplete instead, so each entry point sets
        // its own return path.
        MakeButton("Characters", lobby.transform, "ui.lobby.characters", () => selectCharacter.OnClose_ReturnToLobby(),
            () => selectCharacter.UI_OnShow(), () => menus.lobby.Hide(), () => menus.role.Show(), () => gc.SetAndroidBackParam(3));
        MakeButton("Shop", lobby.transform, "ui.lobby.shop", () => menus.lobby.Hide(), () => shop.OpenShop(), () => gc.SetAndroidBackParam(2));
        Button gifts = MakeButton("Gifts", lobby.transform, "ui.lobby.gifts", () => gc.ShowGiftPanel());
        // The red point image is a child of the Gifts button, and the button's RedpointController
        // gets that image.
        GameObject redPoint = Ui("GiftRedPoint", gifts.transform);
        gifts.gameObject.AddComponent<RedpointController>().point = redPoint.AddComponent<Image>();
        MakeButton("FreeTicket", lobby.transform, "ui.lobby.freeticket", () => gc.UI_OnRewardedVideoButtonClick(0));
        // The sign-in and sign-out buttons are also handed to the GameController at the end of
        // Build as googleplaySignInBtn and googleplaySignOutBtn.
        Button signIn = MakeButton("SignIn", lobby.transform, "ui.lobby.signin", () => gc.GooglePlaySignIn());
        Button signOut = MakeButton("SignOut", lobby.transform, "ui.lobby.signout", () => gc.GooglePlaySignOut());
        MakeButton("Leaderboard", lobby.transform, "ui.lobby.leaderboard", () => SkyNetController.ShowLeaderBoard());
        MakeButton("Achievements", lobby.transform, "ui.lobby.achievements", () => SkyNetController.ShowAchievements());
        // Two listeners: an analytics event first, then opening the address.
        MakeButton("Website", lobby.transform, "ui.lobby.website", () => gc.AnalyticsEvent("website"), () => gc.OpenUrl("www.example.com"));
        MakeButton("Reset", lobby.transform, "ui.lobby.reset", () => gc.ResetAll());

        // In game.
        UIGroupController ingame = Panel("Ingame", canvas, false);
        Label("ScoreCaption", ingame.transform, "ui.ingame.score");
        Text scoreText = Label("Score", ingame.transform, null);
        Label("GiftsCaption", ingame.transform, "ui.ingame.gifts");
        // The in-game controller is added to the in-game panel's own object, and gets the gift
        // counter label and the gift icon and fly objects.
        UIingameContoller ingameController = ingame.gameObject.AddComponent<UIingameContoller>();
        ingameController.gameController = gc;
        ingameController.giftNum = Label("GiftCount", ingame.transform, null);
        ingameController.GiftDestination = Ui("GiftIcon", ingame.transform);
        // Local position 600 by 320 on the in-game panel for the gift icon.
        ingameController.GiftDestination.transform.localPosition = new Vector3(600f, 320f, 0f);
        ingameController.giftFlyGO = Ui("GiftFly", ingame.transform);
        // The flying gift image starts disabled.
        ingameController.giftFlyGO.AddComponent<Image>().enabled = false;
        ingameController.bonusIconBig = Ui("BonusIconBig", ingame.transform).AddComponent<Image>();
        ingameController.bonusIconSmall = Ui("BonusIconSmall", ingame.transform).AddComponent<Image>();
        // The animator is added to the big bonus icon's object, not to the panel.
        ingameController.bonusIconAnimator = ingameController.bonusIconBig.gameObject.AddComponent<Animator>();
        UICollectObjectsProgressController bonusBar = Ui("BonusBar", ingame.transform).AddComponent<UICollectObjectsProgressController>();
        bonusBar.progressBar = bonusBar.gameObject.AddComponent<Image>();
        // The bonus bar starts empty.
        bonusBar.progressBar.fillAmount = 0f;
        // The countdown lives on its own object outside the canvas, while its text label is on the
        // in-game panel.
        CountdownController countdown = new GameObject("Countdown").AddComponent<CountdownController>();
        countdown.countdownText = Label("CountdownText", ingame.transform, null);
        // The countdown's end event is routed to the GameController's Countdown_Event.
        countdown.onCountdownEnded.AddListener(gc.Countdown_Event);
        ParticleSystem giftStar = Ui("GiftStar", ingame.transform).AddComponent<ParticleSystem>();
        ParticleSystem giftFlash = Ui("GiftFlash", ingame.transform).AddComponent<ParticleSystem>();

        // Tutorial.
        GameObject tutorialGO = Panel("Tutorial", canvas, false).gameObject;
        Label("TutorialText", tutorialGO.transform, "ui.tutorial.text");
        UITutorialController tutorial = tutorialGO.AddComponent<UITutorialController>();
        tutorial.gameController = gc;
        tutorial.tutorialAnimator = Ui("TutorialPages", tutorialGO.transform).AddComponent<Animator>();
        // Made with no click actions; the one listener, NextButtonClick_UI, is added on the next
        // line. The start button gets no listener here.
        tutorial.nextButton = MakeButton("TutorialNext", tutorialGO.transform, "ui.tutorial.next");
        tutorial.nextButton.onClick.AddListener(tutorial.NextButtonClick_UI);
        tutorial.startGameButton = MakeButton("TutorialStart", tutorialGO.transform, "ui.tutorial.start");
        // The tutorial controller is given the lobby's Play button as its lobbyStartGameButton.
        tutorial.lobbyStartGameButton = play;

        // Fortune wheel.
        UIGroupController wheelPanel = Panel("FortuneWheel", canvas, false);
        FortuneWhelController wheel = wheelPanel.gameObject.AddComponent<FortuneWhelController>();
        wheel.gameController = gc;
        wheel.wheel = Ui("Wheel", wheelPanel.transform);
        wheel.wheelAnimator = wheel.wheel.AddComponent<Animator>();
        wheel.itemPlaceholder = new Image[8];
        // Eight slot images under the wheel, one for each of the eight wheel bonuses below.
        for (int i = 0; i < 8; i++)
        {
            wheel.itemPlaceholder[i] = Ui("Slot" + i, wheel.wheel.transform).AddComponent<Image>();
        }
        wheel.wheelBonuses = new List<FortuneWhelController.WheelElement>();
        // The bonus type is cast from the index, so this order must follow the order of
        // FortuneWhelController.BonusType. For example, "combo" at index 5 becomes (BonusType)5,
        // with keys "wheel.combo.short" and "wheel.combo.long".
        string[] slotKeys = { "stars_100", "stars_250", "stars_500", "ticket", "bonus_cubes", "combo", "bonus_time", "combo_time" };
        for (int i = 0; i < slotKeys.Length; i++)
        {
            FortuneWhelController.WheelElement slot = new FortuneWhelController.WheelElement();
            slot.shortDescriptionID = "wheel." + slotKeys[i] + ".short";
            slot.longDescriptionID = "wheel." + slotKeys[i] + ".long";
            slot.icon = Blank();
            slot.bonusType = (FortuneWhelController.BonusType)i;
            wheel.wheelBonuses.Add(slot);
        }
        wheel.descriptionIcon = Ui("PrizeIcon", wheelPanel.transform).AddComponent<Image>();
        wheel.descriptionShort = Label("PrizeName", wheelPanel.transform, null);
        wheel.DescriptionLong = Label("PrizeText", wheelPanel.transform, null);
        wheel.spinButton = MakeButton("Spin", wheelPanel.transform, "ui.wheel.spin", wheel.OnSpinButtonClicked);
        // Continue and Close both hide the wheel panel and then call ShowGameOverMenu. Continue
        // starts hidden.
        wheel.continueButton = MakeButton("WheelContinue", wheelPanel.transform, "ui.continue", () => menus.fortuneWheel.Hide(), gc.ShowGameOverMenu);
        wheel.continueButton.gameObject.SetActive(false);
        wheel.closeButton = MakeButton("WheelClose", wheelPanel.transform, "ui.close", () => menus.fortuneWheel.Hide(), gc.ShowGameOverMenu);
        wheel.rewardedVideoButton = MakeButton("WheelFreeTickets", wheelPanel.transform, "ui.wheel.freetickets", () => gc.UI_OnRewardedVideoButtonClick(1));
        // A null label key gives this button no label; clicks go to the wheel's OnSecretFound.
        MakeButton("Secret", wheelPanel.transform, null, wheel.OnSecretFound);

        // Gift panel.
        UIGroupController giftPanel = Panel("GiftPanel", canvas, false);
        GiftController gift = giftPanel.gameObject.AddComponent<GiftController>();
        gift.gameController = gc;
        gift.GiftPanel = Ui("GiftBox", giftPanel.transform);
        // The closed, opened and top gift parts are children of the gift box object. The lights
        // and click block are direct children of the panel.
        gift.Gift_Close = Ui("GiftClosed", gift.GiftPanel.transform);
        gift.Gift_Open = Ui("GiftOpened", gift.GiftPanel.transform);
        gift.Gift_Top = Ui("GiftTop", gift.GiftPanel.transform);
        gift.light = Ui("GiftLight", giftPanel.transform);
        gift.OpenLight = Ui("GiftOpenLight", giftPanel.transform).AddComponent<Image>();
        gift.ClickBlock = Ui("GiftClickBlock", giftPanel.transform);
        gift.ClickBlock.AddComponent<Image>();
        // The click block has an Image and starts inactive.
        gift.ClickBlock.SetActive(false);
        gift.animator = giftPanel.gameObject.AddComponent<Animator>();
        gift.stars = Ui("GiftStars", giftPanel.transform).AddComponent<ParticleSystem>();
        gift.Text_GiftNum = Label("GiftNum", giftPanel.transform, null);
        gift.Button_Open = MakeButton("GiftOpen", giftPanel.transform, "ui.gift.open", () => gc.UI_OnRewardedVideoButtonClick(3)).gameObject;
        // Get closes the gift panel, returns to the in-game panel and hides the background before
        // the gift controller's OnGetClick.
        gift.Button_Get = MakeButton("GiftGet", giftPanel.transform, "ui.gift.get", () => menus.giftPanel.Hide(), () => menus.ingame.Show(),
            () => menus.background.Hide(), gift.OnGetClick).gameObject;
        gift.Button_Continue = MakeButton("GiftContinue", giftPanel.transform, "ui.continue", gift.OnContinueClick, gc.HideGiftPanel).gameObject;

        // Game complete.
        UIGroupController completePanel = Panel("GameComplete", canvas, false);
        UIGameCompleteDialog complete = completePanel.gameObject.AddComponent<UIGameCompleteDialog>();
        complete.gameController = gc;
        complete.progressImage = Ui("Progress", completePanel.transform).AddComponent<Image>();
        complete.progressEmitter = Ui("ProgressEmitter", completePanel.transform);
        Label("ScoreCaption", completePanel.transform, "ui.gamecomplete.scorecaption");
        // Two formatters with the "{score}" format, each writing into its own unlocalized label.
        complete.scoreFormater = Formatter("RunScore", completePanel.transform, "{score}");
        complete.scoreFormaterBig = Formatter("RunScoreBig", completePanel.transform, "{score}");
        Text scoreLine = Label("ScoreLine", completePanel.transform, null);
        Label("BestCaption", completePanel.transform, "ui.gamecomplete.best");
        Text bestScore = Label("BestScore", completePanel.transform, null);
        // The new-record label is localized but starts inactive. It is the only item in the score
        // controller's newRecordVisualization.
        GameObject newRecord = Label("NewRecord", completePanel.transform, "ui.gamecomplete.newrecord").gameObject;
        newRecord.SetActive(false);
        Label("NextCharacter", completePanel.transform, "ui.gamecomplete.next");
        complete.percentFormater = Formatter("Percent", completePanel.transform, "{percent}%");
        complete.characterIcon = Ui("CharacterIcon", completePanel.transform).AddComponent<Image>();
        complete.characterName = Label("NewCharacterName", completePanel.transform, null);
        complete.characterOpenLockAnimation = complete.characterIcon.gameObject.AddComponent<Animator>();
        complete.lockGO = Ui("Lock", completePanel.transform);
        // The lock object is listed in hideWhenCharacterOpened. The progress image is hidden, and
        // the "all opened" label shown, when every character is opened.
        complete.hideWhenCharacterOpened = new[] { complete.lockGO };
        complete.hideWhenAllCharactersOpened = new[] { complete.progressImage.gameObject };
        complete.showWhenAllCharactersOpened = new[] { Label("AllOpened", completePanel.transform, "ui.gamecomplete.allopened").gameObject };
        // The unlock button calls OnLockButtonClick with false.
        complete.lockButton = MakeButton("Unlock", completePanel.transform, "ui.gamecomplete.unlock", () => complete.OnLockButtonClick(false));
        complete.unlockTipsText = Label("UnlockTip", completePanel.transform, "ui.gamecomplete.unlocktip");
        complete.randomad = completePanel.gameObject.AddComponent<RandomAd>();
        // RandomAd gets two banner objects to choose between.
        complete.randomad.adImage = new[] { Ui("AdBannerA", completePanel.transform), Ui("AdBannerB", completePanel.transform) };
        Label("TicketsCaption", completePanel.transform, "ui.lobby.tickets");
        // The "{tikets}" format is kept as written; the ticket visualization below receives this
        // control.
        Common.UITextFormatingControl completeTickets = Formatter("GameCompleteTickets", completePanel.transform, "{tikets}");
        Button completeAd = MakeButton("GameCompleteAd", completePanel.transform, "ui.gamecomplete.ad", () => gc.UI_OnRewardedVideoButtonClick(2));
        completeAd.gameObject.AddComponent<RotateAnim>();
        // The countdown script sits on the ad button itself, keyed "GameCompleteAdCountdown". The
        // same instance is given to the GameController.
        AdCountDownScript adCountdown = completeAd.gameObject.AddComponent<AdCountDownScript>();
        adCountdown.adKey = "GameCompleteAdCountdown";
        adCountdown.playIcon = completeAd;
        adCountdown.CountdownTextMesh = Label("AdCountdown", completePanel.transform, null);
        // The tip label is a child of the ad button. Its ShakeTips component has blockid set to 2.
        Label("AdTip", completeAd.transform, "ui.gamecomplete.adtip").gameObject.AddComponent<ShakeTips>().blockid = 2;
        MakeButton("Restart", completePanel.transform, "ui.gamecomplete.restart", () => gc.RestartGame(true));
        MakeButton("CompleteCharacters", completePanel.transform, "ui.lobby.characters", () => selectCharacter.OnClose_ReturnToGamecoplete(),
            () => selectCharacter.UI_OnShow(), () => menus.gameComplete.Hide(), () => menus.role.Show(), () => gc.SetAndroidBackParam(3));
        MakeButton("CompleteGifts", completePanel.transform, "ui.lobby.gifts", () => gc.ShowGiftPanel());
        MakeButton("CompleteLeaderboard", completePanel.transform, "ui.lobby.leaderboard", () => SkyNetController.ShowLeaderBoard());

        // Character list.
        UIGroupController rolePanel = Panel("CharacterList", canvas, false);
        selectCharacter = rolePanel.gameObject.AddComponent<UISelectCharacter>();
        selectCharacter.gameController = gc;
        // Content and base-line objects under the character panel. The prototype item and lines
        // below are built without a parent.
        selectCharacter.viewPortContent = Ui("Content", rolePanel.transform);
        selectCharacter.baseLineGroup = Ui("BaseLines", rolePanel.transform);
        selectCharacter.selectedCharacterIcon = Blank();
        selectCharacter.nonSelectedCharacterIcon = Blank();
        selectCharacter.contentPrefab = CharacterItem();
        selectCharacter.baseLineLeftPrefab = BaseLine("BaseLineLeft");
        selectCharacter.baseLineRightPrefab = BaseLine("BaseLineRight");
        MakeButton("CharactersClose", rolePanel.transform, "ui.close", gc.HideRole);

        // Shop.
        UIGroupController shopPanel = Panel("Shop", canvas, false);
        shop = shopPanel.gameObject.AddComponent<ShopController>();
        shop.gameController = gc;
        shop.purchasedCaptionLocalizationID = "ui.shop.purchased";
        // The restore button is kept on the shop and calls its RestorePurchases.
        shop.restorePurchaseBtn = MakeButton("Restore", shopPanel.transform, "ui.shop.restore", shop.RestorePurchases);
        // Each Product call builds one shop item under the shop panel. It pairs a local name that
        // Buy receives with the store product id. All four ids appear in StoreCatalog.
        shop.androidMarketIap = new[]
        {
            Product(shop, "stack_of_tickets", "ticket_stack", "Stack"),
            Product(shop, "pile_of_tickets", "ticket_pile", "Pile"),
            Product(shop, "heap_of_tickets", "ticket_heap", "Heap"),
            Product(shop, "remove_ads", "no_ads", "NoAds")
        };
        // iOS gets an empty product list rather than null.
        shop.iosMarketIap = new ShopController.ProductDescription[0];
        MakeButton("ShopClose", shopPanel.transform, "ui.close", gc.HideShop);

        // Dialogs, above the panels.
        UIDialogs dialogs = new UIDialogs();
        // The bool picks Yes/No buttons (true) or a single OK button (false), so only Information
        // has one button.
        dialogs.confirmation = Dialog("Confirmation", canvas, true);
        dialogs.information = Dialog("Information", canvas, false);
        dialogs.buyConfirmation = Dialog("BuyConfirmation", canvas, true);
        dialogs.unlockConfirmation = Dialog("UnlockConfirmation", canvas, true);

        // The FPS text is built after all the panels on the canvas.
        Text fps = Ui("FPS", canvas).AddComponent<Text>();
        HUDFPS hudFps = fps.gameObject.AddComponent<HUDFPS>();
        hudFps.fpsColors.normal = Color.green;
        hudFps.fpsColors.warning = Color.yellow;
        hudFps.fpsColors.critical = Color.red;

        // The inspector's values of the controllers.
        menus.lobby = lobby;
        menus.ingame = ingame;
        menus.gameComplete = completePanel;
        menus.background = backgroundPanel;
        menus.tutorial = tutorial;
        menus.fortuneWheel = wheelPanel;
        menus.giftPanel = giftPanel;
        menus.role = rolePanel;
        menus.shop = shopPanel;

        score.scoreTable = new List<ScoreEntry>();
        // Ten cumulative score costs, one per character. Entry 0 costs 0, and entry i gets the
        // name key "character." + i, so "character.9" costs 3000.
        int[] costs = { 0, 50, 150, 300, 500, 800, 1200, 1700, 2300, 3000 };
        for (int i = 0; i < costs.Length; i++)
        {
            ScoreEntry entry = new ScoreEntry();
            entry.scoreCost = costs[i];
            entry.openedIcon = Blank();
            entry.closedIcon = Blank();
            entry.nameLocalizationID = "character." + i;
            score.scoreTable.Add(entry);
        }
        score.scoreVisualization = new ScoreVisualization();
        score.scoreVisualization.scoreUIText = new[] { scoreText };
        // Empty arrays instead of null for the visualizations that have no TextMesh or formatter
        // targets.
        score.scoreVisualization.scoreTextMesh = new TextMesh[0];
        score.bestScoreVisualization = new ScoreVisualization();
        score.bestScoreVisualization.scoreUIText = new[] { bestScore };
        score.bestScoreVisualization.scoreTextMesh = new TextMesh[0];
        score.newRecordVisualization = new NewRecordVisualization();
        score.newRecordVisualization.items = new[] { newRecord };
        score.scoreVisualizationWithFormatter = new ScoreVisualizationWithFormatter();
        score.scoreVisualizationWithFormatter.items = new Common.UITextFormatingControl[0];
        score.scoreVisualizationWithLocalization = new ScoreVisualizationWithLocalization();
        // The game-complete score line is filled from the localized resource
        // "ui.gamecomplete.score".
        Common.UILocalizationTextFormatingControl line = new Common.UILocalizationTextFormatingControl();
        line.localizationResourceID = "ui.gamecomplete.score";
        line.textObject = scoreLine;
        score.scoreVisualizationWithLocalization.items = new[] { line };

        tickets.visualization = new TicketsController.TicketsVisualization();
        // Ticket counts go to the lobby's label and to the game-complete formatter.
        tickets.visualization.uiText = new[] { lobbyTickets };
        tickets.visualization.textMesh = new TextMesh[0];
        tickets.visualization.uiFormatedText = new[] { completeTickets };

        gc.playerController = player;
        gc.blocksGenerator = generator;
        gc.skinManager = skinManager;
        gc.socialManager = social;
        gc.menus = menus;
        gc.uiDialogs = dialogs;
        gc.canvasScaler = canvasGO.GetComponent<CanvasScaler>();
        gc.giftStar = giftStar;
        gc.giftFlash = giftFlash;
        gc.adCountdown = adCountdown;
        gc.googleplaySignInBtn = signIn.gameObject;
        gc.googleplaySignOutBtn = signOut.gameObject;
        // One Controllers object collects every controller built above and is handed to the
        // GameController as a unit.
        Controllers controllers = new Controllers();
        controllers.sounds = sounds;
        controllers.scoreController = score;
        controllers.collectObjectsProgressController = bonusBar;
        controllers.gameCompleteController = complete;
        controllers.selectCharacter = selectCharacter;
        controllers.countdownController = countdown;
        controllers.fortuneWheelController = wheel;
        controllers.tikectController = tickets;
        controllers.comboController = combo;
        controllers.shopController = shop;
        controllers.inGameController = ingameController;
        controllers.difficultyLevelsController = difficulty;
        controllers.screenShotController = screenShot;
        controllers.socialManager = social;
        controllers.giftController = gift;
        gc.controllers = controllers;

        // Built last so that every Label call has already added its entry.
        LocalizationController localization = new GameObject("Localization").AddComponent<LocalizationController>();
        // ToArray takes a copy, so labels made after this line would not be localized.
        localization.uiTexts = texts.ToArray();
        // The Play button and the logo get localized images as well, under their own keys.
        LocalizationUiButton playImage = new LocalizationUiButton();
        playImage.obj = play;
        playImage.key = "ui.lobby.play.image";
        localization.uiButtons = new[] { playImage };
        LocalizationUiImage logoImage = new LocalizationUiImage();
        logoImage.obj = logo;
        logoImage.key = "ui.lobby.logo";
        localization.uiImages = new[] { logoImage };
    }

    /// <summary>
    /// Each call makes a new 4 by 4 texture and a sprite over all of it. The pivot is centred at
    /// 100 pixels per unit, so the sprite is 0.04 units wide.
    /// </summary>
    static Sprite Blank()
    {
        return Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f), 100f);
    }

    /// <summary>
    /// A plain child object. With worldPositionStays false, its local position stays at zero under
    /// the parent.
    /// </summary>
    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Like Child, but with a RectTransform, so the object can be laid out on the canvas.
    /// </summary>
    static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Adds a 2D box collider with the given offset and size.
    /// </summary>
    static void Box(GameObject go, Vector2 offset, Vector2 size)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.offset = offset;
        box.size = size;
    }

    /// <summary>
    /// A label; with a key it is localized by the LocalizationController.
    /// </summary>
    static Text Label(string name, Transform parent, string key)
    {
        // Every label is a new UI object with a Text. With a non-null key it is also recorded in
        // texts; a null key leaves it unlocalized.
        Text text = Ui(name, parent).AddComponent<Text>();
        if (key != null)
        {
            LocalizationUiText item = new LocalizationUiText();
            item.obj = text;
            item.key = key;
            texts.Add(item);
        }
        return text;
    }

    /// <summary>
    /// The format string holds a placeholder for the controller that fills it, such as "{score}".
    /// The text target is an unlocalized label.
    /// </summary>
    static Common.UITextFormatingControl Formatter(string name, Transform parent, string format)
    {
        Common.UITextFormatingControl control = new Common.UITextFormatingControl();
        control.options = new Common.StringFormatOptions();
        control.options.format = format;
        control.textObject = Label(name, parent, null);
        return control;
    }

    /// <summary>
    /// Every button gets a blank image, which serves as its clickable graphic. A label key adds a
    /// child label named name + "Label". Each action in onClick is added as a listener in order,
    /// and none are added when the list is empty.
    /// </summary>
    static Button MakeButton(string name, Transform parent, string labelKey, params UnityAction[] onClick)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>().sprite = Blank();
        Button button = go.AddComponent<Button>();
        if (labelKey != null)
        {
            Label(name + "Label", go.transform, labelKey);
        }
        foreach (UnityAction action in onClick)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    /// <summary>
    /// A panel shown and hidden by its UIGroupController; all but the background start hidden.
    /// </summary>
    static UIGroupController Panel(string name, Transform parent, bool shown)
    {
        // The panel's CanvasGroup holds its state: alpha 1 and input on when shown, alpha 0 with
        // no interaction or raycasts when hidden.
        GameObject go = Ui(name, parent);
        CanvasGroup group = go.AddComponent<CanvasGroup>();
        group.alpha = shown ? 1f : 0f;
        group.interactable = group.blocksRaycasts = shown;
        return go.AddComponent<UIGroupController>();
    }

    /// <summary>
    /// Dialogs are hidden panels with a caption, a message and Yes or OK. No is added only when
    /// hasNo is true.
    /// </summary>
    static ConfirmationDialogController Dialog(string name, Transform parent, bool hasNo)
    {
        UIGroupController panel = Panel(name, parent, false);
        ConfirmationDialogController dialog = panel.gameObject.AddComponent<ConfirmationDialogController>();
        dialog.caption = Label(name + "Caption", panel.transform, null);
        dialog.message = Label(name + "Message", panel.transform, null);
        // The first button's label key is "ui.yes" when there is a No button and "ui.ok" when
        // there is not; both versions call OnYesSelected.
        MakeButton(name + "Yes", panel.transform, hasNo ? "ui.yes" : "ui.ok", dialog.OnYesSelected);
        if (hasNo)
        {
            MakeButton(name + "No", panel.transform, "ui.no", dialog.OnNoSelected);
        }
        return dialog;
    }

    /// <summary>
    /// Builds the shop entry and its UI. For "stack_of_tickets" with item name "Stack", the objects
    /// are "ItemStack", "StackTitle" and so on. The localized keys are "ui.shop.stack_of_tickets"
    /// and "ui.shop.stack_of_tickets.completed".
    /// </summary>
    static ShopController.ProductDescription Product(ShopController shop, string name, string marketId, string itemName)
    {
        ShopController.ProductDescription product = new ShopController.ProductDescription();
        product.name = name;
        product.marketID = marketId;
        product.completedLocalizationID = "ui.shop." + name + ".completed";
        // Items are parented to the shop controller's transform, which is the shop panel.
        GameObject item = Ui("Item" + itemName, shop.transform);
        Label(itemName + "Title", item.transform, "ui.shop." + name);
        product.shopItem = item.AddComponent<ShopItem>();
        product.shopItem.title = Label(itemName + "TitleText", item.transform, null);
        product.shopItem.description = Label(itemName + "Description", item.transform, null);
        product.shopItem.price = Label(itemName + "Price", item.transform, null);
        // The lambda captures name, so each Buy button passes its own product name.
        MakeButton("Buy" + itemName, item.transform, "ui.shop.buy", () => shop.Buy(name));
        return product;
    }

    /// <summary>
    /// A cell of the field: tagged, on the field layer, with its top as a thin trigger.
    /// </summary>
    static GameObject Cell(string name, string tag, ObjectsPool.ObjPoolType type)
    {
        // Created inactive before components are added. The object stays off until the pool or the
        // caller activates it, as Build does for the start block.
        GameObject go = new GameObject(name, typeof(SpriteRenderer));
        go.SetActive(false);
        go.tag = tag;
        go.layer = FieldLayer;
        // The collider is 0.8 wide and 0.1 tall, centred CellTop above the pivot.
        Box(go, new Vector2(0f, CellTop), new Vector2(0.8f, 0.1f));
        go.AddComponent<ObjectPoolType>().objType = type;
        return go;
    }

    static GameObject Pickup(string name, string tag, ObjectsPool.ObjPoolType type)
    {
        // A Cell with a BonusBlockController. The pickup sprite is a child that the controller is
        // given.
        GameObject go = Cell(name, tag, type);
        BonusBlockController bonus = go.AddComponent<BonusBlockController>();
        bonus.pickup = Child("Pickup", go.transform);
        bonus.pickup.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// A chui stands on its cell: landing on its head kills it; its mouth bites the neighbouring cell it faces.
    /// </summary>
    static GameObject Chui(string name, ObjectsPool.ObjPoolType type, float facing)
    {
        // Its 0.8 by 0.5 body box is on the field layer, centred on its pivot. The two zones are
        // children on the kill-zone layer.
        GameObject go = new GameObject(name, typeof(SpriteRenderer), typeof(Animator));
        go.SetActive(false);
        go.tag = "Enemy";
        go.layer = FieldLayer;
        Box(go, Vector2.zero, new Vector2(0.8f, 0.5f));
        go.AddComponent<ChuiController>();
        go.AddComponent<ObjectPoolType>().objType = type;
        // The head is 0.8 wide over the chui, tagged "MonsterKillZone", and has a MonsterKillZone
        // component.
        GameObject head = KillZone("Head", "MonsterKillZone", go.transform, 0f, 0.8f);
        head.AddComponent<MonsterKillZone>();
        // The mouth is 0.4 wide, placed facing units to the side and tagged "PlayerKillZone".
        KillZone("Mouth", "PlayerKillZone", go.transform, facing, 0.4f);
        return go;
    }

    static GameObject Killer(string name, ObjectsPool.ObjPoolType type)
    {
        // Built like a chui's body, but with a one-sprite Skin and no animator.
        GameObject go = new GameObject(name, typeof(SpriteRenderer));
        go.SetActive(false);
        go.tag = "Enemy";
        go.layer = FieldLayer;
        Box(go, Vector2.zero, new Vector2(0.8f, 0.5f));
        go.AddComponent<Skin>().sprites = new[] { Blank() };
        go.AddComponent<KillerController>();
        go.AddComponent<ObjectPoolType>().objType = type;
        // The blade spans the killer's full 0.8 width, tagged "PlayerKillZone".
        KillZone("Blade", "PlayerKillZone", go.transform, 0f, 0.8f);
        return go;
    }

    /// <summary>
    /// A zone is 0.1 tall at local height CellTop, level with a cell top. Its x and width come from
    /// the caller.
    /// </summary>
    static GameObject KillZone(string name, string tag, Transform parent, float x, float width)
    {
        GameObject zone = Child(name, parent);
        zone.tag = tag;
        zone.layer = KillZoneLayer;
        zone.transform.localPosition = new Vector3(x, CellTop, 0f);
        Box(zone, Vector2.zero, new Vector2(width, 0.1f));
        return zone;
    }

    /// <summary>
    /// An inactive prototype for the character list. Its character image is a button, and the
    /// lock's button is not interactable.
    /// </summary>
    static GameObject CharacterItem()
    {
        GameObject item = new GameObject("CharacterItem", typeof(RectTransform));
        item.SetActive(false);
        UICharacterPreviewController preview = item.AddComponent<UICharacterPreviewController>();
        preview.baseObj = Ui("Base", item.transform);
        preview.baseObj.AddComponent<Image>();
        preview.character = Ui("Character", item.transform);
        preview.character.AddComponent<Image>();
        preview.character.AddComponent<Button>();
        preview.lockObj = Ui("CharacterLock", item.transform);
        preview.lockObj.AddComponent<Image>();
        preview.lockObj.AddComponent<Button>().interactable = false;
        preview.charName = Ui("CharacterName", item.transform).AddComponent<Text>();
        preview.textToComplete = Ui("CharacterPercent", item.transform).AddComponent<Text>();
        return item;
    }

    /// <summary>
    /// An inactive base-line prototype with an image, made for both the left and the right line.
    /// </summary>
    static GameObject BaseLine(string name)
    {
        GameObject line = new GameObject(name, typeof(RectTransform), typeof(Image));
        line.SetActive(false);
        return line;
    }
}
