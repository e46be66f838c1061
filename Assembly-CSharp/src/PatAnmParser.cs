/*
 * Parses a text animation file into an SPatData: one header line of counts, then sections of
 * patterns, anims, frames, sprites, group objects, group lists and groups, each line a comma list
 * of unsigned integers. Most values pack two 16-bit fields into one uint, low half first, and each
 * reader casts the halves to signed 16-bit values, bytes or fixed-point floats as its fields need.
 * setData walks the lines once with a shared cursor, so the sections must appear in that order.
 * Texture data comes either from a separate list file read relative to its own folder or from a
 * list the caller supplies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//==========================================================================
/**
	PATファイル読み込み機能の追加
*/
//--------------------------------------------------------------------------
public static class PatAnmParser {
	//======================================================================
	public	static	SPatData	GetData( string panPath, string texListPath )
	{
		// Builds from two resource paths: the animation text and the texture list file, both
		// loaded through SystemIO.ResourceLoad.
		SPatData	patData	= new SPatData();

		setData( ref patData, SystemIO.ResourceLoad( panPath ) as TextAsset );
		setImage( ref patData, texListPath );
	
		return patData;
	}

	//======================================================================
	public	static	SPatData	GetData( TextAsset panText, List<STextureData> texList )
	{
		// Builds from an already loaded TextAsset and texture list, with no resource loading.
		SPatData	patData	= new SPatData();

		setData( ref patData, panText );
		setImage( ref patData, texList );

		return patData;
	}

	//======================================================================
	private	static	void	setData( ref SPatData i_PatData, TextAsset i_TextAsset )
	{
		// Splitting on both '\r' and '\n' turns each CRLF into an extra empty entry, which the
		// section loops skip; for example "3,0\r\n1" gives "3,0", "" and "1".
		string[] strLineArray = i_TextAsset.text.Split('\r','\n');
		// Cursor shared by all sections; the header is read from entry 0 with no blank skipping,
		// so the file must not start with an empty line.
		int	nLineCnt	= 0;

		//----------------------------------------------------------------------
		// ファイルヘッダーの解析
		//----------------------------------------------------------------------
		SPatDataHeader	panHeader	= readHeader( strLineArray[ nLineCnt++ ] );

		//----------------------------------------------------------------------
		// パターンデータの解析
		//----------------------------------------------------------------------
		i_PatData.pattern	= new SPatDataPattern[ panHeader.usNumPattern ];
		// i counts stored records and rises only on non-empty lines, while nLineCnt rises on every
		// line; if the file has fewer non-empty lines than the header promises, indexing runs past
		// the array and throws IndexOutOfRangeException.
		for( int i = 0; i < panHeader.usNumPattern; nLineCnt++ )
		{
			// 空行だったら処理しない。
			if( 0 < strLineArray[ nLineCnt ].Length )
			{
				i_PatData.pattern[ i ]	= readPattern( strLineArray[ nLineCnt ] );
				i++;	// 有効だったらi_PatDataに追加したので、カウントを進める。
			}
		}

		//----------------------------------------------------------------------
		// アニメデータの解析
		//----------------------------------------------------------------------
		i_PatData.anim	= new SPatDataAnim[ panHeader.usNumAnim ];
		// Each later section uses the same blank-skipping loop and continues from where the
		// previous section stopped.
		for( int i = 0; i < panHeader.usNumAnim; nLineCnt++ )
		{
			// 空行だったら処理しない。
			if( 0 < strLineArray[ nLineCnt ].Length )
			{
				i_PatData.anim[ i ]	= readAnim( strLineArray[ nLineCnt ] );
				i++;	// 有効だったらi_PatDataに追加したので、カウントを進める。
			}
		}

		//----------------------------------------------------------------------
		// フレームデータの解析
		//----------------------------------------------------------------------
		i_PatData.frame	= new SPatDataFrame[ panHeader.usNumFrame ];
		for( int i = 0; i < panHeader.usNumFrame; nLineCnt++ )
		{
			// 空行だったら処理しない。
			if( 0 < strLineArray[ nLineCnt ].Length )
			{
				i_PatData.frame[ i ]	= readFrame( strLineArray[ nLineCnt ] );
				i++;	// 有効だったらi_PatDataに追加したので、カウントを進める。
			}
		}

		//----------------------------------------------------------------------
		// スプライトデータの解析
		//----------------------------------------------------------------------
		i_PatData.sprite	= new SPatDataSprite[ panHeader.usNumSprite ];
		for( int i = 0; i < panHeader.usNumSprite; nLineCnt++ )
		{
			// 空行だったら処理しない。
			if( 0 < strLineArray[ nLineCnt ].Length )
			{
				i_PatData.sprite[ i ]	= readSprite( strLineArray[ nLineCnt ] );
				i++;	// 有効だったらi_PatDataに追加したので、カウントを進める。
			}
		}

		//----------------------------------------------------------------------
		// グループオブジェクトデータの解析
		//----------------------------------------------------------------------
		i_PatData.groupObj	= new SPatDataGroupObj[ panHeader.usNumGroupObj ];
		for( int i = 0; i < panHeader.usNumGroupObj; nLineCnt++ )
		{
			// 空行だったら処理しない。
			if( 0 < strLineArray[ nLineCnt ].Length )
			{
				i_PatData.groupObj[ i ]	= readGroupObj( strLineArray[ nLineCnt ] );
				i++;	// 有効だったらi_PatDataに追加したので、カウントを進める。
			}
		}

		//----------------------------------------------------------------------
		// グループリストデータの解析
		//----------------------------------------------------------------------
		i_PatData.groupList	= new SPatDataGroupList[ panHeader.usNumGroupList ];
		for( int i = 0; i < panHeader.usNumGroupList; nLineCnt++ )
		{
			// 空行だったら処理しない。
			if( 0 < strLineArray[ nLineCnt ].Length )
			{
				i_PatData.groupList[ i ]	= readGroupList( strLineArray[ nLineCnt ] );
				i++;	// 有効だったらi_PatDataに追加したので、カウントを進める。
			}
		}

		//----------------------------------------------------------------------
		// グループデータの解析
		//----------------------------------------------------------------------
		i_PatData.group		= new SPatDataGroup[ panHeader.usNumGroup ];
		for( int i = 0; i < panHeader.usNumGroup; nLineCnt++ )
		{
			// 空行だったら処理しない。
			if( 0 < strLineArray[ nLineCnt ].Length )
			{
				i_PatData.group[ i ]	= readGroup( strLineArray[ nLineCnt ] );
				i++;	// 有効だったらi_PatDataに追加したので、カウントを進める。
			}
		}
	}

