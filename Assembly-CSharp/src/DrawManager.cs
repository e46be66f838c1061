using System.Collections.Generic;

/// <summary>
/// Holds one list of DrawObj a layer (EDrawOt). Update and LateUpdate reach every object added,
/// shown or not, so hidden animations, layout parts and fades keep their time and positions;
/// Draw goes through the layers in EDrawOt order and, inside a layer, by depth (lower first,
/// equal depths in the order they were added), skipping hidden and no-display objects.
/// Each pass works on a copy of the layer, so objects may be added or removed meanwhile.
/// </summary>
public class DrawManager
{
	private List<DrawObj>[]	m_aLayer;			// objects of each layer, in the order added
	private List<DrawObj>	m_Work;				// copy of one layer for the running pass

	public DrawManager()
	{
		m_aLayer = new List<DrawObj>[(int)EDrawOt.MAX];
		for (int i = 0; i < m_aLayer.Length; ++i)
		{
			m_aLayer[i] = new List<DrawObj>();
		}
		m_Work = new List<DrawObj>();
	}

	/// <summary>
	/// Adds an object to the end of a layer; an object already in that layer is not added twice.
	/// </summary>
	public void Add(DrawObj obj, EDrawOt iOtNo)
	{
		List<DrawObj> layer = m_aLayer[(int)iOtNo];
		if (obj == null || layer.Contains(obj))
		{
			return;
		}
		layer.Add(obj);
	}

	/// <summary>
	/// Removes an object from a layer.
	/// </summary>
	public void Remove(DrawObj obj, EDrawOt iOtNo)
	{
		m_aLayer[(int)iOtNo].Remove(obj);
	}

	/// <summary>
	/// Empties the layers at a scene change. FADE and LOAD are kept: the system fade and the
	/// loading HUD are made once and live across scenes (their fades must keep running for the
	/// next scene change to finish).
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < m_aLayer.Length; ++i)
		{
			if (i == (int)EDrawOt.FADE || i == (int)EDrawOt.LOAD)
			{
				continue;
			}
			m_aLayer[i].Clear();
		}
	}

	public void Update()
	{
		for (int i = 0; i < m_aLayer.Length; ++i)
		{
			foreach (DrawObj obj in copyLayer(i))
			{
				obj.Update();
			}
		}
	}

	public void LateUpdate()
	{
		for (int i = 0; i < m_aLayer.Length; ++i)
		{
			foreach (DrawObj obj in copyLayer(i))
			{
				obj.LateUpdate();
			}
		}
	}

	/// <summary>
	/// Called from OnGUI.
	/// </summary>
	public void Draw()
	{
		for (int i = 0; i < m_aLayer.Length; ++i)
		{
			List<DrawObj> work = copyLayer(i);

			// Insertion sort: stable, and quick on the usual all-equal depths.
			for (int j = 1; j < work.Count; ++j)
			{
				DrawObj obj = work[j];
				int k = j - 1;
				while (k >= 0 && work[k].GetDepth() > obj.GetDepth())
				{
					work[k + 1] = work[k];
					--k;
				}
				work[k + 1] = obj;
			}

			foreach (DrawObj obj in work)
			{
				if (obj.GetVisibleFlag() && !obj.GetNoDispFlag())
				{
					obj.Draw();
				}
			}
		}
	}

	private List<DrawObj> copyLayer(int iLayer)
	{
		m_Work.Clear();
		m_Work.AddRange(m_aLayer[iLayer]);
		return m_Work;
	}
}
