/*
 * Carries a PassableLevelResult across scene loads. The first instance is kept alive with
 * DontDestroyOnLoad and any later copy destroys itself, so coinsResult stays reachable through
 * instance.
 */
using UnityEngine;

public class PassableDebriefingMessage : MonoBehaviour
{
    public PassableLevelResult coinsResult;
    public static PassableDebriefingMessage instance;
    // -----------------------------------------------------------------------
    private void Awake()
    {
        if(PassableDebriefingMessage.instance == null)
        {
            PassableDebriefingMessage.instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else {
            DestroyImmediate(this.gameObject);
        }
    }
    // -----------------------------------------------------------------------
    private void Start()
    {
        
    }
}
