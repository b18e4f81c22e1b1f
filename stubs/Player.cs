/*
 * Stand-in for the Unity player: creates the scene's one root object with GameMain on it, runs
 * frames on the simulated clock and takes typed commands: click PATH, wait SECONDS, show, quit.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public static GameObject Root;

    public static void Main()
    {
        Boot();
        Console.WriteLine(Do("show"));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Do(line.Trim()));
        }
    }

    public static void Boot()
    {
        GameObject.Reset();
        Root = new GameObject("GameMain");
        Root.AddComponent<GameMain>();
        GameObject.Frame(0);
    }

    public static string Do(string line)
    {
        string[] words = line.Split(' ', 2);
        string result;
        switch (words[0])
        {
            case "click":
                Transform t = Root.transform.Find(words[1]);
                Button button = t?.GetComponent<Button>();
                Image image = t?.GetComponent<Image>();
                // In Unity a click reaches only the topmost raycast target under the pointer; here
                // a button is clicked by path even if another panel covers it.
                if (button == null || !t.gameObject.activeInHierarchy || !button.interactable || (image != null && !image.raycastTarget))
                    return "no active button at " + words[1];
                button.onClick.Invoke();
                result = "clicked " + words[1];
                break;
            case "wait":
                // Unity runs one frame per render; here a wait is cut into frames of 0.1 seconds
                // each.
                for (float left = float.Parse(words[1], CultureInfo.InvariantCulture); left > 0; left -= 0.1f)
                    GameObject.Frame(Math.Min(0.1f, left));
                return "waited " + words[1];
            case "show":
                return string.Join("\n", GameObject.All().Where(g => g != Root && g.activeInHierarchy).Select(Describe));
            default:
                return "commands: click PATH, wait SECONDS, show, quit";
        }
        GameObject.Frame(0);
        return result;
    }

    static string Describe(GameObject g)
    {
        string path = g.name;
        for (Transform p = g.transform.parent; p != null && p != Root.transform; p = p.parent) path = p.gameObject.name + "/" + path;
        Text text = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        Scrollbar bar = g.GetComponent<Scrollbar>();
        return path + (text != null ? $" text=\"{text.text}\"" : "") + (image != null ? $" fill={image.fillAmount} sprite={image.sprite?.name}" : "")
            + (bar != null ? $" size={bar.size}" : "");
    }
}