	//======================================================================
	private	static	SPatDataHeader	readHeader( string i_strLineStr )
	{
		SPatDataHeader	panHeader	= new SPatDataHeader();

		// テキストの切分けを行う。
		string[]	strTmp;
		strTmp	= i_strLineStr.Split(',');

		int	nLineCnt	= 0;
		// パターンとアニメデータのヘッダを求める。
		uint	uiValueBuff;
		// Example: "131074" is 0x00020002, giving 2 patterns from the low half and 2 anims from
		// the high half. UInt32.Parse throws FormatException on non-numeric text and
		// OverflowException for negative text or values above 4294967295.
		uiValueBuff	= UInt32.Parse( strTmp[ nLineCnt++ ] );
		panHeader.usNumPattern	= (ushort)(uiValueBuff & 0xffff);	// 下位16bitがパターンデータの個数
		panHeader.usNumAnim		= (ushort)(uiValueBuff >> 16);		// 上位16bitがアニメデータの個数
		// フレームとスプライトデータのヘッダを求める。
		uiValueBuff	= UInt32.Parse( strTmp[ nLineCnt++ ] );
		panHeader.usNumFrame	= (ushort)(uiValueBuff & 0xffff);	// 下位16bitがフレームデータの個数
		panHeader.usNumSprite	= (ushort)(uiValueBuff >> 16);		// 上位16bitがスプライトデータの個数
		// グループオブジェクトとグループリストデータのヘッダを求める。
		uiValueBuff	= UInt32.Parse( strTmp[ nLineCnt++ ] );
		panHeader.usNumGroupObj		= (ushort)(uiValueBuff & 0xffff);	// 下位16bitがグループオブジェクトデータの個数
		panHeader.usNumGroupList	= (ushort)(uiValueBuff >> 16);		// 上位16bitがグループリストデータの個数
		// グループデータのヘッダを求める。
		uiValueBuff	= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// The fourth value uses only its low half; the high 16 bits are dropped.
		panHeader.usNumGroup	= (ushort)(uiValueBuff & 0xffff);	// 下位16bitがグループデータの個数

		return panHeader;
	}

