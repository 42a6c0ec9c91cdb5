/*
 * A tab button. Screens set isChecked themselves; a click checks this button and unchecks the other
 * RadioButtons under the same parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RadioButton : MonoBehaviour, IPointerClickHandler
{
    public bool isChecked;

    public void OnPointerClick(PointerEventData eventData)
    {
        Transform parent = transform.parent;
        if (parent != null)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                RadioButton other = parent.GetChild(i).GetComponent<RadioButton>();
                if (other != null)
                    other.isChecked = false;
            }
        }
        isChecked = true;
    }
}
