using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes with typed lines, as the host does.</summary>
static class Play
{
    public static void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>A level started from the Menu, its scenario screen dismissed.</summary>
    public static player Level(string name = "Sam")
    {
        Scenes.Start();
        Run("click MenuManager.PlayGameMenuButton", "click MenuManager.setName " + name, "click MenuManager.playGame", "wait 1", "click MenuManager.StartScenario");
        return Find<player>("Player");
    }

    public static Thought[] Letters() => Engine.Objects.Where(g => g.name == "Letter" && g.activeInHierarchy).Select(g => g.GetComponent<Thought>()).ToArray();

    /// <summary>Touches the letter, then presses Interact with the other buttons named.</summary>
    public static void Open(Thought letter, string alsoHeld = "")
    {
        Engine.Touch(GameObject.Find("Player"), letter.gameObject);
        Run("", "Interact " + alsoHeld);
    }
}