	//======================================================================
	private	static	SPatDataPattern	readPattern( string i_strLineStr )
	{
		SPatDataPattern	patPattern	= new SPatDataPattern();

		// テキストの切分けを行う。
		string[] strTmp;
		strTmp	= i_strLineStr.Split(',');

		int	nLineCnt	= 0;
		uint	uiValueBuff;
		// スプライト番号
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patPattern.usSpriteNo	= (ushort)(uiValueBuff & 0xffff);
		patPattern.usNumSprite	= (ushort)(uiValueBuff >> 16);
		// オフセットデータ
		uiValueBuff			= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// The casts to Int16 read each half as signed, so 0xFFFF becomes -1 and offsets and sizes
		// can be negative.
		patPattern.rect.x	= (System.Int16)(uiValueBuff & 0xffff);
		patPattern.rect.y	= (System.Int16)(uiValueBuff >> 16);
		// サイズデータ
		uiValueBuff			= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patPattern.rect.width	= (System.Int16)(uiValueBuff & 0xffff);
		patPattern.rect.height	= (System.Int16)(uiValueBuff >> 16);

		return patPattern;
	}

	//======================================================================
	private	static	SPatDataAnim	readAnim( string i_strLineStr )
	{
		SPatDataAnim	patAnim		= new SPatDataAnim();

		// テキストの切分けを行う。
		string[] strTmp;
		strTmp	= i_strLineStr.Split(',');

		int	nLineCnt	= 0;
		uint	uiValueBuff;
		// フレーム番号
		uiValueBuff			= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patAnim.usFrameNo	= (ushort)(uiValueBuff & 0xffff);
		patAnim.usNumFrame	= (ushort)(uiValueBuff >> 16);
		// 座標
		uiValueBuff		= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// Both halves are signed 16-bit, as with the pattern rectangle.
		patAnim.vPoint	= new Vector2( (System.Int16)( uiValueBuff & 0xffff ), (System.Int16)( uiValueBuff >> 16 ) );
		// フラグ
		uiValueBuff		= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// The byte cast keeps only the low 8 bits, so a low half of 0x0123 gives 0x23.
		patAnim.ucFlag	= (byte)(uiValueBuff & 0xffff);

		return patAnim;
	}

	//======================================================================
	private	static	SPatDataFrame	readFrame( string i_strLineStr )
	{
		SPatDataFrame	patFrame	= new SPatDataFrame();

		// テキストの切分けを行う。
		string[] strTmp;
		strTmp	= i_strLineStr.Split(',');

		int	nLineCnt	= 0;
		uint	uiValueBuff;
		// パターン番号
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patFrame.usPatternNo	= (ushort)(uiValueBuff & 0xffff);
		patFrame.usWaitMin		= (ushort)(uiValueBuff >> 16);
		// ウエイトデータ
		uiValueBuff			= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patFrame.usWaitMax	= (ushort)(uiValueBuff & 0xffff);
		patFrame.usFlag		= (ushort)(uiValueBuff >> 16);
		// スケールデータ
		patFrame.vScale		= new Vector2();
		uiValueBuff			= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// fix2float reads the value as 16.16 fixed point: 65536 gives 1.0 and 98304 gives 1.5.
		patFrame.vScale.x	= fix2float( uiValueBuff, 16 );
		uiValueBuff			= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patFrame.vScale.y	= fix2float( uiValueBuff, 16 );
		// 位置データ
		patFrame.vPos	= new Vector2();
		uiValueBuff		= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patFrame.vPos.x	= fix2float( uiValueBuff, 16 );
		uiValueBuff		= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patFrame.vPos.y	= fix2float( uiValueBuff, 16 );
		// 回転データ
		uiValueBuff			= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// Angles use 4096 units per full turn, read as signed: 1024 gives 90 degrees and 0xFC00
		// (-1024) gives -90.
		patFrame.fRotation	= (System.Int16)(uiValueBuff & 0xffff) * 360f / 4096f;
		patFrame.usNextAnim	= (ushort)(uiValueBuff >> 16);
		// 次フレーム番号とアルファ値
		uiValueBuff			= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patFrame.usNextFrame= (ushort)(uiValueBuff & 0xffff);
		// 0.0039215 is about 1/255, so a high half of 255 gives about 0.99998 and 0 gives 0.
		patFrame.fAlpha		= (uiValueBuff >> 16) * 0.0039215f;
		
		return patFrame;
	}

