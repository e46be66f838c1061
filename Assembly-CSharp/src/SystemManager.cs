/*
 * Holds the game-wide services in static fields, which the static constructor builds the first
 * time any member is used. These are the draw, input, sound, HUD and message managers, the save
 * data and friend list, the fade, and the SystemIO and SystemTask components on new game objects.
 * Other code reaches them through the getters. A scene change goes through SystemTask, which fades
 * out and loads the scene, while SystemIO.Release drops non-resident resources at the same moment.
 */
using System;
using UnityEngine;

using Common;

public static class SystemManager
{	
	private	static DrawManager		s_m_DrawManager;
	private static InputManager 	s_m_InputManager;
	private static SoundManager 	s_m_SoundManager;
	private static Fade				s_m_Fade;
	private static SystemTask 		s_m_SystemTask;
	private static SystemIO 		s_m_IO;
	private static SaveData			s_m_SaveData;
	private static ObjCamera		s_m_Camera;
	private static HudManager		s_m_HudManager;
	private static MessageManager	s_m_MessageManager;
	private static CommonHud		s_m_CommonHud;
	private static Message			s_m_SystemMessage;
	private static bool				s_m_bLogin;
	/// <summary>
	/// Scale matrix built from Utility's width and height rates for the screen size at construction
	/// time. It is never recomputed.
	/// </summary>
	private static readonly Matrix4x4		s_m_ScreenMatrix;
	private static IAdManager       s_m_AdManager;
    private static StringEncoder    s_m_StrEncoder;
    private static readonly String  s_m_ResourcePath;
	private static readonly ELanguage		s_m_Language;
    private static readonly String[] s_m_aProductID;
	private static I_InAppPurchase	s_m_InAppBuyManager;

	// 友達表示リスト用
	private static dispFriend 		s_m_DispFriend;
	
	/// <summary>
	/// Order matters here. The draw manager must exist before the fade is added to it. The managers
	/// and s_m_IO must be assigned before SystemTask is added, because its Awake runs inside
	/// AddComponent and reads them through the getters.
	/// </summary>
	static SystemManager()
	{
		s_m_ResourcePath = "Assets/Resources";

		if(Debug.isDebugBuild)
		{
			Debug.Log("SetLanguage = " + Application.systemLanguage.ToString());
		}

		// Only a Japanese system language selects Japanese; every other language falls back to
		// English.
		if(Application.systemLanguage.ToString() == "Japanese" )
		{
			s_m_Language = ELanguage.JAPANESE;
		}
		else
		{
			s_m_Language = ELanguage.ENGLISH;
		}
		

		
		Input.gyro.enabled = false;		

		// Gravity of 9.8 m/s² downward, converted to the game's point units.
		Physics.gravity = new Vector3(0.0f,Utility.Meter2Point(-9.8f),0.0f);

		s_m_ScreenMatrix = Matrix4x4.Scale(new Vector3(Utility.GetBaseScreenWidthRate(Screen.width),Utility.GetBaseScreenHeightRate(Screen.height),1.0f));

		s_m_DrawManager = new DrawManager();
		s_m_InputManager = new InputManager();
		s_m_SoundManager = new SoundManager();
		s_m_HudManager = new HudManager();
		s_m_MessageManager = new MessageManager();		
		s_m_StrEncoder = new StringEncoder();
		
		// 友達表示クラス初期化
		s_m_DispFriend = new dispFriend();
		
		// 友達UUID初期化
		GlobalWork.InitFriendMemList();
		s_m_SaveData = new SaveData();
		// IDリスト取得
		GlobalWork.friendListMax = s_m_SaveData.GetFriendMax();
		GlobalWork.friendDispMax = s_m_SaveData.GetDispFriendMax();
		// Fills one slot per saved friend index. A null or empty code is stored as String.Empty,
		// so every slot up to the maximum is set before sorting.
		for( int lp = 0; lp < s_m_SaveData.GetFriendMax(); lp++ )
		{
			friend_code_data data = new friend_code_data();
			
			String friendID = s_m_SaveData.GetFriendCode( lp );
			if( String.Empty == friendID || friendID == null )
			{
				GlobalWork.SetFriendCodeData( String.Empty, data, lp );
			}
			else
			{
				GlobalWork.SetFriendCodeData( friendID, data, lp );
			}
		}
		
		// リストに入れ終わったら並び替えを行う。
		GlobalWork.SortFriendList();
		
		s_m_Fade = new Fade();
		// The fade is drawn in the FADE layer of the shared draw manager.
		s_m_DrawManager.Add(s_m_Fade,EDrawOt.FADE);		
		
		GameObject ioObj = new GameObject("IO");		
		// AddComponent runs SystemIO.Awake at once, so its lists exist before SystemTask's loading
		// coroutine adds to them.
		s_m_IO = ioObj.AddComponent<SystemIO>(); 
	
		ioObj = new GameObject("System");		
		s_m_SystemTask = ioObj.AddComponent<SystemTask>(); 

		ioObj = new GameObject("DrawInputText");		
		ioObj.AddComponent<DrawInputText>(); 
				
		s_m_AdManager = AdManager.Create();
		s_m_InAppBuyManager = InAppPurchase.Create(InAppProductID.s_m_aProductID);
		
	}
	
	public static DrawManager GetDrawManager()
	{
		return s_m_DrawManager;
	}
	
	public static InputManager GetInputManager()
	{
		return s_m_InputManager;
	}

	public static SoundManager GetSoundManager()
	{
		return s_m_SoundManager;
	}

	public static HudManager GetHudManager()
	{
		return s_m_HudManager;
	}
	
	public static MessageManager GetMessageManager()
	{
		return s_m_MessageManager;
	}


