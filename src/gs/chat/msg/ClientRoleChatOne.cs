/*
 * Represents one chat entry that writes itself to an Octets buffer and reads itself back field by
 * field. nIndex and nRetryNumber are never serialized, so they keep only local values.
 */
using Share;

namespace gs.chat.msg
{
	public class ClientRoleChatOne:Marshal
	{
		public const int OWN = 1;
		public const int OTHER = 2;
		public const int TIME = 3;
        public const int SYSTEM = 4;
		public long sendRoleId;
		public int sendTime;
		public bool isVoice;
		public int voiceTime;
        public bool isSucess;
        public bool isAlreadyPlay;
        public int type;

        public int nIndex; //记录是第几个
        public int nRetryNumber;

		public string text = string.Empty;
		public string voiceName = string.Empty;
		public string voicePath = string.Empty;

        public ClientRoleChatOne()
        {
            // Defaults to -1, and neither marshal nor unmarshal carries this value.
            nIndex = -1;
        }
		
		
		public Octets marshal(Octets oc)
		{
			// Fields go out in a fixed order that unmarshal must pop exactly, and changing one
			// side alone misreads every later field.
			oc.push(sendRoleId);
			oc.push(sendTime);
			oc.push(text);
			oc.push(isVoice);
			oc.push(voiceTime);
			oc.push(voiceName);
			oc.push(voicePath);
            oc.push(isSucess);
            oc.push(isAlreadyPlay);
            oc.push(type);
			return oc;
		}
		
		public Octets unmarshal(Octets oc)
		{
			// Pops in the same order marshal pushed, with each field's matching type.
			sendRoleId = oc.pop_long();
			sendTime = oc.pop_int();
			text = oc.pop_string();
			isVoice = oc.pop_bool();
			voiceTime = oc.pop_int();
			voiceName = oc.pop_string();
			voicePath = oc.pop_string();
            isSucess = oc.pop_bool();
            isAlreadyPlay = oc.pop_bool();
            type = oc.pop_int();
			return oc;
		}
	}
}