	//======================================================================
	private	static	SPatDataSprite	readSprite( string i_strLineStr )
	{
		// スプライトのフォーマットとして使用
		SPatDataSprite	patSprite	= new SPatDataSprite();

		// テキストの切分けを行う。
		string[] strTmp;
		strTmp	= i_strLineStr.Split(',');

		int	nLineCnt	= 0;
		uint	uiValueBuff;
		// テクスチャ番号
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patSprite.usTexNo		= (ushort)(uiValueBuff & 0xffff);
		patSprite.usClutNo		= (ushort)(uiValueBuff >> 16);	// パレットは取得するだけ
		// オフセットデータ
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patSprite.vOffset		= new Vector2( (System.Int16)(uiValueBuff & 0xffff), (System.Int16)(uiValueBuff >> 16) );
		// UV座標
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patSprite.vUV			= new Vector2( (System.Int16)(uiValueBuff & 0xffff), (System.Int16)(uiValueBuff >> 16) );
		// UVサイズ
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patSprite.vSize			= new Vector2( (System.Int16)(uiValueBuff & 0xffff), (System.Int16)(uiValueBuff >> 16) );
		// 画面サイズ（表示サイズ）
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patSprite.vDSize		= new Vector2( (System.Int16)(uiValueBuff & 0xffff), (System.Int16)(uiValueBuff >> 16) );
		// ユーザーデータ0,1
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patSprite.usUser0		= (byte)(uiValueBuff & 0xffff);
		// The byte cast keeps only the low 8 bits of the high half before scaling, so 0x01FF reads
		// as 255 and gives about 1.0.
		patSprite.usUser1		= (byte)(uiValueBuff >> 16) * 0.0039215f;	// アルファ値を0～1で求める
		// ユーザーデータ2,3
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patSprite.usUser2		= (ushort)(uiValueBuff & 0xffff);
		patSprite.usUser3		= (ushort)(uiValueBuff >> 16);
		// 回転データと描画フラグ
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// Same 4096-units-per-turn signed angle as in readFrame.
		patSprite.fRotation		= (System.Int16)(uiValueBuff & 0xffff) * 360f / 4096f;
		patSprite.ucBlend		= (byte)(uiValueBuff >> 16);
		// フィルタ
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		patSprite.ucFilter		= (byte)(uiValueBuff & 0xffff);
		// フリップデータ
		patSprite.ucFlip		= (byte)(uiValueBuff >> 16);

		return patSprite;
	}

	//======================================================================
	private	static	SPatDataGroupObj	readGroupObj( string i_strLineStr )
	{
		SPatDataGroupObj	panGroupObj	= new SPatDataGroupObj();

		// テキストの切分けを行う。
		string[] strTmp;
		strTmp	= i_strLineStr.Split(',');

		int	nLineCnt	= 0;
		uint	uiValueBuff;
		// アニメ番号
		uiValueBuff					= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// Only the low half is read; the high 16 bits are dropped.
		panGroupObj.usAnimNo		= (ushort)(uiValueBuff & 0xffff);

		return panGroupObj;
	}

