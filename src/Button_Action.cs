/*
 * Inspector-serializable groups: a monster object array, and a revival button with its animator
 * and blocker.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[System.Serializable]
public class MonsterGrp
{
    public GameObject[] monster;
}

[System.Serializable]
public class RevivalGrp
{
    public Button btn;
    public Animator anim;
    public GameObject gob_block;
}
