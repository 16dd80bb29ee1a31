using UnityEngine;

// The game's state that the menus read and change; its values are the scene's, as the inspector
// sets them.
public class GameManager : MonoBehaviour
{
    public static GameManager me;

    public int money;
    public int incar;
    public int inmat;
    public Car[] car;
    public Stuff[] stuff;
    public int[] levelStars;
    public int[] lvl;
    public int[] igotlvl;

    void Awake()
    {
        me = this;
    }
}

[System.Serializable]
public class Car
{
    public GameObject iam;
    public bool igot;
    public int cost;
    public int atk;
    public int def;
    public int level;
    public int nitro;
}

[System.Serializable]
public class Stuff
{
    public int level;
    public int cost;
}