	//======================================================================
	private	static	SPatDataGroupList	readGroupList( string i_strLineStr )
	{
		SPatDataGroupList	panGroupList	= new SPatDataGroupList();

		// テキストの切分けを行う。
		string[] strTmp;
		strTmp	= i_strLineStr.Split(',');

		int	nLineCnt	= 0;
		uint	uiValueBuff;
		// グループオブジェクト番号
		uiValueBuff					= UInt32.Parse( strTmp[ nLineCnt++ ] );
		panGroupList.usObjNo		= (ushort)(uiValueBuff & 0xffff);
		panGroupList.usNumObj		= (ushort)(uiValueBuff >> 16 & 0xffff);
		// 最大待ち時間
		uiValueBuff					= UInt32.Parse( strTmp[ nLineCnt++ ] );
		panGroupList.usMaxWait		= (ushort)(uiValueBuff & 0xffff);
		panGroupList.usNextList		= (ushort)(uiValueBuff >> 16 & 0xffff);
		// 待ち補正
		uiValueBuff					= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// The wait offsets are cast to short, so they can be negative: 0xFFF6 gives -10.
		panGroupList.sStartOfsWait	= (short)(uiValueBuff & 0xffff);
		panGroupList.sEndOfsWait	= (short)(uiValueBuff >> 16 & 0xffff);

		return	panGroupList;
	}

	//======================================================================
	private	static	SPatDataGroup	readGroup( string i_strLineStr )
	{
		SPatDataGroup	panGroup	= new SPatDataGroup();

		// テキストの切分けを行う。
		string[] strTmp;
		strTmp	= i_strLineStr.Split(',');

		int	nLineCnt	= 0;
		uint	uiValueBuff;
		// グループリスト番号
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		// Low half and high half go to usListNo and usNumList; the second value supplies only
		// usMaxObj from its low half.
		panGroup.usListNo		= (ushort)(uiValueBuff & 0xffff);
		panGroup.usNumList		= (ushort)(uiValueBuff >> 16 & 0xffff);
		// 最大オブジェクト数
		uiValueBuff				= UInt32.Parse( strTmp[ nLineCnt++ ] );
		panGroup.usMaxObj		= (ushort)(uiValueBuff & 0xffff);

		return	panGroup;
	}

	//======================================================================
	// 資料の要望の変更により、テクスチャーファイルパスの設定を変えます。
	// pat内で読み込むのではなく、専用のファイルを用意し、そこに必要なファイルパスを用意するようにしました。
	private	static	void	setImage( ref SPatData i_PatData, string path )
	{
		// Example: "tex/chara/list" gives strDir "tex/chara", so a line "body,256,256" loads
		// "tex/chara/body"; a path without '/' gives an empty strDir and texture paths that start
		// with '/'.
		string[] strPath	= path.Split('/');
		string strDir	= string.Empty;

		// ファイルパスからファイル名を除いた文字列を求める。
		if( 0 < strPath.Length )
		{
			strDir	= string.Join( "/", strPath, 0, strPath.Length - 1 );
		}

		// The list file is loaded by the full path given, while the texture names inside it are
		// relative to its folder.
		TextAsset	textAssetTexList	= SystemIO.ResourceLoad( path ) as TextAsset;
		string[]	strLineStr			= textAssetTexList.text.Split('\r','\n');

		i_PatData.textureList	= new List<STextureData>();
		foreach( var strLine in strLineStr )
		{
			// Blank entries, including those from CRLF endings, are skipped; every other line
			// needs at least three comma fields, the last two parsed with int.Parse for the
			// STextureData constructor.
			if( 0 < strLine.Length )
			{
				// テキストの切分けを行う。
				string[]	strList;
				strList	= strLine.Split(',');
				// フルパスの作成
				string	strTexPath	= strDir + "/" + strList[ 0 ];
				// txuのロード
				Texture	texture	= SystemIO.ResourceLoad( strTexPath ) as Texture;
				// リストの追加
				i_PatData.textureList.Add( new STextureData( texture, int.Parse( strList[ 1 ] ), int.Parse( strList[ 2 ] ) ) );
			}
		}
	}

	//======================================================================
	private	static	void	setImage( ref SPatData i_PatData, List<STextureData> texList )
	{
		// Stores the caller's list itself, so later changes to that list show up in the SPatData.
		i_PatData.textureList	= texList;
	}


	//======================================================================
	private	static	float	fix2float( uint uiFixValue, int iBit )
	{
		float	fBuff;

		// The cast to int makes values at or above 0x80000000 negative: 0xFFFF0000 becomes -65536,
		// and -1.0 after dividing by 1 << 16.
		fBuff	= (int)uiFixValue;
		fBuff	/= (1 << iBit);

		return	fBuff;
	}
}
