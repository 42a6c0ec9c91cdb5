/*
 * Marks an effect object that EffectMgr created, so a screen can find its effects under a widget
 * (GetComponentInChildren<EffectInfo>) and remove them.
 */
using UnityEngine;

public class EffectInfo : MonoBehaviour
{
}
