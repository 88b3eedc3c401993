/*
 * Keeps a single Unity component alive across scene loads and, through Unity's Android Java
 * bridge, can hand the current activity and a configured URL to a Java class's SendStataAsync
 * method.
 */
using UnityEngine;

public class Istata : MonoBehaviour
{
    #region Singleton

    static Istata Instance;

    void Awake()
    {
        // When a second copy appears, such as from reloading the scene that holds this object, its
        // whole GameObject is destroyed at once, so only the first instance survives.
        if(Instance!=null)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            Instance=this;
        }
    }

    #endregion

    #region Android

    [SerializeField]
    private string AndroidUrl="http://203.0.113.10/stats/api/user/add/android";

    [SerializeField]
    private string IosUrl=string.Empty;

    #endregion

    void Start()
    {
        SendStata();
    }
    
    private void SendStata()
    {
    }

    private void SendAndroidStata()
    {
        AndroidJavaObject Caller=new AndroidJavaObject("com.elrenor.istata.StataSender");
        Caller.Call("SendStataAsync",getCurrentActivity(),AndroidUrl);
    }

    private static AndroidJavaObject getCurrentActivity()
    {
    	// UnityPlayer.currentActivity is the static field through which Unity exposes the running
    	// Android activity to managed code.
    	AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    	return playerClass.GetStatic<AndroidJavaObject>("currentActivity");
    }
}
