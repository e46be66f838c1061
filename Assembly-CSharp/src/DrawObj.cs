using UnityEngine;

/// <summary>
/// Base of everything DrawManager draws. Once added to a layer (EDrawOt), Update and LateUpdate
/// run every frame and Draw runs in OnGUI, layer by layer and by depth inside a layer.
/// </summary>
public class DrawObj
{
	protected Rect		m_Rect;					// drawing rectangle
	protected bool		m_bScissor;				// clip to m_ScissorRect
	protected Rect		m_ScissorRect;			// clipping rectangle (screen coordinates)
	protected int		m_iDepth;				// order inside a layer (lower first)
	protected bool		m_bVisible;				// visible flag
	protected bool		m_bNoDisp;				// no-display flag (stops drawing, visible flag kept)

	/// <summary>
	/// Visible, not clipped, depth 0.
	/// </summary>
	public DrawObj()
	{
		m_Rect			= new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		m_bScissor		= false;
		m_ScissorRect	= new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		m_iDepth		= 0;
		m_bVisible		= true;
		m_bNoDisp		= false;
	}

	/// <summary>
	/// Draws; called from OnGUI.
	/// </summary>
	public virtual void Draw()
	{
	}

	/// <summary>
	/// Per-frame update.
	/// </summary>
	public virtual void Update()
	{
	}

	/// <summary>
	/// Per-frame late update.
	/// </summary>
	public virtual void LateUpdate()
	{
	}

	/// <summary>
	/// Sets the drawing rectangle.
	/// </summary>
	/// <param name="rect">rectangle</param>
	public virtual void SetRect(Rect rect)
	{
		m_Rect = rect;
	}

	/// <summary>
	/// Gets the drawing rectangle.
	/// </summary>
	/// <returns>rectangle</returns>
	public Rect GetRect()
	{
		return m_Rect;
	}

	/// <summary>
	/// Clips drawing to a screen rectangle.
	/// </summary>
	/// <param name="rect">screen rectangle</param>
	public virtual void EnableScissoring(Rect rect)
	{
		m_bScissor		= true;
		m_ScissorRect	= rect;
	}

	/// <summary>
	/// Stops clipping.
	/// </summary>
	public virtual void DisableScissoring()
	{
		m_bScissor		= false;
	}

	/// <summary>
	/// Sets the depth: inside one layer lower depths draw first, so higher ones lie on top.
	/// </summary>
	/// <param name="iDepth">depth</param>
	public void SetDepth(int iDepth)
	{
		m_iDepth = iDepth;
	}

	/// <summary>
	/// Gets the depth.
	/// </summary>
	/// <returns>depth</returns>
	public int GetDepth()
	{
		return m_iDepth;
	}

	/// <summary>
	/// Sets the visible flag.
	/// </summary>
	/// <param name="bVisible">visible</param>
	public void SetVisibleFlag(bool bVisible)
	{
		m_bVisible = bVisible;
	}

	/// <summary>
	/// Gets the visible flag.
	/// </summary>
	/// <returns>visible</returns>
	public bool GetVisibleFlag()
	{
		return m_bVisible;
	}

	/// <summary>
	/// Sets the no-display flag: stops drawing while the visible flag is kept.
	/// </summary>
	/// <param name="bNoDisp">do not draw</param>
	public void SetNoDispFlag(bool bNoDisp)
	{
		m_bNoDisp = bNoDisp;
	}

	/// <summary>
	/// Gets the no-display flag.
	/// </summary>
	/// <returns>do not draw</returns>
	public bool GetNoDispFlag()
	{
		return m_bNoDisp;
	}
}
