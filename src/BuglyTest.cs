using UnityEngine;

public class BuglyTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        initBugly();
    }

    private void initBugly()
    {
        // Debug logging is set first, then init, then automatic exception reporting.
        BuglyAgent.ConfigDebugMode(true);//开启log上报

        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");

        BuglyAgent.EnableExceptionHandler();//开启自动上报

        //打印初始化成功的log
        UnityEngine.Debug.Log("Bugly inited!");
    }
}
