/*
 * Keeps one Facebook SDK holder alive across scenes and turns SDK results into UnityEvents. The
 * first instance survives scene loads and, when the parameter is set, either initializes the SDK
 * or, if it is already initialized, runs the init-complete step directly. Later copies destroy
 * themselves. Each resume from pause repeats that init-or-complete step. Login asks for read
 * permissions and routes the result to the logged-in or failed events.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine.Events;

public class FacebookHolder : MonoBehaviour
{
	private static FacebookHolder instance;
	public static FacebookHolder Instance{
		get{ return instance; }
	}

	public BoolParameter shouldFacebookInitOnAwake;

	public UnityEvent eventOnInitComplete, eventOnLoggedIn, eventOnLoggingFailed, eventOnLogout;

	void Awake()
	{
		Singleton();
	}
	
	void Singleton()
	{
		if(!instance){
			instance = this;
			DontDestroyOnLoad(gameObject);	

			if(shouldFacebookInitOnAwake.value){
				if(FB.IsInitialized){
					OnInitComplete();
				}else{
					FBInit();
				}
			}
		}else{
			// The whole GameObject of the duplicate is destroyed, including any other components
			// on it.
			Destroy(gameObject);
		}
	}

	void OnApplicationPause(bool pauseStatus)
    {
		 // A false pauseStatus means the app is resuming. eventOnInitComplete fires again, and
		 // eventOnLoggedIn fires too if still logged in, so listeners can receive these many
		 // times.
		 if(!pauseStatus){
			 if(FB.IsInitialized){
					OnInitComplete();
				}else{
					FBInit();
				}
		 }
    }
 
	//called at awake
	public void FBInit()
	{
		FB.Init(OnInitComplete, OnHideUnity);
	}

	void OnInitComplete()
	{
		//Invoke InitCompleteEvent
		eventOnInitComplete.Invoke();

		// ActivateApp runs on every init-complete, including each resume.
		FB.ActivateApp();
		if(FB.IsLoggedIn){
			OnLoginResultSuccess();
		}
	}

	public void FBLogin()
	{
		//Login to facebook
		var perms = new List<string>(){"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions(perms, HandleResult);
	}

	protected void HandleResult(IResult result)
    {
        // A null result is only logged; no event fires.
        if (result == null){
            Debug.Log("login failed");
            return;
        }

        if (!string.IsNullOrEmpty(result.Error)){
            OnLoginResultFailed();
        }else if (result.Cancelled){
            OnLoginResultCancelled();
        }else if (!string.IsNullOrEmpty(result.RawResult)){
            OnLoginResultSuccess();
        }else{
            OnLoginResultCancelled();
        }
    }

	public void FBLogout()
	{
		FB.LogOut();
		// The logout event fires straight after FB.LogOut, with no result check.
		eventOnLogout.Invoke();
	}

	#region LOGIN RESULT

	void OnLoginResultFailed()
	{
		Debug.Log("FB Login failed");

		//Invoke LogginFailedEvent
		eventOnLoggingFailed.Invoke();
	}
	void OnLoginResultCancelled()
	{
	}
	void OnLoginResultSuccess()
	{

		Debug.Log("FB Logged in");
		//Invoke LogginSuccededEvent
		eventOnLoggedIn.Invoke();
	}
	#endregion region

	/// <summary>
	/// This only logs the visibility flag the SDK passes in.
	/// </summary>
	void OnHideUnity(bool isGameShown)
    {
        Debug.Log(string.Format(
		"Success Response: OnHideUnity Called {0}\n",
		isGameShown));
    }


}
