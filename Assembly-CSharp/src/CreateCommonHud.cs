/// <summary>
/// Loads a CommonHud in Start, then each frame waits until no IO request is pending before
/// initializing it, handing it to SystemManager and destroying this object.
/// </summary>
public class CreateCommonHud : UnityEngine.MonoBehaviour
{
	CommonHud	m_Hud;

	//--------------------------------------------------------------------------
	public	void	Start()
	{
		m_Hud	= new CommonHud();
		m_Hud.Load();
	}

	//--------------------------------------------------------------------------
	public	void	Update()
	{
		if( SystemManager.GetIO().RequestExist() )
		{
			return;
		}
		m_Hud.Init();
		SystemManager.SetCommonHud( m_Hud );
		m_Hud.CancelDrawEntry();
		Destroy( gameObject );
	}
}
