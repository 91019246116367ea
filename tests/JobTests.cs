using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of shared/JOBS.md, through the example's scenes and typed lines.</summary>
public class JobTests
{
    static void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void StartARunChoosesAScenarioAndLoadsTheLevelWithTheSameManager()
    {
        Scenes.Start();
        var manager = GameManager.GM_Instance;
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Run("click MenuManager.PlayGameMenuButton", "click MenuManager.playGame", "wait 1");

        Assert.Equal("TalvanixGenLand", SceneManager.GetActiveScene().name);
        Assert.Same(manager, GameManager.GM_Instance);
        Assert.Contains(manager.chosenScenario.name, new[] { "A big exam tomorrow", "Starting at a new school" });
        Assert.Equal(manager.chosenScenario.name, Find<Text>("ScenarioName").text);
    }
}
