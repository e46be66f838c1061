/*
 * Wraps an Android in-app billing Java plugin as one persistent component and turns the plugin's
 * results into ECallBackMsg values for a single registered delegate. Create stores the product IDs
 * and makes an object named kMyGameObjectName. Awake keeps the first instance across scene loads.
 * Start then fetches the plugin's instance, gives it that object name as its callback target,
 * initializes it with the public key and the current activity, and queries the inventory. The
 * CallBack* methods each forward one fixed ECallBackMsg to the delegate when one is set. Off
 * Android the plugin calls are skipped and the methods return false or an empty string.
 */
using UnityEngine;

/// <summary>
/// InAppPurchase
/// </summary>
public class InAppPurchase : MonoBehaviour, I_InAppPurchase {
	//ゲームオブジェクト名
	private const string kMyGameObjectName = "InAppBuyTask";
	//Javaのオブジェクト
	private  AndroidJavaObject m_iabPlugin;
	//自分のRSA公開鍵
	private const string kIABPublicKey = "YOUR_IAB_PUBLIC_KEY";
	//プロダクトID
	private static string[] s_m_aProductID;
	//静的メンバ
	private static  InAppPurchase s_m_Instance = null;

	//コールバック用の列挙体
	public enum ECallBackMsg
	{
		BUY_NOW,
		BUY_COMP,
		BUY_END_CANNCEL,
		BUY_END,
		BUY_FAILED,
		RESTORE_COMP,
		RESTORE_FAILED,
		CONSUME_SUCCESS,
		CONSUME_FAILED,
		PRODUCT_COMP,
	}
	//コールバック関数
	private callBackInAppBuy m_CallBack = null;

	// Use this for initialization
	public void Awake()
	{
		//判定用のインスタンスが存在していないか？
		if(null == s_m_Instance)
		{
			//きき用インスタンスの設定
			s_m_Instance = this;
			//シーンの切り替え等でゲームオブジェクトが破棄されない
			DontDestroyOnLoad(this.gameObject);
		}
		//既にインスタンスが存在しているのでゲームオブジェクトを破棄する
		else
		{
			// Later copies remove their own object, so only the first instance stays registered.
			Destroy(this.gameObject);
		}
	}

