// The typed commands of the start: one line is one action, applied between frames.
using System;
using UnityEngine;

public static class Commands
{
    /// <summary>
    /// Splits on spaces and tabs and drops empty entries, so "  join  Ann 5 2" gives four words and
    /// a blank line does nothing. The fixed commands are matched first, so an object named "show"
    /// or "quit" cannot be clicked by name.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "show":
                Show();
                return;
            case "back":
                Engine.ReleaseKey(KeyCode.Escape);
                return;
            case "pause":
            case "resume":
                // "pause" passes true and "resume" passes false as the message argument.
                Engine.Send("OnApplicationPause", words[0] == "pause");
                return;
            case "quit":
                Application.Quit();
                return;
            case "join":
                int coins, level;
                // The line needs exactly four words with two integers. For example, "join Ann 500
                // 3" passes, while a name with a space or "join Ann lots 3" prints the usage and
                // nobody joins.
                if (words.Length != 4 || !int.TryParse(words[2], out coins) || !int.TryParse(words[3], out level))
                {
                    Console.WriteLine("usage: join NAME COINS LEVEL");
                    return;
                }
                PhotonCloud.Join(words[1], coins, level);
                return;
            case "leave":
                if (words.Length != 2)
                {
                    Console.WriteLine("usage: leave NAME");
                    return;
                }
                PhotonCloud.Leave(words[1]);
                return;
        }
        // A click on an active object, as the UI kit delivers it; else a button handler of the scene.
        GameObject target = Engine.LiveObjects().Find(go => go.name == words[0] && go.activeInHierarchy);
        // Only the first active object with that name is clicked. When no active object matches,
        // the word is sent as a message, and a zero result from that send is reported as no match.
        if (target != null)
        {
            UIButton button = (UIButton)target.GetComponent(typeof(UIButton));
            // An object without a UIButton is clicked anyway; only a button that is present and
            // off blocks the click.
            if (button != null && !button.isEnabled)
            {
                Console.WriteLine(words[0] + " is disabled");
                return;
            }
            target.SendMessage("OnClick");
        }
        else if (Engine.Send(words[0]) == 0)
        {
            Console.WriteLine("No active object or handler named " + words[0]);
        }
    }

    private static void Show()
    {
        foreach (GameObject go in Engine.LiveObjects())
        {
            if (go.activeInHierarchy)
            {
                UILabel label = (UILabel)go.GetComponent(typeof(UILabel));
                UIWidget widget = (UIWidget)go.GetComponent(typeof(UIWidget));
                UIButton button = (UIButton)go.GetComponent(typeof(UIButton));
                // Any widget colour that is not exactly white, alpha included, counts as dimmed.
                // For example, a fade to alpha 0.5 shows "(dimmed)".
                string dimmed = widget != null && widget.color != Color.white ? " (dimmed)" : "";
                dimmed += button != null && !button.isEnabled ? " (disabled)" : "";
                // An object with a label prints its text, and then the dimmed and disabled marks
                // are not shown.
                Console.WriteLine(label != null ? go.name + ": " + label.text : go.name + dimmed);
            }
        }
    }
}
