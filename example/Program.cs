// Unity's part for a player, not the game's: starts the Game scene (built by Scenes), reads typed
// commands, passes the clicks on, runs the frames and prints the screen after each command.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const string Help = "commands: click | tile N | bubble N | match | wait S | home | info | results | link | quit; an empty line lets 0.6 s pass";

    /// <summary>
    /// Run turns a wait into frames of this length, so "wait 1" runs 30 frames and a leftover
    /// fraction counts as a whole frame ("wait 0.05" runs 2).
    /// </summary>
    private const float Frame = 1 / 30f;

    public static void Main(string[] args)
    {
        // Set before Load, because BuildGame copies it into the tutorial's skip field when the
        // Game scene is built.
        Scenes.SkipTutorial = Array.IndexOf(args, "--skip") >= 0;
        Scenes.Load("Game");
        Console.WriteLine(Help);
        // An empty command only lets 0.6 s pass, which gives the first screen.
        Console.WriteLine(Run(""));

        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Does one command, then lets 0.6 s pass as a player would (the tutorial ignores clicks in
    /// the first half second of a message), and returns the screen.
    /// </summary>
    public static string Run(string command)
    {
        // Extra spaces are dropped, and a blank line yields no words, so it takes the empty case.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Tiles are numbered from 1 in the board's child order, the same order Screen lists them
        // in. With no live board, every tile or bubble command falls to default.
        Tile[] tiles = Scenes.Board != null ? Scenes.Board.GetComponentsInChildren<Tile>() : new Tile[0];
        Tile tile = words.Length > 1 && int.TryParse(words[1], out int n) && n >= 1 && n <= tiles.Length ? tiles[n - 1] : null;
        float seconds = 0.6f;

        switch (words.Length > 0 ? words[0] : "")
        {
            case "":
                break;
            case "click":
                Host.PressMouseButton(0);
                break;
            case "tile" when tile != null:
                Click(tile);
                break;
            case "bubble" when tile != null && tile.MissMatchReason.Length > 0:
                tile.OnDialogClickedInstance();
                break;
            // Invariant culture, so "1.5" parses the same under any locale. A missing or
            // unparsable number fails the guard and returns before any frame runs.
            case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                break;
            // These guards use UnityEngine.Object's ==, under which a destroyed object equals
            // null. A button of a scene already torn down therefore fails them, just as one never
            // built does.
            case "match" when Scenes.MatchButton != null:
                Click(Scenes.MatchButton);
                break;
            case "home" when Scenes.Home != null:
                Click(Scenes.Home);
                break;
            case "info" when Scenes.Info != null:
                Click(Scenes.Info);
                break;
            case "results" when Scenes.ResultsButton != null:
                Click(Scenes.ResultsButton);
                break;
            case "link" when Scenes.Link != null:
                Click(Scenes.Link);
                break;
            // Reached for an unknown word, a missing or out-of-range number, or a button not in
            // this scene; nothing happens and no time passes.
            default:
                return "not here; " + Help;
        }

        for (int i = 0; i < seconds / Frame; i++)
        {
            Host.RunFrame(Frame);
        }

        return Screen();
    }

    // The tutorial's overlay covers the screen and takes the clicks while it shows.
    private static void Click(IPointerClickHandler target)
    {
        Host.PressMouseButton(0);

        // The press is always registered for the next frame, so the tutorial sees it. The target's
        // own click runs only while the overlay is hidden or absent.
        if (Scenes.TutorialOverlay == null || !Scenes.TutorialOverlay.activeInHierarchy)
        {
            target.OnPointerClick(new PointerEventData());
        }
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name);

        if (Scenes.Effects != null && Scenes.Effects.isPlaying)
        {
            screen.Append("  sound: " + Scenes.Effects.clip.name + (Scenes.Effects.loop ? " (loop)" : ""));
        }

        if (Scenes.Game != null)
        {
            screen.Append($"  timer: {Scenes.TimerBar.fillAmount:0.00}  music: {(Scenes.Music.isPlaying ? "playing" : "paused")}");
            screen.Append("\nmessage: " + Scenes.Message.Text);

            if (Scenes.TutorialOverlay.activeInHierarchy)
            {
                screen.Append("\ntutorial: " + Scenes.TutorialText.Text);
            }

            Tile[] tiles = Scenes.Board.GetComponentsInChildren<Tile>();

            for (int i = 0; i < tiles.Length; i++)
            {
                Color c = tiles[i].GetComponent<Image>().color;
                // Each colour channel, 0 to 1, is scaled by 255 and truncated to two hex digits,
                // so 0.5 gives 7F.
                screen.Append($"\n  tile {i + 1}: {tiles[i].Sprite.name,-16} #{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}");
                screen.Append((tiles[i].Matched ? " matched" : "") + (tiles[i].MissMatchReason.Length > 0 ? " (bubble)" : ""));
            }

            if (Scenes.TimeOut.activeInHierarchy)
            {
                screen.Append("\nTIME UP!");
            }
        }
        else if (Scenes.Entries != null)
        {
            screen.Append($"\nentries ({Scenes.Entries.sizeDelta.y} high):");

            foreach (MatchEntry entry in Scenes.Entries.GetComponentsInChildren<MatchEntry>())
            {
                Text[] texts = entry.GetComponentsInChildren<Text>();
                // These are the entry's Text components in child order, which as Scenes builds the
                // entry is the first kind, then the second kind, then the count.
                screen.Append($"\n  {texts[0].text} + {texts[1].text}: {texts[2].text}");
            }

            screen.Append($"\nresults panel at x {Scenes.ResultsBody.anchoredPosition.x}, info panel at x {Scenes.InfoBody.anchoredPosition.x}; buttons:");
            // Home is listed while it can be clicked, info and results while their objects are
            // active, and link always.
            screen.Append((Scenes.Home.interactable ? " home" : "") + (Scenes.Info.gameObject.activeSelf ? " info" : "") + (Scenes.ResultsButton.gameObject.activeSelf ? " results" : "") + " link");
        }

        return screen.ToString();
    }
}
