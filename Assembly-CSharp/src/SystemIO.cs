/*
 * Loads game resources by id and keeps them in memory until they are released. A resource can come
 * from Unity's Resources folder, from the asset bundle server, or from a copy of a bundle under
 * the persistent data path. RequestLoad queues requests, and the resourceLoad coroutine started in
 * Start drains m_Queue over frames; each entry that yields an object, text or bytes goes into
 * m_Resource, and resident ones also go into m_ResidentResource. ResourceLoad loads from Resources
 * at once instead. A second coroutine, download, saves the bundles listed by RequestDownLoad into
 * the cache, so later bundle requests read them from disk.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Debug = UnityEngine.Debug;


public class SystemIO : MonoBehaviour
{
	
	/// <summary>
	/// One loaded or queued resource. Only the payload that matches dataType (obj, text or binary)
	/// is filled, and assetBundle is set only for bundles so they can be unloaded later.
	/// </summary>
	private struct SLoadObj
	{
		/// <summary>
		/// Category value OR-ed with the object index. Entries are matched on this value alone, so
		/// two requests that map to the same value count as one resource.
		/// </summary>
		public uint uiId;
		public UnityEngine.Object obj;
		public AssetBundle assetBundle;
		public String text;
		public byte[] binary;
		public String path;
		public EResourceDataType dataType;
		public bool bResident;
	};

/// <summary>
/// A bundle to copy from its server URL to its cache file under the persistent data path.
/// </summary>
private struct SDownLoadObj
{
	public String downLoadPath;
	public String savePath;
};
	
	/// <summary>
	/// Pending requests. resourceLoad clears the whole list after each pass.
	/// </summary>
	private List<SLoadObj> m_Queue;
	/// <summary>
	/// Every loaded entry, resident ones included. Release() with no id empties it.
	/// </summary>
	private List<SLoadObj> m_Resource;
	/// <summary>
	/// Copies of resident entries. They outlive Release(), so lookups and the duplicate checks in
	/// RequestLoad still find them after a scene change.
	/// </summary>
	private List<SLoadObj> m_ResidentResource;

	private List<SDownLoadObj> m_DownLoadList;

	public void Awake()
	{
		m_Queue = new List<SLoadObj>();
		m_Resource = new List<SLoadObj>();
		m_ResidentResource = new List<SLoadObj>();
		m_DownLoadList = new List<SDownLoadObj>();
		// Kept across scene loads so the queues and the loaded resources persist.
		DontDestroyOnLoad(this);	
	}

	public void Start()
	{
		StartCoroutine(resourceLoad());
		StartCoroutine(download());
	}
	
	/// <summary>
	/// Queues a resource described by the resource table. It returns without queuing when the id is
	/// already resident, queued or loaded, or when the table has no path for it. For example, a
	/// category with value 0x100 and object 3 give id 0x103, and a second request for 0x103 is
	/// ignored until Release removes it.
	/// </summary>
	public void RequestLoad(EResource categoryId,uint uiObjId,bool bResident)
	{
		// The object index has to stay within bits the category value does not use; otherwise two
		// different resources end up with one id.
		uint uiId = (uint)categoryId | uiObjId;

		//すでに常駐リソースが読み込み済みの場合は、読み込み予約を入れない
		foreach(SLoadObj obj in m_ResidentResource)
		{
			if(obj.uiId == uiId)
			{
				return;
			}		
		}

		//対象リソースが、読み込み予約済みか
		foreach(SLoadObj obj in m_Queue)
		{
			if(obj.uiId == uiId)
			{
				return;
			}
		}

		//すでに対象リソースが読み込み済みか
		foreach(SLoadObj obj in m_Resource)
		{
			if(obj.uiId == uiId)
			{
				return;
			}
		}
		
		SResourceData data = ResourcePath.Get(categoryId,uiObjId);

		if(data.path == null)
		{
			return;
		}
		
		SLoadObj sLdObj = new SLoadObj();

		sLdObj.uiId = uiId;
		sLdObj.dataType = data.type;
		sLdObj.bResident = bResident;
		sLdObj.text = null;

		switch(sLdObj.dataType)
		{
			// A bundle is read from the local cache if download has already saved it there;
			// otherwise it is fetched from the server.
			case EResourceDataType.BUNDLE:
			
			String cachePath = getCachePath( data.path + ".assetbundle");

			if(File.Exists(cachePath))
			{
				sLdObj.path = "file://" + cachePath;
			}
			else
			{
				sLdObj.path = GetAssetBundleURL() + "/" + data.path + ".assetbundle";
			}
			
			break;
			
			// Paths of both these types are used exactly as given.
			case EResourceDataType.LOCAL:
			case EResourceDataType.EXTERNAL_TEXTURE:

					sLdObj.path = data.path;
					break;
			// Other types, BINARY included in this overload, are joined to the server folder
			// without an added extension.
			default:
	
			sLdObj.path = GetAssetBundleURL() + "/" + data.path;
			break;
		}

		m_Queue.Add(sLdObj);
	}

	public void RequestLoad(EResource categoryId,uint uiObjId)
	{
		RequestLoad(categoryId,uiObjId,false);
	}

	/// <summary>
	/// Queues a resource from an explicit id and path rather than from the table, and never as
	/// resident. Unlike the table overload, a BINARY path is used as given instead of being joined
	/// to the server URL.
	/// </summary>
	public void RequestLoad(uint uiId,String path,EResourceDataType type)
	{
		if(path == null)
		{
			return;
		}

		//すでに常駐リソースが読み込み済みの場合は、読み込み予約を入れない
		foreach(SLoadObj obj in m_ResidentResource)
		{
			if(obj.uiId == uiId)
			{
				return;
			}		
		}

		//対象リソースが、読み込み予約済みか
		foreach(SLoadObj obj in m_Queue)
		{
			if(obj.uiId == uiId)
			{
				return;
			}
		}

		//すでに対象リソースが読み込み済みか
		foreach(SLoadObj obj in m_Resource)
		{
			if(obj.uiId == uiId)
			{
				return;
			}
		}
		
		SLoadObj sLdObj = new SLoadObj();

		sLdObj.uiId = uiId;
		sLdObj.dataType = type;
		sLdObj.text = null;
		sLdObj.bResident = false;
		
		switch(sLdObj.dataType)
		{
			case EResourceDataType.BUNDLE:
				
				String cachePath = getCachePath(path + ".assetbundle");
				
				if(File.Exists(cachePath))
				{
					sLdObj.path = "file://" + cachePath;
				
				}
				else
				{
					sLdObj.path = GetAssetBundleURL() + "/" + path + ".assetbundle";
				}
				
			break;
			
			case EResourceDataType.LOCAL:
			case EResourceDataType.EXTERNAL_TEXTURE:
				case EResourceDataType.BINARY:
					sLdObj.path = path;
					break;
			default:
		
			sLdObj.path =  GetAssetBundleURL() + "/" + path;
			break;
		}
		
		m_Queue.Add(sLdObj);
	}

	/// <summary>
	/// Adds the BUNDLE entries of every category to the download list. Each server URL is paired
	/// with the cache file that RequestLoad checks, and categories with no data array are skipped.
	/// </summary>
	public void RequestDownLoad()
	{
		int numCategory = ResourcePath.GetNumResourceCategory();
		
		for(int lp=0;lp<numCategory;lp++)
		{
			SResourceData[] data = ResourcePath.GetResourceDataArray(lp);
			
			if(data == null)
			{
				continue;	
			}

			foreach(SResourceData e in data)
			{
				SDownLoadObj obj = new SDownLoadObj();

				if(e.type == EResourceDataType.BUNDLE)
				{
					String path = e.path + ".assetbundle";
			
					obj.downLoadPath = GetAssetBundleURL() + "/" + path;
					obj.savePath = getCachePath(path);
					
					m_DownLoadList.Add(obj);
				}
			}
		}
	}

	/// <summary>
	/// Loads synchronously from Resources and stores the entry straight away, with no duplicate
	/// check. A second call for the same id adds another entry, and lookups return the earlier one.
	/// </summary>
	public void ResourceLoad(uint uiId, String path ,bool bResident = false)
	{
		if(path == null)
		{
			return;
		}
		
		SLoadObj sLdObj = new SLoadObj();
		
		sLdObj.uiId = uiId;
		sLdObj.dataType = EResourceDataType.LOCAL;
		sLdObj.bResident = bResident;
		sLdObj.text = null;

		sLdObj.path =  path;

		sLdObj.obj = ResourceLoad(sLdObj.path);

		m_Resource.Add(sLdObj);
		
		if(sLdObj.bResident)	
		{
			m_ResidentResource.Add(sLdObj);
		}

		if(Debug.isDebugBuild)
		{
			Debug.Log(sLdObj.path + "Load Done");
		}
	}

	public UnityEngine.Object GetObj(EResource categoryId,uint uiObjId)
	{
		return GetObj((uint)categoryId | uiObjId);
	}
	
	/// <summary>
	/// Searches loaded entries first, then resident ones. Returns null when the id is absent or
	/// when the entry holds text or bytes instead of an object.
	/// </summary>
	public UnityEngine.Object GetObj(uint uiId)
	{
		foreach(SLoadObj obj in m_Resource)
		{
			if(obj.uiId == uiId)
			{
				return obj.obj;
			}
		}	

		foreach(SLoadObj obj in m_ResidentResource)
		{
			if(obj.uiId == uiId)
			{
				return obj.obj;
			}
		}	
		
		return null;
	}

	public String GetText(EResource categoryId,uint uiObjId)
	{
		return GetText((uint)categoryId | uiObjId);
	}

	/// <summary>
	/// Same lookup as GetObj, but returns the text payload, which is null for entries that are not
	/// TEXT.
	/// </summary>
	public String GetText(uint uiId)
	{
		foreach(SLoadObj obj in m_Resource)
		{
			if(obj.uiId == uiId)
			{
				return obj.text;
			}
		}	
		foreach(SLoadObj obj in m_ResidentResource)
		{
			if(obj.uiId == uiId)
			{
				return obj.text;
			}
		}	
		return null;
	}

	public byte[] GetBinary(EResource categoryId,uint uiObjId)
	{
		return GetBinary((uint)categoryId | uiObjId);
	}
	
	/// <summary>
	/// Same lookup as GetObj, but returns the byte payload, which is set only for BINARY entries.
	/// </summary>
	public byte[] GetBinary(uint uiId)
	{
		foreach(SLoadObj obj in m_Resource)
		{
			if(obj.uiId == uiId)
			{
				return obj.binary;
			}
		}	
		foreach(SLoadObj obj in m_ResidentResource)
		{
			if(obj.uiId == uiId)
			{
				return obj.binary;
			}
		}	
		return null;
	}

	/// <summary>
	/// The queue empties only after resourceLoad finishes a whole pass, so this stays true until
	/// every queued item has been tried.
	/// </summary>
	public bool RequestExist()
	{
		return m_Queue.Count > 0 ? true : false;
	}

	/// <summary>
	/// SystemTask polls this during start-up and waits until download has cleared the list.
	/// </summary>
	public bool DownLoadRequestExist()
	{
		return m_DownLoadList.Count > 0 ? true : false;
	}
	
	/// <summary>
	/// Drops every entry in m_Resource at a scene change. Bundles are unloaded with false, so
	/// assets already taken from them stay alive. Resident entries keep their place in
	/// m_ResidentResource, but any bundle they hold is unloaded here too, because they are also in
	/// m_Resource.
	/// </summary>
	public void Release()
	{
		foreach(SLoadObj obj in m_Resource)
		{
			if(obj.assetBundle != null)
			{
				obj.assetBundle.Unload(false);	
				Destroy(obj.assetBundle);
			}
		}
		
		m_Resource.Clear();
	}

	public void Release(EResource categoryId,uint uiObjId)
	{
		Release((uint)categoryId | uiObjId);
	}
	
	/// <summary>
	/// Removes one id from both lists. releaseData runs at most once even when the entry is in both
	/// lists, because the resident copy holds the same AssetBundle reference.
	/// </summary>
	public void Release(uint uiId)
	{
		bool bReleased = false;

		for(int lp=0;lp<m_Resource.Count;lp++)
		{
			if(m_Resource[lp].uiId == uiId)
			{
				releaseData(m_Resource[lp]);
				m_Resource.Remove(m_Resource[lp]);
				bReleased = true;
				break;
			}
		}

		for(int lp=0;lp<m_ResidentResource.Count;lp++)
		{
			if(m_ResidentResource[lp].uiId == uiId)
			{
				if(!bReleased)
				{
					releaseData(m_ResidentResource[lp]);
				}
				m_ResidentResource.Remove(m_ResidentResource[lp]);
				break;
			}
		}
	}
	
	public static UnityEngine.Object ResourceLoad(String path)
	{
		return (Resources.Load(path));
	}
	
	/// <summary>
	/// Both download helpers only start a WWW request; the caller polls isDone and disposes it.
	/// </summary>
	public static WWW DownloadObj(String path)
	{
		return (new WWW(path));
	}


	public static WWW DownloadAssetBundle(String path)
	{
		return (new WWW(path));
	}

	public static String GetDataFolder()
	{
		return "http://203.0.113.10/CityEscape/AssetBundles";
	}
	
	/// <summary>
	/// Every bundle URL built here starts with this platform folder under GetDataFolder.
	/// </summary>
	public static String GetAssetBundleURL()
	{
		return GetDataFolder() + "/Android";
	}
	
	/// <summary>
	/// Runs for the component's lifetime. Each pass walks the queue and rereads Count each time, so
	/// items added while the coroutine is suspended are handled in the same pass. The work is
	/// spread over frames: after an item, it yields once the pass has run past half a frame, for
	/// example 1/30 × 0.5 ≈ 16.7 ms at 30 fps.
	/// </summary>
	private IEnumerator resourceLoad()
	{
		// With a targetFrameRate of -1 the budget is negative, so the loop yields after every
		// item.
		float fWaitTime = (1.0f / Application.targetFrameRate) * 0.5f;

		while(true)
		{
			float fTime = Time.realtimeSinceStartup;

			for(int lp=0;lp<m_Queue.Count;lp++)
			{
				SLoadObj data = new SLoadObj();

				data.uiId = m_Queue[lp].uiId;
				
				if(Debug.isDebugBuild)
				{
					Debug.Log(m_Queue[lp].path + " Load");
				}
			
				switch(m_Queue[lp].dataType)
				{
					case EResourceDataType.LOCAL:

					if(data.uiId == (uint)EResource.MODEL)
					{
						data.obj = Resources.Load(m_Queue[lp].path,typeof(GameObject));					
					}
					else
					{
						data.obj = Resources.Load(m_Queue[lp].path);					
					}
					// Gives up the frame after each synchronous Resources load.
					yield return null;
					break;
					default:
	
				

					WWW www;
					if(m_Queue[lp].dataType == EResourceDataType.BUNDLE)
					{
						www = DownloadAssetBundle(m_Queue[lp].path);
					}
					else
					{
						www = DownloadObj(m_Queue[lp].path);
					}
			
			
					// Yielding the WWW lets the coroutine resume once the request completes.
					while(!www.isDone)
					{
						yield return www;
					}	
	
					// On an error no payload is stored, so the entry fails the check below and is
					// dropped when the queue is cleared.
					if (www.error != null) 
					{
						if(Debug.isDebugBuild)
						{
							Debug.Log("AssetBundle Error" + www.error + "("+m_Queue[lp].path+")");
						}
					}
					else
					{
						data.assetBundle = null;
	
						switch(m_Queue[lp].dataType)
						{
							case EResourceDataType.BUNDLE:
	
							// The bundle reference is kept so that Release or releaseData can
							// unload it later.
							data.obj = www.assetBundle.mainAsset;
							data.assetBundle = www.assetBundle;
	
						break;
							case EResourceDataType.TEXTURE:
							case EResourceDataType.EXTERNAL_TEXTURE:
							
							data.obj = www.texture;

						break;
							case EResourceDataType.TEXT:
	
						
							data.text = www.text;
	
						break;
							case EResourceDataType.BINARY:
							
							data.binary = www.bytes;					
	
						break;
						
							default:
							data.obj = null;
	
							break;
						}
					}

					www.Dispose();
				break;
			}

				data.dataType = m_Queue[lp].dataType;
				data.bResident = m_Queue[lp].bResident;

				// Only entries with a payload are recorded. A failed id never reaches m_Resource,
				// so it can be requested again.
				if( (data.obj != null) || (data.text != null) || (data.binary != null))
				{
					m_Resource.Add(data);
					

					if(data.bResident)
					{
						m_ResidentResource.Add(data);
					}
					
					if(Debug.isDebugBuild)
					{
						Debug.Log(m_Queue[lp].path + "Load Done");
					}
				}
				else
				{
					if(Debug.isDebugBuild)
					{
						Debug.Log("Couldn't Load Resource " + m_Queue[lp].path);
					}
				}

				// fTime restarts after each yielded frame, so every frame gets its own budget.
				if(Time.realtimeSinceStartup >= (fTime + fWaitTime))
				{
					yield return null;
					fTime = Time.realtimeSinceStartup;
				}
			}
			
			// Every queued item, failed ones included, has been tried by this point.
			m_Queue.Clear();
			yield return null;
		}
	}

	/// <summary>
	/// Saves each listed bundle to the cache. Files already present are skipped, so only missing
	/// files are downloaded. The list is cleared after one pass whether or not each write
	/// succeeded.
	/// </summary>
	private IEnumerator download()
	{
		while(true)
		{
			for(int lp=0;lp<m_DownLoadList.Count;lp++)
			{
				SDownLoadObj obj = m_DownLoadList[lp];

				if(File.Exists(obj.savePath))
				{
					if(Debug.isDebugBuild)
					{
						Debug.Log(obj.savePath + " is already been written");
					}
					continue;
				}

				
				if(Debug.isDebugBuild)
				{
					Debug.Log(obj.downLoadPath + " Down Load");
				}
				
				WWW www = new WWW(obj.downLoadPath);

				while(!www.isDone)
				{
					yield return www;
				}	


				if (www.error != null) 
				{
					if(Debug.isDebugBuild)
					{
						Debug.Log("DownLoad Error" + www.error + "("+obj.downLoadPath+")");
					}
				}
				else
				{
					if(Debug.isDebugBuild)
					{
						Debug.Log(obj.downLoadPath + "Down Load Done");
					}

					String saveDir = Path.GetDirectoryName(obj.savePath);
					
					if(!Directory.Exists(saveDir))
					{
						Directory.CreateDirectory(saveDir);
					}

					File.WriteAllBytes(obj.savePath, www.bytes);

					// Reading assetBundle loads the downloaded data as a bundle, and it is then
					// unloaded together with its assets, because only the saved file is needed.
					www.assetBundle.Unload(true);

					if(Debug.isDebugBuild)
					{
						if(File.Exists(obj.savePath))
						{
							Debug.Log(obj.savePath + "Write Resource Done");
						}
						else
						{
							Debug.Log("Couldn't Write Resource " + obj.savePath);
						}
					}
				}
			}

			m_DownLoadList.Clear();

			yield return null;
		}
	}
	

	/// <summary>
	/// Only bundles are freed explicitly. Unload(true) also destroys the assets loaded from them,
	/// so objects returned earlier by GetObj stop being valid.
	/// </summary>
	private void releaseData(SLoadObj data)
	{
		if(data.dataType == EResourceDataType.BUNDLE)
		{
			data.assetBundle.Unload(true);
			Destroy(data.assetBundle);
		}
	}

	/// <summary>
	/// Maps a relative bundle path to the file under persistentDataPath that both RequestLoad and
	/// download use.
	/// </summary>
	private String getCachePath(String filePath)
	{
		return Application.persistentDataPath + "/" + filePath;
	}
}
