public partial interface IAdManager {
	void adShow (); 
	void adHide (); 
	/// <summary>
	/// AdManager sends the four top kinds to top, everything else to bottom.
	/// </summary>
	void adSetPos ( AdManager.EPosType type ); 
	void adUpdateConfig (); 
}
