/*
 * Drives every frame from one persistent object: it updates input, sound, drawing, the loading HUD
 * and the active scene director, and draws in OnGUI. Start-up runs in steps. load() reads the
 * asset list, fills the resource table, loads the resident EFFECT, FACE_MATERIAL, OYATSU and TOY
 * resources, queues MODEL, and sets step 1. Update then waits for SystemIO's download list to
 * empty before it moves to step 2. A scene change waits for the fade to end, then saves, destroys
 * the director and loads the next scene.
 */
using UnityEngine;
using System;
using System.Collections;

public class SystemTask : MonoBehaviour
{
	private String m_SceneName;
	private DrawManager m_DrawManager;
	private SoundManager m_SoundManager;
	private InputManager m_InputManager;
	private DirectorBase m_ActiveDirector;
	private CommonNowLoadingHud m_Loading;
	
	private bool m_bChangeScene;
	/// <summary>
	/// 0 while load() runs, 1 while waiting for downloads, 2 in normal running.
	/// </summary>
	private int m_iInitLoadStep;
	private const int m_iInt = 2;

	/// <summary>
	/// Debug-build FPS counter: frames counted since m_iOldFrameCount over each second measured
	/// from m_fOldTime.
	/// </summary>
	private DrawText m_Fps;
	private float m_fOldTime;
	private int m_iOldFrameCount;
	private bool m_bFps;

	public void Awake()
	{
		// Set before SystemIO.Start reads it for its per-frame load budget, which comes to about
		// 16.7 ms at 30 fps.
		Application.targetFrameRate = 30;
		
		DontDestroyOnLoad(this);	
		
		m_DrawManager = SystemManager.GetDrawManager();
		m_SoundManager = SystemManager.GetSoundManager();
		m_InputManager = SystemManager.GetInputManager();
		m_Loading = new CommonNowLoadingHud();
		
		m_ActiveDirector = null;
		m_bChangeScene = false;
		m_iInitLoadStep = 0;
		
		SystemManager.SetSystemMessage(SystemManager.GetMessageManager().GetSystemData());
		SystemManager.GetHudManager().LoadImmediate(EResourceHud.LOADING);
		SystemManager.CreateCommonHud();
				
		StartCoroutine(load());
	}	
	
	public void Start()
	{
		SystemManager.FadeIn(0.0f);
		
		m_Loading.Init();

		if(Debug.isDebugBuild)
		{
			m_Fps = new DrawText();
			m_Fps.SetDepth(2);
			m_Fps.SetRect(new Rect(10.0f,SystemManager.GetBaseScreenHeight()-80.0f,320.0f,28.0f));
			m_Fps.SetColor(new Color(1.0f,0.0f,0.0f));
			m_Fps.SetString("FPS: ");
			m_Fps.SetScale(2.0f);

			m_DrawManager.Add(m_Fps,EDrawOt.DEBUG);
		
			m_fOldTime = Time.time;
			m_iOldFrameCount = Time.frameCount;
			m_bFps = true;
		}
	
		m_SoundManager.myBGMVolume = SystemManager.GetSaveData().GetBGMVolume();
		m_SoundManager.mySEVolume = SystemManager.GetSaveData().GetSEVolume();
	}

	public void Update()
	{
		// Step 0 returns at once. Step 1 waits for downloads, then moves to step 2 and carries on
		// with a normal frame in the same call.
		switch(m_iInitLoadStep)
		{
			case 0:

			return;

			case 1:
			if(SystemManager.GetIO().DownLoadRequestExist())
			{
				return;
			}

			m_iInitLoadStep++;
			
			break;
		}
	

		m_InputManager.Update();
		m_SoundManager.Update();

		// While a scene change is pending the director is not updated. Once the fade ends, the
		// draw list is cleared, settings are saved, the director is destroyed and the next scene
		// is loaded.
		if(m_bChangeScene)
		{
			if(!SystemManager.IsFade())
			{
				m_DrawManager.Clear();

				if(Debug.isDebugBuild)
				{
					// Clear also removes the FPS text, so it is added again in debug builds.
					m_DrawManager.Add(m_Fps,EDrawOt.DEBUG);
				}

				save();
				Destroy(m_ActiveDirector);
				m_ActiveDirector = null;
				m_bChangeScene = false;			
				UnityEngine.SceneManagement.SceneManager.LoadScene(m_SceneName);
			}
		}
		else if(m_ActiveDirector)
		{
			m_ActiveDirector.Update();
		}
		
		m_DrawManager.Update();
		m_Loading.Update();
	}

	public void LateUpdate()
	{
		// Steps 0 and 1 skip LateUpdate entirely, while Update already runs a full frame on the
		// call that moves step 1 to 2.
		switch(m_iInitLoadStep)
		{
			case 0:
			case 1:
			return;
		}


		if(m_ActiveDirector && !m_bChangeScene)
		{
			m_ActiveDirector.LateUpdate();
		}

		
		m_DrawManager.LateUpdate();		
		m_Loading.LateUpdate();		


		if(Debug.isDebugBuild && m_bFps)
		{
		
			// Once a second has passed, the frame difference is the FPS; for example, 31 frames
			// over 1.02 s shows 31.
			if((Time.time - m_fOldTime) >= 1.0f)
			{
				int frameCount = (Time.frameCount - m_iOldFrameCount);
				
				m_Fps.SetString("FPS: " + frameCount.ToString("D"));
				
				m_fOldTime = Time.time;
				m_iOldFrameCount = Time.frameCount;
			}

		}


		m_SoundManager.LateUpdate();		
	
	}

