// Stand-in for the engine (UnityEngine): the bridge to Java classes. There is no Android runtime here;
// the Java classes the game calls answer through plain stand-ins registered by name (the activity, the
// Google sign-in token service, the billing plugin in stubs/Billing and the push plugin in stubs/Push);
// any other class answers with default values, as a missing method would return nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
        public string ClassName { get; private set; }

        public T GetStatic<T>(string field)
        {
            Func<string, object[], object> cls;
            if (JavaClasses.TryGetValue(ClassName, out cls)) return (T)cls(field, new object[0]);
            return default(T);
        }
        public void CallStatic(string method, params object[] args) { CallStatic<object>(method, args); }
        public T CallStatic<T>(string method, params object[] args)
        {
            Func<string, object[], object> cls;
            if (JavaClasses.TryGetValue(ClassName, out cls)) return (T)cls(method, args);
            Debug.LogWarning("No Java class " + ClassName + " for " + method);
            return default(T);
        }
        public void Dispose() { }

        /// <summary>The Java classes this machine answers for: a class name and its static members by name.</summary>
        public static readonly Dictionary<string, Func<string, object[], object>> JavaClasses = new Dictionary<string, Func<string, object[], object>>
        {
            { "com.unity3d.player.UnityPlayer", (member, args) => member == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : null },
            // The sign-in service's token: made from the account and the audience it is asked for.
            { "com.google.android.gms.auth.GoogleAuthUtil", (member, args) =>
                member == "getToken" ? "google-" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(args[1] + "|" + args[2])) : null },
            { "com.library.billingandroid.BillingAndroidV3", Billing.Store.Call },
            { "com.library.pushnotification.PushNotification", Push.PushService.Call },
        };
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>A C# object that a Java class calls back by method name.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }

        public void Invoke(string methodName, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(this, args);
        }
    }
}
