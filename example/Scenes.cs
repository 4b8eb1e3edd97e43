// Unity's part, not the game's: builds the Game and Results scenes as their scene files would,
// sets serialized fields as Unity's loader would and wires the buttons. Sounds are silent
// placeholder clips. MainMenu holds no code of the project, so nothing is built for it.
using System;
using System.Reflection;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Read when BuildGame runs, so it must be set before the Game scene loads.
    /// </summary>
    public static bool SkipTutorial;

    // What the screen shows.
    public static GameManager Game;
    public static Board Board;
    public static LocalizedText Message, TutorialText;
    public static GameObject TutorialOverlay, TimeOut;
    public static Image TimerBar;
    public static Button MatchButton, Home, Info, ResultsButton, Link;
    public static AudioSource Music, Effects;
    public static RectTransform Entries, ResultsBody, InfoBody;

    /// <summary>
    /// Runs once, at the first use of Scenes, so the handler is in place before Load. From then on
    /// it rebuilds Game or Results on every load of either scene, whoever asks for the load.
    /// </summary>
    static Scenes()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // A scene with any other name, such as MainMenu, gets nothing built here.
            if (scene.name == "Game")
            {
                BuildGame();
            }
            else if (scene.name == "Results")
            {
                BuildResults();
            }
        };
    }

    public static void Load(string name)
    {
        SceneManager.LoadScene(name);
        // A frame of zero length: Time.time does not move, yet the frame's work is still done,
        // SceneManager.EndFrame included.
        Host.RunFrame(0);
    }

    // Built inactive, then activated, so every Awake runs before any Start.
    private static void BuildGame()
    {
        GameObject root = new GameObject("Game");
        // While root is inactive, AddComponent runs no Awake, so Set can fill every serialized
        // field first. SetActive(true) at the end then wakes the components in the order they were
        // added: LanguageSetter, the sound object, the canvas and its children, then GameManager
        // and the tutorial.
        root.SetActive(false);

        Make("LanguageSetter", root).AddComponent<LanguageSetter>();
        FXsManager fxsManager = Sounds(root);

        CanvasScaler canvas = Make("Canvas", root).AddComponent<CanvasScaler>();
        canvas.referenceResolution = new Vector2(1920, 1080);
        GameObject prefabs = Make("Prefabs", root);
        // The templates sit under an inactive parent, so they never wake, start or update. The
        // Tile and Heart objects themselves stay active, so copies that Instantiate parents
        // elsewhere wake at once.
        prefabs.SetActive(false);

        GameObject tile = Make("Tile", prefabs);
        // Board spaces tiles by this size plus its spacing: 200 + 20 puts 220 units between cell
        // centres.
        tile.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        Image background = tile.AddComponent<Image>();
        Tile tileScript = tile.AddComponent<Tile>();
        GameObject dialog = Make("Dialog", tile);
        Make("Stroke", dialog).AddComponent<Image>();
        // The icon, invalid mark and dialog are children of the tile. After Instantiate remaps
        // references, each copy points at its own children rather than the template's.
        Set(tileScript, ("background", background), ("icon", Make("Icon", tile).AddComponent<Image>()),
            ("invalid", Make("Invalid", tile).AddComponent<Image>()), ("dialogIcon", dialog));

        GameObject heart = Make("Heart", prefabs);
        heart.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        heart.AddComponent<FloatingHeart>();

        // Resources.Load caches by type and path, so the board and GameManager share one
        // CharactersInfoSO.
        CharactersInfoSO characters = Resources.Load<CharactersInfoSO>("CharactersInfo");
        Board = Make("Board", canvas.gameObject).AddComponent<Board>();
        Set(Board, ("tilePrefab", tileScript), ("charactersInfo", characters), ("spacing", 20f));

        Timer timer = Make("Timer", canvas.gameObject).AddComponent<Timer>();
        Set(timer, ("bar", TimerBar = Make("Bar", timer.gameObject).AddComponent<Image>()));

        Message = Make("Message", canvas.gameObject).AddComponent<LocalizedText>();
        Message.localizedKey = "EmptyString";
        TimeOut = Make("TimeOut", canvas.gameObject);
        MatchButton = Make("Match", canvas.gameObject).AddComponent<Button>();

        Game = Make("GameManager", root).AddComponent<GameManager>();
        Set(Game, ("gameStartTime", 60), ("board", Board), ("timer", timer),
            ("pointsTxt", Make("Points", canvas.gameObject).AddComponent<Text>()), ("timeOut", TimeOut),
            ("matchMessage", Message), ("matchButton", MatchButton), ("charactersInfo", characters),
            ("matchColors", Resources.Load<MatchColorsSO>("MatchColors")),
            ("missMatchColors", Resources.Load<MissMatchColorsSO>("MissMatchColors")),
            ("validMatches", Resources.Load<ValidMatchesSO>("ValidMatches")),
            ("missMatchTexts", Resources.Load<MissMatchTexts>("MissMatchTexts")),
            ("canvas", canvas), ("heart", heart), ("fxsManager", fxsManager));
        // This listener is how Program's match command, sent through Click, reaches GameManager.
        MatchButton.onClick.AddListener(Game.OnMatchClicked);

        TutorialOverlay = Make("TutorialOverlay", canvas.gameObject);
        TutorialText = Make("TutorialMessage", TutorialOverlay).AddComponent<LocalizedText>();
        TutorialText.localizedKey = "EmptyString";
        TutorialManager tutorial = Make("Tutorial", root).AddComponent<TutorialManager>();
        Set(tutorial, ("game", Game), ("tutorialOverlay", TutorialOverlay), ("tutorialMessage", TutorialText),
            ("skip", SkipTutorial), ("steps", Steps(tutorial)));

        root.SetActive(true);
    }

    // A short tutorial that waits once for each kind of event, on fixed and random boards.
    private static UnityEvent[] Steps(TutorialManager t)
    {
        // Each level is loaded inside its lambda, so the asset is read when that step runs rather
        // than when the list is built. Every lambda captures t.
        UnityAction[] calls =
        {
            () => t.PauseForMessage("Tutorial1"),
            () => t.LoadLevel(Resources.Load<FixedLevelSO>("Levels/Tutorial1")),
            () => t.PauseForMessage("Tutorial2"),
            t.ResumeUntilMatchDone,
            () => t.PauseForMessage("Tutorial3"),
            t.ResumeUntilMatchPressed,
            () => t.LoadLevel(Resources.Load<FixedLevelSO>("Levels/Tutorial2")),
            () => t.PauseForMessage("Tutorial4"),
            t.ResumeUntilInvalidMatch,
            () => t.PauseForMessage("Tutorial5"),
            t.HideMessage,
            t.WaitForMatchWithObject,
            () => t.PauseForMessage("Tutorial6"),
            t.ResumeUntilValidMatches,
            t.LoadRandomLevel,
            () => t.PauseForMessage("Tutorial7"),
            t.ResumeUntilHalfTime,
            () => t.PauseForMessage("Tutorial8"),
            t.Resume,
        };

        // Makes one UnityEvent per call, in the same order as calls.
        return Array.ConvertAll(calls, call =>
        {
            UnityEvent step = new UnityEvent();
            step.AddListener(call);
            return step;
        });
    }

    private static void BuildResults()
    {
        GameObject root = new GameObject("Results");
        // Inactive for the same reason as in BuildGame: every field is set before any Awake runs.
        root.SetActive(false);

        FXsManager fxsManager = Sounds(root);
        GameObject canvas = Make("Canvas", root);
        GameObject prefabs = Make("Prefabs", root);
        prefabs.SetActive(false);

        GameObject entry = Make("Entry", prefabs);
        entry.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 100);
        Set(entry.AddComponent<MatchEntry>(), ("firstKind", Make("First", entry).AddComponent<LocalizedText>()),
            ("secondKind", Make("Second", entry).AddComponent<LocalizedText>()),
            ("countText", Make("Count", entry).AddComponent<Text>()));

        ResultsBody = Make("ResultsBody", canvas).GetComponent<RectTransform>();
        InfoBody = Make("InfoBody", canvas).GetComponent<RectTransform>();
        // Starts 1920 units to the right, while the results body stays at x 0; Program prints both
        // x positions.
        InfoBody.anchoredPosition = new Vector2(1920, 0);
        Entries = Make("Entries", ResultsBody.gameObject).GetComponent<RectTransform>();
        Make("Title", ResultsBody.gameObject).AddComponent<LocalizedImage>().localizedKey = "ResultsTitle";

        Home = LocalizedButton("Home", canvas, "HomeButton");
        Info = LocalizedButton("Info", canvas, "InfoButton");
        ResultsButton = LocalizedButton("Results", canvas, "ResultsButton");
        Link = Make("Link", InfoBody.gameObject).AddComponent<Button>();

        ResultsManager results = Make("ResultsManager", root).AddComponent<ResultsManager>();
        Set(results, ("matchEntryPrefab", entry), ("entriesContainer", Entries), ("spacing", 10f),
            ("homeButton", Home), ("infoButton", Info), ("resultsButton", ResultsButton),
            ("resultsBody", ResultsBody), ("infoBody", InfoBody), ("fxsManager", fxsManager));
        Home.onClick.AddListener(results.OnHomeClicked);
        Info.onClick.AddListener(results.OnInfoClicked);
        ResultsButton.onClick.AddListener(results.OnResultsClicked);
        Link.onClick.AddListener(results.OnFundacionBrarerioLinkClicked);

        root.SetActive(true);
    }

    private static Button LocalizedButton(string name, GameObject parent, string key)
    {
        GameObject button = Make(name, parent);
        // No Button is added here. AddComponent first adds any component that a RequireComponent
        // attribute on LocalizedButton names, and GetComponent gives null if no Button ends up on
        // the object.
        button.AddComponent<LocalizedButton>().localizedKey = key;
        return button.GetComponent<Button>();
    }

    // The music plays from the start; each effect is a silent clip of its own length.
    private static FXsManager Sounds(GameObject root)
    {
        GameObject sounds = Make("FXsManager", root);
        // Music and effects are two AudioSources on one object, handed to FXsManager as its bgm
        // and fxs fields.
        Music = sounds.AddComponent<AudioSource>();
        Music.clip = Clip("Music", 120);
        Music.loop = true;
        // Started at build time. Because a looping clip never runs out here, it reads as playing
        // until something pauses it.
        Music.Play();
        Effects = sounds.AddComponent<AudioSource>();

        FXsManager fxsManager = sounds.AddComponent<FXsManager>();
        // FXsManager looks clips up by name, so a name missing from this list leaves the effects
        // source with no clip, which never reads as playing. The lengths set how long Effects
        // stays playing after a cue, for example 2 s for TimeUp.
        Set(fxsManager, ("bgm", Music), ("fxs", Effects), ("clips", new[]
        {
            Clip("Click_Carita_1", .2f), Clip("Click_Carita_2", .2f), Clip("Click_Carita_3", .2f),
            Clip("Click_botón_de_Match", .3f), Clip("SoundFX_No_Match", .5f),
            Clip("Corazones_voladores_batman", 1.5f), Clip("TimeUp", 2), Clip("Click_boton", .3f), Clip("Cricket", 1)
        }));
        return fxsManager;
    }

    /// <summary>
    /// Mono at 44100 Hz: 0.2 s makes 8820 samples, which Create turns back into a length of 0.2 s.
    /// </summary>
    private static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// Every new object here comes with a RectTransform, so GetComponent&lt;RectTransform&gt;() on
    /// these objects does not give null.
    /// </summary>
    private static GameObject Make(string name, GameObject parent)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent.transform);
        return gameObject;
    }

    private static void Set(object target, params (string field, object value)[] fields)
    {
        foreach ((string field, object value) in fields)
        {
            // GetField on the runtime type finds public and private fields declared on that type,
            // but not private fields of its base classes. An unknown name makes GetField give
            // null, and SetValue then throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
