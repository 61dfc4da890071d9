// The console host: plays the Unity engine's part for the scenes of Scenes.cs. It starts with the
// Menu scene, reads one command a line from standard input, runs frames of 1/60 s, and saves the
// settings to PlayerPrefs.txt when the input ends or the game quits.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
PlayerPrefs.Open("PlayerPrefs.txt");
Engine.Load("Menu");

string line;
while (Application.isPlaying && (line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line == "" || line.StartsWith("#"))
    {
        continue;
    }

    string[] words = line.Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : "";
    try
    {
        Run(words[0], rest);
    }
    catch (Exception e)
    {
        Console.WriteLine(line + ": " + e.Message);
    }
}
PlayerPrefs.Save();

static void Run(string command, string rest)
{
    string[] parts = rest.Split(' ', 3);
    switch (command)
    {
        case "frames":
            for (int i = 0; i < int.Parse(rest) && Application.isPlaying; i++)
            {
                Engine.Frame();
            }
            break;
        case "axis":
            // The axis name may hold a space, as "Mouse ScrollWheel" does.
            int cut = rest.LastIndexOf(' ');
            Input.SetAxis(rest.Substring(0, cut), Number(rest.Substring(cut + 1)));
            break;
        case "hold":
        case "release":
            Input.SetKey(rest, command == "hold");
            break;
        case "press":
            Input.Press(rest);
            break;
        case "hover":
            Input.hover = rest == "" ? null : Find(rest);
            break;
        case "click":
            Input.Click(rest == "1" ? 1 : 0);
            break;
        case "set":
            GameObject control = Find(parts[0]);
            string value = rest.Substring(parts[0].Length).Trim();
            if (control.GetComponent<Slider>() != null)
            {
                control.GetComponent<Slider>().value = Number(value);
            }
            else
            {
                control.GetComponent<InputField>().text = value;
            }
            break;
        case "send":
            Find(parts[0]).SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
            break;
        case "show":
            Show(rest);
            break;
        default:
            throw new ArgumentException("unknown command");
    }
}

// By name, else the first object with that tag, as "hover Planet" takes the first planet.
static GameObject Find(string name) => GameObject.Find(name) ?? GameObject.FindGameObjectsWithTag(name).FirstOrDefault()
    ?? throw new ArgumentException("no object named " + name);

static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

// Each object whose name or tag is the given one: its place, and each component's public fields
// and properties.
static void Show(string name)
{
    Component[] all = UnityEngine.Object.FindObjectsOfType<Component>();
    ILookup<GameObject, Component> components = all.ToLookup(c => c.gameObject);
    foreach (Transform t in all.OfType<Transform>().Where(t => t.name == name || t.gameObject.tag == name))
    {
        Console.WriteLine(t.name + "  position " + t.position + "  scale " + t.localScale);
        foreach (Component c in components[t.gameObject].Where(c => !(c is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name + ":" + string.Concat(Members(c)));
        }
    }
    Console.WriteLine("timeScale " + Format(Time.timeScale));
}

static System.Collections.Generic.IEnumerable<string> Members(Component c)
{
    const BindingFlags own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
    for (Type type = c.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
    {
        foreach (FieldInfo field in type.GetFields(own))
        {
            yield return " " + field.Name + "=" + Format(field.GetValue(c));
        }
        foreach (PropertyInfo property in type.GetProperties(own).Where(p => p.GetIndexParameters().Length == 0))
        {
            yield return " " + property.Name + "=" + Format(property.GetValue(c));
        }
    }
}

static string Format(object value)
{
    switch (value)
    {
        case null:
            return "null";
        case UnityEngine.Object o:
            return o ? o.name : "null";
        case string s:
            return "\"" + s.Replace("\n", "\\n") + "\"";
        case IEnumerable items:
            object[] all = items.Cast<object>().ToArray();
            return "[" + string.Join(", ", all.Take(10).Select(Format)) + (all.Length > 10 ? ", … " + all.Length + " in all" : "") + "]";
        default:
            return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
