/*
 * Sends each native store and utility call to the IapAdapter singleton, but only on iOS and
 * Android players. On any other platform, including the editor, the void methods do nothing and
 * the bool methods return false. The adapter reports results to the GameObject named through
 * SetGameObjectNameForIAP, so that name should be set before purchases or restores start.
 */
using UnityEngine;

public class IAPScript {

    /// <summary>
    /// 设置用于接收回调和事件的gameoject
    /// 注意：此方法应只设置一次，出现多个gameObject调用该接口将会引起回调函数调用的混乱
    /// </summary>
    /// <param name="gameObjectName"></param>
    public void SetGameObjectNameForIAP(string gameObjectName)
    {

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {

            IapAdapter.getInstance ().setGameObjectName(gameObjectName);

        }
    }

    public void GetIAPInfoById(string productId)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
          
        }
    }

    public void CheckIAP()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance ().checkIAP();
        }
    }

    /// <summary>
    /// 激活码
    /// </summary>
    /// <param name="code"></param>
    public void UseRedemptionCode(string code)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance ().UseRedemptionCode(code);
        }
    }

    public void CopyToClip(string msg)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance ().CopyToClip(msg);
        }
    }

    /// <summary>
    /// On a device this returns the adapter's flag for the named switch; elsewhere it returns
    /// false, so callers see every switch as off.
    /// </summary>
    public bool SwitchState(string switchName)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return IapAdapter.getInstance ().SwitchState(switchName);
        }

        return false;
    }

    /// <summary>
    /// Returns the adapter's result on a device and false elsewhere, so callers must handle the
    /// false case in the editor.
    /// </summary>
    public bool GoWechat()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return IapAdapter.getInstance().GoWechat();
        }

        return false;
    }

    /// <summary>
    /// price, productName and productDesc go straight to the adapter; IapManager fills them in when
    /// it buys. Only SkuType.Managed becomes "Managed", and every other SkuType value is sent as
    /// "Unmanaged".
    /// </summary>
    public void PurchaseById(string productId, SkuType skuType, int price = 1, string productName = "", string productDesc = "")
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            string skuTypeString = skuType == SkuType.Managed ? "Managed" : "Unmanaged";

            IapAdapter.getInstance ().purchase (productId, skuTypeString, price, productName, productDesc);

        }
    }

    /// <summary>
    /// productId is not forwarded, so this issues the same adapter restore() call as
    /// RestoreAllPurchases.
    /// </summary>
    public void RestorePurchaseById(string productId)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance ().restore();
        }
    }

    public void RestoreAllPurchases()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance ().restore();

        }
    }

    public void query()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            IapAdapter.getInstance ().query();
        }
    }

}
