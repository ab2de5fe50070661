/*
 * Loads the main scene and prints it, then runs each non-blank input line as one command until
 * input ends: play, stop, key with a KeyCode name, or drag with four numbers. Each line is echoed.
 * A recognized command is followed by scene.Settle and a reprint, and any other line only reports
 * itself.
 */
using System;
using Fancy.UINavigation;
using UnityEngine;

/// <summary>
/// Plays the engine's part: reads the user's input from standard input, one command a line.
/// </summary>
public static class Program
{
    public static void Main() {
        MainScene scene = MainScene.Load();
        Print(scene);

        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) {
                continue;
            }
            Console.WriteLine("> " + line);
            // Extra words, as in "play now", fail the count check and fall to the unknown branch.
            if (words[0] == "play" && words.Length == 1) {
                scene.Play();
            } else if (words[0] == "stop" && words.Length == 1) {
                scene.Stop();
            } else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key)) {
                // The press is only recorded in Input, and EngineLoop.RunFrame clears it at the
                // end of the next frame it runs.
                Input.PressKey(key);
            } else if (words[0] == "drag" && words.Length == 5 && float.TryParse(words[1], out float x0) && float.TryParse(words[2], out float y0)
                    && float.TryParse(words[3], out float x1) && float.TryParse(words[4], out float y1)) {
                scene.Drag(new Vector2(x0, y0), new Vector2(x1, y1));
            } else {
                Console.WriteLine("Unknown command: " + line);
                continue;
            }
            scene.Settle();
            Print(scene);
        }
    }

    private static void Print(MainScene scene) {
        Console.WriteLine("Page: " + UIPageBehaviour.GetPageOnTop().name);
        CubeRotation cube = scene.appManager.GetCubeRotation();
        if (cube == null) {
            return;
        }
        foreach (Transform block in cube.targetCube) {
            Vector3 p = block.position;
            // Rounded to whole units, so 0.9999999 prints as 1.
            Console.WriteLine(block.name + ": " + (int)Math.Round(p.x) + " " + (int)Math.Round(p.y) + " " + (int)Math.Round(p.z));
        }
    }
}
