// Stands in for the Facebook SDK for the engine (Facebook.Unity): no network; Init succeeds at once
// and login signs into a local account, unless a test set the next answer to an error or a cancel.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum LoginAnswer { Success, Error, Cancel }

    public static class FB
    {
        // Settable so a test can start from any state.
        public static bool IsInitialized { get; set; }
        public static bool IsLoggedIn { get; set; }

        // The answer the next login gives; it goes back to Success once given.
        public static LoginAnswer nextLoginAnswer;
        // App activations logged by ActivateApp.
        public static int activations;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            activations++;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var result = new LoginResult();
            if (nextLoginAnswer == LoginAnswer.Error) result.Error = "login error";
            else if (nextLoginAnswer == LoginAnswer.Cancel) result.Cancelled = true;
            else
            {
                IsLoggedIn = true;
                result.RawResult = "{\"granted_permissions\":\"" + string.Join(",", permissions) + "\"}";
            }
            nextLoginAnswer = LoginAnswer.Success;
            callback(result);
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }
    }
}
