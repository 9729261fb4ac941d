/*
 * Re-checks every lock under this object, which other scripts reach through the static instance
 * set in Awake. The child named "evalute" hides once the "Evalute" pref is 1. Each other child
 * must carry a LockCon, which hides itself if its item has been bought.
 */
using UnityEngine;
using UnityEngine.UI;
public class AllLockCon : MonoBehaviour
{
    public static AllLockCon instance;
    private void Awake()
    {
        instance = this;
    }
    public void ReFreshLock()
    {
        foreach (Transform childTransform in transform)
        {
            if (childTransform.name == "evalute")
            {
                if (PlayerPrefs.GetInt("Evalute") == 1)
                {
                    childTransform.gameObject.SetActive(false);
                }
            }
            else
            {
                childTransform.GetComponent<LockCon>().RefreshLock();
            }
        }
    }
}
