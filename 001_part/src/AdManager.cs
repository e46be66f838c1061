using UnityEngine;

/// <summary>
/// Singleton plugin component; Start creates the native ad once, and only Android builds reach the
/// host.
/// </summary>
public class AdManager :MonoBehaviour, IAdManager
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
	}; 

	const bool m_autoAdShow = false; 
	
	private static AdManager s_m_instance = null; 
	public void Awake () {
		// The first instance survives scene loads; any later copy destroys itself so the ad is
		// created once.
		if (s_m_instance == null) {
			s_m_instance = this; 
			DontDestroyOnLoad( this.gameObject ); 
		}else{
			Destroy( this.gameObject );
		}
	}

	public void Start (){
		if( Debug.isDebugBuild ){
			Debug.Log ("AdManager Start"); 
		}
		AndroidBinder.AdInit(); 
	}

	public void OnDestroy (){
	}

	public void adShow(){
		AndroidBinder.AdShow(); 
	}
	public void adHide (){
	}
	public void adUpdateConfig (){
	}

	public void adSetPos (EPosType type){
		// The host knows only top (1) and bottom (0); every LANDSCAPE_* value folds into one of
		// these.
		switch (type) {
		case AdManager.EPosType.TOP:
		case AdManager.EPosType.LANDSCAPE_TOP_L:
		case AdManager.EPosType.LANDSCAPE_TOP_R:
		case AdManager.EPosType.LANDSCAPE_TOP_CEN:
			AndroidBinder.AdSetPosTop (); 
			break; 
		default:
			AndroidBinder.AdSetPosBottom (); 
			break; 
		}
	}

}
