// Stand-in for VoxelBusters Native Plugins: the phone's share sheet; a text message is "sent" by writing it to the console.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class MessageShareComposer
    {
        public string Body;
        public string[] ToRecipients;
    }

    public class Sharing
    {
        public delegate void SharingCompletion(eShareResult result);

        public void ShowView(MessageShareComposer composer, SharingCompletion onCompletion)
        {
            string to = composer.ToRecipients == null ? "" : string.Join(",", composer.ToRecipients);
            Debug.Log("[SMS] to " + to + ": " + composer.Body);
            NPBinding.Answer(() => onCompletion(eShareResult.COMPLETED));
        }
    }
}
