// The start: the host's part of the game. It builds the title screen, runs frames through the
// engine stand-in, builds each scene the game loads (Application.LoadLevelAsync) and delivers the
// touches typed on stdin: "click Start_Button", "type TestInput alice", "tap" (a touch anywhere),
// "tap 3 3" (a touch on the piece of cell (3,3), as a tool picks it), "drag 4 4 1 0" (a finger drags
// the piece of cell (4,4) one cell right), "show" (what the screen shows: its labels and a level's
// board), "pause" (the game goes to the background), "resume" (it comes back), "quit".
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public static class Program
{
    static readonly string[] SceneNames = { "the title", "the map", "a level", "the loading screen", "the story" };

    static void Main()
    {
        var commands = new BlockingCollection<string>();
        Task.Run(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.Add("quit");
        });
        Application.levelLoaded = level =>
        {
            Console.WriteLine("scene " + level + ": " + SceneNames[level]);
            Build(level);
        };
        TitleScene.Build();
        while (true)
        {
            string command;
            while (commands.TryTake(out command))
            {
                string[] words = command.Split(' ', 3);
                GameObject go = words.Length > 1 ? GameObject.Find(words[1]) : null;
                if (words[0] == "quit")
                {
                    return;
                }
                else if (command == "pause" || command == "resume")
                {
                    Loop.Pause(command == "pause");
                }
                else if (command == "tap")
                {
                    LevelScene.Tap();
                }
                else if (words[0] == "show")
                {
                    Show();
                }
                else if (Board.Instance != null && Regex.IsMatch(command, @"^(tap( \d+){2}|drag( -?\d+){4})$"))
                {
                    int[] n = command.Split(' ').Skip(1).Select(int.Parse).ToArray();
                    if (n.Length == 4)
                    {
                        LevelScene.Drag(n[0], n[1], n[2], n[3]);
                    }
                    else if (LevelScene.At(n[0], n[1]) != null)
                    {
                        LevelScene.Tap(n[0], n[1]);
                    }
                }
                else if (go != null && words[0] == "click")
                {
                    // NGUI reaches only what has a collider on
                    Collider collider = go.GetComponent<Collider>();
                    if (collider == null || !collider.enabled)
                    {
                        Console.WriteLine(words[1] + " cannot be tapped now");
                    }
                    else
                    {
                        UICamera.Click(go);
                    }
                }
                else if (go != null && words[0] == "type" && words.Length > 2)
                {
                    UICamera.Notify(go, "OnInput", words[2]);
                }
                else
                {
                    Console.WriteLine("commands: click <object>, type <object> <text>, tap, tap <x> <y>, drag <x> <y> <dx> <dy>, show, pause, resume, quit");
                }
            }
            Loop.Frame();
            Thread.Sleep(20);
        }
    }

    /// <summary>Scene n's objects, as its scene file would hold them (the files are not written).</summary>
    public static void Build(int level)
    {
        switch (level)
        {
            case 0: TitleScene.Build(); break;
            case 1: MapScene.Build(); break;
            case 2: LevelScene.Build(); break;
            case 3: LoadingScene.Build(); break;
            case 4: IntroScene.Build(); break;
        }
    }

    /// <summary>
    /// Nothing is drawn, so this prints what would be: each label shown (parent/object: text) and, in
    /// a level, the board row by row (y down, x across): a piece's colour (Blue Green Orange Purple
    /// Red Yellow), * a colour piece, H a hexapod, then - or | striped, # wrapped; -- no cell.
    /// </summary>
    static void Show()
    {
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (label.enabled && !string.IsNullOrWhiteSpace(label.text))
            {
                Console.WriteLine(label.transform.parent.name + "/" + label.name + ": " + label.text);
            }
        }
        if (Board.Instance == null)
        {
            return;
        }
        Console.WriteLine("    " + string.Concat(Enumerable.Range(0, Board.columns).Select(x => x + "  ")));
        for (int y = 0; y < Board.rows; y++)
        {
            string row = y + "   ";
            for (int x = 0; x < Board.columns; x++)
            {
                PieceScript p = LevelScene.At(x, y);
                row += Board.gdesc[x, y] == -1 ? "-- " : p == null ? ".  "
                    : (p._color == PieceColour.Special ? "*" : p._color == PieceColour.hexapodPiece ? "H" : p._color >= 0 && p._color < PieceColour.Special ? "BGOPRY"[(int)p._color].ToString() : "?")
                    + " -|# "[(int)p.spcl_type] + " ";
            }
            Console.WriteLine(row);
        }
    }
}
