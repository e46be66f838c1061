using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パターンアニメーションデータの構造体
/// </summary>

public struct SPatDataPattern			// パターンデータ
{
	/// <summary>
	/// usSpriteNo is the first sprite index and usNumSprite the count. For example, 4 and 3 cover
	/// sprite[4] to sprite[6].
	/// </summary>
	public ushort	usSpriteNo;			// スプライトナンバー
	public ushort	usNumSprite;		// 含まれるスプライト数
	public Rect		rect;				// パターン範囲
}

public struct SPatDataAnim				// アニメーションデータ
{
	//アニメーションの情報
	//(アニメー主のプロパティがありますので、これは使わなくていいかも)
	public ushort		usFrameNo;			// フレームナンバー
	/// <summary>
	/// This animation's frames start at frame[usFrameNo] and span usNumFrame entries.
	/// </summary>
	public ushort		usNumFrame;			// 含まれるフレーム数
	public Vector2		vPoint;				// 原点(現状ではlocator)
	public byte			ucFlag;				// フラグ ※バイト Flags and property
}

public struct SPatDataFrame				// フレームデータ
{
	/* pattern animations */
	public ushort		usPatternNo;		// パターンナンバー
	/// <summary>
	/// Together with usWaitMax, this gives the range of how long the frame is held.
	/// </summary>
	public ushort		usWaitMin;			// フレーム保持時間の最小値
	public ushort		usWaitMax;			// フレーム保持時間の最大値

	/* sprite array */
	//[ 6 ]
	public ushort		usFlag;				// 何に使うかわかんない
	public Vector2		vScale;				// 横方向にどれくらい大きく表示するか
	public Vector2		vPos;				// 出力する位置
	public float		fRotation;			// 回転角度
	public ushort		usNextAnim;			// 次にどのアニメーションを再生するかを指定。不正な値なら指定しても無視。
	public ushort		usNextFrame;		// nextanimの指定がOKで、開始フレームが正しいなら、このフレームの値にアニメーションをキャンセルして飛ぶか、nextanimの終わりまで待って飛ぶ。
	public float		fAlpha;
}

public struct SPatDataSprite			// スプライトデータ
{
	public ushort	usTexNo;			// インポートしてきたtexterの中で何番目かが格納
	public ushort	usClutNo;
	public Vector2	vOffset;			// アトラスの中での座標。トリムしている場合はトリムした分をここで加算する。
	public Vector2	vUV;				// テクスチャのサイズに対する割合。128pxのテクスチャの64px目の場合はここには0.5f
	public Vector2	vSize;				// スプライトの幅
	public Vector2	vDSize;				// スプライトの描画サイズ ※スケール値(Scale)の前段値
	public byte		usUser0;			// スプライト属性１ x軸反転 ※バイト
	public float	usUser1;			// スプライト属性2
	public ushort	usUser2;			// スプライト属性3
	public ushort	usUser3;			// スプライト属性4
	public float	fRotation;
	public byte 	ucBlend;			// ブレンドタイプ ※バイト
	public byte 	ucFilter;
	public byte 	ucFlip;
}

public struct SPatDataGroup				// [ 9 ] æ•°		// 組み合わせ
{
	public ushort	usListNo;		// GroupClass
	/// <summary>
	/// Lists start at usListNo in groupList and span usNumList entries.
	/// </summary>
	public ushort	usNumList;		// 含まれるリスト数
	public ushort	usMaxObj;		// 含まれるオブジェ数
}

public struct SPatDataGroupObj  		// å€‹ã€…ã®ãƒ‡ãƒ¼ã‚¿	// OBJClass
{
	public ushort	usAnimNo;			// アニメーションNo
}

public struct SPatDataGroupList  		// [ 21 ]	// python
{
	/// <summary>
	/// Objects start at usObjNo in groupObj and span usNumObj entries.
	/// </summary>
	public ushort		usObjNo;		// 参照オブジェNo
	public ushort		usNumObj;		// 含まれるオブジェ数
	public ushort		usMaxWait;		// 最大Wait
	public ushort		usNextList;		// 正しいnextlistがあれば指定
	public short		sStartOfsWait;	// startofswait
	public short		sEndOfsWait;	// endofswait
}

/// <summary>
/// Each count is the length of the matching SPatData array. ushort caps each count at 65535.
/// </summary>
public struct SPatDataHeader {
	public ushort usNumPattern;
	public ushort usNumAnim;
	public ushort usNumFrame;
	public ushort usNumSprite;
	public ushort usNumGroupObj;
	public ushort usNumGroupList;
	public ushort usNumGroup;
}

/// <summary>
/// 参照リストでちら取り扱っているパテンファイルをまとめる
/// </summary>
public struct SPatData
{
	/// <summary>
	/// The index fields in the structs above point into these arrays.
	/// </summary>
	public SPatDataPattern[]	pattern;
	public SPatDataAnim[]		anim;
	public SPatDataFrame[]		frame;
	public SPatDataSprite[]		sprite;
	public SPatDataGroupObj[]	groupObj;
	public SPatDataGroupList[]	groupList;
	public SPatDataGroup[]		group;

	public List< STextureData > textureList;
}
