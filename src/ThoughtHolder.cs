/*
 * Serializable scenario data: each scenario has a name, positive thought strings, and negative
 * thoughts each carrying behaviour strings. ThoughtHolder keeps the list and returns one scenario
 * at random.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Scenario
{
    public string name;
    public List<PositiveThought> L_PositiveHolder = new List<PositiveThought>();
    public List<NegativeThought> L_NegativeHolder = new List<NegativeThought>();
}


[System.Serializable]
public class PositiveThought
{
    public string positiveThought;
}

[System.Serializable]
public class NegativeThought
{
    public string negativeThought;
    public List<NegativeBehaviour> L_NegativeBehaviours = new List<NegativeBehaviour>();
}

[System.Serializable]
public class NegativeBehaviour
{
    public string behaviour;
}

public class ThoughtHolder : MonoBehaviour {

    public List<Scenario> L_Scenarios = new List<Scenario>();

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
	}

    public Scenario chooseScenario()
    {
        // The int overload excludes the upper bound, so three scenarios give index 0, 1 or 2; an
        // empty list makes the indexing throw.
        int randomNumber = Random.Range(0, L_Scenarios.Count);
        return L_Scenarios[randomNumber];
    }
}
