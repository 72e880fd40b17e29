using System;
using System.Globalization;
using UnityEngine;

// The player's commands, one a line: tap, press, release, key, click, axis, slide, wait, show, where, net.
public static class Commands
{
    public static void Start()
    {
        Host.AddScene(0, "Menu", MenuScene.Build);
        Host.AddScene(1, "Game", GameScene.Build);
        Host.Load(0);
        Host.Frame();
    }

    public static void Run(string line)
    {
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "tap":
                Act(Host.Tap(arg), arg);
                break;
            case "press":
                Act(Host.Press(arg, true), arg);
                break;
            case "release":
                Act(Host.Press(arg, false), arg);
                break;
            case "key":
                Host.Key(Enum.Parse<KeyCode>(arg, true));
                Act(true, arg);
                break;
            case "click":
                Host.Click();
                Act(true, arg);
                break;
            case "axis":
                int cut = arg.LastIndexOf(' ');
                Host.Axis(arg.Substring(0, cut), float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture));
                break;
            case "slide":
                cut = arg.LastIndexOf(' ');
                var slider = Host.Find(arg.Substring(0, cut))?.GetComponent<UnityEngine.UI.Slider>();
                if (slider != null) slider.value = float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture);
                Act(slider != null, arg.Substring(0, cut));
                break;
            case "wait":
                Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "show":
                Host.Output("--- screen");
                foreach (var l in Host.ReadScreen()) Host.Output(l);
                break;
            case "where":
                var go = Host.FindAny(arg);
                if (go == null)
                {
                    Host.Output("No object named " + arg);
                    break;
                }
                var place = go.transform is RectTransform rect ? "anchored " + rect.anchoredPosition : "position " + go.transform.position;
                Host.Output(arg + ": " + place + " yaw " + go.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture)
                    + (go.activeInHierarchy ? " active" : " inactive"));
                break;
            case "net":
                Host.Online = arg != "off";
                Host.Output("Connection " + (Host.Online.Value ? "on" : "off"));
                break;
            default:
                Host.Output("Unknown command: " + line);
                break;
        }
    }

    private static void Act(bool found, string name)
    {
        if (!found) Host.Output("No active object named " + name);
        Host.Frame();
        Host.Frame();
    }
}
