/*
 * Tracks which in-app products are owned and sends store requests to
 * PluginManager.Instance.iapPlugin. Ownership is kept in PlayerPrefs as an int flag keyed by the
 * numeric id that GetIAPID gives for each key constant, so IsBuy can read it back in later
 * sessions. Awake keeps one persistent instance, builds the goods list, subscribes to the plugin's
 * events and creates the price table. Purchase and restore callbacks then set the flags, raise
 * onPurchaseItemsSuccess and empty the goods list that CheckRights reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class IapManager : MonoBehaviour
{
    private static IapManager _inst;

    /// <summary>
    /// When no instance exists, the getter creates a GameObject and adds this component. Awake runs
    /// on that component and stores it in _inst, so later calls return the same object.
    /// </summary>
    public static IapManager instance
    {
        get
        {
            if (null == _inst)
            {
                GameObject go = new GameObject("[IapManager]");
                return go.AddComponent<IapManager>();
            }
            return _inst;
        }
        set
        {
            _inst = value;
        }
    }

    /// <summary>
    /// Holds the products that are still locked. InitGoods adds at most one full-version entry, and
    /// purchase or restore callbacks clear the list.
    /// </summary>
    List<Goods> allGoods = new List<Goods>();

    /// <summary>
    /// Raised by SetBuy after each flag write, so a restore raises it once per restored id.
    /// </summary>
    public UnityAction onPurchaseItemsSuccess;

    public const string IAPID_FULLVERSION = "IAPID_FULLVERSION";
    public const string IAPID_Fraction = "IAPID_Fraction";
    public const string IAPID_Line = "IAPID_Line";
    public const string IAPID_Pattern = "IAPID_Pattern";
    public const string IAPID_Compare = "IAPID_Compare";
    public const string IAPID_Logical = "IAPID_Logical";

    /// <summary>
    /// iap信息
    /// </summary>
    private Dictionary<string, string> prices;

    /// <summary>
    /// Returns true once the full-version flag is set; no separate ad product is checked.
    /// </summary>
    public bool CheckADRights()
    {
        string iapid = GetIAPID(IAPID_FULLVERSION);
        if (IsBuy(iapid))
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Returns false while the list holds an entry with this type and an itemIdx equal to idx + 1,
    /// and true otherwise. For example, idx 0 matches a stored itemIdx of 1. An empty list grants
    /// every right.
    /// </summary>
    public bool CheckRights(ItemType type, int idx = -1)
    {

        foreach (var item in allGoods)
		{
            if(item.type == type && item.itemIdx == (idx + 1))
			{
                return false;
			}
		}
        return true;


    }

    /// <summary>
    /// Unlocks the matching entry by removing it and writing the PlayerPrefs key "type_itemIdx" as
    /// 1. For example, eAll with itemIdx 0 writes "eAll_0".
    /// </summary>
    public bool SetRights(ItemType type, int idx = -1)
    {
        foreach (var item in allGoods)
        {
            if (item.type == type && item.itemIdx == (idx + 1))
            {
                allGoods.Remove(item);
                PlayerPrefs.SetInt(type.ToString() + "_" + item.itemIdx.ToString(), 1);
                Debug.Log("SetRights for " + type.ToString() + "_" + item.itemIdx.ToString());

                // Returning straight after Remove stops the foreach from moving on over the
                // changed list, which would throw.
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Takes a key constant and looks up the price the store reported for it. For example,
    /// IAPID_Line becomes id "3" and then prices["3"]. Returns an empty string until that id has
    /// been reported.
    /// </summary>
    public string GetIAPPrice(string iapKey)
    {
        string iapID = GetIAPID(iapKey);
        if (prices.ContainsKey(iapID))
        {
            return prices[iapID];
        }
        return "";
    }

    /// <summary>
    /// Maps each key constant to a store id from "1" to "6"; any other key gives an empty string.
    /// </summary>
    public string GetIAPID(string key)
    {
        string ret = "";
        switch (key)
        {
            case IAPID_FULLVERSION:
                {
                    ret = "1";
                }
                break;
            case IAPID_Fraction:
                {
                    ret = "2";
                }
                break;
            case IAPID_Line:
                {
                    ret = "3";
                }
                break;
            case IAPID_Pattern:
                {
                    ret = "4";
                }
                break;
            case IAPID_Compare:
                {
                    ret = "5";
                }
                break;
            case IAPID_Logical:
                {
                    ret = "6";
                }
                break;
            default:
                break;
                
        }

        return ret;
    }

    /// <summary>
    /// Asks the plugin for info on all six ids; any price it reports arrives through
    /// OnIAPInfoGeted.
    /// </summary>
    public void GetIAPInfo()
    {
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_FULLVERSION));
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_Fraction));
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_Line));
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_Pattern));
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_Compare));
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_Logical));
    }

    public void CheckIAP()
    {
        PluginManager.Instance.iapPlugin.CheckIAP();
    }


    /// <summary>
    /// 激活码
    /// </summary>
    /// <param name="code"></param>
    public void UseRedemptionCode(string code)
    {
        PluginManager.Instance.iapPlugin.UseRedemptionCode(code);
    }

    public void CopyToClip(string msg)
    {
        PluginManager.Instance.iapPlugin.CopyToClip(msg);
    }

    public bool SwitchState(string switchName)
    {
        return PluginManager.Instance.iapPlugin.SwitchState(switchName);
    }

    public bool GoWechat()
    {
        return PluginManager.Instance.iapPlugin.GoWechat();
    }

    public void BuyAll()
    {
        string iapId = GetIAPID(IAPID_FULLVERSION);
        if (!IsBuy(iapId))
        {
            PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 1, "", "");
        }
    }

    public void BuyItems()
    {
    }

    /// <summary>
    /// Asks for the full version at price 12, but only while its flag is still unset.
    /// </summary>
    public void BuyFullVersion()
    {

        string iapId = GetIAPID(IAPID_FULLVERSION);
        if (!IsBuy(iapId))
        {
			PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 12, "解锁全部", "解锁全部");
		}
	}

    public bool isBuyFullversion()
	{
        string iapId = GetIAPID(IAPID_FULLVERSION);
        return IsBuy(iapId);
    }

    /// <summary>
    /// Takes a key constant, not a store id. Nothing is requested if that item or the full version
    /// is already owned. Ids "2" to "6" are bought at price 3. Any other id, including the full
    /// version's "1", falls to default and requests nothing.
    /// </summary>
    public void BuyItem(string iapid)
    {
		string iapId = GetIAPID(iapid);
		string iapId6 = GetIAPID(IAPID_FULLVERSION);
		if (!IsBuy(iapId) && !IsBuy(iapId6))
		{
            switch (iapId)
            {
                case "2":
					PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 3, "解锁分数", "解锁分数");
					break;
                case "3":
					PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 3, "解锁线", "解锁线");
					break;
                case "4":
					PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 3, "解锁图案", "解锁图案");
					break;
                case "5":
					PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 3, "解锁比较", "解锁比较");
					break;
                case "6":
					PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 3, "解锁逻辑", "解锁逻辑");
					break;
                default:
                    break;
            }

		}
	}

    /// <summary>
    /// Also takes a key constant and converts it to a store id before reading the flag.
    /// </summary>
    public bool isBuyItem(string iapID)
    {
		string iapId = GetIAPID(iapID);
		return IsBuy(iapId);
	}

	public void BuyNoads()
	{
        string iapId = string.Empty;
       
        if (!IsBuy(iapId))
        {
            PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 6, "移除强制广告", "付费6元移除强制广告");
        }
    }

    public bool isBuyNoads()
	{
		string iapId = string.Empty;
		return IsBuy(iapId);
	 }
    /// <summary>
    /// Results come back through OnRestoreQuerySuccess and the other restore handlers.
    /// </summary>
    public void Restore()
    {
        PluginManager.Instance.iapPlugin.RestoreAllPurchases();
    }


#region Private

    /// <summary>
    /// A second instance destroys its own GameObject, so only the first one survives scene loads.
    /// </summary>
    void Awake()
    {
        if (null != _inst)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _inst = this;
            DontDestroyOnLoad(this.gameObject);
            InitGoods();
            InitIapCallback();
            prices = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// If the full version is already owned, the list stays empty and CheckRights grants
    /// everything.
    /// </summary>
    void InitGoods()
    {
        string fullVersionId = GetIAPID(IAPID_FULLVERSION);

		allGoods.Clear();
		if (IsBuy(fullVersionId))
		{
			return;

		}
		Goods all = new Goods(ItemType.eAll, -1, GetIAPID(IAPID_FULLVERSION), false);
		allGoods.Add(all);
    }

    /// <summary>
    /// The handlers are subscribed here, inside Awake, so results that the plugin raises later
    /// reach this object.
    /// </summary>
    private void InitIapCallback()
    {
        PluginManager.Instance.OnIAPInfoGetedEvent += OnIAPInfoGeted;
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
        PluginManager.Instance.OnPurchaseFailedEvent += OnPurchaseFailed;
        PluginManager.Instance.OnRestoreFailedEvent += OnRestoreFailed;
        PluginManager.Instance.OnRestoreQuerySuccessEvent += OnRestoreQuerySuccess;
        PluginManager.Instance.OnRestoreSuccessEvent += OnRestoreSuccess;
        PluginManager.Instance.OnRestoreCancelledEvent += OnRestoreCancelled;
        PluginManager.Instance.OnNoRestoreEvent += OnNoRestore;
        PluginManager.Instance.OnStartIapEvent += OnProductRequestBegin;
        PluginManager.Instance.OnEndIapEvent += OnProductRequestEnd;
        PluginManager.Instance.OnProductsNotReadyEvent += OnProductsNotReady;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so an id that was never bought reads as not
    /// owned. Any nonzero value counts as owned.
    /// </summary>
    private bool IsBuy(string iapId)
    {
        bool bRet = false;
        if (PlayerPrefs.GetInt(iapId) == 0)
        {
            bRet = false;
        }
        else
        {
            bRet = true;
        }

        return bRet;
    }

    private void SetBuy(string iapId)
    {
        PlayerPrefs.SetInt(iapId, 1);

        if (onPurchaseItemsSuccess != null) onPurchaseItemsSuccess();
    }

    private void OnIAPInfoGeted(string iapID, string price)
    {
        Debug.Log("unity iap: " + iapID + ", price: " + price);
        // Dictionary.Add throws if the same id is reported a second time.
        prices.Add(iapID, price);
    }

    private void OnPurchaseSuccess(string iapId)
    {
        SetBuy(iapId);
        // Clearing the list makes CheckRights return true for every type after any successful
        // purchase.
        allGoods.Clear();
    }

    private void OnPurchaseFailed(string iapId)
    {
    }

    private void OnPurchaseCancelled(string iapId)
    {
    }

    private void OnRestoreFailed(string iapId)
    {
    }

    /// <summary>
    /// Marks each returned id as owned and raises onPurchaseItemsSuccess once per id. A null or
    /// empty array writes nothing, but the goods list is still cleared.
    /// </summary>
    private void OnRestoreQuerySuccess(string[] iapIds)
    {
        Debug.Log("恢复购买成功");
        if (iapIds != null && iapIds.Length > 0)
        {
            for (int i = 0; i < iapIds.Length; i++)
            {
                string iapId = iapIds[i];
                SetBuy(iapId);
            }
        }

        allGoods.Clear();
    }

    private void OnRestoreSuccess(string iapId)
    {
        Debug.Log("恢复购买成功！");
    }

    private void OnRestoreCancelled(string iapId)
    {
    }

    private void OnNoRestore() 
	{
	}

    private void OnProductRequestBegin()
    {

    }

    private void OnProductRequestEnd()
    {

    }

    private void OnProductsNotReady()
    {

    }
    #endregion

}
