// The start: does the engine's part (Scene builds the scene and runs the frames), runs one frame so
// that the menu has loaded, then turns each line of standard input into a command:
//   wait SECONDS | show | hide OBJECT | METHOD [NUMBER] (a button click, e.g. loadLevel 1, pickBox)
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

Scene scene = Scene.Build();
// Start for a behaviour is sent only inside RunFrame, so this first frame, before any input, is
// what gives the scripts their Start call.
Engine.RunFrame(Scene.Frame);
string line;
while ((line = Console.ReadLine()) != null)
{
    // RemoveEmptyEntries means runs of spaces make no empty words, so "wait   2" is still two
    // words and a blank line gives none and is skipped.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float seconds;
    int number;
    if (words.Length == 0)
        continue;
    // The invariant culture makes "0.5" parse the same on any machine. "wait abc" fails here and,
    // since "abc" is no integer either, ends as an unknown command.
    if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        scene.Wait(seconds);
    else if (words[0] == "show" && words.Length == 1)
        Show(scene);
    else if (words[0] == "hide" && words.Length == 2)
    {
        // The bool test on a UnityEngine.Object treats a missing object as false, which selects
        // the message branch.
        GameObject target = GameObject.Find(words[1]);
        if (target)
            target.SetActive(false);
        else
            Console.WriteLine("Nothing active is named " + words[1] + ".");
    }
    else if (words.Length == 1 || (words.Length == 2 && int.TryParse(words[1], out number)))
    {
        // Any other line of one word, or of a word and an integer, is a button click by method
        // name, e.g. "pickBox" or "loadLevel 3".
        try
        {
            // int.Parse cannot fail here because int.TryParse has already accepted the same word.
            // Click returns null when a method ran, and otherwise the reason it refused.
            string refused = scene.Click(words[0], words.Length == 2 ? int.Parse(words[1]) : (int?)null);
            if (refused != null)
                Console.WriteLine(refused);
        }
        catch (TargetInvocationException e)
        {
            // Click calls the game method by reflection, so the game's own exception arrives
            // wrapped. Its inner message is printed and the input loop continues.
            Console.WriteLine(words[0] + " failed: " + e.InnerException.Message);
        }
    }
    else
        Console.WriteLine("Unknown command: " + line);
}

// Prints the current state for the "show" command: open panels, every Text, the level grid while
// the menu is open, and the player, lane and pallet state.
static void Show(Scene scene)
{
    characterController player = scene.player;
    Console.WriteLine("panels: " + string.Join(", ", scene.panels.Where(p => p.activeSelf).Select(p => p.name)));
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        Console.WriteLine(text.name + ": " + text.text);
    // panels[0] is MainMenu, by the order in which Scene.Build fills the array.
    if (scene.panels[0].activeSelf)
    {
        for (int i = 1; i <= 50; i++)
        {
            Button button = scene.data.pageButtons[i - 1];
            // Counts the active Star1 to Star3 children that Scene.Build gives each level button,
            // e.g. two active stars prints "**".
            int stars = Enumerable.Range(1, 3).Count(k => button.transform.FindChild("Star" + k).gameObject.activeSelf);
            // Every tenth level ends its row with a newline, so the 50 buttons print as five rows
            // of ten, e.g. Level10 closes the first row.
            Console.Write("Level" + i + (button.interactable ? "" : " locked") + " " + new string('*', stars) + (i % 10 == 0 ? "\n" : " | "));
        }
    }
    Console.WriteLine("player x: " + player.transform.position.x.ToString("0.##", CultureInfo.InvariantCulture));
    Console.WriteLine("holding: " + (player.holdedBox ? player.holdedBox.name : "nothing"));
    Console.WriteLine("at pallet: " + (player.currentPallet ? player.currentPallet.name : "none"));
    Console.WriteLine("lane queues 1-8: " + string.Join(" ", scene.queue.lanes.Take(8).Select(q => q.Count)));
    Console.WriteLine("boxes on pallets: " + string.Join(" ", scene.pallets.transform.GetComponentsInChildren<palletManager>()
        .OrderBy(p => p.name).Select(p => p.name.Replace("allet", "") + ":" + (p.BoxFillCount + 1))));
    // Nine entries, one per placeholder that Build made, in lane order.
    Console.WriteLine("placeholders 1-9: " + string.Join(" ", player.placeHolders.Select(p => ColorName(p.GetComponent<Renderer>().material.GetColor("_Color"), player.yellowColor))));
    Console.WriteLine("timeScale: " + Time.timeScale);
}

static string ColorName(Color c, Color yellow)
{
    // A colour matching none of the three prints as its r, g and b components separated by commas.
    return c.Equals(Color.green) ? "green" : c.Equals(Color.red) ? "red" : c.Equals(yellow) ? "yellow" : c.r + "," + c.g + "," + c.b;
}
