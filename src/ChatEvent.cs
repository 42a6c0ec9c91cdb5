/*
 * Puts a static, shared delegate field on a Unity component.
 */
using UnityEngine;

public class ChatEvent : MonoBehaviour
{
    public static Utils.VoidDelegate RecevieChatDelegate;
	public ChatEvent()
	{

	}
}
