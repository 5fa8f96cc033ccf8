/*
 * Debug canvas toggles for Facebook login state. The two button methods only ever show their
 * button. The three text methods show or hide their label's GameObject according to the flag.
 */
namespace Facebook.Unity.Example {
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A canvas debug.
    /// </summary>
    public class FbCanvasDebug : MonoBehaviour
    {
        public GameObject logoutButton;
        public GameObject loginButton;

        /// <summary>
        /// Each label is toggled through its GameObject, so children of that object are hidden
        /// along with it.
        /// </summary>
        public Text initCompleteText, loggedinText, logfailedText;

        public void ShowLoginButton()
        {
            loginButton.SetActive(true);
        }

        public void ShowLogoutButton()
        {
            logoutButton.SetActive(true);
        }

        public void ShowInitComplete(bool enable)
        {
            initCompleteText.gameObject.SetActive(enable);
        }
        
        public void ShowLoggedIn(bool enable)
        {
            loggedinText.gameObject.SetActive(enable);
        }

        public void ShowLogFailed(bool enable)
        {
            logfailedText.gameObject.SetActive(enable);
        }
    }
}
