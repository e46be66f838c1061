using UnityEngine;

/// <summary>
/// Platform version queries.
/// </summary>
public static class PluginManager  {
	 
	//  iOS version
	public static double Get_iOSVersion (){
		// Always 0 in this build.
		return 0; 
	}
}
