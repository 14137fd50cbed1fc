/*
 * Builds the main menu scene in code. A single MenuManager object carries every menu script, and
 * Build creates the canvas pages, buttons, texts and sounds and stores them in those scripts'
 * fields. Each widget gets its handlers where Make.Button creates it, so the wiring stays next to
 * the widget. Helpers build the repeated parts: decibel sliders, level holders and character
 * preview prefabs. The last step walks the finished canvas and gives each button a click sound, so
 * it must stay after every widget is created.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Make = Build;

/// <summary>
/// The GameMenu scene: progress and level buttons (SavingData), the settings, level, store and character pages
/// (SettingsMenu), the loading bar (LoadingBarScript), the character previews (ChooseCharacter), the store packs
/// (StoreManager), rate-us, the theme colours, a click sound on every button, and the leaderboard part.
/// </summary>
public static class GameMenuScene
{
    static readonly Color[] BackgroundColors =
    {
        new Color(0.9f, 0.4f, 0.3f), new Color(0.3f, 0.6f, 0.9f), new Color(0.4f, 0.8f, 0.4f), new Color(0.9f, 0.8f, 0.3f),
    };

    public static void Build()
    {
        var canvas = Make.Obj("Canvas");
        var menu = Make.Obj("MenuManager");
        var saving = menu.Add<SavingData>();
        var settings = menu.Add<SettingsMenu>();
        var loading = menu.Add<LoadingBarScript>();
        var store = menu.Add<StoreManager>();
        var rateUs = menu.Add<RateUs>();
        var choose = menu.Add<ChooseCharacter>();
        var theme = menu.Add<themeUI>();
        menu.Add<firstTutorial>();
        var language = menu.Add<LanguageManager>();

        // The settings page drives both mixers; only the effects mixer gets a group, and the click
        // sounds at the end of Build are routed to it.
        var music = new AudioMixer { name = "Music" };
        var effects = new AudioMixer { name = "Effects" };
        var effectGroup = new AudioMixerGroup { name = "Effects", audioMixer = effects };

        theme.background = Make.Image("Background", canvas.transform);
        // bankColors holds this same array, while backgroundColors gets its own copies of the four
        // colours, so changes to the list leave the array alone.
        theme.bankColors = BackgroundColors;
        theme.backgroundColors.AddRange(BackgroundColors);
        theme.startButton = new Color(1, 1, 1);
        theme.endButton = new Color(1, 0.8f, 0.2f);
        theme.durationButton = 1f;

        // Six pages under one parent, so sibling index 5 draws a page on top and 0 behind.
        var pages = Make.Obj("Pages", canvas.transform).transform;

        var left = Make.Obj("LeftSideUi", pages);
        left.Add<Animator>();
        saving.distanceTextUI = Make.Text("BestDistance", left.transform);
        saving.coinsTextUI = Make.Text("Coins", left.transform);
        saving.lastLevel = Make.Text("LastLevel", left.transform);

        var right = Make.Obj("RightSideUi", pages);
        right.Add<Animator>();
        // Listeners run in the order they are added: OpenLastLevel(0) stores the level before
        // goLoading starts the loading bar. The Play image is also the button that the theme
        // colours.
        var play = Make.Button("Play", right.transform, () => saving.OpenLastLevel(0));
        play.onClick.AddListener(loading.goLoading);
        theme.button = play.GetComponent<Image>();
        Make.Button("goTutorial", right.transform, loading.goTutorial);
        Make.Button("settingsMenuShow", right.transform, settings.settingsMenuShow);
        Make.Button("levelPageShow", right.transform, settings.levelPageShow);
        Make.Button("storePageShow", right.transform, settings.storePageShow);

        var settingsPanel = Make.Obj("SettingsPanel", pages);
        settingsPanel.Add<Animator>();
        settings.settingsPanel = settingsPanel;
        settings.audioMixer = music;
        settings.audioEffect = effects;
        // Settings keeps the slider objects, not the Slider components; moving a slider calls its
        // handler with the decibel value.
        settings.musicSliderPanel = Volume("SetVolume", settingsPanel.transform, settings.SetVolume);
        settings.effectSliderPanel = Volume("SetVolumeEffect", settingsPanel.transform, settings.SetVolumeEffect);
        settings.dropdown = Make.Obj("setGraphicQuality", settingsPanel.transform).Add<TMP_Dropdown>();
        // The dropdown's index is dropped, because setGraphicQuality takes no argument.
        settings.dropdown.onValueChanged.AddListener(quality => settings.setGraphicQuality());
        Make.Button("SaveSettings", settingsPanel.transform, settings.SaveSettings);
        Make.Button("CancelSettings", settingsPanel.transform, settings.CancelSettings);
        Make.Button("ResetData", settingsPanel.transform, settings.ResetData);

        var levelPage = Make.Obj("LevelPage", pages);
        levelPage.Add<Animator>();
        settings.levelPage = levelPage;
        saving.lastCheckPoint = Make.Text("LastCheckPoint", levelPage.transform);
        // Level 1 is kept apart; the other six holders follow in order from 5 to 30, five levels
        // apart.
        saving.buttonsLevel1 = Level(1, "OpenFirstLevel", saving.OpenFirstLevel, loading, levelPage.transform);
        saving.buttonsLevel = new[]
        {
            Level(5, "OpenFiveLevel", saving.OpenFiveLevel, loading, levelPage.transform),
            Level(10, "OpenTenLevel", saving.OpenTenLevel, loading, levelPage.transform),
            Level(15, "OpenFiveteenLevel", saving.OpenFiveteenLevel, loading, levelPage.transform),
            Level(20, "OpenTwentyLevel", saving.OpenTwentyLevel, loading, levelPage.transform),
            Level(25, "OpenTwentyFiveLevel", saving.OpenTwentyFiveLevel, loading, levelPage.transform),
            Level(30, "OpenLastGameLevel", saving.OpenLastGameLevel, loading, levelPage.transform),
        };
        Make.Button("OpenTutorial", levelPage.transform, saving.OpenTutorial);
        Make.Button("levelPagelHide", levelPage.transform, settings.levelPagelHide);

        var storePage = Make.Obj("StorePage", pages);
        storePage.Add<Animator>();
        settings.storePage = storePage;
        // Each store button is named after its product id; all six report to the same StoreManager
        // handler, and none has a click handler of its own.
        foreach (var pack in new[] { "helmet.1000", "helmet.5000", "helmet.10000", "helmet.20000", "helmet.30000", "nothing" })
        {
            var iap = Make.Button(pack, storePage.transform).gameObject.Add<IAPButton>();
            iap.productId = pack;
            iap.onPurchaseComplete.AddListener(store.OnPurchaseCompleted);
        }
        Make.Button("storePageHide", storePage.transform, settings.storePageHide);
        var success = Make.Obj("NotificationSuccessPanel", storePage.transform);
        // The panel starts hidden, and the texts and close button made under it with it.
        success.SetActive(false);
        store.notificationSuccessPanel = success;
        store.notificationTextUI = Make.Text("NotificationText", success.transform);
        store.successcoinsTextUI = Make.Text("SuccessCoinsText", success.transform);
        Make.Button("closeNotif", success.transform, store.closeNotif);

        var characterPage = Make.Obj("CharacterPage", pages);
        characterPage.Add<Animator>();
        settings.characterPage = characterPage;
        // Names and prices are parallel arrays indexed like the Characters, characterButton and
        // buyButton arrays below; entry 0 is the owned one, so both texts open on it.
        choose.characterName = new[] { "Warlord", "Knight", "Archer", "Mage" };
        choose.priceCharacter = new[] { "Owned", "1000", "5000", "10000" };
        choose.nameText = Make.Text("CharacterName", characterPage.transform, choose.characterName[0]);
        choose.priceText = Make.Text("CharacterPrice", characterPage.transform, choose.priceCharacter[0]);
        choose.Characters = new GameObject[4];
        choose.characterButton = new GameObject[4];
        choose.buyButton = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Each pass needs its own copy, because the lambda would otherwise capture i, and
            // after the loop every button would call chooseCharacter(4).
            int index = i;
            Make.Button("chooseCharacter" + i, characterPage.transform, () => choose.chooseCharacter(index));
            choose.Characters[i] = Character(i);
            choose.characterButton[i] = Make.Image("CharacterButton" + i, characterPage.transform).gameObject;
            // At start only character 0's button shows, and every buy button is hidden.
            choose.characterButton[i].SetActive(i == 0);
            choose.buyButton[i] = Make.Image("BuyButton" + i, characterPage.transform).gameObject;
            choose.buyButton[i].SetActive(false);
        }

        // These names must match the scenes added in Scenes.Register.
        loading.LoadingSceneName = "GamePlay";
        loading.LoadingSceneTutorial = "Tutorial";
        loading.leftSideUi = left;
        loading.rightSideUi = right;
        loading.loadingBackground = Make.Obj("LoadingBackground", canvas.transform);
        loading.loadingBackground.Add<Animator>();
        loading.sliderBar = Make.Obj("LoadingBar", canvas.transform).Add<Slider>();
        loading.loadingText = Make.Text("LoadingText", canvas.transform);
        loading.backsound = Make.Obj("BackSound");
        // The 60-second menu track loops and starts as soon as its object wakes.
        loading.backsound.Sound(Make.Clip("menuMusic", 60f), playOnAwake: true).loop = true;
        loading.fadeOutSoundTimer = 100f;
        loading.startGameSound = Make.Obj("StartGameSound");
        loading.startGameSound.Sound(Make.Clip("startGame", 1f));

        var rate = Make.Obj("RateUsPanel", canvas.transform);
        rateUs.RateUsPanelUI = rate;
        Make.Button("giveRate", rate.transform, rateUs.giveRate);
        Make.Button("cancelRate", rate.transform, rateUs.cancelRate);

        language.region = Make.Text("Region", canvas.transform);

        LeaderboardUi.Build(canvas.transform);

        // Runs last: a button created under the canvas after this call gets no click sound.
        AddClickSounds(canvas.transform, Make.Clip("click", 0.2f), effectGroup);
    }

    /// <summary>A volume slider in decibels, named after the handler it calls.</summary>
    static GameObject Volume(string name, Transform parent, UnityAction<float> onValueChanged)
    {
        // The range -80 to 0 is in mixer decibels, with 0 meaning no attenuation.
        var slider = Make.Obj(name, parent).Add<Slider>();
        slider.minValue = -80f;
        slider.maxValue = 0f;
        slider.onValueChanged.AddListener(onValueChanged);
        return slider.gameObject;
    }

    /// <summary>A level button: child 0 the clickable image that stores the level and loads, 1 an image, 2 the label.</summary>
    static GameObject Level(int level, string handler, UnityAction<int> open, LoadingBarScript loading, Transform parent)
    {
        // For example, Level(15, …) gives a holder "Level15" whose button calls open(15) and then
        // goLoading, an icon, and the label "Level 15".
        var holder = Make.Obj("Level" + level, parent);
        Make.Button(handler, holder.transform, () => open(level)).onClick.AddListener(loading.goLoading);
        Make.Image("Icon", holder.transform);
        Make.Text("Label", holder.transform, "Level " + level);
        return holder;
    }

    /// <summary>A character preview prefab that turns by itself and by mouse drag, with its two children.</summary>
    static GameObject Character(int index)
    {
        // A prefab kept out of the scene; the 1×2×1 box gives it the collider Unity needs before
        // it sends mouse events.
        var character = Make.Prefab("Character" + index);
        character.Add<characterDisplay>();
        character.Box(new Vector3(1, 2, 1));
        Make.Obj("Cover", character.transform);
        // Cover starts active and Model starts hidden.
        Make.Obj("Model", character.transform).SetActive(false);
        return character;
    }

    /// <summary>Puts clickSound on every button under the canvas that has none yet.</summary>
    static void AddClickSounds(Transform parent, AudioClip clip, AudioMixerGroup group)
    {
        // Depth-first over the canvas, the root included; checking for an existing clickSound
        // keeps any button from getting a second one.
        if (parent.GetComponent<Button>() != null && parent.GetComponent<clickSound>() == null)
        {
            var sound = parent.gameObject.Add<clickSound>();
            sound.clickButton = clip;
            sound.groupEffect = group;
        }
        for (int i = 0; i < parent.childCount; i++) AddClickSounds(parent.GetChild(i), clip, group);
    }
}
