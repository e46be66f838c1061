using UnityEngine;

/// <summary>
/// The lower-case members drive the Android host's own ad through AndroidBinder; only Android
/// builds reach the host.
/// </summary>
public partial class AdManager :MonoBehaviour, IAdManager
{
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
