// Stand-in for the Unity engine: AndroidJavaObject/AndroidJavaClass, the phone's Java side; calls are logged and answer default values.
// The platform SDK's Java side answers Login with a sign-in (this phone's platform user id) and Logout
// with a sign-out, sent to the "SdkMessager" object as UnitySendMessage does; a Pay never answers (unpaid).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        void Log(string what, string member, object[] args) =>
            Debug.Log("[Java] " + m_ClassName + "." + member + "(" + string.Join(", ", args ?? Array.Empty<object>()) + ") " + what);

        public void Call(string methodName, params object[] args)
        {
            Log("called", methodName, args);
            if (methodName == "Login")
                UnitySendMessage("SdkMessager", "OnLoginSuccess", "sdk_" + SystemInfo.deviceUniqueIdentifier + ",sdk_user,token,0");
            else if (methodName == "Logout")
                UnitySendMessage("SdkMessager", "OnLogOut", string.Empty);
        }

        /// <summary>Calls method(arg) on the named object's scripts in the next frame, as a message from the Java side arrives.</summary>
        static void UnitySendMessage(string objectName, string method, string arg)
        {
            var go = GameObject.Find(objectName);
            if (go == null) { Debug.LogError("UnitySendMessage: no object " + objectName); return; }
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                var m = mb.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);
                if (m != null) mb.StartCoroutine(Deliver(mb, m, arg));
            }
        }

        static IEnumerator Deliver(MonoBehaviour mb, MethodInfo m, string arg)
        {
            yield return null;
            m.Invoke(mb, new object[] { arg });
        }

        /// <summary>No Java side here: the answer is the type's default (0, false, null); never a paid state.</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Log("-> default", methodName, args);
            return default;
        }

        /// <summary>A Java object field (such as UnityPlayer.currentActivity) answers another stand-in object; other fields their default.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            return default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
