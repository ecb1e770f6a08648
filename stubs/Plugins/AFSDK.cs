// Stand-in for the device SDK class com.brivania.library.AFSDK (sign-in, adverts, billing), which
// the game reaches through AndroidJavaClass. Nothing is signed in, shown or charged: each call
// answers as the device does, by UnitySendMessage to the object AF_Recieve at the next frame.
// The account signed in is the environment variable AFSDK_ACCOUNT (unset: the sign-in answers with
// no account, and the title's test account is the way in); billing always answers unpaid.
using System;
using System.Collections.Generic;
using com.unity3d.player;
using UnityEngine;

namespace com.brivania.library
{
    public static class AFSDK
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static bool signedIn;

        static string Account
        {
            get { return Environment.GetEnvironmentVariable("AFSDK_ACCOUNT") ?? ""; }
        }

        static void Answer(string method, string message)
        {
            UnityPlayer.UnitySendMessage("AF_Recieve", method, message);
        }

        public static void globalInit(string engine, int flag)
        {
            Debug.Log("AFSDK.globalInit " + engine + " " + flag);
        }

        public static void AF_Init()
        {
            Answer("U3D_InitResult", "true");
        }

        public static void AF_Login()
        {
            signedIn = Account != "";
            Answer("U3D_LoginResult", Account);
        }

        public static void AF_WatchAdvert(string type)
        {
            Answer("U3D_AdvertEndCallback", type);
        }

        public static void AF_Charge()
        {
            Answer("U3D_PayResult", "false");
        }

        /// <summary>Signs the account out (the game goes back to its title), or, with none signed in, signs it in.</summary>
        public static void AF_SwitchAccount()
        {
            if (signedIn)
            {
                signedIn = false;
                Answer("U3D_BackToLogin", "");
            }
            else
            {
                AF_Login();
            }
        }

        public static void AF_CheckSessionValid()
        {
            Answer("U3D_SessionResult", "true");
        }

        public static void AF_QuitDialog()
        {
            Debug.Log("AFSDK.AF_QuitDialog");
        }

        public static void AF_EnterUserCenter()
        {
            Debug.Log("AFSDK.AF_EnterUserCenter");
        }

        public static void AF_FreshVcoin()
        {
            Debug.Log("AFSDK.AF_FreshVcoin");
        }

        public static void AF_OnEnterGame()
        {
            Debug.Log("AFSDK.AF_OnEnterGame");
        }

        public static void A_CheckUpdate(string version, string url, string tips)
        {
            Debug.Log("AFSDK.A_CheckUpdate " + version + " " + url + " " + tips);
        }

        public static void globalSetValue(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>The value set for key; unset, the SDK's token-check URL for CLIENT_URL, the account for the nickname, otherwise "".</summary>
        public static string globalGetValue(string key)
        {
            string value;
            if (values.TryGetValue(key, out value)) return value;
            if (key == "CLIENT_URL") return "http://sdk.example/api/token/check";
            if (key == "Account_Nick_Name") return Account;
            return "";
        }
    }
}
