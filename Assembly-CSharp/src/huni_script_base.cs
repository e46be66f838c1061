/*
 * Drives a touch-deformable physics body. Start builds a list of bone data from the Animation's
 * child transforms, marks bones as active or catchable by name, and finds the centre bone. Update
 * then damps and caps the Rigidbody's motion, collisions bounce it and push bones, and CalcInput
 * turns finger input into bone targets, pulls, flicks and taps. CalcInput is protected and this
 * class never calls it, so a derived class must call it, for example from update(), after input_
 * has been refreshed. The lowercase virtual methods are hooks that the Unity message methods call.
 * Colors are kept as RGB, tinted in CMY space, and written to every child material. The static
 * current_transform_ is shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class huni_script_base
	: MonoBehaviour
{
	/// <summary>
	/// The values 0–4 index the rows of add_cmy in AddColorCMY. MAX has no row, so AddColorCMY
	/// returns early for it. SetColor(Color, Color, Color) treats MAX as its own case.
	/// </summary>
	public enum	HuniColor{
		Default	=0,
		White,		// 無彩色(白色)
		Cyan,		// シアン
		Magenta,	// マゼンダ
		Yellow,		// 黄色
		MAX,
	};
	/// <summary>
	/// The values 0–6 match the rows of scale_list in SetScale, which casts its int argument back
	/// to this type.
	/// </summary>
	public enum	HuniScale{
		Minimum	=0,
		Mini_2,
		Mini_1,
		Default,
		Max_1,
		Max_2,
		Maximum,
	};
	
	/// <summary>
	/// Snapshot of the Rigidbody velocity taken in Update. OnCollisionEnter bounces from this value
	/// because by the time the callback runs, the body's live velocity already reflects the
	/// contact.
	/// </summary>
	private Vector3 last_velocity_ = new Vector3();
	protected Vector3 LastVelocity {
		get {
			return last_velocity_;
		}
	}

	/// <summary>
	/// Set by every Enter and Stay callback and cleared by any Exit. With two contacts, leaving one
	/// clears the flag until the next Stay sets it again.
	/// </summary>
	private bool land_ = false;
	protected bool IsLanding {
		get {
			return land_;
		}
	}

	/// <summary>
	/// Filled in InitBoneDataList in the same child-transform order that Start walks to count
	/// center_index_, so center_index_ indexes this list. If no bone is named huni:center00,
	/// center_index_ stays 0.
	/// </summary>
	protected List<CHuniBoneData> bone_data_list_;
	protected int center_index_;
	/// <summary>
	/// Shared by every instance. It is set to an instance's transform when that instance is
	/// flicked, released after a pull, or tapped, and it is released only by that same instance.
	/// </summary>
	private static Transform current_transform_ = null;

	public static Transform GetCurrentTransform()
	{
		return current_transform_;
	}

	private void RemoveCurrentTransform( Transform trans )
	{
		// Clears the shared transform only when this caller owns it, so one instance's input never
		// drops another instance's claim.
		if( current_transform_ == null ){
			return;
		}
		if( current_transform_ != trans ){
			return;
		}
		current_transform_ = null;
	}

	// 接触点はアクティブなボーン（服と当たって,跳ね返ってはいけないところ）
	static bool SeekActiveBoneName( string str )
	{
		// Names are compared exactly and case-sensitively. Active bones can be chosen by touch and
		// collision lookups, and they receive the spread-out touch forces.
		string[] cmp_bone_name = {
			"huni:center01",
			"huni:center02",
			"huni:center03",
			"huni:center04",
			"huni:center05",
			"huni:center06",
			"huni:back00",
			"huni:back01",
			"huni:back02",
			"huni:back03",
			"huni:back04",
			"huni:back05",
			"huni:back06",
			"huni:front00",
			"huni:front01",
			"huni:front02",
			"huni:front03",
			"huni:front04",
			"huni:front05",
			"huni:front06",
			"huni:front07",
			"huni:body03",
			"huni:l_arm",
			"huni:r_arm",
		};

		foreach( string b in cmp_bone_name ){
			if( b == str ){
				return true;
			}
		}

		return false;
	}

	// 掴めるボーン
	static bool SeekCatchableBoneName( string str )
	{
		// This list is a subset of the active names, so a bone passing the catchable check with
		// check_catch also passes the active check.
		string[] cmp_bone_name = {
			"huni:center01",
			"huni:center02",
			"huni:center03",
			"huni:center04",
			"huni:center05",
			"huni:center06",
			"huni:body03",
		};

		foreach( string b in cmp_bone_name ){
			if( b == str ){
				return true;
			}
		}

		return false;
	}

	// onCollisionが同一フレーム上で2連続で呼ばれるのを防ぐ
	private bool frame_hit_flag_ = false;
	/// <summary>
	/// Set at the end of every OnCollisionEnter and cleared at the end of Update, so the bounce
	/// logic runs at most once between two Updates, however many physics steps occur.
	/// </summary>
	protected bool FrameHitFlag {
		get {
			return frame_hit_flag_;
		}
	}

	// 影
	private huni_shadow shadow_ = null;

	//色
	private Color default_base_color_;	// モデルごとのデフォルトカラー_base
	private Color default_ref_color_;	// モデルごとのデフォルトカラー_ref
	private Color default_ambi_color_;	// モデルごとのデフォルトカラー_ambi
	/// <summary>
	/// The working colors start white. Start records the model defaults but does not copy them
	/// here; only the Default paths load them.
	/// </summary>
	private Color huni_color_base_rgb = new Color(1,1,1,1);		// フニマテリアルの色_base
	private Color huni_color_ambi_rgb = new Color(1,1,1,1);		// フニマテリアルの色_ambi
	private Color huni_color_ref_rgb = new Color(1,1,1,1);		// フニマテリアルの色_ref
	protected HuniColor color_no_ = huni_script_base.HuniColor.Default;	// 色パターン番号
												// デフォルトをbase色ではなく
												// 0にしてるのは
												// フレンドがDefaultを使うため
	Color GetColorRGB2CMY(Color rgb)
	{
		// Each channel becomes 1 − x and is clamped only from below, so (1, 0.5, 0) gives (0, 0.5,
		// 1). Alpha stays at new Color()'s 0.
		Color ret_cmy = new Color();

		ret_cmy.r = 1.0f- rgb.r;
		ret_cmy.g = 1.0f- rgb.g;
		ret_cmy.b = 1.0f- rgb.b;

		if( ret_cmy.r < 0 )
		{
			ret_cmy.r = 0;
		}
		if( ret_cmy.g < 0 )
		{
			ret_cmy.g = 0;
		}
		if( ret_cmy.b < 0 )
		{
			ret_cmy.b = 0;
		}

		return ret_cmy;
	}

	Color GetColorCMY2RGB(Color cmy)
	{
		// The inverse of GetColorRGB2CMY, with the same lower-only clamp, so a negative CMY
		// channel yields RGB above 1.
		Color ret_rgb = new Color();

	    ret_rgb.r = 1.0f - cmy.r;
		ret_rgb.g = 1.0f - cmy.g;
		ret_rgb.b = 1.0f - cmy.b;

		if( ret_rgb.r < 0 )
		{
			ret_rgb.r = 0;
		}
		if( ret_rgb.g < 0 )
		{
			ret_rgb.g = 0;
		}
		if( ret_rgb.b < 0 )
		{
			ret_rgb.b = 0;
		}

		return ret_rgb;
	}

	Color GetAddColorCMY(Color base_cmy , Color add_cmy)
	{
		Color ret_cmy = new Color();

		// Each channel becomes base·0.95 + add·0.1, capped at 1 but not floored. Repeating it with
		// add 1 converges toward 2 and is held at 1. With add −0.2 it drifts toward −0.4, which
		// converts back to 1.4 in RGB.
		float	color = 0.95f;
		float	minute = 0.1f;

		ret_cmy.r = base_cmy.r * color + add_cmy.r * minute;
		if( 1 < ret_cmy.r ){
			ret_cmy.r = 1;
		}
		ret_cmy.g = base_cmy.g * color + add_cmy.g * minute;
		if( 1 < ret_cmy.g ){
			ret_cmy.g = 1;
		}
		ret_cmy.b = base_cmy.b * color + add_cmy.b * minute;
		if( 1 < ret_cmy.b ){
			ret_cmy.b = 1;
		}

		return ret_cmy;
	}

	/// <summary>
	/// Stores the color number, applies exactly one tint step to the working colors, and writes
	/// them to every child renderer without tinting again. Each call tints from the current working
	/// colors, so repeating a color deepens it. Renderer.material gives each renderer its own
	/// material instance.
	/// </summary>
	protected void SetColor( HuniColor color_no )
	{
		color_no_ = color_no;
		
		Renderer[] rbs =  GetComponentsInChildren<Renderer>();
		AddColorCMY();
		foreach (Renderer rb in rbs)
		{
			SetColorCMY(rb.material , false );
		}
	}

	// テクスチャ : CMY -> RGB に変換して貼る
	protected void SetColorCMY( Material m, bool flag)
	{
		// When flag is true, one more tint step runs first. Under Default, the model's recorded
		// colors replace whatever the tint produced.
		if( flag ){
			AddColorCMY();
		}

		if( color_no_ == huni_script_base.HuniColor.Default ){
			huni_color_base_rgb = default_base_color_;
			huni_color_ref_rgb = default_ref_color_;
			huni_color_ambi_rgb = default_ambi_color_;
		}
		// Caps each channel only from above: base at 0.922, ref at 0.388 and ambi at 0.314. For
		// example, ref (1, 0.2, 0.5) becomes (0.388, 0.2, 0.388). The Default colors are capped
		// too.
		CheckColor2Default();

		// These are the same shader property names Start reads the defaults from.
		m.SetColor("_base_Color", huni_color_base_rgb );
		m.SetColor("_ref_Color", huni_color_ref_rgb );
		m.SetColor("_amb_Color", huni_color_ambi_rgb );
		m.color = huni_color_base_rgb; 
		
	}

	// 色の加算
	void AddColorCMY()
	{
		// add_cmy has rows only for indices 0–4, so indexing MAX (5) would throw
		// IndexOutOfRangeException.
		if( color_no_ == huni_script_base.HuniColor.MAX ){
			return ;
		}

		int no = (int)color_no_;

		float [,]add_cmy = new float[,] {
			{ 0.0f,	   0.0f,   0.0f },
			{-0.2f,  -0.2f,  -0.2f },
			{ 1.0f,  0.0f,  0.0f },
			{ 0.0f,	   1.0f,   0.0f },
			{ 0.0f,	   0.0f,   1.0f },
		};
		
		//加える色の作成（CMY）
		Color	base_col_cmy = new Color( add_cmy[ no , 0 ] , add_cmy[ no , 1 ], add_cmy[ no , 2 ] );
		// All three channels receive the same tint row; they differ only through their current
		// working colors.
		Color	ref_col_cmy = new Color( add_cmy[ no , 0 ] , add_cmy[ no , 1 ], add_cmy[ no , 2 ] );
		Color	ambi_col_cmy = new Color( add_cmy[ no , 0 ] , add_cmy[ no , 1 ], add_cmy[ no , 2 ] );
		
		//対象色の作成（CMY）
		Color	base_rgb_col_cmy = GetColorRGB2CMY( huni_color_base_rgb );
		Color	ref_rgb_col_cmy = GetColorRGB2CMY( huni_color_ref_rgb );
		Color	ambi_rgb_col_cmy = GetColorRGB2CMY( huni_color_ambi_rgb );
		
		//対象色と加える色の掛け算値を求める（CMY）
		Color	base_rgb_add_cmy = GetAddColorCMY( base_rgb_col_cmy , base_col_cmy );
		Color	ref_rgb_add_cmy = GetAddColorCMY( ref_rgb_col_cmy , ref_col_cmy );
		Color	ambi_rgb_add_cmy = GetAddColorCMY( ambi_rgb_col_cmy , ambi_col_cmy );
		
		//CMY→RGBに戻す
		huni_color_base_rgb = GetColorCMY2RGB(base_rgb_add_cmy);
		huni_color_ref_rgb = GetColorCMY2RGB(ref_rgb_add_cmy);
		huni_color_ambi_rgb = GetColorCMY2RGB(ambi_rgb_add_cmy);
		
		// The converters start from new Color(), whose alpha is 0, so alpha is forced back to
		// opaque here.
		huni_color_base_rgb.a = 1.0f;
		huni_color_ref_rgb.a = 1.0f;
		huni_color_ambi_rgb.a = 1.0f;
	}

	// テクスチャ : sample_c01 など、RGB用のテクスチャ色を直接貼る
	protected void SetColor( Color base_col , Color ref_col , Color ambi_col )
	{
		// Takes RGB colors directly, without tinting. Default discards them for the model's
		// colors, and MAX caps them. White through Yellow pass them to the materials uncapped.
		Debug.Log("Set Color");

		huni_color_base_rgb = base_col;
		huni_color_ref_rgb = ref_col;
		huni_color_ambi_rgb = ambi_col;

		// 色が0ならデフォルト
		if( color_no_ == huni_script_base.HuniColor.Default ){
			huni_color_base_rgb = default_base_color_;
			huni_color_ref_rgb = default_ref_color_;
			huni_color_ambi_rgb = default_ambi_color_;
			Debug.Log("Funi Color is Default Origin");
		}
		// シールによる色
		else if( color_no_ == huni_script_base.HuniColor.MAX ){
			CheckColor2Default();
			Debug.Log("Funi Color is Friend");
		}

		// 色の指定
		Renderer[] rbs =  GetComponentsInChildren<Renderer>();
		foreach (Renderer rb in rbs)
		{
			rb.material.SetColor("_base_Color", huni_color_base_rgb );
			rb.material.SetColor("_ref_Color", huni_color_ref_rgb );
			rb.material.SetColor("_amb_Color", huni_color_ambi_rgb );
			rb.material.color = huni_color_base_rgb; 
		}
	}

	// 鮮やかさ補正
	void CheckColor2Default()
	{
		// ref、ambi、baseで鮮やかさが違うのでRefをbaseの基準とする
		if( huni_color_base_rgb.r > 0.922f )
		{
			huni_color_base_rgb.r = 0.922f;
		}
		if( huni_color_base_rgb.g > 0.922f )
		{
			huni_color_base_rgb.g = 0.922f;
		}
		if( huni_color_base_rgb.b > 0.922f )
		{
			huni_color_base_rgb.b = 0.922f;
		}
		if( huni_color_ref_rgb.r > 0.388f )
		{
			huni_color_ref_rgb.r = 0.388f;
		}
		if( huni_color_ref_rgb.g > 0.388f )
		{
			huni_color_ref_rgb.g = 0.388f;
		}
		if( huni_color_ref_rgb.b > 0.388f )
		{
			huni_color_ref_rgb.b = 0.388f;
		}
		if( huni_color_ambi_rgb.r > 0.314f )
		{
			huni_color_ambi_rgb.r = 0.314f;
		}
		if( huni_color_ambi_rgb.g > 0.314f )
		{
			huni_color_ambi_rgb.g = 0.314f;
		}
		if( huni_color_ambi_rgb.b > 0.314f )
		{
			huni_color_ambi_rgb.b = 0.314f;
		}
	}

	// フニの大きさを指定		-- 白 (255,255,255)
	public void	SetScale( int	scale_level )
	{
		// フニの大きさ定義
		float [,] scale_list = new float [,] {
			{0.8f , 0.8f , 0.8f},
			{0.87f, 0.87f, 0.87f},		// 大きさ　少小	(200,200,200)
			{0.94f, 0.94f, 0.94f},		// 大きさ　小	(255,102,102)
			{1.0f , 1.0f , 1.0f },		// 大きさ　基本	(255,255,000)
			{1.1f , 1.1f , 1.1f },		// 大きさ　大	(000,255,204)
			{1.2f , 1.2f , 1.2f },		// 大きさ　多大	(000,255,255)
			{1.3f , 1.3f , 1.3f },		// 大きさ　最大	(255,000,255)
		};

		// scale_level picks a row of scale_list. A value outside 0–6 throws only if a huni(Clone)
		// descendant exists. Only the first such descendant is scaled, and the shadow follows it.
		// Without one, only scale_level_ changes.
		Transform[] components = GetComponentsInChildren<Transform>();

		foreach( Transform comp in components )
		{
			if( comp.name == "huni(Clone)" )
			{
				comp.localScale = new Vector3( scale_list[ scale_level , 0 ] , scale_list[ scale_level , 1 ] ,scale_list[ scale_level , 2 ] );
				SetHuniShadowScale( comp.localScale );
				break;
			}
		}

		scale_level_ = (huni_script_base.HuniScale)scale_level;
	}

	/// <summary>
	/// The hooks for derived classes. start runs at the end of Start, update runs inside Update
	/// before damping, lastUpdate runs after the bones in LateUpdate, fixedUpdate runs from
	/// FixedUpdate, and the onCollision hooks run from their Unity callbacks.
	/// </summary>
	protected virtual void start()
	{

	}
	
	protected virtual void update()
	{
		
	}

	protected virtual void lastUpdate()
	{

	}

	protected virtual void fixedUpdate()
	{

	}

	protected virtual void onCollisionEnter( Collision collision )
	{

	}

	protected virtual void onCollisionStay( Collision collision )
	{
		
	}

	protected virtual void onCollisionExit( Collision collision )
	{
		
	}

	/// <summary>
	/// When this returns false, a collision zeroes the vertical velocity instead of bouncing and
	/// does not push any bones.
	/// </summary>
	protected virtual bool boundEnabled()
	{
		return true;
	}

	void Start()
	{
		// Each non-face renderer overwrites the defaults, so the last renderer found supplies
		// them. The face renderer is retagged first so it is skipped; the tag "face" must exist in
		// the project's tag list.
		Renderer[] rbs =  GetComponentsInChildren<Renderer>();

		foreach (Renderer rb in rbs)
		{
			if( rb.name == "huni:face_pol" )
			{
				rb.tag = "face";
			}

			if( rb.CompareTag("face" ) ){
				continue;
			}
			default_base_color_ = rb.material.GetColor("_base_Color");
			default_ref_color_ = rb.material.GetColor("_ref_Color");
			default_ambi_color_ = rb.material.GetColor("_amb_Color");
		}

		if ( shadow_ == null && !SystemManager.GetIO().RequestExist() ){
			Vector3 local_scale = new Vector3();

			// 本体のスケールを取得
			Transform[] components = GetComponentsInChildren<Transform>();
			foreach( Transform comp in components )
			{
				if( comp.name == "huni(Clone)" )
				{
					local_scale = comp.localScale;
					break;
				}
			}
		}

		// These must exist before InitBoneDataList clears the bone list and before the first
		// Update uses input_.
		bone_data_list_ = new List<CHuniBoneData>();
		input_ = new CHuniInput();
		touch_bone_info_list_ = new List<TouchBoneInfo>();


		// The counter walks the same enumeration that InitBoneDataList uses. If several transforms
		// carry the name, the last one wins.
		Transform[] trans_list = GetComponent<Animation>().GetComponentsInChildren<Transform>();
		int cou = 0;
		foreach( Transform t in trans_list ){
			if( t.name == "huni:center00" ){
				center_index_ = cou;
			}
			cou++;
		}

		InitBoneDataList();

		// Runs last, so derived classes see the bones and input already initialised.
		start();
	}

	void Update()
	{
		// The order matters: refresh input at the body's camera distance, run the derived update
		// (where CalcInput can read that input), snapshot the velocity, then apply damping and the
		// speed cap.
		float camera_len = camera_script_base.GetCameraScreenLen( transform.position );
		input_.Update( camera_len );
		
		update();	// アップデート処理

		last_velocity_ = GetComponent<Rigidbody>().velocity;

		// On the ground and not rising. Strong friction applies only while spinning slower than 4
		// rad/s. The base value of 0.35 per frame becomes 3.5 while any finger holds a bone.
		if(IsLanding && GetComponent<Rigidbody>().velocity.y <= 0)
		{
			if( GetComponent<Rigidbody>().angularVelocity.magnitude < 4.0f )
			{
				float regist = 0.35f;

				if( IsExistValidTouchInfo() )
				{
					regist *= 10;
				}

				GetComponent<Rigidbody>().velocity =  CalcLandRegist( GetComponent<Rigidbody>().velocity, regist );		// 水平方向の抵抗
			}
			GetComponent<Rigidbody>().angularVelocity = CalcRotRegist( GetComponent<Rigidbody>().angularVelocity, new Vector3( 0.3f , 1, 0.3f ) );	// 地面上で回転の抵抗
		}else{
			GetComponent<Rigidbody>().velocity =  CalcLandRegist( GetComponent<Rigidbody>().velocity, 0.05f );		// 水平方向の抵抗
		}

		Vector3	velocity = GetComponent<Rigidbody>().velocity;
		// Caps the speed at 80 while keeping the direction; for example, 100 along x becomes 80.
		if( velocity.magnitude > 80.0f )
	    {
			velocity.Normalize();
			velocity *= 80.0f;
			GetComponent<Rigidbody>().velocity = velocity;
		}
		
		// Re-arms the once-per-frame bounce in OnCollisionEnter.
		frame_hit_flag_ = false;
	}

	private Vector3 CalcLandRegist( Vector3 v , float r )
	{
		// Removes r·60·deltaTime of speed along the velocity's own direction, including y, which
		// is about r per frame at 60 fps. For example, speed 2 with r 0.35 becomes 1.65. If the
		// removal exceeds the speed, the result points backwards, so it is zeroed.
		Vector3 regist = v;
		regist.Normalize();
		regist *= r * 60 * Time.deltaTime;

		Vector3 ret = v - regist;

		// ブレインをしてしまったのでストップ
		if( Vector3.Dot( ret, v ) < 0.0f ){
			ret.Set(0,0,0);
		}

		return ret;
	}

	private Vector3 CalcRotRegist( Vector3 v , Vector3 r )
	{
		// Like CalcLandRegist, but with a per-axis amount. With (0.3, 1, 0.3) at 60 fps, the unit
		// spin direction loses 0.3 on x and z and 1 on y each frame, so spin about the vertical
		// axis dies fastest.
		Vector3 regist = v;
		regist.Normalize();
		r *= 60 * Time.deltaTime;

		regist.x *= r.x;
		regist.y *= r.y;
		regist.z *= r.z;

		Vector3 ret = v - regist;

		// ブレインをしてしまったのでストップ
		if( Vector3.Dot( ret, v ) < 0.0f ){
			ret.Set(0,0,0);
		}

		return ret;
	}
	
	void LateUpdate()
	{
		// Bones advance after every Update of the frame, including CalcInput's new touch
		// parameters, and before the derived lastUpdate.
		foreach( CHuniBoneData	bone in bone_data_list_ ){
			bone.Update();
		}

		lastUpdate();	// 最後に呼ばれるアップデート
	}

	void FixedUpdate()
	{
		fixedUpdate();	// フレーム固定アップデート
	}

	void OnCollisionEnter(Collision collision)
	{
		// 一フレームに複数回呼ばれるのを制限する
		if( frame_hit_flag_ == false ){
			Vector3	touch_acc = new Vector3( 0 , 1 , 0 );
		
			// フニの腰と自分への接触情報
			Quaternion	rot = transform.rotation;
			// Negating only w gives the negated conjugate, which rotates a vector the same way as
			// the inverse. touch_acc therefore becomes world up expressed in the body's local
			// frame, the frame bone positions use.
			rot.w = -1.0f * rot.w;

			touch_acc = rot * touch_acc;

			CHuniBoneData	current = FindTouchBoneData4( touch_acc, false );
			bool bound_enable = boundEnabled();
			bool bg_check = collision.gameObject.CompareTag("bg");

			// A contact with a bg-tagged object always counts. Any other contact counts only if it
			// has a non-kinematic Rigidbody.
			bool collided = true;
			if( !bg_check ){
				if( collision.rigidbody == null ){
					collided = false;
				}
				else if( collision.rigidbody.isKinematic ){
					collided = false;
				}
			}

			if( collided ){
				if( bound_enable ){
					// The scale grows with the pre-impact speed and is capped at 0.4, which is
					// reached at speed 5. For example, speed 2.5 gives 0.2, so the bone push is
					// the local up vector times −1.35.
					float	scale = last_velocity_.magnitude * 0.08f;
					if( scale > 0.4f ){
						scale = 0.4f;
					}
					touch_acc *= (-1.25f * 5.4f * scale);
					SetTouchParam2( current, touch_acc );
					
					// Keeps the horizontal speed and reverses and halves the vertical one; for
					// example, y −6 becomes 3.
					GetComponent<Rigidbody>().velocity = new Vector3( last_velocity_.x , -last_velocity_.y * 0.5f , last_velocity_.z );	// 跳ね返り
				}
				else{
					GetComponent<Rigidbody>().velocity = new Vector3( last_velocity_.x , 0 , last_velocity_.z ) ;			// バウンド無し
				}
			}
			// Landing is flagged even when the contact did not count for bouncing.
			land_ = true;		// 着地フラグ ON
		}

		// The derived hook runs on every Enter, including those the frame flag skipped.
		onCollisionEnter( collision );

		frame_hit_flag_ = true;
	}

	void OnCollisionStay(Collision collision)
	{
		onCollisionStay( collision );

		land_ = true;		// 着地フラグ ON
	}

	void OnCollisionExit(Collision collision)
	{
		onCollisionExit( collision );

		land_ = false;		// 着地フラグ OFF
	}


	// タッチされていたら、True
	public bool IsTouchFlg()
	{
		// yesTouch_ latches true whenever CalcInput sees a finger on a bone and stays true until
		// TouchFlgClear.
		return yesTouch_;
	}

	// タッチ状態のクリア
	public void TouchFlgClear()
	{
		yesTouch_ = false;
	}

	// 影の大きさ設定
	public void SetHuniShadowScale(  Vector3 scale )
	{
		// Does nothing while no shadow is attached.
		if( null != shadow_ ){
			shadow_.parent_.transform.localScale = scale;
		}
	}

	// おまじないタイマ
	CTimer	none_touch_timer_ = 0.0f;

	// 再生状態管理　
	public int   mem_id_ = -1;		// -1 : 終了状態　 0未満 : 準備状態 0以上 : 再生状態

	// 大きさレベル
	protected HuniScale scale_level_ = HuniScale.Default;

	// フニの色
	public Color HuniColorBaseRGB {
		// Setting these properties changes only the working colors; the materials change at the
		// next SetColor or SetColorCMY.
		get {
			return huni_color_base_rgb;
		}
		set {
			huni_color_base_rgb = value;
		}
	}

	public Color HuniColorAmbiRGB {
		get {
			return huni_color_ambi_rgb;
		}
		set {
			huni_color_ambi_rgb = value;
		}
	}

	public Color HuniColorRefRGB {
		get {
			return huni_color_ref_rgb;
		}
		set {
			huni_color_ref_rgb = value;
		}
	}

	public bool Origin {
		get {
			return origin_;
		}
		
		set {
			origin_ = value;
		}
	}

	/// <summary>
	/// True if any record holds a bone, whether or not that record is active this frame.
	/// </summary>
	protected bool IsExistValidTouchInfo()
	{
		foreach( TouchBoneInfo	info in touch_bone_info_list_ ){
			if( info.current_ != null ){
				return true;
			}
		}
		return false;
	}

	protected CHuniBoneData FindTouchBoneData( Vector3 vec )
	{
		return FindTouchBoneData4( vec, true );
	}

	protected CHuniBoneData FindTouchBoneData4( Vector3 vec, bool check_catch )
	{
		// Picks the active bone (catchable too when asked) whose direction from the centre has the
		// largest positive dot with vec's direction from the centre. Because dot starts at 0,
		// bones 90° or more away are never picked. The result is null if no bone qualifies or the
		// pick is over 15 units from vec.
		float	dot = 0.0f;
		CHuniBoneData	select = null;

		Vector3	original = vec;

		vec = vec - bone_data_list_[ center_index_ ].position_;
		vec.Normalize();

		foreach( CHuniBoneData	bone in bone_data_list_ ){

			if( !bone.active_ ){
				continue;
			}

			if( check_catch && !bone.catchable_ ){
				continue;
			}

			Vector3 to_bone = bone.position_;
			to_bone -= bone_data_list_[ center_index_ ].position_;
			to_bone.Normalize();

			float d = Vector3.Dot( to_bone , vec );
			if( dot < d ){
				dot = d;
				select = bone;
			}
		}

		if( select == null || Vector3.Distance( original, select.position_ ) > 15.0f ){
			return null;
		}
		return select;
	}

	private bool CheckRangeInScreenPos( Vector2 vec )
	{
		// Projects the screen point to the centre bone's camera depth and accepts it within 10
		// world units of that bone.
		CHuniBoneData	center = bone_data_list_[ center_index_ ];

		float len = camera_script_base.GetCameraScreenLen( center.trans_.position );
		Vector3 pos = new Vector3( vec.x, vec.y, len );
		Vector3 chk_pos = camera_script_base.ScreenToWorldPoint( pos );

		float dist = Vector3.Distance( chk_pos, center.trans_.position );
		if( dist > 10.0f ){
			return false;
		}
		return true;
	}

	/// <summary>
	/// Casts the screen point from the camera onto the horizontal plane at the pet's height; false
	/// when the ray runs parallel to that plane or away from it.
	/// </summary>
	protected bool CalcTouchPlanePos( out Vector3 pos, float x, float y )
	{
		Vector3 origin = camera_script_base.GetPosition();
		Vector3 dir = camera_script_base.ScreenToWorldPoint( new Vector3( x, y, 1.0f ) ) - origin;
		pos = origin;
		if( dir.y == 0.0f ){
			return false;
		}
		// For example, a camera at y 10, the body at y 0 and dir.y −2 give t 5, so the hit lies
		// five dir lengths along the ray.
		float t = ( transform.position.y - origin.y ) / dir.y;
		if( t <= 0.0f ){
			return false;
		}
		pos = origin + dir * t;
		return true;
	}
	
	private CHuniBoneData FindTouchBoneData2( Vector2 vec )
	{
		return FindTouchBoneData3( vec, true );
	}

	private CHuniBoneData FindTouchBoneData3( Vector2 vec, bool check_catch )
	{
		CHuniBoneData	select = null;

		// Finds the candidate bone whose world position is nearest the touch ray at that bone's
		// own depth. Only bones within 3 units qualify, so the initial 4 never decides anything.
		// On a tie the earlier bone is kept.
		Vector3 dir = new Vector3(0,0,1);
		dir = camera_script_base.GetRotation() * dir;

		float last_dist = 4.0f;

		foreach( CHuniBoneData	bone in bone_data_list_ ){

			if( !bone.active_ ){
				continue;
			}
			if( check_catch && !bone.catchable_ ){
				continue;
			}

			Vector3 to_bone = bone.trans_.position - bone_data_list_[ center_index_ ].trans_.position;
			to_bone.Normalize(); 

			// Skips bones facing away from the camera (within about 75 degrees of the view
			// direction), so a touch never grabs the back of the body.
			if( Vector3.Dot( dir, to_bone ) > 0.25f ){
				continue;
			}

			float len = camera_script_base.GetCameraScreenLen( bone.trans_.position );
			Vector3 pos = new Vector3( vec.x, vec.y, len );
			Vector3 chk_pos = camera_script_base.ScreenToWorldPoint( pos );
	
			float dist = Vector3.Distance( chk_pos, bone.trans_.position );
			if( dist > 3.0f ){
				continue;
			}

			if( last_dist > dist ) {
				last_dist = dist;
				select = bone;
			}
		}
		return select;
	}

	private Vector3 ReviseVec( CHuniBoneData current , Vector3 vec , bool virtical )
	{
		Quaternion rot = transform.rotation;
		// In the vertical case the second, inverse rotation cancels this one, so vec returns in
		// the frame it arrived in.
		vec = rot * vec;

		Vector3	y_axis = new Vector3(0,1,0);
		Vector3	z_axis = new Vector3(0,0,-1);

		if( virtical ){
			rot.w = -1 * rot.w;
			vec = rot * vec;
		}else{
			Vector3 front = camera_script_base.GetRotation() * z_axis;
			// Rotates the world-space drag 90° about the horizontal axis across the view, turning
			// its vertical part into a part along the view's horizontal depth, then maps it back
			// to body-local space.
			Vector3 cross_r = Vector3.Cross(front , y_axis );

			// 画面右左に引っ張る力は画面奥搏ず向かう力
			Quaternion	rot_qua = Quaternion.AngleAxis( 90 , cross_r );
			vec = rot_qua * vec;

			// 画面後ろに飛ばして、フニの向いてる方向に変換 かつ フニの地面に垂直に変換
			rot.w = -1 * rot.w;
			vec = rot * vec;

		}

		return vec;
	}

	private bool SetTouchParam( CHuniBoneData current , Vector3 vec , bool virtical )
	{
		if( current == null ){
			return false;
		}
		 
		// rev_vec is the drag from the bone in body-local space, and len_ref is its length before
		// any capping.
		Vector3 rev_vec = vec;
		rev_vec -= current.position_;
		float len_ref = rev_vec.magnitude;

		rev_vec = ReviseVec( current , rev_vec , virtical );

		Vector3 Reject_val = new Vector3(0,0,0);
		// Drags longer than 8 are capped at 8, and the excess is kept in Reject_val; for example,
		// length 10 leaves 2 in Reject_val. The capped drag is then halved, giving 4.
		if( len_ref > 8.0f ){
			Reject_val = rev_vec;
			rev_vec.Normalize();
			rev_vec *= 8.0f;
			Reject_val -= rev_vec;
		}

		rev_vec *= 0.5f;

		vec = rev_vec + current.position_;

		// フニとのベクトル
		Vector3	to_center = current.position_ - bone_data_list_[ center_index_ ].position_;
		to_center.Normalize();

		Vector3	normal = rev_vec;
		normal.Normalize();

		// The bone gets a new target only when the drag points outward from the centre.
		if( Vector3.Dot( to_center , normal ) > 0 ){
			current.SetTouchParamTgt( rev_vec );
		}

		// Drags beyond 4 units move the whole body. Up to 8 units, the velocity gains (len_ref −
		// 4)·225·deltaTime along the drag; length 6 at 60 fps adds 7.5. Beyond 8, it gains twice
		// the excess in world space. The body also turns 10% toward the drag and its spin is
		// cleared.
		float add_len = len_ref - 4.0f;
		if( add_len > 0 )
		{
			if( Reject_val.magnitude == 0 ){
				add_len *= 225.0f * Time.deltaTime;
				Vector3 add_velocity = transform.rotation * normal;
				add_velocity *= add_len;
				GetComponent<Rigidbody>().velocity += add_velocity;
			}
			else{
				Reject_val = transform.rotation * Reject_val;
				GetComponent<Rigidbody>().velocity += Reject_val * 2;
			}

			Vector3 v1 = vec - bone_data_list_[ center_index_ ].position_;
			Vector3 v2 = current.position_ - bone_data_list_[ center_index_ ].position_;

			v1.Normalize();
			v2.Normalize();
			v1 = transform.rotation * v1;
			v2 = transform.rotation * v2;

			Quaternion qt = Quaternion.FromToRotation( v2 , v1 );
			transform.rotation = Quaternion.Slerp( transform.rotation ,  qt * transform.rotation , 0.1f );
			GetComponent<Rigidbody>().angularVelocity = new Vector3(0,0,0);
		}

		foreach( CHuniBoneData	bone in bone_data_list_ ){

			if( !bone.active_ ){
				continue;
			}
			if( bone == current ){
				continue;
			}

			Vector3 to_bone = bone.position_;
			to_bone -= bone_data_list_[ center_index_ ].position_;
			to_bone.Normalize();

			float dot =  Vector3.Dot( to_center , to_bone );
			// The weight (d + 1)/4 lies in 0–0.5 and is then squared, so a bone on the dragged
			// side gets 0.25 and the opposite bone gets 0. Each bone is pulled toward the new
			// target by len_ref times that weight.
			dot = ( dot + 1.0f ) / 4.0f;
			if( dot < 0 ){
				continue;
			}
			dot *= dot;

			Vector3 cross_pos = Vector3.Cross( to_center , to_bone ); // 重心線と各ボーンとの平面に垂直なベクトル
			Vector3 cross_pos2 = Vector3.Cross( cross_pos , to_center ); // 回転させるベクトル

			Vector3 val = vec;
			val -= bone.position_;
			val.Normalize();
			val *= len_ref;

			bone.SetTouchParam( val * dot - ( cross_pos2 * len_ref * dot * (1.0f/8.0f) * 0 ));
		}

		return true;
	}

	// 停止してるボール用
	protected bool SetTouchParam2( CHuniBoneData current , Vector3 vec )
	{
		// Pushes current by the full vec, then spreads vec to the other active bones, weighted by
		// ((d + 1)/2)² in 0–1. cross_pos2 is the part of to_bone perpendicular to to_center, so a
		// bone at 90° receives 0.25·vec plus a sideways push of len_ref·0.25.
		if( current == null ){
			return false;
		}

		float len_ref = vec.magnitude;
		current.SetTouchParam( vec );

		// フニとのベクトル
		Vector3	to_center = current.position_ - bone_data_list_[ center_index_ ].position_;
		to_center.Normalize();

		foreach( CHuniBoneData	bone in bone_data_list_ ){

			if( !bone.active_ ){
				continue;
			}
			if( bone == current ){
				continue;
			}

			Vector3 to_bone = bone.position_;
			to_bone -= bone_data_list_[ center_index_ ].position_;
			to_bone.Normalize();

			float dot =  Vector3.Dot( to_center , to_bone );
			dot = ( dot + 1.0f ) / 2.0f;
			if( dot < 0 ){
				continue;
			}

			Vector3 cross_pos = Vector3.Cross( to_center , to_bone ); // 重心線と各ボーンとの平面に垂直なベクトル
			Vector3 cross_pos2 = Vector3.Cross( cross_pos , to_center ); // 回転させるベクトル
			dot *= dot;

			bone.SetTouchParam( ( vec * dot ) + ( cross_pos2 * len_ref * 0.25f ) );
		}

		return true;
	}

	private bool SetTouchParam3( CHuniBoneData current , Vector3 vec )
	{
		if( current == null ){
			return false;
		}

		float len_ref = vec.magnitude;

		// center_pos is current mirrored through the centre bone. Each bone is pushed toward it,
		// scaled per axis by 1 − vec, so a vec of (1, 1, 1) pushes nothing.
		Vector3 center_pos = bone_data_list_[ center_index_ ].position_-current.position_;
		center_pos += bone_data_list_[ center_index_ ].position_;

		Vector3 val = center_pos - current.position_;

		val.x *= ( 1.0f - vec.x );
		val.y *= ( 1.0f - vec.y );
		val.z *= ( 1.0f - vec.z );
		current.SetTouchParam( val );

		foreach( CHuniBoneData	bone in bone_data_list_ ){

			if( !bone.active_ ){
				continue;
			}
			if( bone == current ){
				continue;
			}

			Vector3 val2 = center_pos - bone.position_;
			val2.x *= ( 1.0f - vec.x );
			val2.y *= ( 1.0f - vec.y );
			val2.z *= ( 1.0f - vec.z );

			bone.SetTouchParam( val2 );
		}
		return false;
	}
	
	private void InitBoneDataList()
	{

		Vector3	position = transform.position;
		Quaternion	rotation = transform.rotation;
		// The body is moved to the origin with no rotation while bone data initialise, so any
		// world positions read during Init equal positions relative to the body. The pose is
		// restored afterwards.
		transform.position = new Vector3(0 , 0 , 0);
		transform.rotation = new Quaternion(0 , 0 , 0 , 1);

		bone_data_list_.Clear();

		Transform[] trans_list = GetComponent<Animation>().GetComponentsInChildren<Transform>();
		foreach( Transform t in trans_list )
		{
			CHuniBoneData data = new CHuniBoneData(t);
			data.Init( t );
			if( SeekActiveBoneName( data.name_ ) ){
				data.active_ = true;
			}
			if( SeekCatchableBoneName( data.name_ ) ){
				data.catchable_ = true;
			}
			bone_data_list_.Add( data );
		}
		transform.position = position;
		transform.rotation = rotation;

	}

	private CHuniBoneData FindBoneData( string str )
	{
		// A linear, exact-name search that returns the first match, or null if none.
		foreach( CHuniBoneData data in bone_data_list_ ){
			if( data.name_ == str ){
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// One record per finger id. current_ is the held bone, or null when the touch began off the
	/// body or on a bone another finger already holds. active_ is refreshed every CalcInput.
	/// </summary>
	public class TouchBoneInfo {
		enum State {
			None,
			Push,
			Pull,
		};

		public  CHuniBoneData   current_;
		public  int				finger_id_;
		public  bool			active_;
		public  bool			virtical_;
		public  bool			pulled_;

		public TouchBoneInfo()
		{
			current_ = null;
			finger_id_ = -1;
			active_ = false;
			virtical_ = false;
			pulled_ = false;
		}
	};

	protected float NoneTouchTimerValue {
		get {
			return ( float )none_touch_timer_;
		}
	}
	
	virtual protected bool input_tap_enable()
	{
		return true;
	}
	
	virtual protected bool input_flic_enable()
	{
		return true;
	}
	
	virtual protected bool input_pull_enable()
	{
		return true;
	}

	virtual protected bool input_push_enable()
	{
		return true;
	}

	/// <summary>
	/// flicIsCameraZ is true when the flick points within about 45° of the horizontal direction
	/// from the camera to the body. The out scales multiply the angular and linear velocity the
	/// flick adds.
	/// </summary>
	virtual protected void onFliced( bool flicIsCameraZ,
									 out float angularVelAddScale, out float velAddScale)
	{
		angularVelAddScale = 1.0f;
		velAddScale = 1.0f;
	}
	
	virtual protected void onTaped()
	{
	}
	
	/// <summary>
	/// pull_req_ is raised when SetTouchParam changes the velocity by more than this; the default
	/// of 0 means any change.
	/// </summary>
	virtual protected float GetPullStartMinVelocity()
	{
		return 0.0f;
	}

	protected void CalcInput()
	{
		// Update the current
		List<CHuniInput.CHuniInputData>	frame_input_list = input_.GetInputData();

		// Remove untouched bone
		foreach( TouchBoneInfo	info in touch_bone_info_list_ ){
			// Every record starts the frame inactive; records that no finger claims are removed at
			// the end.
			info.active_ = false;
		}

		// Update Touch Bone.
		bool	push_flag = false;
		if( frame_input_list.Count != 0 ){

			// Init Mamoru-Timer
			RemoveCurrentTransform(transform);
			none_touch_timer_ = 0;

			foreach( CHuniInput.CHuniInputData input in frame_input_list ){
				
				// touched_once_ latches once the touch lands within 10 units of the centre at its
				// depth.
				if( CheckRangeInScreenPos( input.position_ ) ){
					input.touched_once_ = true;
				}
				Vector3 hit_pos = new Vector3(0,0,0);

				// Get Current
				TouchBoneInfo TouchBoneInfo = touch_bone_info_list_.Find( t => {
					if( t.finger_id_ == input.finger_id_ ){
						return true;
					}
					return false;
				});
				if( TouchBoneInfo == null ){

					// A new finger takes the bone under it, unless another record already holds
					// that bone; then it gets null, so two fingers never share a bone.
					CHuniBoneData   bonedata = FindTouchBoneData2( input.position_ );

					TouchBoneInfo info = touch_bone_info_list_.Find( t=>{
						if( t.current_ == bonedata ){
							return true;
						}
						return false;
					});
					if( info != null ){
						bonedata = null;
					}

					TouchBoneInfo = new TouchBoneInfo();
					TouchBoneInfo.current_ = bonedata;
					TouchBoneInfo.finger_id_ = input.finger_id_;

					if( TouchBoneInfo.current_ != null )
					{
						Vector3 to_bone;

						to_bone = TouchBoneInfo.current_.position_ - bone_data_list_[ center_index_ ].position_;
						to_bone.Normalize();
						to_bone = transform.rotation * to_bone;

						Vector3 ud = new Vector3( 0 , 1 , 0); 

						float dot = Vector3.Dot( to_bone , ud );
						// The hold counts as vertical if the bone's world direction from the
						// centre is within about 37° of up.
						if( dot > 0.8f ){
							TouchBoneInfo.virtical_ = true;
						}
					}

					touch_bone_info_list_.Add( TouchBoneInfo );
				}

				TouchBoneInfo.active_ = true;
				if(TouchBoneInfo.current_!=null){
					yesTouch_=true;
				}
				// Calcurate the hit position.
				if( TouchBoneInfo.current_ != null ){
					// Converts the bone's body-local position to world space (rotation and
					// translation only).
					Vector3 pos = TouchBoneInfo.current_.position_;
					pos = transform.rotation * pos;
					pos = pos + transform.position;

					float camera_len = camera_script_base.GetCameraScreenLen( pos );

					Vector3 pos2 = new Vector3( input.position_.x , input.position_.y , camera_len );

					hit_pos = camera_script_base.ScreenToWorldPoint( pos2 );

					{
						Vector3 pos3 = hit_pos;
						Vector3 u = new Vector3( 0 , 1 , 0 );
						Vector3 chk = pos - camera_script_base.GetPosition();
						Vector3 chk2 = chk;
						chk2.Normalize();
						Vector3 vecf = new Vector3(0,0,1);
						vecf = camera_script_base.GetRotation() * vecf;
						vecf.Normalize();
						Vector3 cr1 = Vector3.Cross( u , vecf );
						cr1.Normalize();
						// cr2 is the camera's forward direction flattened to horizontal, and len
						// is the bone's horizontal depth along it. The ray from the camera through
						// hit_pos is stretched until its depth along cr2 equals len, placing the
						// hit on the vertical plane through the bone that faces the camera. A dot
						// of 0 keeps the unstretched point.
						Vector3 cr2 = Vector3.Cross( cr1 , u );
						cr2.Normalize();
						float len = Vector3.Dot( cr2 , chk2 );
						len *= chk.magnitude;
						Vector3 ch1 = cr2 * len;

						Vector3 ch = ch1;
						ch.Normalize();

						Vector3 pos4 = pos3 - camera_script_base.GetPosition();
						Vector3 pos5 = pos4;
						pos5.Normalize();

						float dot = Vector3.Dot( ch , pos5 );
						if( dot != 0.0f ){
							float len2 = len / dot;

							hit_pos = pos5 * len2;
							hit_pos += camera_script_base.GetPosition();
						}
					}
					// Returns the hit to body-local space, the frame SetTouchParam and
					// FindTouchBoneData4 use.
					hit_pos -= transform.position;
					Quaternion rot = transform.rotation;
					rot.w = -rot.w;
					hit_pos = rot * hit_pos;
				}

				// Update Flick.
				if( TouchBoneInfo.current_ == null && input.touched_fliced_ && input_flic_enable() ){


					Vector2 vec = input.position_ - input.start_position_;
					
					// The screen drag maps x to x and y to z, rotated by the camera. Spin is added
					// about the horizontal axis perpendicular to the flick, and speed is added
					// along it.
					Vector3 vec3 = new Vector3( vec.x , 0 ,vec.y  );
					vec3.Normalize();
					vec3 = camera_script_base.GetRotation() * vec3;
					
					Vector3 vec3_norm = vec3;
					vec3_norm.Normalize();
					
					
					Vector3 hit_pos_norm = transform.position - camera_script_base.GetPosition();
					
					hit_pos_norm.y = 0;
					hit_pos_norm.Normalize();
					
					
					float ave, avel;
					bool cameraZisFlic= (Vector3.Dot( vec3_norm, hit_pos_norm ) > 0.71f);
					onFliced( cameraZisFlic, out ave, out avel);
					GetComponent<Rigidbody>().angularVelocity += new Vector3( vec3.z * ave, 0, -vec3.x * ave );
					GetComponent<Rigidbody>().velocity += new Vector3( vec3.x * avel , 0, vec3.z * avel );



					
					rotation_move_req_ = true;
					current_transform_ = transform;
					
					
				}
				if( input.moved_ && TouchBoneInfo.current_ != null )
				{
					if( input_pull_enable() ){
						// 垂直判定
						if( !TouchBoneInfo.pulled_ ){
							Vector2 ud = new Vector2( 0 , 1 );

							Vector2 v = input.position_ - input.start_position_;
							v.Normalize();
							float d = Vector2.Dot( ud , v );
							if( d > 0.9f ){
								TouchBoneInfo.virtical_ = true;
							}
							else{
								TouchBoneInfo.virtical_ = false;
							}

							TouchBoneInfo.pulled_ = true;
						}

						// This is the accumulated screen distance of the drag. It starts at 0.1 so
						// the first moving frame is non-zero, and it resets on frames when no bone
						// is held.
						if( pat_len_ == 0.0f ){
							pat_len_ += 0.1f;
						}
						else{
							pat_len_ += Vector2.Distance( input.position_ , pat_last_position_ );
						}
						pat_last_position_ = input.position_;

						// The velocity before SetTouchParam, used to tell whether the pull moved
						// the body.
						Vector3 vel = GetComponent<Rigidbody>().velocity;
						if( !SetTouchParam( TouchBoneInfo.current_, hit_pos, TouchBoneInfo.virtical_ ) ){
							TouchBoneInfo.current_ = null;
						}
						float start_min = GetPullStartMinVelocity();
						if( Vector3.Distance( GetComponent<Rigidbody>().velocity, vel ) > start_min ){
							pull_req_ = true;
						}

						// Update Flick.
						if( input.end_ ){
							Vector2 f = input.GetFlicVector();
							Vector2 ud = new Vector2( 0 , 1 );

							Vector2 f2 = f;
							f2.Normalize();
							float dot = Vector2.Dot( f2 , ud );
							if( dot > 0.9f ){
								float rr = f.magnitude;
								Vector3 flic_vec = new Vector3(0,0,1);
								flic_vec = camera_script_base.GetRotation() * flic_vec;
								flic_vec.y = 0;
								flic_vec.Normalize();
								flic_vec *= rr;

								GetComponent<Rigidbody>().velocity += flic_vec;
							}

							current_transform_ = transform;
						}
						
					}
				}
				else if(TouchBoneInfo.current_ != null && input.tapped_ ){
					if( input_tap_enable() ){
						// The tap searches all active bones, not only catchable ones, and pushes
						// with length 3 back toward the body's origin. SetTouchParam2 ignores a
						// null bone.
						CHuniBoneData bonedata = FindTouchBoneData4( hit_pos, false );
						
						hit_pos.Normalize();
						hit_pos *= -3.0f;

						SetTouchParam2( bonedata, hit_pos );
						
						tap_req_ = true;
						tap_vec_ = hit_pos;
						current_transform_ = transform;
						onTaped();
					}
				}
				// Update PushTimer.
				else if( TouchBoneInfo.current_ != null && input.timer_ >= 0.25f && input_push_enable() ){
					push_flag = true;
				}
			}

		}
		else{
			// With no input at all, every record is dropped, so the timers below advance.
			touch_bone_info_list_.Clear();
		}

		// Update mamoru timer.
		if( !IsExistValidTouchInfo() ){
			none_touch_timer_ ++;
			stay_timer_ ++;
			pat_len_ = 0;
		}

		// Remove untouched bone
		touch_bone_info_list_.RemoveAll( info => !info.active_ );

		// Update push timer.
		if( push_flag ){
			// Adds up frame time while any held bone has been pressed 0.25 s or more. It resets to 0 on
			// any frame without such a press.
			push_timer_++;
		}
		else{
			push_timer_ = 0.0f;
		}

	}

	protected float PushTimerValue {
		get {
			return ( float )push_timer_;
		}
	}

	/////
	static public int id_def_ = 0;

	// 固有の識別子
	public int id_;
	public bool origin_;

	//////////
	public CHuniInput input_;

	// タッチ状態
	protected bool tap_req_;
	/// <summary>
	/// This class only ever sets tap_req_, pull_req_ and rotation_move_req_ to true and never
	/// clears them. tap_vec_ is the body-local push from the last tap, of length 3.
	/// </summary>
	protected Vector3 tap_vec_;
	protected bool pull_req_;
	protected bool rotation_move_req_;

	protected List<TouchBoneInfo> touch_bone_info_list_;

	// おまじないタイマ
	CTimer		push_timer_ = 0.0f;
	protected CTimer		stay_timer_ = 0.0f;

	// タッチされたかどうか
	private bool	yesTouch_ = false;

	protected float		pat_len_;
	Vector2	pat_last_position_;

	protected	const	float	kPat_Len_ = 70.0f;

}
