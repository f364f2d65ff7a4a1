// The host's part of the native side: the Android sign-in SDK that PlatformInterface calls by Java
// class name (init, login, logout). The engine stand-in's Android bridge hands such calls to the
// host (EngineLoop.AndroidCall), which answers as the native SDK does, one frame later, by a message to
// the "PlatformInterface" object: init answers initCb_Hw, and sign-in goes through the plain
// sign-in stand-in (stubs/GameSDK: a local guest account, no key), which answers loginCb_Hw; pay goes
// to its billing, which answers payCb_Hw unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class NativeSdk
    {
        const string SdkClass = "com.cymevel.sdk.CymevelSDK";

        static readonly Queue<Action> s_Answers = new Queue<Action>();
        static bool s_Attached;

        /// <summary>The SDK calls seen, in order ("init", "login", ...).</summary>
        public static readonly List<string> Calls = new List<string>();

        public static void Attach()
        {
            if (s_Attached) return;
            s_Attached = true;
            EngineLoop.AndroidCall = OnCall;
        }

        static object OnCall(string javaClass, string method, object[] args)
        {
            if (javaClass != SdkClass) return null;
            Calls.Add(method);
            switch (method)
            {
                case "init":
                    // the SDK starts, then signs the device's guest account in, as it does with no account chosen
                    s_Answers.Enqueue(() => Send("initCb_Hw", "1,ok"));
                    s_Answers.Enqueue(GameSDK.Login);
                    break;
                case "login":
                    s_Answers.Enqueue(GameSDK.Login);
                    break;
                case "logout":
                    s_Answers.Enqueue(GameSDK.Logout);
                    break;
                case "pay":
                    // pay(payType, sku, ...): the billing stand-in answers payCb_Hw, unpaid
                    s_Answers.Enqueue(() => GameSDK.Pay((string)args[1], null));
                    break;
            }
            return null;
        }

        static void Send(string method, string msg)
        {
            GameObject receiver = GameObject.Find("PlatformInterface");
            if (receiver != null) receiver.SendMessage(method, msg, SendMessageOptions.DontRequireReceiver);
        }

        // after a frame: the answers of the calls made during it
        public static void Deliver()
        {
            int n = s_Answers.Count;
            for (int i = 0; i < n; i++) s_Answers.Dequeue()();
        }
    }
}
