/*
 * A screen's widget list, set in its prefab in the order the screen's Awake reads GameObjects[i].
 */
using UnityEngine;

public class GameObjectData : MonoBehaviour
{
    public GameObject[] GameObjects;
}
