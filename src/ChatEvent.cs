using UnityEngine;
using Const;

public class ChatEvent : MonoBehaviour
{
    public static Utils.VoidDelegate RecevieChatDelegate;
	public ChatEvent()
	{

	}
}
