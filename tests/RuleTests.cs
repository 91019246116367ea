/*
 * Checks edge cases that the features rest on: out-of-range menu choices, an empty name, an empty
 * scenario list, random thought order, the energy cap and a reloaded menu. Each test starts from
 * Scenes.Start or Level and reads results through the Play helpers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The rules and error paths the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void ChoicesOutsideTheEnumsChangeNoSprite()
    {
        Scenes.Start();
        // Gender 0 and animal 3 are valid and set male and horse; gender 2 and animal 4 fall
        // outside the enums and must leave those sprites unchanged.
        Run("click MenuManager.PlayGameMenuButton", "click MenuManager.setGender 0", "click MenuManager.setAnimal 3", "click MenuManager.setGender 2", "click MenuManager.setAnimal 4");
        Assert.Equal(("male", "horse"), (Find<Image>("PlayerChosen").sprite.name, Find<Image>("AnimalChosen").sprite.name));
    }

    [Fact]
    public void AnEmptyNameFallsBackToFriend()
    {
        var you = Level("");
        Assert.EndsWith("you can get through this, Friend!", you.entity.transform.GetChild(0).GetChild(0).Find("EntityThoughtBubbleText").GetComponent<Text>().text);
    }

    [Fact]
    public void AnEmptyScenarioListMakesChooseScenarioThrow()
    {
        Scenes.Start();
        var holder = Find<ThoughtHolder>("GameManager");
        holder.L_Scenarios.Clear();
        // Choosing from an empty list must throw rather than yield no scenario.
        Assert.Throws<ArgumentOutOfRangeException>(() => holder.chooseScenario());
    }

    [Fact]
    public void ALastThoughtCanShowWhileOthersOfItsListAreLeft()
    {
        bool shownEarly = false;
        // Thoughts are drawn at random, so up to ten runs try to catch a last item shown while
        // others of its list remain.
        for (int run = 0; run < 10 && !shownEarly; run++)
        {
            Scenes.Start();
            Run("click MenuManager.playGame");
            var scenario = GameManager.GM_Instance.chosenScenario;
            var (lastPositive, lastNegative) = (scenario.L_PositiveHolder.Last(), scenario.L_NegativeHolder.Last());
            Run("wait 1");
            shownEarly = (scenario.L_PositiveHolder.Count > 0 && !scenario.L_PositiveHolder.Contains(lastPositive))
                || (scenario.L_NegativeHolder.Count > 0 && !scenario.L_NegativeHolder.Contains(lastNegative));
        }
        Assert.True(shownEarly);
    }

    [Fact]
    public void DiscardingAPositiveThoughtCostsEnergy()
    {
        var you = Level();
        Open(Letters().First(t => t.positive), "MouseLeft");
        // Discarding a positive costs 15, taking energy from 50 to 35.
        Assert.Equal(35, you.currentEnergy);
        Assert.True(Find<ParticleSystem>("-15Particle").isPlaying);
    }

    [Fact]
    public void EnergyOverAHundredIsCappedAndTheBarStopsAtItsTop()
    {
        var you = Level();
        you.currentEnergy = 110;
        Run("");
        Assert.Equal(100, you.currentEnergy);
        // At the cap of 100, the bar's y is 90 + 52 = 142.
        Assert.Equal(90 + 52, Find<RectTransform>("EnergyBar").anchoredPosition.y, 3);
    }

    [Fact]
    public void AReloadedMenuKeepsTheLiveManagerAndDropsItsOwnCopy()
    {
        Scenes.Start();
        var first = GameManager.GM_Instance;
        // Reloading Menu brings in its GameManager again; the first manager must stay the instance
        // and remain the only one.
        SceneManager.LoadScene("Menu");
        Run("", "");
        Assert.Same(first, GameManager.GM_Instance);
        Assert.Single(Engine.Objects, g => g.name == "GameManager");
    }
}
