/*
 * Plays the game's scenes through text commands passed to Program.Run, then checks what the board,
 * sounds, messages, statistics and scene names show. Most tests begin with Start, which sets the
 * UI culture and the tutorial-skip flag and then loads the Game scene; StartFixedRound goes on to
 * swap the random board for the Tutorial2 level. Play feeds several commands in order. Tiles
 * re-reads the board on every access, so it reflects boards rebuilt after a match. State lives in
 * statics such as Scenes, GameStats and the loaded resources, and one test edits shared colour
 * lists and restores them in a finally block.
 */
using System;
using System.Globalization;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Each test plays the scenes as the example builds them, through the example's own commands.
public class GameTests
{
    /// <summary>
    /// GetComponentsInChildren runs on each read, so an array saved earlier (oldTiles in the match
    /// test) keeps the old board. The tests pair the command "tile N" with Tiles[N - 1].
    /// </summary>
    private static Tile[] Tiles => Scenes.Board.GetComponentsInChildren<Tile>();

    private static void Start(bool skip, string culture = "en-US")
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Scenes.SkipTutorial = skip;
        Scenes.Load("Game");
        Program.Run("");
    }

    // Tutorial2: HeteroMen, HeteroWomen, HomoWomen, HomoWomen, Phone, BiMen.
    private static void StartFixedRound()
    {
        // Tutorial2's six tiles are listed above in board order, so "tile 6" is BiMen and "tile 5"
        // the phone.
        Start(true);
        Scenes.Game.HandleGame();
        Scenes.Game.LoadLevel(Resources.Load<FixedLevelSO>("Levels/Tutorial2"));
        Program.Run("");
    }

    /// <summary>
    /// Runs each command in the given order and drops the returned text; tests that check that text
    /// call Program.Run directly.
    /// </summary>
    private static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    [Fact]
    public void SkippedTutorialShowsARandomBoardFromTheCharactersData()
    {
        Start(true);

        var data = Resources.Load<CharactersInfoSO>("CharactersInfo");
        // Counting distinct x and y positions means a random board spans 2 to 4 columns and 2 to 4
        // rows, so it holds 4 to 16 tiles, the range the match test accepts.
        Assert.InRange(Tiles.Select(t => t.GetComponent<RectTransform>().anchoredPosition.x).Distinct().Count(), 2, 4);
        Assert.InRange(Tiles.Select(t => t.GetComponent<RectTransform>().anchoredPosition.y).Distinct().Count(), 2, 4);
        // Sprite and match type must match a character entry; adult type is compared only when the
        // tile is not an Object.
        Assert.All(Tiles, t => Assert.Contains(data.Characters, c => c.Sprite == t.Sprite && c.MatchType == t.MatchType && (t.MatchType == TileMatchType.Object || c.AdultType == t.AdultType)));
    }

    [Fact]
    public void ClicksHighlightTakeBackAndClosePairs()
    {
        Start(true);
        Color Colour(int i) => Tiles[i].GetComponent<Image>().color;

        // A second click on the same tile takes it back to the default colour, unpaired.
        Play("tile 1");
        Assert.True(Colour(0) != Tile.TileDefaultColor);
        Assert.Equal("Click_Carita_1", Scenes.Effects.clip.name);
        Play("tile 1");
        Assert.True(Colour(0) == Tile.TileDefaultColor);
        Assert.False(Tiles[0].Matched);

        Play("tile 1", "tile 2");
        Assert.True(Colour(0) == Colour(1) && Colour(0) != Tile.TileDefaultColor);
        Assert.True(Tiles[0].Matched && Tiles[1].Matched);
        Assert.Equal("Click_Carita_1", Scenes.Effects.clip.name);

        // With a single colour in each list, pairs beyond the first still close.
        MatchColorsSO[] lists = { Resources.Load<MatchColorsSO>("MatchColors"), Resources.Load<MissMatchColorsSO>("MissMatchColors") };
        Color[][] kept = lists.Select(l => l.Colors).ToArray();
        // The colour lists are loaded assets that later tests reuse, so the originals are restored
        // in finally even when an assertion fails.
        try
        {
            foreach (MatchColorsSO l in lists)
            {
                l.Colors = new[] { l.Colors[0] };
            }

            Start(true);
            // The commands run on another task with a 10-second limit, so if closing a later pair
            // never returns, the test fails instead of stalling.
            Assert.True(System.Threading.Tasks.Task.Run(() => Play("tile 1", "tile 2", "tile 3", "tile 4")).Wait(10000));
            Assert.All(Tiles.Take(4), t => Assert.True(t.Matched));
        }
        finally
        {
            lists[0].Colors = kept[0];
            lists[1].Colors = kept[1];
        }
    }

    [Fact]
    public void MatchFreesInvalidPairsThenScoresAnAllValidRound()
    {
        StartFixedRound();

        // This pairs tiles 1+2 (HeteroMen, HeteroWomen), 3+6 (HomoWomen, BiMen) and 4+5
        // (HomoWomen, Phone). After match only 1+2 stays Matched. Tiles 3 and 6 get reasons. The
        // phone pair gets the message but no reason, and nothing is counted.
        Play("tile 1", "tile 2", "tile 3", "tile 6", "tile 4", "tile 5", "match");
        Assert.Equal("SoundFX_No_Match", Scenes.Effects.clip.name);
        Assert.Equal("A phone can't be your couple. Put it down and look around!", Scenes.Message.Text);
        Assert.Equal(new[] { true, true, false, false, false, false }, Tiles.Select(t => t.Matched));
        Assert.Equal(new[] { false, false, true, false, false, true }, Tiles.Select(t => t.MissMatchReason.Length > 0));
        Assert.Empty(GameStats.MatchesCount);

        Tile[] oldTiles = Tiles;
        // Re-pairing the freed tiles 3 and 4 (both HomoWomen) makes every pair valid. Both couples
        // are then counted under keys joined by "+", and the board is replaced by new tiles.
        Play("tile 3", "tile 4", "match");
        Assert.Equal(1, GameStats.MatchesCount["HeteroMen+HeteroWomen"]);
        Assert.Equal(1, GameStats.MatchesCount["HomoWomen+HomoWomen"]);
        Assert.Empty(Tiles.Intersect(oldTiles));
        Assert.InRange(Tiles.Length, 4, 16);
        // The heart sound and the floating hearts are checked only after one more empty command;
        // each heart must be above y -590.
        Play("");
        Assert.Equal("Corazones_voladores_batman", Scenes.Effects.clip.name);
        Assert.All(Scenes.Board.transform.parent.GetComponentsInChildren<FloatingHeart>(), h => Assert.True(h.GetComponent<RectTransform>().anchoredPosition.y > -590));
    }

    [Fact]
    public void BubbleShowsTheReasonOfItsTile()
    {
        StartFixedRound();

        // Tile 1 (HeteroMen) and tile 3 (HomoWomen) form an invalid pair, so both tiles get
        // reasons. Their reason keys differ, so the bubble has to show the reason of its own tile.
        Play("tile 1", "tile 3", "match", "bubble 3");
        Assert.StartsWith("Reason", Tiles[2].MissMatchReason);
        Assert.Equal(LanguageManager.Instance.GetTextValue(Tiles[2].MissMatchReason), Scenes.Message.Text);
        Assert.NotEqual(Tiles[0].MissMatchReason, Tiles[2].MissMatchReason);
    }

    [Fact]
    public void TimeUpPausesMusicAndLoadsResultsAfterItsSound()
    {
        Start(true);
        Scenes.Game.ResumeTimer();

        // The panel is hidden at 59.5 seconds and shown at 60.5, so time runs out between them;
        // Results loads only after 2 more seconds.
        Play("wait 59.5");
        Assert.False(Scenes.TimeOut.activeSelf);
        Play("wait 1");
        Assert.True(Scenes.TimeOut.activeSelf);
        Assert.False(Scenes.Music.isPlaying);
        Assert.Equal("TimeUp", Scenes.Effects.clip.name);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Play("wait 2");
        Assert.Equal("Results", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialRunsEachStepInOrderThenHandsOverTheGame()
    {
        Start(false);
        string[] script = { "click", "click", "tile 1", "tile 2", "click", "match", "click", "tile 1", "tile 3", "match", "click", "tile 5", "tile 6", "match", "click", "tile 1", "tile 2", "tile 3", "tile 4", "match", "click", "wait 30", "click" };
        // The text shown before any command counts as the first step.
        var shown = new System.Collections.Generic.List<string> { Scenes.TutorialText.Text };

        foreach (string command in script)
        {
            Program.Run(command);

            // A text is recorded only while the overlay is visible and when it differs from the
            // last one, so a step that stays on screen over several commands is kept once; the
            // list must then be Tutorial1 to Tutorial8.
            if (Scenes.TutorialOverlay.activeSelf && shown.Last() != Scenes.TutorialText.Text)
            {
                shown.Add(Scenes.TutorialText.Text);
            }
        }

        Assert.Equal(Enumerable.Range(1, 8).Select(i => LanguageManager.Instance.GetTextValue("Tutorial" + i)), shown);
        Assert.False(Scenes.TutorialOverlay.activeSelf);
        // Once the overlay is gone, the timer bar must drain, which shows that the game has taken
        // over.
        float fill = Scenes.TimerBar.fillAmount;
        Play("wait 1");
        Assert.True(Scenes.TimerBar.fillAmount < fill);
    }

    [Fact]
    public void ResultsListEachKindOfCoupleAndNavigate()
    {
        Start(true);
        // The straight couple is entered in both orders and is listed once with 2, so the count
        // ignores the order of the two types.
        GameStats.Increment(AdultType.HeteroWomen, AdultType.HeteroMen);
        GameStats.Increment(AdultType.HeteroMen, AdultType.HeteroWomen);
        GameStats.Increment(AdultType.HomoMen, AdultType.HomoMen);
        Scenes.Load("Results");

        // The results panel starts at x 0, with the info panel 1920 to its right; "info" and
        // "results" slide both panels by 1920 and swap the link button.
        Assert.Equal("== Results\nentries (210 high):\n  Straight man + Straight woman: 2\n  Gay man + Gay man: 1\nresults panel at x 0, info panel at x 1920; buttons: home info link", Program.Run(""));
        // Button sprites come from the folder of the current language, here en.
        Assert.Same(Resources.Load<Sprite>("Buttons/en/Home_pressed"), Scenes.Home.spriteState.pressedSprite);
        Assert.Contains("results panel at x -1920, info panel at x 0; buttons: home results link", Program.Run("info"));
        Assert.Contains("results panel at x 0, info panel at x 1920; buttons: home info link", Program.Run("results"));
        Play("home");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        // The counts are cleared by the new Start, so the second Results screen lists no entries.
        Start(true);
        Scenes.Load("Results");
        Assert.Equal("== Results  sound: Cricket (loop)\nentries (0 high):\nresults panel at x 0, info panel at x 1920; buttons: home info link", Program.Run("wait 5"));
    }

    [Fact]
    public void TextsFollowTheDeviceLanguageAndItsChanges()
    {
        // es-AR gives the Spanish text. ChangeLanguage updates the shown text at once, an unknown
        // key shows MissingTranslation, and fr-FR falls back to the English text.
        Start(false, "es-AR");
        Assert.Equal("¡Bienvenido! Acá se forman parejas. Hacé clic para seguir.", Scenes.TutorialText.Text);

        LanguageManager.Instance.ChangeLanguage("en");
        Assert.Equal("Welcome! Here you make couples. Click to go on.", Scenes.TutorialText.Text);
        Scenes.TutorialText.ChangeKey("NoSuchKey");
        Assert.Equal("MissingTranslation", Scenes.TutorialText.Text);

        Start(false, "fr-FR");
        Assert.Equal("Welcome! Here you make couples. Click to go on.", Scenes.TutorialText.Text);
    }

    [Fact]
    public void ValidCouplesTableFollowsTheGenderRule()
    {
        // No scene is needed here: every ordered pair of adult types is checked for symmetry, then
        // a few valid and invalid couples are spot-checked.
        var table = Resources.Load<ValidMatchesSO>("ValidMatches");

        foreach (AdultType a in Enum.GetValues<AdultType>())
        {
            foreach (AdultType b in Enum.GetValues<AdultType>())
            {
                Assert.Equal(table.IsValid(a, b), table.IsValid(b, a));
            }
        }

        Assert.True(table.IsValid(AdultType.TransHeteroWomen, AdultType.HeteroMen));
        Assert.True(table.IsValid(AdultType.BiWomen, AdultType.TransHomoWomen));
        Assert.True(table.IsValid(AdultType.HomoMen, AdultType.TransHomoMen));
        Assert.False(table.IsValid(AdultType.BiMen, AdultType.HeteroMen));
        Assert.False(table.IsValid(AdultType.HeteroWomen, AdultType.HomoMen));
    }
}