	public static SystemIO GetIO()
	{
		return s_m_IO;
	}

	public static IAdManager GetAd()
	{
		return s_m_AdManager;
	}

	public static I_InAppPurchase GetInAppBuyManager()
	{
		return s_m_InAppBuyManager;
	}
	
	public static dispFriend GetDispFriend()
	{
		return s_m_DispFriend;
	}
	

	public static StringEncoder GetStringEncoder()
	{
		return s_m_StrEncoder;
	}
		
	
	/// <summary>
	/// Starts the fade-in and tells SystemTask that the scene has finished loading.
	/// </summary>
	public static void FadeIn(float fTime)
	{
		s_m_Fade.FadeIn(fTime); 
		s_m_SystemTask.SceneLoadEnd();
	}

	public static void FadeOut(float fTime,Color color)
	{
		s_m_Fade.FadeOut(fTime,color); 
	}
	
	public static bool IsFade()
	{
		return s_m_Fade.IsFade();
	}

	/// <summary>
	/// Fades out over 0.5 seconds and keeps the BGM playing. Non-resident resources are released
	/// straight away, not after the fade ends.
	/// </summary>
	public static void ChangeScene(String name)
	{
		s_m_SystemTask.ChangeScene(name,0.5f,true);
		s_m_IO.Release();
	}
		
	/// <summary>
	/// Passing false for bNonStopBGM also fades the BGM out over the same 0.5 seconds.
	/// </summary>
	public static void ChangeScene(String name,bool bNonStopBGM)
	{
		s_m_SystemTask.ChangeScene(name,0.5f,bNonStopBGM);
		s_m_IO.Release();
	}
  
  /// <summary>
  /// Loads the scene for the saved active room, or mainGame when ItemDef returns no scene name for
  /// it.
  /// </summary>
  public static void ChangeActiveGameScene()
  {
		System.String sceneName = ItemDef.getSceneName( s_m_SaveData.GetActiveRoomId() );
    if ( sceneName == null )
    {
    	sceneName = "mainGame"; 
    }
          
		s_m_SystemTask.ChangeScene( sceneName ,0.5f,true);
		s_m_IO.Release();
  }
	
	
	public static void WakeUpLoadingHud()
	{
		s_m_SystemTask.WakeUpLoadingHud();
	}

	public static void SleepLoadingHud()
	{
		s_m_SystemTask.SleepLoadingHud();
	}

	public static bool IsBusyLoadingHud()
	{
		return s_m_SystemTask.IsBusyLoadingHud();
	}

	public static bool IsFadeOutLoadingHud()
	{
		return s_m_SystemTask.IsFadeOutLoadingHud();
	}

	/// <summary>
	/// Clears the camera, so the new director has to register its own through SetActiveCamera.
	/// </summary>
	public static void SetActiveDirector(DirectorBase director)
	{
		s_m_SystemTask.SetActiveDirector(director);
		s_m_Camera = null;
	}

	public static void SetActiveCamera(ObjCamera camera)
	{
		s_m_Camera = camera;
	}

	public static ObjCamera GetActiveCamera()
	{
		return s_m_Camera;
	}	

	public static SaveData GetSaveData()
	{
		return s_m_SaveData;	
	}	


	public static ELanguage GetLanguage()
	{
		return s_m_Language;	
	}	


	/// <summary>
	/// Resets the HUD reference and spawns a CreateCommonHud object. GetCommonHud returns null
	/// until SetCommonHud is called.
	/// </summary>
	public static void CreateCommonHud()
	{
		s_m_CommonHud  = null;
		GameObject hudObj = new GameObject("CreateCommonHud");
		hudObj.AddComponent<CreateCommonHud>();
	}

	public static ICommonHud GetCommonHud()
	{
		return s_m_CommonHud;
	}

	public static void SetCommonHud(CommonHud hud)
	{
		s_m_CommonHud = hud;
	}

	public static void SetSystemMessage(Message systemMessage)
	{
		s_m_SystemMessage = systemMessage;
	}

	public static Message GetSystemMessage()
	{
		return s_m_SystemMessage;
	}
	/// <summary>
	/// Returns String.Empty until SetSystemMessage has supplied the message table.
	/// </summary>
	public static String GetSystemMessageNo( int iMsgNo )
	{
		if( s_m_SystemMessage == null )
		{
			return String.Empty;
		}
		
		return s_m_SystemMessage.GetString( iMsgNo );
	}

	public static void SetLoginFlag()
	{
		s_m_bLogin = true;
	}
	
	public static bool GetLoginFlag()
	{
		return s_m_bLogin;
	}

	/// <summary>
	/// True only when version equals 10000, the value GetApplicationVersion returns.
	/// </summary>
	public static bool IsApplicationVersionCheck(int version)
	{
		return (GetApplicationVersion() == version ? true : false);
	}

	public static int GetApplicationVersion()
	{
		return (10000);
	}
	
	/// <summary>
	/// Always false, so SystemTask reads the asset list from Resources and never requests bundle
	/// downloads.
	/// </summary>
	public static bool IsLoadServerData()
	{
		return false;
	}

	public static float GetBaseScreenWidth()
	{
		return 480.0f;
	}

	public static float GetBaseScreenHeight()
	{
		return 320.0f;
	}

	/// <summary>
	/// With the 480x320 base size this is (240, 160).
	/// </summary>
	public static Vector2 GetBaseScreenCenter()
	{
		return new Vector2(GetBaseScreenWidth() * 0.5f,GetBaseScreenHeight() * 0.5f);
	}

	public static Matrix4x4 GetScreenRateMatrix()
	{
		return (s_m_ScreenMatrix);
	}
  
  public static String GetResourcePath()
  {
    return ( s_m_ResourcePath );
  }
}
