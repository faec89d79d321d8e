// Starts the game with the stand-in engine: loads the menu, then plays standard input line by line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Player;
using TMPro;
using UnityEngine;

public static class Program
{
    static readonly string[] Buttons = { "Jump", "Fire1", "Fire2", "Interact", "Ability1", "Melee" };
    static readonly string[] Axes = { "Horizontal", "Vertical", "MouseX", "MouseY" };

    public static void Main()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Console.WriteLine(Status());
        for (string line; !Host.quit && (line = Console.ReadLine()) != null;) Console.WriteLine(Step(line));
    }

    // "Play" or "Quit" presses the menu's button (Play then runs the game scene's first frame);
    // "N Horizontal=1 Jump ..." holds that input for N frames, buttons pressed in the first of them.
    public static string Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (line.Trim() is "Play" or "Quit")
        {
            SceneManager menu = UnityEngine.Object.FindObjectOfType<SceneManager>();
            if (menu == null) return "No menu in this scene: " + line;
            if (line.Trim() == "Quit") menu.Quit();
            else
            {
                menu.Play();
                Host.Frame();
            }
            return Status();
        }
        var axes = new Dictionary<string, float>();
        foreach (string word in words.Skip(1))
        {
            string[] pair = word.Split('=');
            if (pair.Length == 2 && Axes.Contains(pair[0]) && float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                axes[pair[0].Replace("Mouse", "Mouse ")] = value;
            else if (!Buttons.Contains(word)) return "Can't read: " + line;
        }
        if (words.Length == 0 || !int.TryParse(words[0], out int frames)) return "Can't read: " + line;
        foreach (var axis in axes) Input.SetAxis(axis.Key, axis.Value);
        foreach (string button in words.Skip(1).Where(Buttons.Contains)) Input.Press(button);
        for (int i = 0; i < frames && !Host.quit; i++) Host.Frame();
        Input.ReleaseAll();
        return Status();
    }

    public static string Status()
    {
        string status = "scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        PlayerMovement player = UnityEngine.Object.FindObjectOfType<PlayerMovement>();
        GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
        if (player != null)
            status += $" | player {player.transform.position} velocity {player.GetComponent<Rigidbody>().velocity} {player.currentMoveState}"
                + $" | weapon {(player.equippedWeapon != null ? player.equippedWeapon.gameObject.name : "none")}";
        foreach (TMP_Text label in UnityEngine.Object.FindObjectsOfType<TMP_Text>()) status += $" | {label.gameObject.name}: {label.text}";
        if (game != null)
            status += $" | enemies {UnityEngine.Object.FindObjectsOfType<EnemyScript>().Length} | lose panel {(game.losePanel.activeSelf ? "shown" : "hidden")}";
        return status + " | cursor " + Cursor.lockState;
    }
}
