// Stand-in for VoxelBusters Native Plugins: the entry point to the phone's address book, album and sharing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        static readonly AddressBook _addressBook = new AddressBook();
        static readonly MediaLibrary _mediaLibrary = new MediaLibrary();
        static readonly Sharing _sharing = new Sharing();
        static readonly List<Action> _answers = new List<Action>();
        static NPBindingAnswers _runner;

        public static AddressBook AddressBook { get { return _addressBook; } }
        public static MediaLibrary MediaLibrary { get { return _mediaLibrary; } }
        public static Sharing Sharing { get { return _sharing; } }

        /// <summary>The device answers on the next frame, as the phone's plug-in does.</summary>
        internal static void Answer(Action answer)
        {
            if (_runner == null)
            {
                GameObject go = new GameObject("NPBinding");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<NPBindingAnswers>();
            }
            _answers.Add(answer);
        }

        internal static void RunAnswers()
        {
            Action[] due = _answers.ToArray();
            _answers.Clear();
            foreach (Action answer in due)
                answer();
        }
    }

    /// <summary>The hidden object's behaviour that delivers the device answers.</summary>
    internal sealed class NPBindingAnswers : MonoBehaviour
    {
        void Update()
        {
            NPBinding.RunAnswers();
        }
    }
}
