/*
 * Holds the shared text-drawing parameter tables in CommonHudParameter and, through
 * CommonHudParameterDebug, lets m_Common be edited at runtime and written back out as C# source.
 * Awake points the component's m_Common at the static array, so edits land in the static table at
 * once. When m_bSave is set in the editor, OnDestroy regenerates the class file with all three
 * tables through outputParameter.
 */
using System.IO;
using System.Text;
using UnityEngine;

//==============================================================
//
// 文字描画の共通パラメータ。普段はこちらを使用し、デバッグ機能が必要な場合にだけ、Debug版を使用する。
//
//==============================================================
public static class CommonHudParameter
{
	/// <summary>
	/// Uses the full constructor form, whose argument order is the one outputParameter writes back
	/// for every entry.
	/// </summary>
	public static TextParameter[] m_Common = new TextParameter[] {
		new TextParameter( 
			new Color( 1.0f, 0.0f, 0.0f, 1.0f ),
			1.0f, 1.0f, TextAnchor.LowerLeft , 1 , 2 , 0.0f ,
			new Vector2( 0.0f, 0.0f )
			, true ),
	};

	public static TextParameter[] m_GameInfo = new TextParameter[] {
		new TextParameter( Color.white		, 1.05f , 1.5f		, TextAnchor.MiddleCenter ) ,
		new TextParameter( Color.white		, 1.05f , 1.3f		, TextAnchor.MiddleCenter ) ,
	};
	public static TextParameter[] m_HuniName = new TextParameter[] {
		new TextParameter( Color.black		, 1.2f , 1.2f		, TextAnchor.MiddleCenter ) ,
		new TextParameter( Color.black		, 1f , 1f		, TextAnchor.MiddleCenter ) ,
	};
}

public class CommonHudParameterDebug : HudParameter
{
	public bool m_bSave;
	public TextParameter[] m_Common;

	public CommonHudParameterDebug()
	{
	}                      
 
	//--------------------------------------------------
	// インスタンス作成時に１度呼ばれる
	//--------------------------------------------------
	public new void Awake()
	{
		m_bSave = false;
		// Shares the array rather than copying it, so element changes made through this component
		// also alter CommonHudParameter.m_Common.
		m_Common = CommonHudParameter.m_Common;
		// Keeps the component across scene loads, so a scene change does not trigger OnDestroy and
		// the save.
		DontDestroyOnLoad( this );
	}
	public new void OnDestroy()
	{
		// Writes only in the editor and only when m_bSave was set at runtime; the generated file
		// holds m_Common as edited here, and m_GameInfo and m_HuniName as they are.
		if ( Application.isEditor && m_bSave)
		{

			// Overwrites the target file (append is false) using Shift_JIS encoding; the relative
			// path resolves against the process working directory.
			StreamWriter Writer = new StreamWriter("Assets/Src/Hud/CommonHudParameter.cs", false, System.Text.Encoding.GetEncoding("Shift_JIS"));


			Writer.Write( "using UnityEngine;\n\n" );

			Writer.Write( "public static class CommonHudParameter {\n" );
			outputParameter( ref Writer , m_Common		, "m_Common" );
			outputParameter( ref Writer , CommonHudParameter.m_GameInfo	, "m_GameInfo" );
			outputParameter( ref Writer , CommonHudParameter.m_HuniName	, "m_HuniName" );


			Writer.Write( "}" );


			Writer.Close();
		}
	}

	/// <summary>
	/// Emits one array declaration named valueName with an explicit size, then one full-argument
	/// constructor call per element, so entries first built with the four-argument form are written
	/// out in full. Floats use the "F" format, which rounds to the culture's default decimal digits
	/// (two under the invariant culture): 1.05f stays 1.05f and 0.333f becomes 0.33f.
	/// </summary>
	void outputParameter( ref StreamWriter stream , TextParameter[] aParam , string valueName  )
	{
		int iCnt = aParam.Length;
		stream.Write( "\tpublic static TextParameter[]\t" + valueName + " = new TextParameter[ " + iCnt.ToString("D") +" ] {\n" );
		for( int ii = 0 ; ii < iCnt ; ii++ )
		{
			string strWk = "\t\tnew TextParameter( ";

			strWk += "new Color( ";
			strWk += aParam[ ii ].m_color.r.ToString("F") + "f, ";
			strWk += aParam[ ii ].m_color.g.ToString("F") + "f, ";
			strWk += aParam[ ii ].m_color.b.ToString("F") + "f, ";
			strWk += aParam[ ii ].m_color.a.ToString("F") + "f ), ";

			strWk += aParam[ ii ].m_scale.x.ToString("F") + "f, ";
			strWk += aParam[ ii ].m_scale.y.ToString("F") + "f, ";

			switch( aParam[ ii ].m_anchor )
			{
				case TextAnchor.UpperLeft		:strWk += "TextAnchor.UpperLeft, "		;break;
				case TextAnchor.UpperCenter		:strWk += "TextAnchor.UpperCenter, "	;break;
				case TextAnchor.UpperRight		:strWk += "TextAnchor.UpperRight, "		;break;
				case TextAnchor.MiddleLeft		:strWk += "TextAnchor.MiddleLeft, "		;break;
				case TextAnchor.MiddleCenter	:strWk += "TextAnchor.MiddleCenter, "	;break;
				case TextAnchor.MiddleRight		:strWk += "TextAnchor.MiddleRight, "	;break;
				case TextAnchor.LowerLeft		:strWk += "TextAnchor.LowerLeft, "		;break;
				case TextAnchor.LowerCenter		:strWk += "TextAnchor.LowerCenter, "	;break;
				// LowerRight and any value not listed above both write LowerRight.
				default							:strWk += "TextAnchor.LowerRight, "		;break;
			}

			strWk += aParam[ ii ].m_edgeNo.ToString("D") + ", ";
			strWk += aParam[ ii ].m_shadowNo.ToString("D") + ", ";
			strWk += aParam[ ii ].m_margin.ToString("F") + "f, ";
			strWk += "new Vector2( ";
			strWk += aParam[ ii ].m_offset.x.ToString("F") + "f, ";
			strWk += aParam[ ii ].m_offset.y.ToString("F") + "f ), ";
			strWk += aParam[ ii ].m_FontKurokane ? "true " : "false ";
			strWk += ")";

			// A trailing comma after the last entry is legal in a C# array initializer, so the
			// last element needs no special case.
			strWk += ",\n";

			stream.Write( strWk );
		}
		stream.Write( "\t};\n" );
	}
}
