// Stand-in for the native Android helper bridge: quitGame quits the application.
using UnityEngine;

public class AndroidHelper
{
    static readonly AndroidHelper obj = new AndroidHelper();

    public static AndroidHelper getObj()
    {
        return obj;
    }

    public void Call(string methodName)
    {
        Debug.Log("AndroidHelper." + methodName);
        if (methodName == "quitGame")
        {
            Application.Quit();
        }
    }
}
