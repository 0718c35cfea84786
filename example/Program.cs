// The start: does Unity's part and no more. It registers the scenes, loads Splash and reads a
// player's clicks from standard input, one action a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public static void Main()
    {
        Engine.PrefsFile = "prefs.txt";
        Scenes.Register();
        Engine.Load("Splash");
        for (string line; (line = Console.ReadLine()) != null;) Act(line);
        PlayerPrefs.Save();
    }

    /// <summary>One action of the player's; each click takes a frame.</summary>
    public static void Act(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "show") { Show(); return; }
        if (words[0] == "wait") { Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return; }
        if (words[0] == "key") Engine.Press(Enum.Parse<KeyCode>(words[1]));
        else if (words[0] == "gui") Engine.PressButton(line.Substring(4));
        else Call(words);
        Engine.Frame();
    }

    // NAME is an active object's name, or its tag (so "Player" is the player's car).
    static void Call(string[] words)
    {
        GameObject target = Engine.Objects.FirstOrDefault(g => g.name == words[0]) ?? GameObject.FindGameObjectWithTag(words[0]);
        foreach (Component c in target ? target.GetComponents<Component>() : new Component[0])
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == words[1] && x.GetParameters().Length == words.Length - 2);
            if (m == null) continue;
            object[] args = m.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
            return;
        }
        Console.WriteLine("Nothing active answers " + string.Join(" ", words));
    }

    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject g in Engine.Objects)
        {
            string line = g.name;
            if (g.GetComponent<Text>()) line += " \"" + g.GetComponent<Text>().text.Replace("\n", " ") + "\"";
            if (g.GetComponent<Image>()) line += " fill " + g.GetComponent<Image>().fillAmount.ToString("0.00");
            if (g.GetComponent<Button>() && !g.GetComponent<Button>().interactable) line += " (disabled)";
            if (g.GetComponent<Collider>()) line += " at " + g.transform.position;
            Console.WriteLine(line);
        }
        Console.WriteLine("Prefs " + string.Join(", ", Engine.Prefs.Select(p => p.Key + "=" + p.Value)));
    }
}
