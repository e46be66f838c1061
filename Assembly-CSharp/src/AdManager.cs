using UnityEngine;
using NendUnityPlugin.AD;

/// <summary>
/// AdManager
/// </summary>
public partial class AdManager : MonoBehaviour, IAdManager
{
    public enum EPosType
    {
        BOTTOM,
        TOP,
        LANDSCAPE_BOTTOM_L,
        LANDSCAPE_BOTTOM_R,
        LANDSCAPE_BOTTOM_CEN,
        LANDSCAPE_TOP_L,
        LANDSCAPE_TOP_R,
        LANDSCAPE_TOP_CEN,
    }

    // 320 × 50 Smart Phone banner ad.
	public const float kAdWidth = 320;
    public const float kAdHeight = 50;

	private const string m_apiKey = "YOUR_NEND_API_KEY";
	private const string m_spotId = "YOUR_NEND_SPOT_ID";

	private const bool m_autoAdShow = false;
	public static GameObject s_m_banner;

    private static AdManager s_m_instance = null;

    private static NendAdBanner nendAd;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AdManager()
	{

	}
	/// <summary>
	/// Awakeは、アクティブになっているオブジェクトに対して呼ばれる
	/// </summary>
	public void	Awake()
	{
		//判定用のインスタンスが存在していないか？
		if(null == s_m_instance)
		{
			//きき用インスタンスの設定
			s_m_instance = this;
			//シーンの切り替え等でゲームオブジェクトが破棄されない
			DontDestroyOnLoad(this.gameObject);
		}
		//既にインスタンスが存在しているのでゲームオブジェクトを破棄する
		else
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Startはインスタンスの参照が取得された直後に一度、呼ばれる
	/// </summary>
	public void	Start()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("AdManager Start");
		}
        //初回時に広告を表示しない
        if (s_m_instance == this)
        {
            nendAd.Hide();
        }
	}
/// <summary>
/// テスト表示用
/// </summary>
	public void	OnGUI()
	{
	}
	/// <summary>
	/// インスタンスが破棄される際に呼ばれる
	/// Only the kept instance touches the shared banner here and in Start; a copy destroyed in
	/// Awake leaves it alone.
	/// </summary>
	public void OnDestroy()
	{
        if (s_m_instance == this)
        {
            nendAd.Destroy();
        }
	}
    /// <summary>
    /// 広告表示
    /// </summary>
    public void AdShow()
    {
        nendAd.Show();
    }
    /// <summary>
    /// 広告表示
    /// </summary>
    public void AdShow(EPosType type)
    {
        nendAd.Show();
        // The banner is shown first, then moved to the requested spot.
        AdSetPos(type);
    }

    /// <summary>
    /// 広告非表示
    /// </summary>
    public void AdHide()
    {
        nendAd.Hide();
	}

    /// <summary>
    /// 広告位置設定
    /// </summary>
    public void AdSetPos(EPosType type)
    {
        // Every position goes through the Android layout with zero padding; the TOP and BOTTOM
        // variants share one gravity value.
        AdSetPos_Android(type, 0, 0);
    }

    /// <summary>
    /// iOS用広告位置設定（全てを監視しない場合のみ使用）
    /// </summary>
    /// <param name="type">表示位置</param>
    /// <param name="pos">座標</param>
    public void AdSetPos_iOS(EPosType type, Vector2 pos)
    {
    }

    /// <summary>
    /// Android用広告位置設定（全てを監視しない場合のみ使用）
    /// </summary>
    /// <param name="type">表示位置</param>
    /// <param name="paddingW">横の余白</param>
    /// <param name="paddingH">縦の余白</param>
    public void AdSetPos_Android(EPosType type, int paddingW, int paddingH)
    {
        NendUnityPlugin.Layout.NendAdDefaultLayoutBuilder layout = new NendUnityPlugin.Layout.NendAdDefaultLayoutBuilder();
        switch (type)
        {
		default:
			// Every value not listed below, the bottom positions among them, uses this gravity.
			layout.Gravity(40);
			break;
        case EPosType.LANDSCAPE_TOP_L:
		case EPosType.LANDSCAPE_TOP_R:
		case EPosType.LANDSCAPE_TOP_CEN:
		case EPosType.TOP:
			// All top-side position types share this gravity.
			layout.Gravity(34);
			break;
        }
        nendAd.Layout(layout);
	}



    /// <summary>
    /// エディター上での広告表示非表示
    /// </summary>
    /// <param name="visible">true[表示]、false[非表示]</param>
    public void AdSetEditorVisible(bool visible)
    {
    }

    /// <summary>
    /// AdManagerの生成
    /// </summary>
	public static IAdManager Create()
	{
        //インスタンスが既に存在する場合は、それを返します　Singleton
        if (null != s_m_instance)
        {
            return s_m_instance;
        }

		//継承先のオブジェクトの名前と、コンポーネント名が同じだとComponentを継承できない
		GameObject instance = new GameObject("AdTask");

        s_m_banner = (GameObject)Resources.Load("Prefab/Ad/banner");
        GameObject ad = Instantiate<GameObject>(s_m_banner);
        nendAd = ad.GetComponent<NendAdBanner>();
        // Awake on the added component registers it as the single instance.
        return instance.AddComponent<AdManager>();
	}


};
