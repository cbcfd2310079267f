/*
 * Program calls Register before it loads the splash scene, so both builders are known by name
 * before either is needed; the mixer is put in the resource registry at that point too. Each
 * builder creates objects through the helpers at the end: Obj for plain objects, Ui for objects
 * with a RectTransform, and Label, Img, Btn and Box built on top of those. It then sets the
 * components' public fields directly, so each script starts with its references already filled in.
 * Templates go through Prefab, which hands them to the engine and, when given a path, also
 * registers them to be loaded by that path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as the engine's editor would have saved them: objects,
/// components, field values, prefabs and button wiring that the scripts read. Art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Main is both a registered scene name and the levelName handed to the splash controller, so
    /// changing the constant changes both together.
    /// </summary>
    public const string Splash = "Splash", Main = "Main";

    public static void Register()
    {
        Engine.RegisterScene(Splash, BuildSplash);
        Engine.RegisterScene(Main, BuildMain);
        // Registered once, so both scenes share the mixer and its volume.
        Resources.Register("Audio/MainMixer", new AudioMixer());
    }

    static void BuildSplash()
    {
        // The tag MainCamera matters because Commands.Show projects positions through Camera.main.
        Obj("Main Camera", null, "MainCamera", new Vector3(0, 0, -10)).AddComponent<Camera>();
        var splash = Obj("Splash");
        splash.AddComponent<SplashScreenController>().levelName = Main;
        splash.AddComponent<AudioSource>().clip = Clip("Music/splash");
        splash.AddComponent<SplashAudioPlayer>();
        // Ui creates the canvas inline, and the logo is its only child.
        Img("Logo", Ui("Canvas", null), Spr("UI/logo"));
    }

    static void BuildMain()
    {
        // Camera, background and the objects the scripts find by name or tag.
        var cam = Obj("Main Camera", null, "MainCamera", new Vector3(0, 0, -10));
        // A half-height of 5 makes the view run from y -5 to 5. A 9:16 portrait frame is then 10 ×
        // 9 / 16 = 5.625 wide, which is the width given to the playground and to the DJ's
        // collider.
        cam.AddComponent<Camera>().orthographicSize = 5;
        cam.AddComponent<CameraShake>();
        // Kept in a local because its overlay image is only created further down, under the
        // canvas.
        var flash = cam.AddComponent<DamagedFlash>();

        var background = Obj("Background");
        background.AddComponent<SpriteRenderer>().sprite = Spr("Background/background");
        background.AddComponent<SpriteAdapter>();
        // Looping, so the background particles keep running until something stops them.
        var backgroundPS = Obj("Background_PS").AddComponent<ParticleSystem>();
        backgroundPS.loop = true;
        var music = Obj("Music_Player").AddComponent<AudioSource>();
        music.clip = Clip("Music/main");

        // Its top edge, y = -3 + 4 / 2 = -1 (pixel y 768), is where creeps get through and swipes let go.
        var playground = Obj("Playground", null, "Playground", new Vector3(0, -3, 0));
        // Placed at y -3 with a height of 4, it covers y -5 to -1 and x -2.8125 to 2.8125, which
        // is the lower part of the view.
        playground.transform.localScale = new Vector3(5.625f, 4, 1);
        var generator = playground.AddComponent<PowerUpGenerator>();
        generator.powerUpNuke = PowerUp("Bomb", "nuke");
        generator.powerUpFreeze = PowerUp("Freeze", "freeze");
        generator.powerUpLife = PowerUp("Life", "life_coin");
        // The three weights add up to 30 + 30 + 40 = 100.
        generator.probabilityNuke = 30;
        generator.probabilityFreeze = 30;
        generator.probabilityLife = 40;

        // The collider is 0.8 high around y -4.6, so it spans y -5.0 to -4.2. Its top edge is at
        // the same height as the power-up slots.
        var dj = Obj("DJ", null, "Player", new Vector3(0, -4.6f, 0));
        Box(dj, 5.625f, 0.8f);
        dj.AddComponent<HitManager>();
        var djTable = Obj("DJ_Table", dj);
        djTable.AddComponent<Animator>();
        var dancers = new List<GameObject>();
        // Counts from 1 so the names read Dancer_1 and Dancer_2, which is why the list is indexed
        // with i - 1.
        for (int i = 1; i <= 2; i++)
        {
            dancers.Add(Obj("Dancer_" + i, dj));
            dancers[i - 1].AddComponent<Animator>();
        }

        var manager = Obj("Game Manager");
        // All of these components share one object, and the buttons below call into them.
        var gm = manager.AddComponent<GameManager>();
        var bosses = manager.AddComponent<BossController>();
        var challenges = manager.AddComponent<ChallengesManager>();
        var store = manager.AddComponent<StoreItemManager>();
        var login = manager.AddComponent<PlayFabLogin>();
        manager.AddComponent<AudioSource>();
        var services = manager.AddComponent<GameServices>();
        var iap = Obj("IAP Manager").AddComponent<IAPManager>();
        var remotes = Obj("Debug").AddComponent<DebugRemotes>();

        // UI
        var canvas = Ui("Canvas", null);
        // Starting fully clear means DamagedFlash.Update, which only fades while alpha is above 0,
        // does nothing until TookDamage tints the overlay.
        flash.flashImage = Img("Flash", canvas);
        flash.flashImage.color = Color.clear;

        var panel = Ui("Score_Panel", canvas, "Score_Panel");
        var player = panel.AddComponent<Player>();
        var combo = panel.AddComponent<ComboController>();
        // Only the GameObject is kept, because the Play button and the Player show and hide the
        // score text as a whole.
        var scoreTxt = Label("Score_txt", panel, "0").gameObject;
        var waveTxt = Label("Wave_Txt", canvas, "");
        var waveAnimator = waveTxt.gameObject.AddComponent<Animator>();
        waveAnimator.AddBool("menuIsActive");

        // The two slots mirror each other at x -2.2 and x 2.2, and each is tied to its own tag.
        Slot("PowerUp_Left", "PowerUpLeftSlot", "Slot_Left_Img", -2.2f, player);
        Slot("PowerUp_Right", "PowerUpRightSlot", "Slot_Right_Img", 2.2f, player);
        Btn("SoundOn_Btn", canvas, gm.OnClickMute).GetComponent<Image>().sprite = Spr("Buttons/sound_on_btn");

        var menu = Ui("Menu_UI", canvas);
        var coinsUI = Ui("Coins_UI", canvas);
        // The shop and the login pop-up start inactive, and only their menu buttons switch them
        // on.
        var shop = Ui("Shop", canvas, active: false);
        var popUp = Ui("Login_PopUp", canvas, active: false);
        // A UnityEvent calls its listeners in the order they were added. The game manager's play
        // handler runs first, then the health reset and the wave-text animation, and last the
        // score text is shown while the menu and coin UI are hidden.
        Btn("Play_Btn", menu, gm.OnClickPlay, player.ResetHelth, player.OnClicPlayAnimWavetext,
            () => scoreTxt.SetActive(true), () => menu.SetActive(false), () => coinsUI.SetActive(false));
        Btn("Web_Btn", menu, gm.OnClickWebLink);
        Btn("Music_Btn", menu, gm.OnClickBandcampLink);
        Btn("Shop_Btn", menu, () => shop.SetActive(true));
        // The pop-up is activated before DisplayPopUpContent runs, so that method works on a
        // pop-up that is already visible.
        Btn("Account_Btn", menu, () => popUp.SetActive(true), login.DisplayPopUpContent);
        Btn("Leaderboard_Btn", menu, services.OnShowLeaderboard);
        Btn("Achievements_Btn", menu, services.OnShowAchievements);

        // Challenges panel, in the menu.
        var challengesPanel = Ui("Challenges_Panel", menu);
        var scroll = Ui("Challenges_ScrollView", challengesPanel).AddComponent<ScrollRect>();
        var content = Ui("Challenges_Content", scroll.gameObject);
        content.AddComponent<ScrollViewLocked>();
        // The cast works because Ui always adds a RectTransform.
        scroll.content = (RectTransform)content.transform;
        var adButton = Btn("Ad_Btn", challengesPanel, challenges.OnAdClick);
        Label("Reward", adButton.gameObject, "20");
        var adTimer = Label("Ad_Timer_Txt", adButton.gameObject, "Watch Ads");
        // RefreshItemsLocal is added second, so the shared coin counter is rewritten from the
        // saved Coins value after the 100 coins are added.
        var fbGift = Btn("FbGift_Btn", challengesPanel, () => challenges.AddFbLoginCoins(100), store.RefreshItemsLocal).gameObject;
        Btn("Cheat1_Btn", challengesPanel, () => challenges.CheatMode(1));
        Btn("Cheat2_Btn", challengesPanel, () => challenges.CheatMode(2));
        var badge = Img("Challenge_Badge", challengesPanel).gameObject;
        // The challenge badge starts hidden.
        badge.SetActive(false);
        var notifFolder = Ui("Notif_Folder", canvas);

        // Coins, best score and the end-of-game coin count.
        player.coinsTxt = Label("Coins_Txt", coinsUI, "0");
        // Commands.Show turns the line break into a space, so this label prints as "HighScore_Txt:
        // BEST 0".
        player.highScore = Label("HighScore_Txt", coinsUI, "BEST\n0");
        player.subCoinsTxt = Label("SubCoins_Txt", coinsUI, "0").gameObject;
        player.subCoinsTxt.SetActive(false);
        var coinsAnim = Ui("Coins_Anim", coinsUI);
        coinsAnim.AddComponent<AudioSource>().clip = Clip("SFX/coin");

        // Second chance, the panel shown after its ad, and the end menu.
        var second = Ui("SecondChance_Menu", canvas, active: false);
        Label("SecondChance_Txt", second, "CONTINUE?");
        Ui("ProgressBar", second).AddComponent<Scrollbar>();
        // The price label is a child of the coin button, so it shows and hides together with the
        // button.
        player.coin_Btn = Btn("Coin_Btn", second, player.payToContinue);
        player.continueCoinsAmount = Label("Continue_Price_Txt", player.coin_Btn.gameObject, "50");
        player.or_Txt = Label("Or_Txt", second, "OR");
        player.watchAds_Btn = Btn("WatchAds_Btn", second, player.watchAdsToContinue);
        Btn("Close_SecondChance_Btn", second, player.closeSecondChanceMenu);
        var replayPanel = Ui("Replay_Panel", canvas, active: false);
        Label("Replay_Txt", replayPanel, "RESUME");
        // The listeners run in order, so the panel is hidden only after OnWatchAds(true) has been
        // called.
        player.replay_Btn = Btn("Replay_Btn", replayPanel, () => player.OnWatchAds(true), () => replayPanel.SetActive(false));
        var endMenu = Ui("End_Menu", canvas, active: false);
        Label("End_Title_Txt", endMenu, "GAME OVER");
        player.endCurrentScore = Label("End_Score_Txt", endMenu, "0");

        // Shop: tabs, coin packs, no-ads, restore and the like tile.
        var shopController = shop.AddComponent<ShopController>();
        // It starts on the coins list (set a few lines below), which matches the coins tab being
        // the first one built.
        var shopScroll = shop.AddComponent<ScrollRect>();
        shopController.shopMenu_Img = Img("Shop_Tabs", shop);
        shopController.coinsMenu_Sprite = Spr("Shop/tabs_coins");
        shopController.vinylsMenu_Sprite = Spr("Shop/tabs_vinyls");
        shopController.musicsMenu_Sprite = Spr("Shop/tabs_musics");
        Btn("Coins_Tab_Btn", shop, shopController.selectCoinsView);
        Btn("Vinyls_Tab_Btn", shop, shopController.selectVinylsView);
        Btn("Musics_Tab_Btn", shop, shopController.selectMusicsView);
        Btn("Close_Shop_Btn", shop, () => shop.SetActive(false));
        var coinsList = Ui("Coins_List", shop);
        shopController.rtCoins = (RectTransform)coinsList.transform;
        shopController.rtVinyls = (RectTransform)Ui("Vinyls_List", shop).transform;
        shopController.rtMusics = (RectTransform)Ui("Musics_List", shop).transform;
        shopScroll.content = shopController.rtCoins;
        // One coin counter, above the menu and the shop, for the Player, the store and the purchases.
        store.coinsTxt = iap.txtCoinsAmount = player.coinsTxt;
        // These three arrays run in parallel: index i pairs a product id with its display name and
        // coin amount, and each must hold five entries for the loop below.
        string[] packIds = { "fistful_coins", "pouch_coins", "bucket_coins", "chest_coins", "wagon_coins" };
        string[] packNames = { "FISTFUL OF COINS", "POUCH OF COINS", "BUCKET OF COINS", "CHEST OF COINS", "WAGON OF COINS" };
        string[] packAmounts = { "100", "250", "600", "1500", "4000" };
        for (int i = 0; i < 5; i++)
        {
            // Copying into loop locals gives each lambda its own id, so pack 3 buys bucket_coins
            // and not the last value of the array. The number n runs from "1" to "5".
            string id = packIds[i], n = (i + 1).ToString();
            var pack = Btn("Pack" + n + "_Btn", coinsList, () => iap.BuyConsumable(id)).gameObject;
            // The IAP manager's fields are reached by name through reflection, for example
            // IAPCoins1 to IAPCoins5. A name with no matching public field makes GetField return
            // null, and Set then throws.
            Set(iap, "IAPCoins" + n, Label("Pack" + n + "_Price_Txt", pack, "-"));
            Set(iap, "txtCoinsPack" + n, Label("Pack" + n + "_Name_Txt", pack, packNames[i]));
            Set(iap, "amountCoinsPack" + n, Label("Pack" + n + "_Amount_Txt", pack, packAmounts[i]));
        }
        // One button is shared by the game manager and the IAP manager.
        gm.noAdsButton = iap.btnNoAds = Btn("NoAds_Btn", coinsList, iap.BuyNonConsumable);
        Btn("Restore_Btn", coinsList, iap.RestorePurchases);
        var likeTile = Ui("Like_Tile", coinsList);
        var facebook = likeTile.AddComponent<FacebookController>();
        facebook.facebook_Shop_UI = likeTile.transform;
        facebook.coinsFromWA = 20;
        facebook.coinsFromFB = 10;
        Img("Like_Icon", likeTile, Spr("Shop/like_icon"));
        Label("Like_Reward_Txt", likeTile, "+ 10");
        var likeButton = Btn("Like_Btn", likeTile, facebook.OnClickWebLink);
        var likeLabel = Label("Like_Label", likeButton.gameObject, "Like");
        // The label is shifted 20 pixels right inside its button.
        likeLabel.rectTransform.anchoredPosition = new Vector2(20, 0);
        var pressed = likeButton.gameObject.AddComponent<ButtonPressedController>();
        // Hands the pressed-state component the label it moves, by diffY pixels.
        pressed.buttonTxt = likeLabel;
        pressed.diffY = 10;

        // Sign-in pop-up.
        login.popUp = popUp;
        // Of the three login states, only Not_Connected starts active.
        login.alreadyConnected = Ui("Already_Connected", popUp, active: false);
        Label("Already_Connected_Txt", login.alreadyConnected, "CONNECTED");
        login.notConnected = Ui("Not_Connected", popUp);
        Label("Not_Connected_Txt", login.notConnected, "SIGN IN TO KEEP YOUR COINS");
        Btn("Login_Btn", login.notConnected, login.StartLogin);
        Btn("Refuse_Btn", login.notConnected, login.RefuseLogin);
        login.connectionError = Ui("Connection_Error", popUp, active: false);
        Label("Connection_Error_Txt", login.connectionError, "CONNECTION ERROR");
        Btn("Close_Login_Btn", popUp, () => popUp.SetActive(false));

        var debugUI = Ui("Debug_UI", canvas);
        Label("Debug_Txt", debugUI, "");
        remotes.debug_UI = debugUI.transform;

        // Hearts, combo texts and the rest of the Player's and ComboController's fields.
        player.emptyHeart = Spr("UI/heart_empty");
        player.fullHeart = Spr("UI/heart_full");
        // All five hearts start with the empty sprite. Show counts only active hearts showing
        // fullHeart, so it reports "hearts: 0" until the Player fills some of them.
        player.hearts = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            player.hearts[i] = Img("Heart_" + (i + 1), panel, player.emptyHeart);
        }
        player.gameManager = gm;
        player.secondChance_Menu = second;
        // A mid grey at full opacity.
        player.freezeColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        player.scoreTxt = scoreTxt;
        player._menuUI = menu;
        player._coinsUI = coinsUI;
        // The coin Image is built with no parent and passed as a template with no path, so it is
        // never registered for loading by path.
        player.coinsPrefab = Prefab(null, Img("Coin", null, Spr("UI/coin")).gameObject);
        player.parentSubCoins = coinsAnim.transform;
        player.coinsDestination = player.coinsTxt.transform;
        player.waveTxt = waveTxt;
        player.CoinsAnimationSpeed = 2;
        player.waveText_Animator = waveAnimator;
        player.playerHitSound = Clip("SFX/player_hit");
        player.gameOverSound = Clip("SFX/game_over");

        var comboTxt = Label("Combo_Txt", panel, "");
        // Shifted 300 pixels left of the panel's centre.
        comboTxt.rectTransform.anchoredPosition = new Vector2(-300, 0);
        combo.comboGameObject = comboTxt.gameObject;
        combo.showComboTxtTime = 1;
        // A straight line from 0 to 1 across one second, the same span as showComboTxtTime.
        combo.showComboTxtCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        combo.comboTimeOut = 1.5f;
        combo.comboTxt = "COMBO";
        combo.addScoreText_Anim = Label("AddScore_Txt", panel, "").gameObject;
        combo.addScoreText_Anim.SetActive(false);
        combo.speed = 30;
        // The colour stays white while alpha falls from 1 to 0, so the added-score text fades out.
        combo.addScoreText_Anim_Gradient = new Gradient();
        combo.addScoreText_Anim_Gradient.SetKeys(
            new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) },
            new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(0, 1) });

        // Game Manager's components.
        gm.comboController = combo;
        // The game manager gets a template here, not a live object in the scene.
        gm.gameController = GameControllerPrefab();
        gm.playGround = playground;
        gm.MusicPlayer = music;
        gm.endMenuUI = endMenu;
        // A parentless UI object tagged Tutorial that carries its own Text and becomes a template
        // with no path.
        var tutorial = Ui("Tutorial", null, "Tutorial");
        tutorial.AddComponent<Text>().text = "SWIPE UP TO THROW A VINYL";
        gm.tutorialPrefab = Prefab(null, tutorial);
        gm.loginPopUp = popUp;
        gm.backgroundPS = backgroundPS;
        gm.listDanceurs = dancers;
        gm.djTable = djTable;
        // Each entry holds two hex colours separated by a semicolon.
        gm.colors = new[] { "#FF0000;#0000FF", "#00FF00;#FFFF00", "#FF00FF;#00FFFF" };
        // 500 ms is half a second.
        gm.timeToChargeVinylInMilliSecond = 500;
        gm.powerOfBigVinyl = 3;
        gm.nbOfUstAtLevelOne = 6;
        gm.firstLevelIpod = 3;
        gm.firstLevelPC = 5;
        gm.timeIntervalCreep = 0.6f;
        gm.additionalTimeByCreepPackageCount = 0.2f;
        gm.bossWaveMinusWaveCreep = 2;

        // A single laser template, with no path, is shared by all four bosses.
        var lazer = Obj("Lazer", null, "Lazer");
        lazer.AddComponent<SpriteRenderer>().sprite = Spr("Boss/lazer");
        lazer.AddComponent<LazerController>().speed = 3;
        Box(lazer, 0.2f, 0.6f);
        Prefab(null, lazer);
        bosses.allBoss = new[] { Boss("Smartphone", lazer), Boss("Hifi", lazer), Boss("Dancer", lazer), Boss("Guetta", lazer) };
        bosses.waveBetweenBoss = 5;

        challenges.notifTime = 2;
        // The notification is an Image with a child Text named "Text", made into a template.
        var notif = Img("Notification", null).gameObject;
        Label("Text", notif, "");
        challenges.notifPrefab = Prefab(null, notif);
        challenges.notifFolder = notifFolder.transform;
        challenges.coinsAnimStart = adButton.transform;
        challenges.notifChallenge = badge;
        challenges.fbGift = fbGift;
        challenges.scoreToActivePopup = 100;
        challenges.challengeGoingPrefab = ChallengePrefab("Challenge_Going", true);
        challenges.challengeCompletePrefab = ChallengePrefab("Challenge_Complete", false);
        challenges.challengeHolder = content.transform;
        // These two lists are matched by index: the ad button goes with its timer and the like
        // button with its label.
        challenges.adButtons = new List<Button> { adButton, likeButton };
        challenges.adTimers = new List<Text> { adTimer, likeLabel };
        // 0 h, 5 min and 0 s, which comes to 300 seconds in total.
        challenges.hours = 0;
        challenges.minutes = 5;
        challenges.seconds = 0;

        // Prefabs the scripts load by path.
        Prefab("Creeps/Mp3_Creep", Creep("Mp3_Creep", 1, "usbkey"));
        Prefab("Creeps/Ipod_Creep", Creep("Ipod_Creep", 3, "ipod0000"));
        Prefab("Creeps/Computer_Creep", Creep("Computer_Creep", 5, "computer0000"));
        var vinyl = Obj("vinyl", null, "Vinyl");
        vinyl.AddComponent<SpriteRenderer>().sprite = Spr("Vinyl/vinyl");
        vinyl.AddComponent<VinylController>().speed = 12;
        Box(vinyl, 0.6f, 0.6f);
        vinyl.AddComponent<HitManager>();
        Prefab("vinyl", vinyl);
        // Empty objects registered so that loading these paths still finds something.
        Prefab("vinyl_charge", Obj("vinyl_charge"));
        Prefab("vinyl_loaded", Obj("vinyl_loaded"));
        foreach (var name in new[] { "fx_particle_vinyle", "Pop_Particle System" })
        {
            var fx = Obj(name);
            fx.AddComponent<ParticleSystem>().loop = true;
            Prefab(name, fx);
        }
        // These effects last 0.5 s and each carries a ParticleSystemDestroyer.
        foreach (var name in new[] { "Depth_PartSys", "creep_explosion", "LazerDestroyedParticles" })
        {
            var fx = Obj(name);
            fx.AddComponent<ParticleSystem>().duration = 0.5f;
            fx.AddComponent<ParticleSystemRenderer>();
            fx.AddComponent<ParticleSystemDestroyer>();
            Prefab(name, fx);
        }
    }

    /// <summary>
    /// The WaveManager and GameController share one object. The nuke wave is a separate template
    /// held in a WaveManager field.
    /// </summary>
    static GameObject GameControllerPrefab()
    {
        var controller = Obj("GameController", null, "GameController");
        var waves = controller.AddComponent<WaveManager>();
        controller.AddComponent<GameController>();
        controller.AddComponent<AudioSource>();
        waves.nukeSound = Clip("SFX/nuke");
        waves.freezeSound = Clip("SFX/freeze");
        var nuke = Obj("Nuke_Wave");
        nuke.AddComponent<Animator>();
        waves.nukeWave = Prefab(null, nuke);
        waves.speed = 0.8f;
        waves.delayNukeWave = 0.5f;
        // Bounds of 3 and 6 creeps.
        waves.minCreeps = 3;
        waves.maxCreeps = 6;
        return Prefab(null, controller);
    }

    /// <summary>
    /// Built with Ui, so each creep has a RectTransform. The Creep tag is what makes Commands.Show
    /// list it.
    /// </summary>
    static GameObject Creep(string name, float life, string sprite)
    {
        var creep = Ui(name, null, "Creep");
        creep.AddComponent<SpriteRenderer>().sprite = Spr("Creeps/" + sprite);
        Box(creep, 1, 1);
        creep.AddComponent<AudioSource>();
        var path = creep.AddComponent<PathFindingCreep>();
        path.life = life;
        path.speedMultiplier = 1;
        path.frozenSprite = Spr("Creeps/frozen");
        HealthBars(creep);
        // Only an exact name match adds the extra animated sprite, so only the Mp3 template gets
        // one.
        if (name == "Mp3_Creep")
        {
            path.mp3GameObject = Obj("Mp3_Sprite", creep);
            path.mp3GameObject.AddComponent<SpriteRenderer>().sprite = Spr("Creeps/usbkey");
            path.mp3GameObject.AddComponent<Animator>();
        }
        return creep;
    }

    // The boss part is smaller than 2 high: its lower edge, local y minus half the height, must
    // stay above the playground's top edge (-1), or it counts as through at once.
    static GameObject Boss(string name, GameObject lazer)
    {
        // The root is tagged Boss and its part is tagged Creep, so Show lists a boss as
        // "Boss_Creep_1(Clone) at X Y".
        var root = Obj("Boss_" + name, null, "Boss");
        // Named as WaveManager.AddScoreCreep scores a boss; PathFindingCreep.name names the boss.
        var part = Ui("Boss_Creep_1(Clone)", root, "Creep");
        ((RectTransform)part.transform).sizeDelta = new Vector2(1.5f, 1.5f);
        var animator = part.AddComponent<Animator>();
        animator.AddBool("attack", "boss_attack");
        animator.AddBool("attack2", "boss_attack2");
        animator.AddBool("hit", "boss_hit");
        animator.AddExit("boss_hit", "boss_attack");
        part.AddComponent<SpriteRenderer>().sprite = Spr("Boss/" + name.ToLowerInvariant());
        // The 1.5 collider matches the part's sizeDelta.
        Box(part, 1.5f, 1.5f);
        part.AddComponent<AudioSource>();
        var path = part.AddComponent<PathFindingCreep>();
        path.sort = PathFindingCreep.objectsSorts.boss;
        path.name = name;
        path.life = 6;
        path.speedMultiplier = 1;
        path.attackWaitTime = 1;
        path.lazerPrefab = lazer;
        path.frozenSprite = Spr("Boss/frozen");
        HealthBars(part);
        // Placed one unit below the part's centre.
        Ui("Lazer_Start_Pos_1", part).transform.localPosition = new Vector3(0, -1, 0);
        return Prefab(null, root);
    }

    /// <summary>
    /// Each bar's sprite path is its object name in lower case, for example Creeps/healthbar_bg.
    /// Both bars start hidden.
    /// </summary>
    static void HealthBars(GameObject creep)
    {
        foreach (var name in new[] { "HealthBar", "HealthBar_BG" })
        {
            var bar = Obj(name, creep);
            bar.AddComponent<SpriteRenderer>().sprite = Spr("Creeps/" + name.ToLowerInvariant());
            bar.SetActive(false);
        }
    }

    /// <summary>
    /// The template is tagged PowerUp and paired with its name. Its speed curve falls from 1 to 0
    /// over the first half second.
    /// </summary>
    static PowerUpGenerator.PowerUp PowerUp(string name, string sprite)
    {
        var powerUp = Obj("PowerUp_" + name, null, "PowerUp");
        powerUp.AddComponent<SpriteRenderer>().sprite = Spr("PowerUps/" + sprite);
        var controller = powerUp.AddComponent<PowerUpController>();
        controller.speedCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0));
        controller.speed = 1;
        controller.lifeTime = 6;
        controller.animLiveTime = 0.5f;
        return new PowerUpGenerator.PowerUp { name = name, prefab = Prefab(null, powerUp) };
    }

    /// <summary>
    /// Only the in-progress variant gets the progress bar with its handle and text.
    /// </summary>
    static GameObject ChallengePrefab(string name, bool going)
    {
        var item = Img(name, null, Spr("Challenges/current_challenge_bg")).gameObject;
        item.AddComponent<Button>();
        Img("Icon", item);
        Label("Description", item, "");
        Label("Reward", item, "");
        if (going)
        {
            var bar = Ui("ProgressBar", item);
            bar.AddComponent<Scrollbar>();
            Img("Handle", bar);
            Label("Progress_Txt", bar, "0");
        }
        return Prefab(null, item);
    }

    // A power-up slot: a world collider in a bottom corner of the playground (touches there
    // throw nothing) and a button, off until a power-up is picked, that fires and clears it.
    static GameObject Slot(string name, string tag, string imageName, float x, Player player)
    {
        // At y -4.2, the top edge of the DJ's collider. The image and button start disabled, and
        // the listeners apply the picked power-up before disabling the slot.
        var slot = Obj(name, null, tag, new Vector3(x, -4.2f, 0));
        var image = Img(imageName, slot);
        image.enabled = false;
        var button = slot.AddComponent<Button>();
        button.enabled = false;
        button.onClick.AddListener(() => player.CheckAndApplyPowerUp(image.gameObject));
        button.onClick.AddListener(() => player.DisableButton(slot));
        Box(slot, 0.8f, 0.8f);
        return slot;
    }

    // ---- helpers

    static GameObject Obj(string name, GameObject parent = null, string tag = null, Vector3? position = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        // Parenting happens before the position is set, so the given position is a world position.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (position.HasValue) go.transform.position = position.Value;
        return go;
    }

    static GameObject Ui(string name, GameObject parent, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Made active or inactive last, after it has been parented.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Img(string name, GameObject parent, Sprite sprite = null)
    {
        var image = Ui(name, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Button Btn(string name, GameObject parent, params UnityAction[] onClick)
    {
        // Built on Img so every button has an Image. Listeners run in the order they are passed.
        var button = Img(name, parent).gameObject.AddComponent<Button>();
        foreach (var action in onClick) button.onClick.AddListener(action);
        return button;
    }

    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Every collider built here is a trigger.
        box.isTrigger = true;
        return box;
    }

    static GameObject Prefab(string path, GameObject root)
    {
        Engine.Prefab(root);
        // Engine.Prefab always runs, but only a non-null path is registered under "Prefabs/".
        if (path != null) Resources.Register("Prefabs/" + path, root);
        return root;
    }

    static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);
    /// <summary>
    /// Adds the "Sprites/" prefix, so "UI/coin" loads from "Sprites/UI/coin".
    /// </summary>
    static Sprite Spr(string path) => Resources.Load<Sprite>("Sprites/" + path);
    static AudioClip Clip(string path) => Resources.Load<AudioClip>("Audio/" + path);
}
