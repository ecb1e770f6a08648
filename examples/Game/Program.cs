// The start: the host's part of the game. It builds the title screen, runs frames through the
// engine stand-in and delivers the touches typed on stdin ("click Start_Button", "type TestInput
// alice", "quit") to the objects they name. Other screens are asked for through LoadLevelAsync; their
// scene files are not written, so the start only reports them.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

static class Program
{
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
        Application.levelLoaded = level => Console.WriteLine("level " + level + " requested (its scene is not written)");
        TitleScene.Build();
        while (true)
        {
            string command;
            while (commands.TryTake(out command))
            {
                string[] words = command.Split(' ', 3);
                if (words[0] == "quit")
                {
                    return;
                }
                GameObject go = words.Length > 1 ? GameObject.Find(words[1]) : null;
                if (go == null)
                {
                    Console.WriteLine("commands: click <object>, type <object> <text>, quit");
                }
                else if (words[0] == "click")
                {
                    UICamera.Click(go);
                }
                else if (words[0] == "type" && words.Length > 2)
                {
                    UICamera.Notify(go, "OnInput", words[2]);
                }
            }
            Loop.Frame();
            Thread.Sleep(20);
        }
    }
}
