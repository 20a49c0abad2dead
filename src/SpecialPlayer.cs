/*
 * Unity component exposing three GameObject references in the Inspector, with no behavior of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SpecialPlayer : MonoBehaviour
{
    public GameObject special;
    public GameObject EffFullWeapon1;
    public GameObject EffFullWeapon2;
}