	public void FixedUpdate()
	{
		if(m_ActiveDirector && !m_bChangeScene)
		{
			m_ActiveDirector.FixedUpdate();
		}
	}
	
	public void OnGUI()
	{
		m_DrawManager.Draw();
	}

	public void OnApplicationPause(bool pauseState) 
	{
		if(pauseState)
		{
			save();
		}
	}
	
	public void OnApplicationQuit() 
	{
		save();
	}

	/// <summary>
	/// An active director is required, because it is disabled here. The scene itself is loaded
	/// later in Update, after the fade.
	/// </summary>
	public void ChangeScene(String name,float fFadeOutTime,bool bNonStopBGM)
	{
		m_SceneName = name;
		m_ActiveDirector.enabled = false;
		m_bChangeScene = true;
		SystemManager.FadeOut(fFadeOutTime, new Color(0, 0, 0));

		if(!bNonStopBGM)
		{
			m_SoundManager.StopBGM(fFadeOutTime);
		}
	}

	public void SetActiveDirector(DirectorBase director)
	{
		m_ActiveDirector = director;
	}
	
	public void SceneLoadEnd()
	{
	}

	public void WakeUpLoadingHud()
	{
		m_Loading.Wakeup();
	}

	public void SleepLoadingHud()
	{
		m_Loading.Sleep();
	}

	public bool IsBusyLoadingHud()
	{
		return m_Loading.IsBusy();
	}

	public bool IsFadeOutLoadingHud()
	{
		return m_Loading.IsFadeOut();
	}

	
	private IEnumerator load()
	{
		// When not logged in, this only yields one frame before carrying on.
		if( !SystemManager.GetLoginFlag() )
		{
			yield return null;
		}
		
		String assetList = "";

		if(!SystemManager.IsLoadServerData())
		{

			TextAsset assetListFile = SystemIO.ResourceLoad(ResourcePath.GetAssetListPath()) as TextAsset;
			assetList = assetListFile.text;
		

		}
		else
		{
			WWW www =  (SystemIO.DownloadObj(ResourcePath.GetAssetListPath()));

			while(!www.isDone)
			{
				yield return www;
			}	
			
			assetList = www.text;
		}
		
		// The table has to be filled before the ResourcePath.Get and GetNumResources calls below.
		ResourcePath.SetResourcePath(assetList);
		
		if(SystemManager.IsLoadServerData())
		{
			SystemManager.GetIO().RequestDownLoad();	
		}

		
		m_SoundManager.Load();

		int numResource = ResourcePath.GetNumResources(EResource.EFFECT);
			
		// Resident resources load synchronously, with ids made of the category OR-ed with the
		// index, the same ids RequestLoad computes.
		for(uint lp=0;lp<numResource;lp++)
		{
			SystemManager.GetIO().ResourceLoad((uint)EResource.EFFECT | lp,ResourcePath.Get(EResource.EFFECT,lp).path,true);
		}
				
		numResource = ResourcePath.GetNumResources(EResource.FACE_MATERIAL);
	
		for(uint lp=0;lp<numResource;lp++)
		{
			SystemManager.GetIO().ResourceLoad((uint)EResource.FACE_MATERIAL | lp,ResourcePath.Get(EResource.FACE_MATERIAL,lp).path,true);
		}

		numResource = ResourcePath.GetNumResources(EResource.OYATSU);
	
		for(uint lp=0;lp<numResource;lp++)
		{
			SystemManager.GetIO().ResourceLoad((uint)EResource.OYATSU | lp,ResourcePath.Get(EResource.OYATSU,lp).path,true);
		}

		numResource = ResourcePath.GetNumResources(EResource.TOY);
	
		for(uint lp=0;lp<numResource;lp++)
		{
			SystemManager.GetIO().ResourceLoad((uint)EResource.TOY | lp,ResourcePath.Get(EResource.TOY,lp).path,true);
		}


		numResource = ResourcePath.GetNumResources(EResource.MODEL);

		for(int lp=0;lp<numResource;lp++)
		{
			// Models go through the queue instead, so they finish loading on later frames, after
			// step 1 is set.
			SystemManager.GetIO().RequestLoad(EResource.MODEL,(uint)lp,true);
		}

		m_iInitLoadStep = 1;

		yield return null;

	}

	private void save()
	{
		// Copies the current volumes into the save data before writing it. Called on scene change,
		// pause and quit.
		SystemManager.GetSaveData().SetBGMVolume(m_SoundManager.myBGMVolume);
		SystemManager.GetSaveData().SetSEVolume(m_SoundManager.mySEVolume);
		SystemManager.GetSaveData().Save();
	}



}
