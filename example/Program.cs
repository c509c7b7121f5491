using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game: loads its scene, runs frames from typed input lines and prints the HUD.
/// A line names the inputs held, then the number of frames (1/60 s each) to hold them: "Horizontal=1 Fire1 60".
/// The words resume and restart click the pause menu's buttons.
/// </summary>
public static class Program
{
    static readonly string[] buttons = { "Cancel", "Fire1", "Fire2", "resume", "restart" };
    static readonly string[] axes = { "Horizontal", "Vertical" };
    static readonly string[] shownTags = { "Enemy", "EnemyProjectile", "Bullet", "Rocket", "Item", "Cloud" };

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameScene.Load();
        Play("1");
        Print();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (Play(line))
            {
                Print();
            }
        }
    }

    /// <summary>
    /// Clicks the buttons that the line names and holds its inputs for its frames.
    /// A word that it doesn't know is reported and the line skipped.
    /// </summary>
    public static bool Play(string line)
    {
        var held = new List<string>();
        var axisValues = new Dictionary<string, float>();
        var frames = 1;
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var axis = word.Split('=');
            if (int.TryParse(word, out var number))
            {
                frames = number;
            }
            else if (axis.Length == 2 && axes.Contains(axis[0]) && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                axisValues[axis[0]] = value;
            }
            else if (buttons.Contains(word))
            {
                held.Add(word);
            }
            else
            {
                Console.WriteLine("unknown word '" + word + "': line skipped");
                return false;
            }
        }

        var game = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        var resume = held.Remove("resume");
        var restart = held.Remove("restart");
        if (resume && game.hud.pauseMenu.activeSelf && game.hud.unpauseButton.enabled)
        {
            game.PauseGame();
        }
        if (restart && game.hud.pauseMenu.activeSelf)
        {
            game.RestartGame();
        }
        Input.Hold(held, axisValues);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(1f / 60);
        }
        return true;
    }

    /// <summary>
    /// Prints the HUD, read from its own objects, and where the planes, projectiles, items and clouds are.
    /// </summary>
    static void Print()
    {
        var hud = GameObject.FindWithTag("GameController").GetComponent<GameController>().hud;
        var menu = hud.pauseMenu.activeSelf ? "pause menu: " + hud.title.sprite.name + ", " + hud.infoBox.sprite.name + (hud.unpauseButton.enabled ? ", resume" : "") : "flying";
        Console.WriteLine("score " + string.Concat(hud.scoreImages.Reverse().Select(i => i.sprite.name))
            + " | hp " + hud.hpSlider.value.ToString("0.00")
            + " | ammo gauge " + hud.ammoPointer.rotation.eulerAngles.z.ToString("0") + " deg"
            + " | rockets " + hud.tens.sprite.name + hud.ones.sprite.name
            + " | " + menu
            + " | music " + (GameObject.FindWithTag("MainCamera").GetComponent<AudioSource>().clip?.name ?? "none"));
        var player = GameObject.FindWithTag("Player").transform;
        Console.WriteLine("  player " + Where(player) + " tilt " + player.rotation.eulerAngles.z.ToString("0")
            + string.Concat(shownTags.Select(tag => " | " + tag + " " + string.Join(" ", GameObject.FindGameObjectsWithTag(tag).Select(g => Where(g.transform))))));
    }

    static string Where(Transform transform)
    {
        return "(" + transform.position.x.ToString("0.0") + ", " + transform.position.y.ToString("0.0") + ")";
    }
}
