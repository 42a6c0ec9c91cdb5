/*
 * A list of related objects (stars, icons, cells) set in a prefab and read by index.
 */
using UnityEngine;

public class UIGameObjectList : MonoBehaviour
{
    public GameObject[] objects;
}
