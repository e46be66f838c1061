using UnityEngine;

/// <summary>
/// プレイヤー装備情報データの構造体
/// </summary>

/// プレイヤーステータス
public struct SPlayerSatus
{
	/// <summary>
	/// A struct, so a copy carries its own flag. Setting it on a copy leaves the original
	/// unchanged.
	/// </summary>
	public bool bUpdateEquipPartsList;
}
