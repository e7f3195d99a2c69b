using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's commands, one a line: click NAME, type NAME TEXT (TEXT is the last word), down X Y,
/// move X Y, up, wait S, focus on|off, pause on|off, show, quit.
/// </summary>
public static class Commands
{
    static Vector3 _pointer;

    /// <summary>Runs one command; returns false once the game has ended.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            Execute(words, line);
        }
        catch (Exception e)
        {
            // As in Unity's player loop, an exception in a handler is logged and the game goes on.
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }
        if (Engine.quitRequested) Engine.Broadcast("OnApplicationQuit");
        return !Engine.quitRequested;
    }

    static void Execute(string[] words, string line)
    {
        switch (words[0])
        {
            case "click":
                Click(string.Join(" ", words, 1, words.Length - 1));
                Engine.Frame();
                break;
            case "type":
                Type(string.Join(" ", words, 1, words.Length - 2), words[words.Length - 1]);
                Engine.Frame();
                break;
            case "down":
            case "move":
                _pointer = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                Engine.SetPointer(_pointer, true);
                Engine.Frame();
                break;
            case "up":
                Engine.SetPointer(_pointer, false);
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "focus":
                Engine.Broadcast("OnApplicationFocus", words[1] == "on");
                Engine.Frame();
                break;
            case "pause":
                Engine.Broadcast("OnApplicationPause", words[1] == "on");
                Engine.Frame();
                break;
            case "show":
                Console.WriteLine(Show());
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>Presses the active Button, or flips the active Toggle, on the object named name.</summary>
    public static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        Toggle toggle = go == null ? null : go.GetComponent<Toggle>();
        if (button != null && button.interactable) button.onClick.Invoke();
        else if (toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
        else Console.WriteLine("nothing to click: " + name);
    }

    /// <summary>Enters text into the active InputField named name, or sets the Slider's value.</summary>
    public static void Type(string name, string text)
    {
        GameObject go = GameObject.Find(name);
        InputField field = go == null ? null : go.GetComponent<InputField>();
        Slider slider = go == null ? null : go.GetComponent<Slider>();
        if (field != null)
        {
            field.text = text;
            field.onEndEdit.Invoke(text);
        }
        else if (slider != null) slider.value = float.Parse(text, CultureInfo.InvariantCulture);
        else Console.WriteLine("nothing to type into: " + name);
    }

    /// <summary>Scene, game state, height, best, the bird, the active panels, widgets and visible texts.</summary>
    public static string Show()
    {
        List<string> panels = new List<string>(), texts = new List<string>(), buttons = new List<string>();
        foreach (string rootName in new[] { "SplashPanel", "Canvas (GUI)" })
        {
            GameObject root = GameObject.Find(rootName);
            if (root == null) continue;
            foreach (Transform panel in root.transform)
            {
                if (panel.gameObject.activeSelf) panels.Add(panel.name);
            }
            foreach (Text text in root.GetComponentsInChildren<Text>())
            {
                if (!string.IsNullOrEmpty(text.text)) texts.Add(text.name + "=" + text.text);
            }
            foreach (Selectable widget in root.GetComponentsInChildren<Selectable>())
            {
                Toggle toggle = widget as Toggle;
                buttons.Add(widget.name + (toggle == null ? "" : toggle.isOn ? ":on" : ":off"));
            }
        }
        string line = "scene=" + Engine.sceneName;
        GameManager game = GameManager.Instance;
        if (game)
        {
            line += " state=" + game.gameState + " height=" + game.furthestDistanceTravelled + " best=" + game.highScore + " timeScale=" + Time.timeScale;
            if (game.player) line += " bird=" + game.player.name + game.player.transform.position + " attached=" + game.player.Attached;
            if (game.gameState == GameManager.GameState.Game)
            {
                // What the screen would show of the climb: plank heights with their targets, and wings.
                List<string> planks = new List<string>();
                foreach (Plank plank in game.plankManager.activePlanks)
                {
                    string entry = plank.transform.position.y.ToString("F1", CultureInfo.InvariantCulture);
                    foreach (GameObject target in plank.activeTargets) if (target) entry += " " + target.tag + "@" + target.transform.position;
                    planks.Add(entry);
                }
                foreach (GameObject wing in game.wingList) if (wing) planks.Add("Wings@" + wing.transform.position);
                line += " planks=[" + string.Join(", ", planks) + "]";
            }
        }
        return line + " panels=[" + string.Join(", ", panels) + "] buttons=[" + string.Join(", ", buttons) + "] texts=[" + string.Join(" | ", texts) + "]";
    }
}