	// Use this for initialization
	public void Start()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("InAppPurchase Start");
		}

            //AndroidのJavaプラグインクラス取得（InAppBillingプラグインのみJavaクラスになってます）
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass iabplugin = new AndroidJavaClass("jp.co.teldanor.iab.GoogleIABPlugin");
                // The plugin's Java instance is kept in m_iabPlugin and used by every later
                // request.
                m_iabPlugin = iabplugin.CallStatic<AndroidJavaObject>("getInstance");
                AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

                //コールバック先のゲームオブジェクト名を教えている
                m_iabPlugin.Call("setCallbackData", kMyGameObjectName);
                //起動時初期化
                m_iabPlugin.Call("init", kIABPublicKey, activity);
                //起動時クエリー実行（商品情報取得実行）
                queryInventory();
            }
    }
	
	//オブジェクトの破棄
	public void OnDestroy()
    {
        // Uses the same platform check as Start, the only place m_iabPlugin is assigned.
        if (Application.platform == RuntimePlatform.Android)
        {
            m_iabPlugin.Call("unbindService");
        }
	}
	
	//コールバック用関数をセットする
	public void SetCallBack(callBackInAppBuy cb)
	{
		m_CallBack = cb;
	}
	
	//アプリ購入開始（主にボタンが押された時に呼ぶ）
	public bool AppBuy(string itemName)
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            // Starts the purchase, passing an empty string as the second argument; nothing from
            // the plugin is read back here.
            m_iabPlugin.Call("purchaseProduct", itemName, string.Empty);
        }
			return false;
	}
	
	//アプリ購入済み？
	//引数：ItemList_Product.info . アイテム名
	//（戻り値：true：購入済みです）
	public bool IsAppBought( string itemName )
	{
		//プラグインに製品を購入したか聞く
        if (Application.platform == RuntimePlatform.Android)
        {
            // Asks the plugin directly and returns its answer; off Android this is false.
            return m_iabPlugin.Call<bool>("isPurchased", itemName);
        }
            return false;
	}
	
	//プロダクトレストアリクエスト
	//アプリ購入（レストア）リクエスト
	public bool ProductRestore()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            // A restore reruns the same inventory query Start makes, over the product IDs given to
            // Create.
            queryInventory();
        }
        return false;
	}

	//プロダクトレストアリクエスト（アラート表示）
	//アプリ購入（レストア）リクエスト（アラート表示）
	public bool ProductRestoreShowAlert( string alertTitle, string alertMessage )
	{
		return false;
	}
	
	// 消費型アプリの場合に消費処理
	public bool consumeProduct( string itemName )
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            m_iabPlugin.Call("consumeProduct", itemName);
            // true means only that the request was handed to the plugin on Android, not that the
            // item was consumed.
            return true;
        }
        return false;
    }
	// 複数の消費型アプリの場合に消費処理
	public bool consumeProducts( string[] aryItemName )
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            m_iabPlugin.Call("consumeProducts", aryItemName);
            return true;
        }
        return false;
    }
	
	//クエリー実行
	public bool queryInventory()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            // Sends the array stored by Create; every query uses that same array.
            m_iabPlugin.Call("queryInventory", s_m_aProductID);
            return true;
        }
        return false;
	}
	
	//価格（文字列）取得
	//引数：ItemList_Product.info . アイテム名
	//戻り値：文字列
	public string GetProductPriceString( string itemName )
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            // The price text comes back from the plugin unchanged; off Android the result is an
            // empty string.
            return m_iabPlugin.Call<string>("getProductPriceText", itemName);
        }
        return string.Empty;
	}

	/// <summary>
	/// インスタンスを生成して返す
	/// </summary>
	/// <param name="productIDs">プロダクトIDの配列</param>
	public static I_InAppPurchase Create(string[] productIDs)
	{
		//インスタンスが既に存在するか
		if (null != s_m_Instance)
		{
			// An existing instance is returned as it is, and productIDs is ignored in that case.
			return s_m_Instance;
		}

		//プロダクトIDをセット
		s_m_aProductID = productIDs;
		///継承先のオブジェクトの名前と、コンポーネント名が同じだとComponentを継承できない
		GameObject instance	=	new GameObject(kMyGameObjectName);

		// AddComponent runs Awake at once, making this s_m_Instance; Start, which sets up the
		// plugin and runs the first query, runs later, before the object's first update.
		return instance.AddComponent<InAppPurchase>();
	}

	/// <summary>
	/// インスタンスを返す(Create後)
	/// </summary>
	public static I_InAppPurchase GetInstance()
	{
		// Stays null until an InAppPurchase component has run Awake, normally through Create.
		return s_m_Instance;
	}

	/// <summary>
	///アプリ購入開始コールバック用関数
	/// </summary>
	public void CallBackBuyNow()
	{
		//コールバック
		if(m_CallBack != null)
		{
			// Each CallBack* method does nothing until SetCallBack has supplied a delegate.
			m_CallBack(ECallBackMsg.BUY_NOW);
		}
	}

	/// <summary>
	///アプリ購入完了コールバック用関数
	/// </summary>
	public void CallBackBuyComp()
	{
		//コールバック
		if(m_CallBack != null)
		{
			m_CallBack(ECallBackMsg.BUY_COMP);
		}
	}

	/// <summary>
	///アプリ購入終了キャンセルコールバック用関数
	/// </summary>
	public void CallBackBuyEndCancel()
	{
		//コールバック
		if(m_CallBack != null)
		{
			m_CallBack(ECallBackMsg.BUY_END_CANNCEL);
		}
	}

	/// <summary>
	///アプリ購入終了コールバック用関数
	/// </summary>
	public void CallBackBuyEnd()
	{
		//コールバック
		if(m_CallBack != null)
		{
			m_CallBack(ECallBackMsg.BUY_END);
		}
	}

	/// <summary>
	///アプリ購入失敗コールバック用関数
	/// </summary>
	public void CallBackBuyFailed()
	{
		//コールバック
		if(m_CallBack != null)
		{
			m_CallBack(ECallBackMsg.BUY_FAILED);
		}
	}

	/// <summary>
	///アプリ復元終了コールバック用関数
	/// </summary>
	public void CallBackRestoreComp()
	{
		//コールバック
		if(m_CallBack != null)
		{
			m_CallBack(ECallBackMsg.RESTORE_COMP);
		}
	}

	/// <summary>
	/// アプリ復元失敗コールバック用関数
	/// </summary>
	public void CallBackRestoreFailed()
	{
		//コールバック
		if(m_CallBack != null)
		{
			m_CallBack(ECallBackMsg.RESTORE_FAILED);
		}
	}

	/// <summary>
	/// アプリ消費終了コールバック用関数
	/// </summary>
	public void CallBackConsumeSuccess()
	{
		//コールバック
		if(m_CallBack != null)
		{
			m_CallBack(ECallBackMsg.CONSUME_SUCCESS);
		}
	}

	/// <summary>
	/// アプリ消費失敗コールバック用関数
	/// </summary>
	public void CallBackConsumeFailed()
	{
		//コールバック
		if(m_CallBack != null)
		{
			m_CallBack(ECallBackMsg.CONSUME_FAILED);
		}
	}
	/// <summary>
	/// 商品情報取得完了コールバック用関数
	/// </summary>
	public void CallBackGetProductInfoFinish()
	{
		//コールバック
		if(m_CallBack != null)
		{
			m_CallBack(ECallBackMsg.PRODUCT_COMP);
		}
	}
}
