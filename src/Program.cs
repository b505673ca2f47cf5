using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The console start: registers the scenes, loads TitleScene and runs about 60 frames a second.
/// Arrow keys set Horizontal/Vertical, Space is Fire3, Ctrl+C quits. Once a second it prints the
/// scene's texts and where the player is; the stand-in prints each sound.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 60;

    // Terminals send key repeats, not releases, so an arrow key holds its axis this long.
    const float HoldTime = 0.25f;

    public static void Main()
    {
        Console.WriteLine("Arrow keys move, Space is Fire3, Ctrl+C quits.");
        Scenes.Register();
        SceneManager.LoadScene("TitleScene");
        var clock = Stopwatch.StartNew();
        float horizontalUntil = 0, verticalUntil = 0;
        for (int frame = 1; ; frame++)
        {
            float now = frame * FrameTime;
            while (Console.KeyAvailable)
            {
                var key = Console.ReadKey(true).Key;
                if (key == ConsoleKey.LeftArrow || key == ConsoleKey.RightArrow)
                {
                    Engine.SetAxis("Horizontal", key == ConsoleKey.RightArrow ? 1 : -1);
                    horizontalUntil = now + HoldTime;
                }
                else if (key == ConsoleKey.UpArrow || key == ConsoleKey.DownArrow)
                {
                    Engine.SetAxis("Vertical", key == ConsoleKey.UpArrow ? 1 : -1);
                    verticalUntil = now + HoldTime;
                }
                else if (key == ConsoleKey.Spacebar)
                {
                    Engine.Press("Fire3");
                }
            }
            if (now > horizontalUntil)
            {
                Engine.SetAxis("Horizontal", 0);
            }
            if (now > verticalUntil)
            {
                Engine.SetAxis("Vertical", 0);
            }
            Engine.Step(FrameTime);
            if (frame % 60 == 0 && Scenes.Texts.Count > 0)
            {
                var player = (Player)UnityEngine.Object.FindObjectOfType(typeof(Player));
                var where = player == null ? "" : $"  player ({player.transform.position.x:0.0}, {player.transform.position.z:0.0})";
                Console.WriteLine(string.Join("  ", Scenes.Texts.Select(text => text.text)) + where);
            }
            Thread.Sleep(Math.Max(0, (int)(now * 1000 - clock.ElapsedMilliseconds)));
        }
    }
}
