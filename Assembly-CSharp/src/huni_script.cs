/*
 * Drives one pet object as a per-frame state machine: update calls UpdateState, which advances the
 * shared timers and then dispatches on state_, and the Normal state dispatches again on emotion_.
 * The state handlers call CalcInput and then read the request fields (tap_req_, pull_req_,
 * rotation_move_req_, pat_len_) to choose the next state. ChangeState resets the per-state timers
 * and counters, and ChangeEmotion resets emotion_timer_ and the default face. SetReaction ties
 * together face swaps, effects, score notes and sounds, and PlaySE3 and PlaySE2 throttle repeated
 * sounds on a single voice. When the object is destroyed, its emotion, timers and color are saved
 * to a static list (origin pet) or to global friend memory, and start restores them.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class huni_script : huni_script_base
{
	/// <summary>
	/// Spread factor. It scales the random walk targets (r_*5 = ±15 on x, r_*4 = ±12 on z) and the
	/// sideways slide in UpdateRotToSideCommon.
	/// </summary>
	private const float r_ = 3.0f;
	/// <summary>
	/// Created once in start and stopped there. The sleep handler plays it, and the wake paths stop
	/// it, so it is reused and never recreated.
	/// </summary>
	private EffectControl zzz_effect_;
	/// <summary>
	/// Changed only through ChangeState, which also resets the per-state counters.
	/// </summary>
	private State state_;
	/// <summary>
	/// Sub-step index inside Jump and BackRotJump (0 launch, 1 airborne, 2 landing animation).
	/// ChangeState resets it to 0.
	/// </summary>
	private int lc_state_;
	private int first_cnt_;
	/// <summary>
	/// Holds the face type that was requested, not the random variant that was shown. ChangeFace's
	/// same-face check compares against this value.
	/// </summary>
	private FaceType current_face_no_;
	/// <summary>
	/// Counts flick impacts in onCollisionEnter. The fifth one resets it and gives the larger
	/// reaction. It is also cleared on a new flick, while walking and while touched.
	/// </summary>
	private int hit_combo_cnt_;
	/// <summary>
	/// Ground-plane destination for WalkToCenter. Every writer keeps y at 0.
	/// </summary>
	private Vector3 walk_tgt_;
	/// <summary>
	/// Goal rotation that RotToTgt and RotToTgtNormal slerp toward.
	/// </summary>
	private Quaternion rot_tgt_;
	/// <summary>
	/// Once true, ChangeFace ignores every request except Discourage. UpdateFace sets it when
	/// hungry_cnt_ exceeds hungry_cnt_max_.
	/// </summary>
	private bool hungry_flag;
	private int hungry_cnt_;
	private const int hungry_cnt_max_ = 10;
	/// <summary>
	/// Step in the look-around sequence (0, 1, 2). ChangeState does not reset it, so it survives
	/// the hops between SeekCamera and RotToTgt.
	/// </summary>
	private int seek_camera_state_;
	/// <summary>
	/// Strokes completed in Pated. UpdateStatePated resets timer_ by hand instead of calling
	/// ChangeState, so this count keeps growing across strokes.
	/// </summary>
	private int pat_combo_;
	/// <summary>
	/// Remaining double-tap window captured at the second tap. It becomes the duration of the
	/// sideways roll.
	/// </summary>
	private float rot_to_side_cnt_;
	private float jump_power_cnt_;
	/// <summary>
	/// Set by a 1-in-100 tap roll. It blocks the pleasure reactions at once, and the emotion only
	/// turns Angry after the pet has been landed for more than 0.13.
	/// </summary>
	private bool angry_req_;
	/// <summary>
	/// Cleared at the start of every UpdateState and set by WalkCommon. It is therefore true only
	/// in frames where walking moved the transform, and the collision handlers read it that way.
	/// </summary>
	private bool walking_flag_;
	/// <summary>
	/// Awake time granted after a calm wake-up or when an oyatsu is eaten while active_timer_ is
	/// zero. CheckSleep puts the pet to sleep when the countdown reaches 0.
	/// </summary>
	private const float active_timer_max_ = 180.0f;
	/// <summary>
	/// Shorter awake time granted when the pet is woken before it has fully rested (angry wake-up).
	/// </summary>
	private const float active_timer_min_ = 40.0f;
	/// <summary>
	/// Sleep length that sleep_timer_ must reach for a wake-up to be calm instead of angry.
	/// </summary>
	private const float sleep_timer_max_ = 60.0f;
	/// <summary>
	/// Taps received while under-rested. The first only shows an angry effect, and the second wakes
	/// the pet angry. ChangeState resets it.
	/// </summary>
	private int sleep_tap_cnt_;
	/// <summary>
	/// Repeat window. After a non-impact sound, requesting the same id again while se_timer_ is
	/// nonzero only plays by chance.
	/// </summary>
	private const float se_timer_max_ = 4.0f;
	/// <summary>
	/// Percent threshold for PlaySE. Random.Range(0,100) yields 0..99 and the sound plays when the
	/// roll is ≤ 30, so 31 values out of 100 give a 31% chance.
	/// </summary>
	private const int se_div_rd = 30;
	/// <summary>
	/// Source of the last non-impact sound. While it is still playing, a new sound is dropped
	/// unless the old one is the SEID_012_d loop.
	/// </summary>
	private AudioSource audio_;
	private Reaction reaction_;
	/// <summary>
	/// Lets ChangeMotion skip the CrossFade when the same clip is requested again every frame.
	/// </summary>
	private string current_motion_name_;
	/// <summary>
	/// Per-state timer, reset by ChangeState and advanced at the top of UpdateState. Entry actions
	/// use GetCnt() == 1 so they run once on the first update in a state.
	/// </summary>
	private CTimer timer_ = (CTimer)0.0f;
	/// <summary>
	/// How long a reaction face is held. When UpdateFace counts it down to 0, the face returns to
	/// the emotion's default.
	/// </summary>
	private CTimer current_face_timer_ = (CTimer)0.0f;
	private CTimer unpulled_timer_ = (CTimer)0.0f;
	/// <summary>
	/// Time continuously on the ground. It drops to 0 in any airborne frame, so checks such as &gt;
	/// 0.13 wait for the pet to settle after landing.
	/// </summary>
	private CTimer landing_timer_ = (CTimer)0.0f;
	/// <summary>
	/// Grows while the base's NoneTouchTimerValue is nonzero in the Plesure and WaitPlace handlers.
	/// Above 30 the pet turns Sad.
	/// </summary>
	private CTimer none_play_timer_ = (CTimer)0.0f;
	/// <summary>
	/// Double-tap windows, one per tap direction. A first tap arms the timer at 1, and the Plesure
	/// handler counts it down and zeroes it below 0.5.
	/// </summary>
	private CTimer tap_l_timer_ = (CTimer)0.0f;
	private CTimer tap_r_timer_ = (CTimer)0.0f;
	private CTimer tap_top_timer_ = (CTimer)0.0f;
	private CTimer tap_bottom_timer_ = (CTimer)0.0f;
	private CTimer active_timer_ = (CTimer)0.0f;
	/// <summary>
	/// Starts at sleep_timer_max_, so a new pet that starts in Sleep wakes calmly unless restored
	/// values replace this.
	/// </summary>
	private CTimer sleep_timer_ = (CTimer)60.0f;
	private CTimer sleep_se_timer_ = (CTimer)0.0f;
	/// <summary>
	/// Eating progress. The oyatsu takes effect when it passes 3.
	/// </summary>
	private CTimer oyatsu_eat_timer_ = (CTimer)0.0f;
	/// <summary>
	/// Shared cooldown reused by the eating effect, the love reactions in WalkToTouch and the
	/// flurry reactions in Pulled. ChangeState zeroes it, so the first check in a new state fires
	/// at once.
	/// </summary>
	private CTimer common_effect_timer_ = (CTimer)0.0f;
	/// <summary>
	/// MAX means nothing has played yet. PlaySE2 stores the base id here, with SEID_010_b folded
	/// into SEID_010_a, so variants share one throttle key.
	/// </summary>
	private ESEId last_id_ = ESEId.MAX;
	private CTimer se_timer_ = (CTimer)0.0f;
	/// <summary>
	/// A new pet starts asleep with active_timer_ at 0.
	/// </summary>
	private Emotion emotion_ = Emotion.Sleep;
	/// <summary>
	/// Time spent in the current emotion, reset by ChangeEmotion even when the emotion does not
	/// change. Angry turns Normal and Sad turns to sleep once it exceeds 30.
	/// </summary>
	private CTimer emotion_timer_ = (CTimer)0.0f;
	/// <summary>
	/// Finger that WalkToTouch follows. -1 means none.
	/// </summary>
	private int tgt_finger_id_ = -1;

	/// <summary>
	/// Static, so it outlives the instance. SetHuniMem appends and RecoverHuniMem takes the first
	/// entry, making it a first-in, first-out hand-off between the pet that is destroyed and the
	/// next one started.
	/// </summary>
	static private List<HuniMem> huni_mem_list_ = null;
	/// <summary>
	/// Plain snapshot of a pet's persistent state, with the timers stored as floats. It is used
	/// both for the origin pet and, through Common.GlobalWork, for friends.
	/// </summary>
	public class HuniMem
	{
		public Emotion emotion_;
		public	float	active_timer_;		//起きている時間
		public	float	sleep_timer_;	//寝ている時間
		public HuniColor color_no_;
	}
	/// <summary>
	/// Called from OnDestroy for the origin pet. It creates the list on first use and appends the
	/// current emotion, timers and color.
	/// </summary>
	public void SetHuniMem()
	{
		if (huni_mem_list_ == null) {
			huni_mem_list_ = new List<HuniMem> ();
		}

		HuniMem mem = new HuniMem ();
		mem.emotion_ = this.emotion_;
		mem.active_timer_ = (float)this.active_timer_;
		mem.sleep_timer_ = (float)this.sleep_timer_;
		mem.color_no_ = this.color_no_;
		huni_mem_list_.Add (mem);
	}

	/// <summary>
	/// Restores the oldest snapshot, if any, and consumes it. With a null or empty list the current
	/// fields stay as initialized.
	/// </summary>
	public void RecoverHuniMem()
	{
		if (huni_mem_list_ == null) {
			return;
		}
		foreach (HuniMem d in huni_mem_list_) {
			this.emotion_ = d.emotion_;
			this.active_timer_ = (CTimer)d.active_timer_;
			this.sleep_timer_ = (CTimer)d.sleep_timer_;
			this.color_no_ = d.color_no_;
			// Breaking right after Remove means the enumerator is never advanced over the modified
			// list.
			huni_mem_list_.Remove (d);
			break;
		}
	}
	void Awake()
	{
	}

	/// <summary>
	/// Assigns an id, loads colors and scale from the save data (origin) or from the displayed
	/// friend's data, shows the face for the restored emotion, and prepares the stopped Zzz effect.
	/// </summary>
	protected override void start()
	{
		// Each instance takes the next value of the shared static counter.
		huni_script_base.id_def_++;
		id_ = huni_script_base.id_def_;

		if (this.origin_ == true) {
			// Runs before the save data is read, so the color_no_ from memory is then overwritten
			// by the saved color. The emotion and timers from memory stay.
			RecoverHuniMem ();
		}
		SaveData save = SystemManager.GetSaveData();
		if (this.origin_ == true) {
			this.HuniColorBaseRGB = save.GetHuniBaseColorRGB ();
			this.HuniColorRefRGB = save.GetHuniRefColorRGB ();
			this.HuniColorAmbiRGB = save.GetHuniAmbiColorRGB ();
			this.color_no_ = (HuniColor)save.GetHuniColor();
			this.SetColor( this.HuniColorBaseRGB, this.HuniColorRefRGB, this.HuniColorAmbiRGB);
			this.SetScale (save.GetHuniScale());
		} else {
			SetFriendParam ();
			Color temp_normal_color, temp_flat_color, temp_sky_color;
			temp_normal_color = HuniColorBaseRGB;
			temp_flat_color = HuniColorRefRGB;
			temp_sky_color = HuniColorAmbiRGB;
			// Friend colors come from stored data. Alpha is forced to 1 so the pet is drawn fully
			// opaque.
			temp_normal_color.a = 1.0f;
			temp_flat_color.a = 1.0f;
			temp_sky_color.a = 1.0f;
			HuniColorBaseRGB = temp_normal_color;
			HuniColorRefRGB = temp_flat_color;
			HuniColorAmbiRGB = temp_sky_color;
			// Friends get no preset color number. ChangeColor already refuses to recolor a pet
			// that is not the origin.
			color_no_ = HuniColor.MAX;
			this.SetColor( HuniColorBaseRGB, HuniColorRefRGB, HuniColorAmbiRGB);

			SetScale ((int)scale_level_);
				
		}
		// Applies the face for whatever emotion was restored (Sleep for a new pet).
		SetEmotionDefFace (this.emotion_);
		// A restored WaitPlace emotion becomes Plesure. WaitPlace is set again only when
		// OnTriggerEnter fires.
		if (this.emotion_ == Emotion.WaitPlace) {
			ChangeEmotion (Emotion.Plesure);
		}
		// The effect follows this transform through parent_pos_ and stays stopped until the sleep
		// handler plays it.
		this.zzz_effect_ = this.PlayEffect (EffectType.Zzz);
		this.zzz_effect_.parent_pos_ = this.transform;
		this.zzz_effect_.Stop ();
	}
	protected override void update()
	{
		this.UpdateState ();
	}

	protected override void lastUpdate()
	{
	}

	protected override void fixedUpdate()
	{
	}

	/// <summary>
	/// Mirrors start. The origin pet pushes a snapshot to the static list, and a friend writes its
	/// emotion, color and timers into global memory at slot mem_id_.
	/// </summary>
	void OnDestroy()
	{
		if (this.origin_ == true) {
			SetHuniMem ();
		} else {
			Common.GlobalWork.SetFriendMemList(this.mem_id_, (int)this.emotion_, (int)this.color_no_, (float)this.sleep_timer_, (float)this.active_timer_);
		}
	}
	/// <summary>
	/// Maps the tags oyatsu00..oyatsu04 to 0..4, or -1 for any other tag. onCollisionEnter uses it
	/// to ignore oyatsu contacts.
	/// </summary>
	private int CheckOyatsuNo(Collision collision)
	{
		if( collision.gameObject.CompareTag("oyatsu00") ){
			return 0;
		}
		else if( collision.gameObject.CompareTag("oyatsu01") ){
			return 1;
		}
		else if( collision.gameObject.CompareTag("oyatsu02") ){
			return 2;
		}
		else if( collision.gameObject.CompareTag("oyatsu03") ){
			return 3;
		}
		else if( collision.gameObject.CompareTag("oyatsu04") ){
			return 4;
		}
		return -1;
	}
	/// <summary>
	/// Same mapping for block00..block04. onCollisionStay acts only on these.
	/// </summary>
	private int CheckBlockNo(Collision collision)
	{
		if( collision.gameObject.CompareTag("block00") ){
			return 0;
		}
		else if( collision.gameObject.CompareTag("block01") ){
			return 1;
		}
		else if( collision.gameObject.CompareTag("block02") ){
			return 2;
		}
		else if( collision.gameObject.CompareTag("block03") ){
			return 3;
		}
		else if( collision.gameObject.CompareTag("block04") ){
			return 4;
		}
		return -1;
	}
	/// <summary>
	/// Reports false only while jumping, so the base class's bound behaviour is off during Jump and
	/// BackRotJump.
	/// </summary>
	protected override bool boundEnabled()
	{
		switch (this.state_) {
		case State.Jump:
		case State.BackRotJump:
			return false;
		}
		return true;
	}
	/// <summary>
	/// Scores flicks that end in an impact: pleasure reactions and notes while the emotion is
	/// Plesure, and impact sounds in any emotion.
	/// </summary>
	protected override void onCollisionEnter( Collision collision )
	{
		// Once FrameHitFlag is set, further contacts are ignored.
		if (FrameHitFlag == true) {
			return;
		}
		// Touching an oyatsu is not an impact.
		int no = this.CheckOyatsuNo (collision);
		if (no >= 0) {
			return;
		}
		bool block_bound = false;
		bool flic_enable = false;
		// Only objects other than the floor and other pets count. A hit counts if the pet itself
		// was flung faster than 10 without walking, or if the other rigidbody moves faster than 1.
		if( collision.gameObject.CompareTag("bg") == false &&
			collision.gameObject.CompareTag("huni") == false )
		{
			if( (this.LastVelocity.magnitude > 10.0f) &&
				this.walking_flag_ == false )
			{
				flic_enable = true;
			}
			if( collision.rigidbody != null ){
				if( collision.rigidbody.velocity.magnitude > 1.0f  ){
					flic_enable = true;
				}
			}
		}
		bool enable_plesure = true;
        if (emotion_ != Emotion.Plesure) {
            enable_plesure = false;
		}

		// While a finger holds the pet, contacts are never scored as flicks.
		if( this.IsExistValidTouchInfo() == true ){
			flic_enable = false;
		}

		// Example: impacts 1 to 4 give Plesure (1 note each). The 5th gives Plesure2 (5 notes) and
		// the count restarts from 0. Both reactions need the Plesure emotion, but the sound plays
		// regardless.
		if (flic_enable == true) {
			this.hit_combo_cnt_++;
			if (this.hit_combo_cnt_ >= 5) {
				this.hit_combo_cnt_ = 0;
                if (block_bound == true) {
                    if (enable_plesure == true) {
                        this.SetReaction(Reaction.Plesure2);
                    }
                } else {
                    if (enable_plesure == true) {
                        this.SetReaction(Reaction.Plesure2);
                    }
                }
            } else {
                if (block_bound == true) {
                    if (enable_plesure == true) {
                        this.SetReaction(Reaction.Plesure2);
                    }
                } else {
                    if (enable_plesure == true) {
                        this.SetReaction(Reaction.Plesure);
                    }
                }
            }
			// A non-flick impact still makes a thud when the pet was moving faster than 10.
			this.PlaySE( ESEId.SEID_004 );
		} else {
			if( LastVelocity.magnitude > 10.0f ){
				this.PlaySE( ESEId.SEID_003 );
			}
		}
	}
	protected override void onCollisionExit( Collision collision )
	{
	}
	/// <summary>
	/// Pushes the pet along blocks it rests against, so it slides off instead of settling on them.
	/// </summary>
	protected override void onCollisionStay( Collision collision )
	{
		//歩いてるときは押し戻ししない（めり込み分を踏み越えてしまうため）
		if (this.walking_flag_ == true) {
			return;
		}
		
		// Only tagged blocks with a non-kinematic rigidbody push. Static or kinematic blocks and
		// any other object return early.
		int block_no = this.CheckBlockNo (collision);
		if (block_no < 0) {
			return;
		}
		bool block_bound = true;
		if (collision.rigidbody == null) {
			block_bound = false;
		} else {
			if (collision.rigidbody.isKinematic == true) {
				block_bound = false;
			}
		}

		if (block_bound == false) {
			return;
		}
		foreach (ContactPoint contact in collision.contacts) {
			Vector3 tgt_up = new Vector3 (0.0f, 1.0f, 0.0f);
			// cross is horizontal and perpendicular to the contact normal. cv lies in the contact
			// plane, and cv2 is the horizontal part of the normal.
			Vector3 cross = Vector3.Cross (tgt_up, contact.normal);
			Vector3	cv = Vector3.Cross (cross, contact.normal);
			Vector3	cv2 = Vector3.Cross (cross, tgt_up);
			cv *= 1.0f;
			
			// Push only when the contact-plane vector is not against the current velocity.
			// Example: a vertical wall with normal (1,0,0) gives cross (0,0,-1), cv (0,-1,0) and
			// cv2 (1,0,0). The pet gains 1 unit of downward speed when it is not rising, and
			// angular velocity (0,0,-16). A flat top with normal (0,1,0) makes cross zero, so
			// nothing is added.
			if (Vector3.Dot (cv, this.GetComponent<Rigidbody> ().velocity) >= 0.0f) {
				this.GetComponent<Rigidbody> ().velocity += cv;
				
				Vector3 at;
				at = cross;
				// scale is the dot of the normal with its horizontal part. It is larger on steep
				// faces and zero on flat ones, so the tipping torque grows with the slope.
				float scale = Vector3.Dot (contact.normal, cv2);
				at *= scale;
				this.GetComponent<Rigidbody> ().angularVelocity += at * 16.0f;
			}
		}
	}
	/// <summary>
	/// Entering any trigger puts the pet in WaitPlace. Leaving one returns it to Plesure.
	/// </summary>
	void OnTriggerEnter( Collider collision )
	{
		this.ChangeEmotion (Emotion.WaitPlace);
	}
	void OnTriggerExit( Collider collision )
	{
		this.ChangeEmotion (Emotion.Plesure);
	}

	/// <summary>
	/// Finds the displayed friend among the global friend slots and copies its scale, colors and
	/// saved memory. When no slot matches, mem_id_ and the other fields keep their previous values.
	/// </summary>
	private void SetFriendParam()
	{
		int d_f_max = Common.GlobalWork.friendListMax;
		dispFriend d_f = SystemManager.GetDispFriend();
		int d_id = d_f.GetDisplayFriendIndex();
		for (int loop = 0; loop < d_f_max; loop++) {
			FriendData friend_data = Common.GlobalWork.GetFriendListData(loop);
			if (friend_data == null) {
				continue;
			} else {
				// Matches by friend id, but memory is addressed by slot index (loop). OnDestroy
				// writes back to the same slot through mem_id_.
				if (friend_data.id == d_id) {
					this.mem_id_ = loop;
					this.scale_level_ = (HuniScale)friend_data.fdata.scale;
					this.HuniColorAmbiRGB = friend_data.fdata.RGBColor(friend_data.fdata.ambi_color);
					this.HuniColorBaseRGB = friend_data.fdata.RGBColor(friend_data.fdata.base_color);
					this.HuniColorRefRGB = friend_data.fdata.RGBColor(friend_data.fdata.ref_color);
					// Memory for the slot is read without a null check, so each listed friend is
					// expected to have a memory entry.
					HuniMem t_hunimem = Common.GlobalWork.GetFriendMemList(this.mem_id_);
					this.emotion_ = t_hunimem.emotion_;
					this.color_no_ = t_hunimem.color_no_;
					this.active_timer_ = (CTimer)t_hunimem.active_timer_;
					this.sleep_timer_ = (CTimer)t_hunimem.sleep_timer_;
					break;
				}
			}
		}
		return;	
	}

	protected override bool input_tap_enable()
	{
		return true;
	}
	/// <summary>
	/// True for every emotion except Sad. The input pull check below uses the same set.
	/// </summary>
	protected override bool input_flic_enable()
	{
		if (emotion_ == Emotion.Angry) {
			return true;
		}
		if (emotion_ == Emotion.Plesure) {
			return true;
		}
		if (emotion_ == Emotion.Sleep) {
			return true;
		}
		if (emotion_ == Emotion.Oyatsu) {
			return true;
		}
		if (emotion_ == Emotion.Normal) {
			return true;
		}
		if (emotion_ == Emotion.WaitPlace) {
			return true;
		}
		return false;
	}
	protected override bool input_pull_enable()
	{
		if (emotion_ == Emotion.Angry) {
			return true;
		}
		if (emotion_ == Emotion.Plesure) {
			return true;
		}
		if (emotion_ == Emotion.Sleep) {
			return true;
		}
		if (emotion_ == Emotion.Oyatsu) {
			return true;
		}
		if (emotion_ == Emotion.Normal) {
			return true;
		}
		if (emotion_ == Emotion.WaitPlace) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Pushing is only accepted while Plesure. That is the only emotion whose handler turns a push
	/// into Crushed.
	/// </summary>
	protected override bool input_push_enable()
	{
		if (emotion_ != Emotion.Plesure) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// A flick along the camera's Z axis gets larger multipliers (60 and 90 instead of 32.3 and
	/// 34.5) and a stronger reaction. Resetting the combo makes the impacts that follow count from
	/// zero.
	/// </summary>
	protected override void onFliced( bool flicIsCameraZ, out float angularVelAddScale, out float velAddScale )
	{
		if (flicIsCameraZ == true) {
			angularVelAddScale = 60.0f;
			velAddScale = 90.0f;
			this.SetReaction (Reaction.Plesure3);
		} else {

			angularVelAddScale = 32.3f;
			velAddScale = 34.5f;
			this.SetReaction (Reaction.Plesure);
		}
		this.hit_combo_cnt_ = 0;
	}
	/// <summary>
	/// Tap sound per emotion. A sleeping pet stays silent, and an angry one repeats its sound with
	/// only an 11% chance (≤ 10 out of 0..99).
	/// </summary>
	protected override void onTaped()
	{
		switch (emotion_) {
		case Emotion.Normal:
			PlaySE (ESEId.SEID_007_a);
			break;
		case Emotion.Sleep:
			break;
		case Emotion.Angry:
			PlaySE3 (ESEId.SEID_010_a, 10);
			break;
		default:
			PlaySE (ESEId.SEID_006_a);
			break;
		}
	}
	/// <summary>
	/// A pet being patted is easier to lift: pulling starts from 5 instead of the base threshold.
	/// </summary>
	protected override float GetPullStartMinVelocity()
	{
		if( this.state_ == State.Pated ){
			return 5.0f;
		}
		return base.GetPullStartMinVelocity();
	}

	enum State {
		Normal,
		SeekCamera,
		Walk,
		WalkToCenter,
		WalkToTouch,
		Pulled,
		Crushed,
		RecoverRot,
		RotToCamera,
		RotToTgt,
		RotToTgtNormal,
		Pated,
		Plesure,
		Doyaa,
		PlesureFootwork,
		Jump,
		BackRotJump,
		RotToSideL,
		RotToSideR,
		Sleepy,
	}
	/// <summary>
	/// Every state change goes through here. It resets the per-state timers, tap windows, counters,
	/// pull request and physics constraints. emotion_, seek_camera_state_, hit_combo_cnt_ and the
	/// jump or roll strengths are left alone.
	/// </summary>
	private void ChangeState( State state )
	{
		this.state_ = state;
		this.timer_ = (CTimer)0.0f;
		this.lc_state_ = 0;
		this.stay_timer_ = (CTimer)0.0f;
		this.pull_req_ = false;
		// WalkCommon freezes rotation, so leaving any state must release it. Otherwise the pet
		// could not tumble after a walk.
		this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		this.none_play_timer_ = (CTimer)0.0f;
		this.pat_combo_ = 0;
		this.tap_l_timer_ = (CTimer)0.0f;
		this.tap_r_timer_ = (CTimer)0.0f;
		this.tap_top_timer_ = (CTimer)0.0f;
		this.tap_bottom_timer_ = (CTimer)0.0f;
		this.sleep_tap_cnt_ = 0;
		this.oyatsu_eat_timer_ = (CTimer)0.0f;
		this.common_effect_timer_ = (CTimer)0.0f;
	}
	
	/// <summary>
	/// Spawns oyatsu number no at the pet's position with a huni_oyatsu component. It returns
	/// without effect or sound when the resource is missing or is not a GameObject.
	/// </summary>
	private void CreateOyatsu( int no )
	{
		Object temp_res = SystemManager.GetIO().GetObj( EResource.OYATSU, (uint)no );
		if (temp_res == null) {
			return;
		}
		GameObject temp_obj = Instantiate(temp_res) as GameObject;
		if (temp_obj == null) {
			return;
		}
		huni_oyatsu temp_oyatsu = temp_obj.AddComponent<huni_oyatsu>();
		temp_oyatsu.oyatsu_no_ = no;
		temp_oyatsu.transform.position = this.transform.position;
		this.PlayEffect( EffectType.OyatsuAppear );
		this.PlaySE( ESEId.SEID_014 );
	}
	enum EffectType{
		Note,
		Heart,
		Angry,
		Sweat,
		Sad,
		OyatsuAppear,
		OyatsuGet,
		Zzz,
		Exclamation,
	}
	/// <summary>
	/// Spawns an auto-destroying effect at the pet and turns it toward the camera on the horizontal
	/// plane.
	/// </summary>
	private EffectControl	PlayEffect( EffectType no )
	{
		GameObject temp_res = SystemManager.GetIO().GetObj( EResource.EFFECT, (uint)no ) as GameObject;
		GameObject temp_obj = Instantiate(temp_res);
		EffectControl temp_effect = temp_obj.AddComponent<EffectControl>();
		temp_effect.transform.position = this.transform.position;

		// The camera direction is flattened to y = 0 before normalizing, so effects turn only
		// around the vertical axis.
		Vector3 camera_pos = camera_script_base.GetPosition ();
		camera_pos -= this.transform.position;
		camera_pos.y = 0.0f;
		
		camera_pos.Normalize ();

		Vector3 tgt_up = new Vector3(0.0f, 1.0f, 0.0f);
		Quaternion temp_rot = Quaternion.LookRotation ( camera_pos, tgt_up );
		// The camera-facing yaw is applied on top of the prefab's own rotation, keeping any tilt
		// authored into the effect.
		temp_effect.transform.rotation = temp_rot * temp_effect.transform.rotation;
			
		// Callers may ignore the returned control, since the effect removes itself.
		temp_effect.m_bAutoDestroy = true;

		return temp_effect;
	}
	/// <summary>
	/// Plays when a roll of 0..99 is ≤ r. r = 30 gives 31%, r = 10 gives 11%, and r = 100 always
	/// plays.
	/// </summary>
	private void PlaySERand( ESEId id, int r )
	{
		int t = Random.Range( 0, 100 );
		if( t > r ){
			return;
		}
		PlaySE2 (id);
	}
	/// <summary>
	/// Default throttled play using the se_div_rd chance.
	/// </summary>
	private void PlaySE( ESEId id )
	{
		PlaySE3 (id, se_div_rd);
	}
	/// <summary>
	/// A repeat of the last sound id within the se_timer_ window becomes a random play with chance
	/// r. Any other id plays outright, subject to PlaySE2's own checks.
	/// </summary>
	private void PlaySE3( ESEId id , int r)
	{
		if (this.last_id_ == id && this.se_timer_ != 0.0f) {
			PlaySERand (id,r);
			return;
		}
		PlaySE2 (id);
	}
	/// <summary>
	/// Plays a sound with random variants on a single voice. Impact sounds 001–004 bypass that
	/// voice and leave the throttle state untouched.
	/// </summary>
	private void PlaySE2( ESEId id )
	{
		// No sound while the IO layer reports a pending request. ChangeFace follows the same rule.
		if( SystemManager.GetIO().RequestExist() == true ){
			return;
		}
		// se_id is captured before the variant remap, so the throttle key is the requested base
		// id. Example: SEID_006_a may play as SEID_006_c, but last_id_ records SEID_006_a.
		ESEId se_id = id;
		switch (id) {
		case ESEId.SEID_010_b:
			se_id = ESEId.SEID_010_a;
			break;
		}

		// For non-impact sounds, a sound that is still playing wins and the new request is
		// dropped. The one exception is the SEID_012_d sleep loop, which is stopped so the new
		// sound can play.
		switch (id) {
		case ESEId.SEID_001:
		case ESEId.SEID_002:
		case ESEId.SEID_003:
		case ESEId.SEID_004:
			break;
		default:
			if (this.audio_ != null) {
				if (this.audio_.isPlaying == true) {
					bool stop = false;
					// last_id_ identifies what audio_ is playing, because both are set together
					// below.
					switch(this.last_id_)
					{
					case ESEId.SEID_012_d://待機音
						stop = true;
						break;
					}
					if (stop == true) {
						this.audio_.Stop ();
					} else {
						return;
					}
				}
				this.audio_ = null;
			}
			break;
		}
		
		// Variant pick. Range(0,5) yields 0..4, and 0 keeps the _a sound, so each of five variants
		// has 20%. SEID_009_a picks among four at 25% each, SEID_010_a and SEID_013_a flip a coin,
		// SEID_010_b splits b, c and e into thirds, and SEID_012_a always becomes SEID_012_c.
		switch (id) {
		case ESEId.SEID_006_a:
			switch(Random.Range( 0, 5 ))
			{
			case 1:
				id = ESEId.SEID_006_b;
				break;
			case 2:
				id = ESEId.SEID_006_c;
				break;
			case 3:
				id = ESEId.SEID_006_d;
				break;
			case 4:
				id = ESEId.SEID_006_e;
				break;
			}
			break;
		case ESEId.SEID_007_a:
			switch(Random.Range( 0, 5 ))
			{
			case 1:
				id = ESEId.SEID_007_b;
				break;
			case 2:
				id = ESEId.SEID_007_c;
				break;
			case 3:
				id = ESEId.SEID_007_d;
				break;
			case 4:
				id = ESEId.SEID_007_e;
				break;
			}
			break;
		case ESEId.SEID_008_a:
			switch(Random.Range( 0, 5 ))
			{
			case 1:
				id = ESEId.SEID_008_b;
				break;
			case 2:
				id = ESEId.SEID_008_c;
				break;
			case 3:
				id = ESEId.SEID_008_d;
				break;
			case 4:
				id = ESEId.SEID_008_e;
				break;
			}
			break;
		case ESEId.SEID_009_a:
			switch(Random.Range( 0, 4 ))
			{
			case 1:
				id = ESEId.SEID_009_b;
				break;
			case 2:
				id = ESEId.SEID_009_c;
				break;
			case 3:
				id = ESEId.SEID_009_d;
				break;
			}
			break;
		case ESEId.SEID_010_a:
			if (Random.Range (0, 2) == 0) {
				id = ESEId.SEID_010_d;
			}
			break;
		case ESEId.SEID_010_b:
			switch(Random.Range( 0, 3))
			{
			case 1:
				id = ESEId.SEID_010_c;
				break;
			case 2:
				id = ESEId.SEID_010_e;
				break;
			}
			break;
		case ESEId.SEID_011_a:
			switch(Random.Range( 0, 5 ))
			{
			case 1:
				id = ESEId.SEID_011_b;
				break;
			case 2:
				id = ESEId.SEID_011_c;
				break;
			case 3:
				id = ESEId.SEID_011_d;
				break;
			case 4:
				id = ESEId.SEID_011_e;
				break;
			}
			break;
		case ESEId.SEID_012_a:
			id = ESEId.SEID_012_c;
			break;
		case ESEId.SEID_013_a:
			if (Random.Range (0, 2) == 0) {
				id = ESEId.SEID_013_b;
			}
			break;

		}

		AudioSource source = SystemManager.GetSoundManager ().PlaySE (id);

		// Only non-impact sounds take over audio_ and restart the repeat window at se_timer_max_.
		switch (id) {
		case ESEId.SEID_001:
		case ESEId.SEID_002:
		case ESEId.SEID_003:
		case ESEId.SEID_004:
			break;
		default:
			this.audio_ = source;
			this.last_id_ = se_id;
			this.se_timer_ = (CTimer)se_timer_max_;
			break;
		}
	}
	/// <summary>
	/// Recolors and saves the RGB values for the origin pet only. Callers store the color number
	/// separately with SetHuniColor.
	/// </summary>
	private void ChangeColor( HuniColor color )
	{
		if (this.origin_ == false) {
			return;
		}
		this.SetColor (color);
		SaveHuniColor ();
	}
	private void SaveHuniColor()
	{
		SaveData save = SystemManager.GetSaveData();
		save.SetHuniBaseColorRGB (this.HuniColorBaseRGB);
		save.SetHuniRefColorRGB (this.HuniColorRefRGB);
		save.SetHuniAmbiColorRGB (this.HuniColorAmbiRGB);
	}

	enum FaceType{
		Normal,
		Plesure,
		Happy,
		Discourage,
		Surprise,
		Anger,
		Pain,
		Flurry,
		Desperate,
		Plesure2,
		Doyaa,
		Sleep,
		Eat,
		Love,
		Gohan,
		Sleepy,
		Kitaa,
		Anger2,
		Happy2,
		Normal2,
		Flurry2,
		Plesure3,
		Love2,
		Love3,
	}
	/// <summary>
	/// Swaps the face material on every child renderer tagged "face" and keeps the reaction face
	/// for timer before UpdateFace restores the default.
	/// </summary>
	private void ChangeFace( FaceType no , float timer )
	{
		if (SystemManager.GetIO ().RequestExist () == true) {
			return;
		}
		// Repeated requests are ignored. Handlers that call this every frame therefore do not
		// reroll variants or reload materials.
		if( this.current_face_no_ == no ){
			return;
		}
		// A hungry pet shows only the Discourage face.
		if (this.hungry_flag == true && no != FaceType.Discourage) {
			return;
		}

		// The requested type and hold time are recorded before the variant swap. Requesting Anger
		// twice is treated as a repeat even if the first call showed Anger2.
		this.current_face_no_ = no;
		this.current_face_timer_ = (CTimer)timer;
		

		// Range(0,2) gives a 50% chance of the alternate face for Anger, Happy, Normal, Flurry and
		// Plesure2.
		int t = UnityEngine.Random.Range (0,2);

		
		if (t == 0) {
			switch (no) {
			case FaceType.Anger:
				no = FaceType.Anger2;
				break;
			case FaceType.Happy:
				no = FaceType.Happy2;
				break;
			case FaceType.Normal:
				no = FaceType.Normal2;
				break;
			case FaceType.Flurry:
				no = FaceType.Flurry2;
				break;
			case FaceType.Plesure2:
				no = FaceType.Plesure3;
				break;
			}
		}

		
		// Love becomes Love2, Love3 or stays Love, one third each.
		t = UnityEngine.Random.Range (0, 3);
		switch (no) {
		case FaceType.Love:
			if (t == 0) {
				no = FaceType.Love2;
			} else if (t == 1) {
				no = FaceType.Love3;
			}
			break;
		}
		
		// The material is instantiated so that the CMY tint is applied to this pet's copy and not
		// to the shared resource.
		Object temp_res = SystemManager.GetIO().GetObj( EResource.FACE_MATERIAL, (uint)no );
		Material temp_material = Instantiate (temp_res) as Material;

		this.SetColorCMY (temp_material, false);
				
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in renderers) {
			if (rend.CompareTag ("face") == true) {
				// Reading rend.material yields a per-renderer instance in Unity. It is destroyed
				// before the replacement is assigned, so old face materials do not accumulate.
				Destroy (rend.material);
				rend.material = temp_material;
			}
			// Every child renderer is retinted, not only the face renderers.
			this.SetColorCMY (rend.material, false);
		}
	}
	private void ChangeFace( FaceType no )
	{
		ChangeFace (no, 1.0f);
	}
	/// <summary>
	/// When the reaction face's hold time runs out, the emotion's default face returns. If
	/// hungry_cnt_ is above 10, the pet instead becomes hungry and plays the Sad reaction.
	/// </summary>
	private void UpdateFace()
	{
		if (this.current_face_timer_ != 0.0f) {
			this.current_face_timer_--;
			if (this.current_face_timer_ == 0.0f) {
				if (hungry_cnt_ > hungry_cnt_max_) {
					hungry_flag = true;
					SetReaction (Reaction.Sad);
				} else {
				SetEmotionDefFace (this.emotion_);
				}
			}
		}
	}
	/// <summary>
	/// Adds num to the saved score and spawns one Note effect per point. Pets other than the origin
	/// neither score nor show notes.
	/// </summary>
	private void AddNote( int num )
	{
		if (this.origin_ == false) {
			return;
		}
		int d_s = SystemManager.GetSaveData ().GetScore ();
		d_s += num;
		SystemManager.GetSaveData ().SetScore (d_s);
		int i = 0;
		for (i = 0; i < num; i++) {
			PlayEffect(EffectType.Note);
		}
	}
	
	public enum Emotion{
		Normal,
		Plesure,
		Sad,
		Angry,
		Sleep,
		Oyatsu,
		WaitPlace,
	}
	/// <summary>
	/// Default face per emotion. UpdateFace falls back to it after each reaction face expires.
	/// </summary>
	private void SetEmotionDefFace( Emotion emotion )
	{
		switch (emotion) {
		case Emotion.Normal:
			ChangeFace( FaceType.Normal );
			break;
		case Emotion.Plesure:
			ChangeFace( FaceType.Plesure );
			break;
		case Emotion.Sad:
			ChangeFace( FaceType.Discourage );
			break;
		case Emotion.Angry:
			ChangeFace( FaceType.Anger );
			break;
		case Emotion.Sleep:
			ChangeFace( FaceType.Sleep );
			break;
		case Emotion.Oyatsu:
			ChangeFace( FaceType.Gohan );
			break;
		case Emotion.WaitPlace:
			ChangeFace( FaceType.Love );
			break;
		}
	}
	/// <summary>
	/// Sets the emotion, restarts emotion_timer_ and shows the default face. For the origin pet,
	/// turning Angry also shows the HUD message.
	/// </summary>
	private void ChangeEmotion( Emotion emotion )
	{
		this.emotion_ = emotion;
		this.emotion_timer_ = (CTimer)0.0f;
		SetEmotionDefFace (this.emotion_);
		if ((emotion == Emotion.Angry) && origin_) {
			mainGame_director.ReqMsgShow (huni_hud.EInfoMsg.HUNI_ANGRY);
		}
	}

	enum Reaction{
		None,
		Plesure,
		Plesure_NoneSe,
		Plesure2,
		Plesure3,
		Happy,
		Sad,
		Angry,
		Flurry,
		Pain,
		OyatsuKitaa,
		Doyaa,
		Sleepy,
		Love,
	}
	private void SetReaction( Reaction reaction )
	{
		SetReaction (reaction, se_div_rd);
	}
	private void SetReactionRandSe( Reaction reaction, int r )
	{
		SetReaction (reaction, r);
	}
	/// <summary>
	/// Plays a reaction's face, effect, notes and sound. r is the repeat chance passed on to
	/// PlaySE3.
	/// </summary>
	private	void	SetReaction( Reaction reaction, int r )
	{
		// While angry, or with an angry request pending, the three pleasure reactions are dropped
		// entirely: no notes, face or sound. Plesure3 is not filtered.
		if ((emotion_ == Emotion.Angry)||(angry_req_ == true)) {
			switch (reaction) {
			case Reaction.Plesure:
				return;
			case Reaction.Plesure_NoneSe:
				return;
			case Reaction.Plesure2:
				return;
			}
		}

		ESEId se = ESEId.MAX;
		reaction_ = reaction;
		switch (reaction_) {
		case Reaction.Plesure:
			AddNote(1);
			ChangeFace( FaceType.Plesure );
			se = ESEId.SEID_006_a;
			break;
		case Reaction.Plesure_NoneSe:
			AddNote(1);
			ChangeFace( FaceType.Plesure );
			break;
		case Reaction.Plesure2:
			AddNote(5);
			ChangeFace( FaceType.Plesure2 );
			se = ESEId.SEID_007_a;
			break;
		case Reaction.Plesure3:
			AddNote(1);
			ChangeFace( FaceType.Plesure );
			se = ESEId.SEID_007_a;
			break;
		case Reaction.Happy:
			PlayEffect( EffectType.Heart );
			ChangeFace( FaceType.Happy );
			se = ESEId.SEID_006_a;
			break;
		case Reaction.Sad:
			PlayEffect( EffectType.Sad );
			ChangeFace( FaceType.Discourage );
			se = ESEId.SEID_008_a;
			break;
		case Reaction.Angry:
			PlayEffect( EffectType.Angry );
			ChangeFace( FaceType.Anger );
			se = ESEId.SEID_010_b;
			break;
		case Reaction.Flurry:
			PlayEffect( EffectType.Sweat );
			ChangeFace( FaceType.Flurry );
			se = ESEId.SEID_009_a;
			break;
		case Reaction.Pain:
			ChangeFace( FaceType.Pain );
			se = ESEId.SEID_011_a;
			break;
		case Reaction.OyatsuKitaa:
			PlayEffect( EffectType.Exclamation );
			ChangeFace( FaceType.Kitaa );
			se = ESEId.SEID_007_a;
			break;
		case Reaction.Doyaa:
			AddNote(5);
			ChangeFace( FaceType.Doyaa );
			se = ESEId.SEID_007_a;
			break;
		case Reaction.Sleepy:
			PlayEffect( EffectType.Angry );
			ChangeFace( FaceType.Sleepy );
			se = ESEId.SEID_010_a;
			break;
		case Reaction.Love:
			PlayEffect( EffectType.Heart );
			ChangeFace( FaceType.Love );
			se = ESEId.SEID_006_a;
			break;
		}
		if (se != ESEId.MAX) {
			PlaySE3 (se, r);
		}
	}

	/// <summary>
	/// Cross-fades only when the clip changes, so calling this every frame is cheap. The run clip's
	/// speed is reset to 2 after each change.
	/// </summary>
	private void ChangeMotion( string name )
	{
		if (this.current_motion_name_ == name) {
			return;
		}
		GetComponent<Animation> ().CrossFade (name);
		this.current_motion_name_ = name;

		GetComponent<Animation> () ["run_00_loop"].speed = 2.0f;
	}

	/// <summary>
	/// Same as above with an explicit fade time. The jumps pass 0 to switch clips at once.
	/// </summary>
	private void ChangeMotion( string name, float time )
	{
		if (this.current_motion_name_ == name) {
			return;
		}

		GetComponent<Animation> ().CrossFade (name, time);
		this.current_motion_name_ = name;

		GetComponent<Animation> () ["run_00_loop"].speed = 2.0f;
	}

	/// <summary>
	/// Returns the finger that has been held still for more than 0.16 at a point that maps onto the
	/// touch plane, or -1. It looks only while landed and not currently grabbed.
	/// </summary>
	int	CheckWalkToTouch()
	{
		if (this.IsLanding == true && this.IsExistValidTouchInfo() == false ) {
			List<CHuniInput.CHuniInputData> input_data = input_.GetInputData();
			foreach(CHuniInput.CHuniInputData input in input_data ){
				
				// The first qualifying finger in input order wins. Fingers that do not map onto
				// the plane are skipped.
				if( input.timer_ > 0.16f && input.moved_ == false ){
					Vector3 tgt;
					if( this.CalcTouchPlanePos( out tgt, input.position_.x, input.position_.y ) == false ){
						continue;
					}
					return input.finger_id_;
				}
			}
		}
		return -1;	
	}
	/// <summary>
	/// True when untouched for at least 0.2, nearly at rest (speed and spin both under 1) and
	/// tilted, with up·Y &lt; 0.98 (more than about 11.5°).
	/// </summary>
	private bool	CheckRecoverRot()
	{
		if( this.NoneTouchTimerValue < 0.2f ){
			return false;
		}
		if (GetComponent<Rigidbody> ().velocity.magnitude < 1.0f) {
			if (GetComponent<Rigidbody> ().angularVelocity.magnitude < 1.0f) {
				Vector3 tgt_up = new Vector3(0.0f, 1.0f, 0.0f);
				float d = Vector3.Dot (tgt_up , transform.up);
				// 0.98 is the cosine of about 11.5°, so small wobbles do not trigger a recovery.
				if (d < 0.98f) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// True when untouched for at least 0.2, nearly at rest and facing more than about 14° away
	/// from the camera (horizontal dot &lt; 0.97).
	/// </summary>
	private bool	CheckRotToCamera()
	{
		if( this.NoneTouchTimerValue < 0.2f ){
			return false;
		}
		if (GetComponent<Rigidbody> ().velocity.magnitude < 1.0f) {
			if (GetComponent<Rigidbody> ().angularVelocity.magnitude < 1.0f) {
				Vector3 camera_vec = camera_script_base.GetPosition () - this.transform.position;
				camera_vec.y = 0.0f;
				camera_vec.Normalize ();	
				float d = Vector3.Dot (transform.forward, camera_vec);
				if (d < 0.97f) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Puts the pet to sleep once active_timer_ has run out. The HUD message is shown for the
	/// origin pet only. Returns whether it switched.
	/// </summary>
	private bool	CheckSleep()
	{
		if (this.active_timer_ == 0.0f) {
			this.ChangeEmotion (Emotion.Sleep);
			this.ChangeState (State.Normal);
			if (this.origin_) {
				mainGame_director.ReqMsgShow (huni_hud.EInfoMsg.SLEEP);
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Ends sleep with a calm wake (Normal, 180 awake) after a full rest, or an angry wake (Angry
	/// plus the Sleepy reaction, 40 awake). It returns true on both paths.
	/// </summary>
	private bool	WakeUp()
	{
		
		// sleep_timer_ grows only while the emotion is Sleep, so this measures the current nap.
		if (this.sleep_timer_ >= sleep_timer_max_) {
			this.zzz_effect_.Stop ();
			this.PlayEffect (EffectType.Exclamation);
			this.PlaySE (ESEId.SEID_009_a);
			this.ChangeEmotion (Emotion.Normal);
			this.ChangeState (State.Normal);
			this.active_timer_ = (CTimer)active_timer_max_;
				
		} else {
			this.zzz_effect_.Stop ();
			this.ChangeEmotion (Emotion.Angry);
			this.SetReaction (Reaction.Sleepy);
			this.ChangeState (State.Normal);
			this.active_timer_ = (CTimer)active_timer_min_;
		}
			
		return true;
	}

	/// <summary>
	/// A Normal or Sad pet that is tapped or rotated by the player brightens to Plesure. Returns
	/// whether it reacted, so callers stop processing for this frame.
	/// </summary>
	private bool CheckNotice() {
        switch (this.emotion_) {
		case Emotion.Normal:
		case Emotion.Sad:
			break;
		default:
			return false;
		}
		if (this.tap_req_ == true) {
			this.PlayEffect (EffectType.Exclamation);
			this.ChangeEmotion (Emotion.Plesure);
			Vector3 camera_vec = camera_script_base.GetPosition () - this.transform.position;
			camera_vec.y = 0.0f;
			camera_vec.Normalize ();	
			float d = Vector3.Dot (transform.forward, camera_vec);
			// A dot below 0.5 means facing more than 60° from the camera, so the pet turns toward
			// it first.
			if (d < 0.5f) {
				this.ChangeState (State.RotToCamera);
			} else {
				this.ChangeState (State.Normal);
			}
			return true;
		}
		if (this.rotation_move_req_ == true) {
			this.PlayEffect (EffectType.Exclamation);
			this.ChangeEmotion (Emotion.Plesure);
			this.ChangeState (State.Normal);
			return true;
		}
		return false;
	}
	/// <summary>
	/// An active oyatsu switches the pet to Oyatsu, but only after more than 0.5 in the current
	/// state. This also stops the sleep effect.
	/// </summary>
	private bool CheckOyatsu() {
		if (this.timer_ > 0.5f) {
			huni_oyatsu.COyatsuInfo info = huni_oyatsu.GetOyatsuInfo();
			if (info.enable_ == true) {
				this.zzz_effect_.Stop ();
				this.ChangeEmotion (Emotion.Oyatsu);
				this.ChangeState (State.Normal);
				this.SetReaction (Reaction.OyatsuKitaa);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Steps the scale one level down, clamped at Minimum, and saves it. Example: already at
	/// Minimum, level − 1 is clamped back and nothing changes. Pets other than the origin are
	/// skipped.
	/// </summary>
	private void ScaleDown()
	{
		if (this.origin_ == false) {
			return;
		}
		int level = (int)scale_level_;
		level--;
		// The clamp uses the enum's numeric order, assuming the levels between Minimum and Maximum
		// are contiguous.
		if ((int)HuniScale.Minimum > level) {
			level = (int)HuniScale.Minimum;

		}
			
		SetScale (level);
		SaveHuniScale ();
	}
	private void ScaleUp()
	{
		if (this.origin_ == false) {
			return;
		}
		int level = (int)scale_level_;
		level++;
		if ((int)HuniScale.Maximum < level) {
			level = (int)HuniScale.Maximum;
		}
			
		SetScale (level);
		SaveHuniScale ();
	}
	private void ScaleDefault()
	{
		if (this.origin_ == false) {
			return;
		}
			
		SetScale ((int)HuniScale.Default);
		SaveHuniScale ();
	}

	private void SaveHuniScale()
	{
		SaveData save = SystemManager.GetSaveData();
		save.SetHuniScale ((int)scale_level_);
	}
	/// <summary>
	/// Per-frame driver. It advances the shared timers in a fixed order and then runs exactly one
	/// state handler.
	/// </summary>
	private void UpdateState()
	{
		this.timer_++;
		this.first_cnt_ += 1;
		this.emotion_timer_++;

		// Request flags are cleared before the handler runs, so a flag raised during a frame stays
		// true only until the next frame begins.
		rotation_move_req_ = false;
		this.tap_req_ = false;
		
		walking_flag_ = false;
		// Any airborne frame restarts landing_timer_, so the settle checks need an unbroken
		// stretch on the ground.
		if (this.IsLanding == true) {
			landing_timer_++;
		} else {
			landing_timer_ = (CTimer)0.0f;
		}
		// Counted down only while nonzero. CheckSleep acts when it reads 0.
		if (this.active_timer_ != 0.0f) {
			this.active_timer_--;
		}
		
		// While grabbed, the flick combo is cleared, so hits count only after release.
		if (this.IsExistValidTouchInfo() == false ) {
			this.unpulled_timer_++;
		} else {
			this.unpulled_timer_ = (CTimer)0.0f;
			this.hit_combo_cnt_ = 0;
		}

		// Any emotion other than Sleep zeroes sleep_timer_, so a nap must be continuous to reach
		// sleep_timer_max_.
		if (this.emotion_ == Emotion.Sleep) {
			this.sleep_timer_++;
		} else {
			this.sleep_timer_ = (CTimer)0.0f;
		}
		// The repeat window always ticks, whatever the state.
		this.se_timer_--;

        // Reaction faces expire before the handler runs. A handler can set a new face in the same
        // frame.
        UpdateFace();
		switch (this.state_) {
		case State.Normal:
			this.UpdateStateNormal ();
			break;				
		case State.Walk:
			this.UpdateStateWalk ();
			break;			
		case State.WalkToCenter:
			this.UpdateStateWalkToCenter ();
			break;	
		case State.WalkToTouch:
			this.UpdateStateWalkToTouch ();
			break;			
		case State.Pulled:
			this.UpdateStatePulled ();
			break;		
		case State.Crushed:
			this.UpdateStateCrushed ();
			break;
		case State.RecoverRot:
			this.UpdateStateRecoverRot ();
			break;
		case State.RotToCamera:
			this.UpdateStateRotToCamera ();
			break;
		case State.RotToTgt:
			this.UpdateStateRotToTgt ();
			break;
		case State.RotToTgtNormal:
			this.UpdateStateRotToTgtNormal ();
			break;
		case State.Pated:
			this.UpdateStatePated ();
			break;
		case State.SeekCamera:
			this.UpdateSeekCamera ();
			break;
		case State.Plesure:
			this.UpdatePlesure ();
			break;
		case State.Doyaa:
			this.UpdateDoyaa ();
			break;
		case State.Jump:
			this.UpdateJump ();
			break;
		case State.BackRotJump:
			this.UpdateBackRotJump ();
			break;
		case State.RotToSideL:
			this.UpdateRotToSideL ();
			break;
		case State.RotToSideR:
			this.UpdateRotToSideR ();
			break;
		case State.PlesureFootwork:
			this.UpdatePlesureFootwork ();
			break;
		case State.Sleepy:
			this.UpdateSleepy ();
			break;
		}
	}
	/// <summary>
	/// The Normal state has no behaviour of its own. It defers to the handler for the current
	/// emotion.
	/// </summary>
	private void UpdateStateNormal()
	{
		switch (this.emotion_) {
		case Emotion.Normal:
			this.UpdateStateNormal_Free ();
			break;				
		case Emotion.Plesure:
			this.UpdateStateNormal_Plesure ();
			break;			
		case Emotion.Sleep:
			this.UpdateStateNormal_Sleep ();
			break;		
		case Emotion.Angry:
			this.UpdateStateNormal_Angry ();
			break;
		case Emotion.Sad:
			this.UpdateStateNormal_Sad ();
			break;
		case Emotion.Oyatsu:
			this.UpdateStateNormal_Oyatsu ();
			break;
		case Emotion.WaitPlace:
			this.UpdateStateNormal_WaitPlace ();
			break;
		}
	}

	/// <summary>
	/// Angry idle. The checks run in order: sleep, oyatsu, patting (which can calm the pet),
	/// emotion expiry, tilt recovery, turning to the camera, and finally walking away from the
	/// camera.
	/// </summary>
	private void UpdateStateNormal_Angry()
	{
		ChangeMotion ("fw_00_loop_loop");
		CalcInput ();
		
		if (this.CheckSleep () == true) {
			return;
		}
		if (CheckOyatsu () == true) {
			return;
		}
		// Entry effect runs on the second update, with a 50% chance of the angry sound.
		if (this.timer_.GetCnt () == 2) {
			this.PlayEffect (EffectType.Angry);
			int r = UnityEngine.Random.Range (0, 100);
			if (r < 50) {
				this.PlaySE (ESEId.SEID_010_b);
			}
		}
		// More than 70 of stroke length on a landed pet starts Pated. There, each further 60
		// counts as a stroke.
		if (this.IsLanding == true && this.pat_len_ > 70.0f) {
			this.ChangeState (State.Pated);
			return;
		}
		// No return here. ChangeState zeroes timer_, so the walk-away test below cannot pass in
		// this frame, but the rotation checks still can.
		if (this.emotion_timer_ > 30.0f ) {
			this.ChangeEmotion( Emotion.Normal);
			this.ChangeState( State.Normal );
		}
		if( this.CheckRecoverRot() == true ){
			ChangeState( State.RecoverRot );
			return;
		}	
		if( this.IsLanding == true && this.NoneTouchTimerValue > 0.16f && this.landing_timer_ > 0.15f && this.CheckRotToCamera() == true ){
			ChangeState( State.RotToCamera );
			return;
		}	
		
		// After 4 calm seconds an angry pet walks away from the camera. The target is 40 units
		// from the camera along the camera-to-pet direction, plus a random offset of up to ±15 (r_
		// * 5) on x and z.
		if (this.timer_ > 4.0f && this.IsLanding == true && this.NoneTouchTimerValue > 0.16f && this.landing_timer_ > 0.15f) {
			if (GetComponent<Rigidbody> ().velocity.magnitude < 1.0f) {
				if (GetComponent<Rigidbody> ().angularVelocity.magnitude < 1.0f) {
					Vector3 e ;
					e = camera_script_base.GetPosition();
					e.y = 0.0f;
					e = transform.position - e;
					e.y = 0.0f;
					e.Normalize();
					e *= 40.0f;
					e += camera_script_base.GetPosition();
					e.y = 0.0f;
					this.walk_tgt_.Set( UnityEngine.Random.Range( -r_*5.0f, r_*5.0f ), 0.0f, UnityEngine.Random.Range( -r_*5.0f, r_*5.0f ) );
					this.walk_tgt_ += e;
					this.ChangeState( State.WalkToCenter );
					return;
				}
			}
		}						
	}

	/// <summary>
	/// Sad idle. It can fall asleep, be cheered up by a tap, or wander toward a random point near
	/// the world origin.
	/// </summary>
	private void UpdateStateNormal_Sad()
	{
		ChangeMotion ("fw_00_loop_loop");
		this.CalcInput ();
		if (this.CheckSleep () == true) {
			return;
		}
		if (CheckOyatsu () == true) {
			return;
		}
		// Entry effect with a 50% chance of the sad sound.
		if (this.timer_.GetCnt () == 1) {
			this.PlayEffect (EffectType.Sad);
			if (UnityEngine.Random.Range (0, 100) < 50) {
				PlaySE (ESEId.SEID_008_a);
			}
		}
		// A tap cheers the pet up. If it already faces the camera, it stays in Normal under the
		// new Plesure emotion and the rest of this handler still runs.
		if (this.tap_req_ == true) {
			this.PlayEffect (EffectType.Exclamation);
			this.ChangeEmotion (Emotion.Plesure);
			Vector3 camera_vec = camera_script_base.GetPosition () - this.transform.position;
			camera_vec.y = 0.0f;
			camera_vec.Normalize ();	
			float d = Vector3.Dot (transform.forward, camera_vec);
			if (d < 0.5f) {
				this.ChangeState (State.RotToCamera);
				return;
			}
		}
		// After more than 3 at rest, it wanders to a random point within x ±15 and z ±12 of the
		// world origin (r_ = 3).
		if (GetComponent<Rigidbody> ().velocity.magnitude < 1.0f) {
			if (GetComponent<Rigidbody> ().angularVelocity.magnitude < 1.0f) {
				if (this.stay_timer_ > 3.0f) {					
					this.PlaySE( ESEId.SEID_012_a );
					this.walk_tgt_.Set( UnityEngine.Random.Range( -r_*5.0f, r_*5.0f ), 0.0f, UnityEngine.Random.Range( -r_*4.0f, r_*4.0f ) );
					this.ChangeState( State.WalkToCenter );
					return;
				}
			}
		}
		// Thirty in Sad sends the pet to sleep. Zeroing active_timer_ keeps the sleep from being
		// cut short by CheckSleep.
		if (this.emotion_timer_ > 30.0f) {
			this.active_timer_ = (CTimer)0.0f;
			this.ChangeEmotion (Emotion.Sleep);
			this.ChangeState (State.Normal);
			if (this.origin_) {
				mainGame_director.ReqMsgShow (huni_hud.EInfoMsg.SLEEP2);
			}
			return;
		}
	}

	/// <summary>
	/// Oyatsu behaviour: walk to it, face it, eat for 3, then apply its effect and celebrate. Being
	/// lifted or losing the oyatsu interrupts it.
	/// </summary>
	private void UpdateStateNormal_Oyatsu()
	{
		this.CalcInput ();
		// A grab while airborne, or a pull request, moves to Pulled and keeps the Oyatsu emotion.
		if( ( this.IsLanding == false && this.IsExistValidTouchInfo() == true ) || this.pull_req_ == true ){
			this.PlaySE(ESEId.SEID_009_a);
			this.ChangeState( State.Pulled );
			return;
		}
		// Waits until settled before steering.
		if (this.landing_timer_ < 0.13f) {
			return;
		}
		huni_oyatsu.COyatsuInfo info = huni_oyatsu.GetOyatsuInfo();
		if (info.enable_ == false) {
			this.ChangeEmotion (Emotion.Normal);
			this.ChangeState (State.Normal);
			return;
		}
		
		// Farther than 7 it runs there. WalkToCenter stops within 4, and the next frame re-checks
		// here.
		if (Vector3.Distance (info.position_, this.transform.position) > 7.0f) {
			this.walk_tgt_ = info.position_;
			this. walk_tgt_.y = 0.0f;
			this.ChangeState( State.WalkToCenter );
			return;
		} else {
			Vector3 vec = info.position_ - this.transform.position;
			vec.y = 0.0f;
			vec.Normalize ();

			Vector3 tgt_up = new Vector3 (0.0f, 1.0f, 0.0f);
			// A dot below 0.9 means more than about 26° off, so it turns first with
			// RotToTgtNormal.
			if( Vector3.Dot( this.transform.forward, vec ) < 0.9f ){
					
				rot_tgt_ = Quaternion.LookRotation (vec, tgt_up);
				this.ChangeState (State.RotToTgtNormal);
				return;
			}
		}

		// common_effect_timer_ starts at 0 after ChangeState, so the pickup effect shows on the
		// first eating frame and then every 1.
		oyatsu_eat_timer_++;
		common_effect_timer_--;

		if (oyatsu_eat_timer_.GetCnt () == 1) {
			PlaySE (ESEId.SEID_016);
		}

		// The zero test follows the decrement, so the effect repeats each time the cooldown of 1
		// runs out.
		if (common_effect_timer_ == 0.0f) {
			common_effect_timer_ = (CTimer)1.0f;
			PlayEffect (EffectType.OyatsuGet);
		}

		ChangeMotion( "rea_00_00_loop" );
		ChangeFace (FaceType.Eat);

		// Effect by oyatsu number, for the origin pet only: 1 Yellow, 3 Magenta, 4 White, 5
		// Default color, 6 Cyan, 7 shrink, 8 grow. Any other number, 0 and 2 included, resets both
		// scale and color.
		if (oyatsu_eat_timer_ > 3.0f) {
			if( this.origin_ == true ){
				switch (info.oyatsu_no_) {
				case 1:
					this.ChangeColor (HuniColor.Yellow);
					SystemManager.GetSaveData().SetHuniColor((int)HuniColor.Yellow);
					break;
				case 3:
					this.ChangeColor (HuniColor.Magenta);
					SystemManager.GetSaveData().SetHuniColor((int)HuniColor.Magenta);
					break;
				case 4:
					this.ChangeColor (HuniColor.White);
					SystemManager.GetSaveData().SetHuniColor((int)HuniColor.White);
					break;
				case 5:
					this.ChangeColor (HuniColor.Default);
					SystemManager.GetSaveData().SetHuniColor((int)HuniColor.Default);
					break;
				case 6:
					this.ChangeColor (HuniColor.Cyan);
					SystemManager.GetSaveData().SetHuniColor((int)HuniColor.Cyan);
					break;
				case 7:
					this.ScaleDown ();
					break;
				case 8:
					this.ScaleUp ();
					break;
				default:
					this.ScaleDefault ();
					this.ChangeColor (HuniColor.Default);
					SystemManager.GetSaveData().SetHuniColor((int)HuniColor.Default);
					break;
				}
			}
			if( this.active_timer_ == 0.0f ){
				this.active_timer_ = (CTimer)active_timer_max_;
			}

			// Numbers of 4 and above show the HUNI_PLUS_1 message, lower ones HUNI_PLUS_2. Origin
			// pet only.
			if (4 <= info.oyatsu_no_) {
				if (this.origin_) {
					mainGame_director.ReqMsgShow (huni_hud.EInfoMsg.HUNI_PLUS_1);
				}
			} else {
				if (this.origin_) {
					mainGame_director.ReqMsgShow (huni_hud.EInfoMsg.HUNI_PLUS_2);
				}
			}

			// Whatever the branch above set, eating leaves active_timer_ at 120.
			this.active_timer_ = (CTimer)120.0f;

			// Ends the oyatsu before the state changes, so GetOyatsuInfo no longer reports it
			// enabled and the pet does not lock onto it again.
			huni_oyatsu.reqEnd();

			this.ChangeEmotion(Emotion.Plesure);
			this.ChangeState( State.Plesure );
		}
	}

	/// <summary>
	/// Sleeping behaviour. It plays the Zzz effect and a repeating sleep sound, ignores input for
	/// the first 2 of sleep, and wakes on pull, tap or rotation.
	/// </summary>
	private void UpdateStateNormal_Sleep()
	{
		ChangeMotion ("fw_00_loop_loop");			
		// On entry it calls ChangeEmotion(Sleep) again, even if already asleep, to refresh the
		// face and restart emotion_timer_.
		if (this.timer_.GetCnt () == 1) {
			this.zzz_effect_.Play();
			this.ChangeEmotion (Emotion.Sleep);
		}
		if (CheckOyatsu () == true) {
			return;
		}

		this.sleep_se_timer_--;

		// Replays the sleep loop every 2. PlaySE2 lets the next sound interrupt this loop.
		if (this.sleep_se_timer_ == 0.0f) {
			this.sleep_se_timer_ = (CTimer)2.0f;
			this.PlaySE (ESEId.SEID_012_d);
		}

		// The early return also skips CalcInput, so for the first 2 of a nap taps and pulls are
		// not turned into requests.
		if (this.sleep_timer_ < 2.0f) {
			return;
		}

		CalcInput ();
		if (this.pull_req_ == true) {
			this.zzz_effect_.Stop();
			this.PlaySE (ESEId.SEID_009_a);
			ChangeState( State.Pulled );
			return;
		}
		
		if ((this.landing_timer_ > 0.15f) && this.CheckRecoverRot() == true) {
			ChangeState (State.RecoverRot);
			return;
		}
		// Tap after a full rest: wake calmly and look for the camera. Under-rested: the first tap
		// only shows an angry effect, and the second wakes the pet angry into the Sleepy
		// animation.
		if (this.tap_req_ == true) {
			if (this.sleep_timer_ >= sleep_timer_max_) {
				this.zzz_effect_.Stop ();
				this.PlayEffect (EffectType.Exclamation);
				this.PlaySE (ESEId.SEID_009_a);
				this.ChangeEmotion (Emotion.Normal);
				this.seek_camera_state_ = 0;
				ChangeState (State.SeekCamera);
				this.active_timer_ = (CTimer)active_timer_max_;
				
			} else {
				// sleep_tap_cnt_ survives only while the state stays the same, since ChangeState
				// resets it.
				this.sleep_tap_cnt_++;
				if (this.sleep_tap_cnt_ >= 2) {
					this.zzz_effect_.Stop ();
					this.ChangeEmotion (Emotion.Angry);
					this.SetReaction (Reaction.Sleepy);
					ChangeState (State.Sleepy);
					this.active_timer_ = (CTimer)active_timer_min_;
				} else {
					this.PlayEffect (EffectType.Angry);
				}
			}
			return;
		}
		// Rotating the pet wakes it the same way WakeUp does, but without the second-tap grace.
		if (rotation_move_req_ == true) {

			if (this.sleep_timer_ >= sleep_timer_max_) {
				this.zzz_effect_.Stop ();
				this.PlayEffect (EffectType.Exclamation);
				this.PlaySE (ESEId.SEID_009_a);
				this.ChangeEmotion (Emotion.Normal);
				this.ChangeState (State.Normal);
				this.active_timer_ = (CTimer)active_timer_max_;
				
			} else {
				this.zzz_effect_.Stop ();
				this.ChangeEmotion (Emotion.Angry);
				this.SetReaction (Reaction.Sleepy);
				this.ChangeState (State.Normal);
				this.active_timer_ = (CTimer)active_timer_min_;
			}
			return;
		}
	}

	/// <summary>
	/// Calm idle. The checks run in order: sleep, notice, oyatsu, pull, wandering after more than 3
	/// at rest, tilt recovery.
	/// </summary>
	private void UpdateStateNormal_Free()
	{
		ChangeMotion ("fw_00_loop_loop");			
		CalcInput ();		
		if (this.CheckSleep () == true) {
			return;
		}
		if (this.CheckNotice () == true) {
			return;
		}
		if (this.CheckOyatsu () == true) {
			return;
		}
		if (this.pull_req_ == true) {
			this.PlaySE (ESEId.SEID_009_a);
			ChangeState( State.Pulled );
			return;
		}
		// Wanders within x ±15 and z ±12 of the world origin, like the Sad handler.
		if (GetComponent<Rigidbody> ().velocity.magnitude < 1.0f) {
			if (GetComponent<Rigidbody> ().angularVelocity.magnitude < 1.0f) {
				if (this.stay_timer_ > 3.0f) {
					
					this.PlaySE( ESEId.SEID_012_a );
					this.walk_tgt_.Set( UnityEngine.Random.Range( -r_*5.0f, r_*5.0f ), 0.0f, UnityEngine.Random.Range( -r_*4.0f, r_*4.0f ) );
					this.ChangeState( State.WalkToCenter );
					return;
				}
			}
		}
		// Tilt recovery waits for more than 0.12 on the ground and announces itself with
		// SEID_012_a.
		if( ( this.landing_timer_ > 0.12f ) && this.CheckRecoverRot() == true ){
			this.PlaySE( ESEId.SEID_012_a );
			ChangeState( State.RecoverRot );
			return;
		}
	}

	/// <summary>
	/// Happy idle. It handles grabs, patting, directional double taps that jump or roll, pushes
	/// that crush, boredom, drifting toward the camera, facing it and following a held finger.
	/// </summary>
	private void UpdateStateNormal_Plesure()
	{
		// Boredom grows while the base reports time without touch. Any touch resets it.
		if (this.NoneTouchTimerValue != 0.0f) {
			this.none_play_timer_++;
		} else {
			none_play_timer_ = (CTimer)0.0f;
		}
		ChangeMotion ("fw_00_loop_loop");			
		CalcInput ();
		if (this.CheckSleep () == true) {
			return;
		}	
		if (this.CheckOyatsu () == true) {
			return;
		}
		if( ( this.IsLanding == false && this.IsExistValidTouchInfo() == true ) || this.pull_req_ == true ){
			this.PlaySE(ESEId.SEID_009_a);
			this.ChangeState( State.Pulled );
			return;
		}
			
		if (this.IsLanding == true && this.pat_len_ > 70.0f) {
			this.ChangeState (State.Pated);
			return;
		}
			
		//同軸ジャンプ
		if (this.tap_l_timer_ != 0.0f) {
			this.tap_l_timer_--;
		}
		if (this.tap_r_timer_ != 0.0f) {
			this.tap_r_timer_--;
		}
		if (this.tap_top_timer_ != 0.0f) {
			this.tap_top_timer_--;
		}
		if (this.tap_bottom_timer_ != 0.0f) {
			this.tap_bottom_timer_--;
		}
		// A window that has decayed below 0.5 is zeroed. A second tap on the same side therefore
		// counts only while its timer is between 1 and 0.5.
		if (this.tap_l_timer_ < 0.5f) {
			this.tap_l_timer_ = (CTimer)0.0f;
		}
		if (this.tap_r_timer_ < 0.5f) {
			this.tap_r_timer_ = (CTimer)0.0f;
		}
		if (this.tap_top_timer_ < 0.5f) {
			this.tap_top_timer_ = (CTimer)0.0f;
		}
		if (this.tap_bottom_timer_ < 0.5f) {
			this.tap_bottom_timer_ = (CTimer)0.0f;
		}
		// tap_vec_ is classified by its dot with each axis. A value below −0.8 means within about
		// 36.9° of the opposite direction. Example: tap_vec_ (0,1,0) has dot −1 with (0,−1,0), so
		// it arms or fires the bottom window and leads to BackRotJump. Bottom, top, left and right
		// are tested in that order.
		if (this.tap_req_ == true) {
			this.ChangeFace( FaceType.Surprise, 0.5f );
			Vector3 tap_normal = this.tap_vec_;
			tap_normal.Normalize ();

			Vector3 check_l = new Vector3 (-1.0f, 0.0f, 0.0f);
			Vector3 check_r = new Vector3 (1.0f, 0.0f, 0.0f);
			Vector3 check_t = new Vector3 (0.0f, 1.0f, 0.0f);
			Vector3 check_b = new Vector3 (0.0f, -1.0f, 0.0f);

			// A 1-in-100 chance turns any tap into a pending anger. The emotion changes once the
			// pet has been on the ground for more than 0.13.
			if (UnityEngine.Random.Range(0, 100) == 0) {
				this.angry_req_ = true;
				return;
			}
			// First tap arms the window at 1. The second copies the remaining value (0.5..1) into
			// the jump strength and starts the move.
			if (-0.8f > Vector3.Dot (tap_normal, check_b)) {
				if (this.tap_bottom_timer_ != 0.0f) {
					this.jump_power_cnt_ = (float)this.tap_bottom_timer_;
					ChangeState (State.BackRotJump);
					this.tap_bottom_timer_ = (CTimer)0.0f;
				} else {
					this.tap_bottom_timer_ = (CTimer)1.0f;
				}
				return;
			}
			if (-0.8f > Vector3.Dot (tap_normal, check_t)) {
				if (this.tap_top_timer_ != 0.0f) {	
					this.jump_power_cnt_ = (float)this.tap_top_timer_;
					ChangeState (State.Jump);
					this.tap_top_timer_ = (CTimer)0.0f;
				} else {
					this.tap_top_timer_ = (CTimer)1.0f;
				}
				return;
			}
			if (-0.8f > Vector3.Dot (tap_normal, check_l)) {
				if (this.tap_l_timer_ != 0.0f) {				
					this.rot_to_side_cnt_ = (float)this.tap_l_timer_;
					ChangeState (State.RotToSideR);
					this.tap_l_timer_ = (CTimer)0.0f;
				} else {
					this.tap_l_timer_ = (CTimer)1.0f;
				}
				return;
			}
			if (-0.8f > Vector3.Dot (tap_normal, check_r)) {
				if (this.tap_r_timer_ != 0.0f) {				
					this.rot_to_side_cnt_ = (float)this.tap_r_timer_;
					ChangeState (State.RotToSideL);
					this.tap_r_timer_ = (CTimer)0.0f;
				} else {
					this.tap_r_timer_ = (CTimer)1.0f;
				}
				return;
			}
		}

		// Holding a push for more than 0.25 crushes the pet.
		if (this.PushTimerValue > 0.25f) {
			this.ChangeState( State.Crushed );
			return;
		}
		
		// A pending anger and tilt recovery both wait until the pet has settled.
		if (this.landing_timer_ > 0.13f) {
			if (this.angry_req_ == true) {
				angry_req_ = false;
				this.ChangeEmotion (Emotion.Angry);
				ChangeState(State.Normal);
				return;
			}
			if (this.CheckRecoverRot () == true) {
				ChangeState (State.RecoverRot);
				return;
			}
		}
		// More than 30 untouched turns the pet Sad.
		if( this.none_play_timer_ > 30.0f && this.landing_timer_ > 0.13f ){
			this.ChangeState( State.Normal );
			this.ChangeEmotion( Emotion.Sad );
			return;
		}
		// Walks toward the point 30% of the way from the world origin to the camera, flattened,
		// when farther than 5.5. Example: a camera at (0,10,−50) gives a target of (0,0,−15).
		if( this.IsLanding == true && this.NoneTouchTimerValue > 0.16f && this.landing_timer_ > 0.13f ){
			if( GetComponent<Rigidbody>().velocity.magnitude < 1.0f ){
				if( GetComponent<Rigidbody>().angularVelocity.magnitude < 1.0f ){
					Vector3 camera_pos ;
					camera_pos = camera_script_base.GetPosition();
					camera_pos.y = 0.0f ;
					camera_pos *= 0.3f;
					if (UnityEngine.Vector3.Distance( camera_pos, transform.position ) > 5.5f ) {
						this.walk_tgt_ = camera_pos;
						this.ChangeState( State.WalkToCenter );
						return;
					}
				}
			}
		}	
		if( this.IsLanding == true && this.NoneTouchTimerValue > 0.16f && this.landing_timer_ > 0.13f && this.CheckRotToCamera() == true ){
			ChangeState( State.RotToCamera );
			return;
		}		
		// A finger held still on the plane is followed.
		int touch_id = this.CheckWalkToTouch();
		if (touch_id != -1) {
			this.tgt_finger_id_ = touch_id;
			PlaySE (ESEId.SEID_006_a);
			ChangeState(State.WalkToTouch);
		}
	}

	/// <summary>
	/// Waiting while inside a trigger. It is like the Plesure handler without taps, crushing, tilt
	/// recovery, drifting or finger following.
	/// </summary>
	private void UpdateStateNormal_WaitPlace()
	{
		if (this.NoneTouchTimerValue != 0.0f) {
			this.none_play_timer_++;
		} else {
			none_play_timer_ = (CTimer)0.0f;
		}
		ChangeMotion ("fw_00_loop_loop");			
		CalcInput ();
		if (this.CheckSleep () == true) {
			return;
		}	
		if (this.CheckOyatsu () == true) {
			return;
		}
		if( ( this.IsLanding == false && this.IsExistValidTouchInfo() == true ) || this.pull_req_ == true ){
			this.PlaySE(ESEId.SEID_009_a);
			this.ChangeState( State.Pulled );
			return;
		}

		if (this.IsLanding == true && this.pat_len_ > 70.0f) {
			this.ChangeState (State.Pated);
			return;
		}
		
		if (this.landing_timer_ > 0.13f) {
			if (this.angry_req_ == true) {
				angry_req_ = false;
				this.ChangeEmotion (Emotion.Angry);
				ChangeState(State.Normal);
				return;
			}
		}
		if( this.none_play_timer_ > 30.0f && this.landing_timer_ > 0.13f ){
			this.ChangeState( State.Normal );
			this.ChangeEmotion( Emotion.Sad );
			return;
		}
		if (this.IsLanding == true && this.NoneTouchTimerValue > 0.16f && this.landing_timer_ > 0.13f && this.CheckRotToCamera () == true) {
			ChangeState (State.RotToCamera);
			return;
		}	
	}

	/// <summary>
	/// Looks around for the camera: first 30° one way, then 60° back (net 30° the other way), then
	/// gives up and sleeps. A tap or facing the camera ends it happily.
	/// </summary>
	private void UpdateSeekCamera()
	{
		ChangeMotion ("fw_00_loop_loop");
		CalcInput ();

		if (this.tap_req_ == true)
		{
			this.PlayEffect( EffectType.Heart );
			this.ChangeEmotion( Emotion.Plesure );
			this.ChangeState( State.Normal );
			return;
		}

		if( this.timer_ < 0.5f ){
			return;
		}
		Vector3 camera_vec = camera_script_base.GetPosition () - this.transform.position;
		camera_vec.y = 0.0f;
		camera_vec.Normalize ();	
		float d = Vector3.Dot(transform.forward, camera_vec);
		// A dot above 0.9 means within about 26° of the camera.
		if( d > 0.9f ){
			this.PlayEffect( EffectType.Heart );
			this.ChangeEmotion( Emotion.Plesure );
			this.ChangeState( State.Normal );
			return;
		}

		if (this.timer_ < 1.5f) {
			return;
		}
		// Each turn goes through RotToTgt, which returns here with a fresh timer_. Each look
		// therefore waits 1.5 before the next step.
		switch (seek_camera_state_) {
		case 0:
			seek_camera_state_++;
			// The yaw is applied in local space (rotation * delta), relative to the current
			// heading.
			this.rot_tgt_ = Quaternion.AngleAxis (-30.0f, new Vector3 (0.0f, 1.0f, 0.0f));
			this.rot_tgt_ = this.transform.rotation * this.rot_tgt_;
			this.PlaySE(ESEId.SEID_012_a);
			this.ChangeState (State.RotToTgt);
			break;
		case 1:
			seek_camera_state_++;
			this.rot_tgt_ = Quaternion.AngleAxis (60.0f, new Vector3 (0.0f, 1.0f, 0.0f));
			this.rot_tgt_ = this.transform.rotation * this.rot_tgt_;
			this.PlaySE(ESEId.SEID_012_a);
			this.ChangeState (State.RotToTgt);
			break;
		case 2:
			seek_camera_state_ = 0;
			this.ChangeState(State.Normal);
			this.ChangeEmotion( Emotion.Sleep );
			break;
		}
	}

	/// <summary>
	/// Moves the pet toward tgt by steering the transform directly, not through physics velocity,
	/// and marks the frame as walking.
	/// </summary>
	private void WalkCommon( Vector3 tgt)
	{
		this.hit_combo_cnt_ = 0;
		Vector3 tgt_vec = tgt - transform.position;
		tgt_vec.y = 0.0f;
		tgt_vec.Normalize ();
		Vector3 tgt_up = new Vector3 (0.0f, 1.0f, 0.0f);
		Quaternion rot = Quaternion.LookRotation (tgt_vec, tgt_up);
		// The turn factor scales with frame time: 0.05 per frame at 60 fps, 0.1 at 30 fps, capped
		// at 1 for very long frames.
		float rot_scale = 0.05f * Time.deltaTime * 60.0f;
		if (rot_scale > 1.0f) {
			rot_scale = 1.0f;
		}
		transform.rotation = Quaternion.Slerp (transform.rotation, rot, rot_scale);
		
		// Rotation is frozen and spin zeroed so collisions do not tip a walking pet. ChangeState
		// releases the freeze.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;		
		GetComponent<Rigidbody>().angularVelocity = new Vector3( 0.0f, 0.0f, 0.0f );

		// Advances 12 per second along the facing. y is dropped so a tilted pet does not climb or
		// sink.
		Vector3 move = new Vector3( 0.0f, 0.0f, 12.0f * Time.deltaTime );
		move = transform.rotation * move;
		move.y = 0.0f;
		transform.position += move;
		walking_flag_ = true;
	}
	private void UpdateStateWalk()
	{
		ChangeMotion ("walk_00_loop");			
		CalcInput ();		
	}
	/// <summary>
	/// Runs to walk_tgt_ until it arrives within 4, is touched, or has taken more than 5. A happy
	/// pet can switch to following a held finger.
	/// </summary>
	private void UpdateStateWalkToCenter()
	{
		// When the oyatsu vanishes, the state and emotion reset, but this frame's walking
		// continues under the new values.
		if (this.emotion_ == Emotion.Oyatsu) {
			huni_oyatsu.COyatsuInfo info = huni_oyatsu.GetOyatsuInfo ();
			if (info.enable_ == false) {
				this.ChangeState (State.Normal);
				this.ChangeEmotion (Emotion.Normal);
			}
		}

		ChangeMotion ("run_00_loop");			
		CalcInput ();		
		if (this.CheckNotice () == true) {
			return;
		}		
		if( this.rotation_move_req_ == true ){
			this.ChangeState( State.Normal );
			return;
		}
			
		WalkCommon (walk_tgt_);
		// Arrival. A happy pet that has run for more than 1 dances (PlesureFootwork) if it faces
		// the camera (dot ≥ 0.97), otherwise it idles. Either way it gets a Plesure reaction.
		if (Vector3.Distance( walk_tgt_, transform.position ) < 4.0f) {
			if (this.emotion_ == Emotion.Plesure && timer_ > 1.0f) {
				Vector3 camera_vec = camera_script_base.GetPosition () - this.transform.position;
				camera_vec.y = 0.0f;
				camera_vec.Normalize ();	
				float d = Vector3.Dot (transform.forward, camera_vec);
				if (d < 0.97f) {
					ChangeState (State.Normal);
				} else {
				ChangeState (State.PlesureFootwork);
				}
				this.SetReaction (Reaction.Plesure);
			} else {
				ChangeState (State.Normal);
			}
			return;
		}
		// Gives up on touch or after more than 5, so an unreachable target cannot trap the pet.
		if ((this.IsExistValidTouchInfo () == true) || (this.timer_ > 5.0f)) {
			ChangeState( State.Normal );
			return;
		}
		
		// A held finger replaces the run target, but only while Plesure.
		if (this.emotion_ == Emotion.Plesure) {
			int touch_id = this.CheckWalkToTouch();
			if (touch_id != -1) {
				this.tgt_finger_id_ = touch_id;
				PlaySE (ESEId.SEID_006_a);
				ChangeState(State.WalkToTouch);
			}
		}
	}
	/// <summary>
	/// Chases the finger recorded in tgt_finger_id_ and returns to Normal once that finger is gone.
	/// </summary>
	private void UpdateStateWalkToTouch()
	{
		ChangeMotion ("run_00_loop");			
		CalcInput ();
		this.common_effect_timer_--;
		bool exist_input = false;
		List<CHuniInput.CHuniInputData> input_data = input_.GetInputData();

		foreach( CHuniInput.CHuniInputData input in input_data ){
			
			if( this.tgt_finger_id_ != input.finger_id_ ){
				continue;
			}
			// A present finger that does not map onto the plane still keeps the state. The pet
			// just holds still that frame.
			exist_input = true;
			Vector3 tgt;
			if( this.CalcTouchPlanePos( out tgt, input.position_.x, input.position_.y ) == false ){
				continue;
			}		
			this.WalkCommon( tgt );
			arrow_move_tgt.ReqDraw( tgt );
			
			// Within 10 of the finger it shows love, with a Love reaction at most every 0.5 and a
			// 20% chance of repeating the sound.
			if( Vector3.Distance( tgt, transform.position ) < ( 10.0f ) ){
				this.ChangeFace( FaceType.Love );
				if (this.common_effect_timer_ == 0.0f) {
					this.common_effect_timer_ = (CTimer)0.5f;
					SetReactionRandSe( Reaction.Love, 20 );
				}
			}

		}

		if (exist_input == false) {
			ChangeState( State.Normal );
			return;
		}
	}
			
	/// <summary>
	/// Held by the player: flurried reactions, turning toward the camera while airborne, and
	/// settling into a new emotion on release.
	/// </summary>
	private void UpdateStatePulled()
	{
        common_effect_timer_--;
        // Flurry reaction every 0.5, repeating its sound with a 50% chance.
        if (common_effect_timer_ == 0.0f) {
            common_effect_timer_ = (CTimer)0.5f;
            SetReactionRandSe(Reaction.Flurry,50);
        }
        

        // Only in the air: each frame covers 10% of the remaining turn toward the camera around
        // the pet's own up axis.
        if (this.IsLanding == false) {
			Vector3 camera_vec = camera_script_base.GetPosition();
			camera_vec -= this.transform.position ;
			camera_vec.y = 0.0f;
			camera_vec.Normalize ();
			// up × camera and then × up again give the camera direction made perpendicular to the
			// current up, a valid forward for LookRotation.
			Vector3 cv = Vector3.Cross( transform.up, camera_vec ) ;
			Vector3 temp_cv = Vector3.Cross( cv, transform.up );
			temp_cv.Normalize();
			Quaternion tgt_rot  = Quaternion.LookRotation( temp_cv, transform.up );
			this.transform.rotation = Quaternion.Slerp( this.transform.rotation, tgt_rot, 0.1f );
		}

		ChangeFace (FaceType.Flurry);
			
		ChangeMotion ("rea_00_00_loop");			
		CalcInput ();

		// On release, a happy pet held for more than 5 becomes Angry. A sleeping pet is woken, and
		// WakeUp already changes state, so this returns.
		if (this.IsExistValidTouchInfo () == false) {
			switch( this.emotion_ ){
			case Emotion.Plesure:
				if (this.timer_ > 5.0f) {
					this.ChangeEmotion (Emotion.Angry);
				}
				this.PlaySE (ESEId.SEID_009_a);
				break;
			case Emotion.Sleep:
				// WakeUp always returns true, so a sleeper never falls through to the ChangeState
				// below.
				if (this.WakeUp()) {
					return;
				}
				break;
			}
			ChangeState(State.Normal);
			return;
		}
	}
	/// <summary>
	/// Rights a tilted pet. It waits 0.25, then eases upright so that it finishes at 0.75 while
	/// keeping its horizontal heading. The player rotating an awake pet cancels it.
	/// </summary>
	private void UpdateStateRecoverRot()
	{
		if (this.emotion_ != Emotion.Sleep) {
			ChangeFace (FaceType.Desperate);			
			ChangeMotion ("rea_00_00_loop");
		}
		CalcInput ();	
		if ((this.emotion_ != Emotion.Sleep) && this.rotation_move_req_ == true) {
			this.ChangeFace( FaceType.Normal );
			ChangeState (State.Normal);
			return;
		}
		// Spin is zeroed every frame so physics cannot fight the scripted righting.
		GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0.0f, 0.0f, 0.0f);
		
		if( (float)this.timer_ <= 0.25 ){
			return;
		}
		// Remaining time is 0.75 − timer_, and r = frame time / remaining makes the slerp land on
		// time. Example: at timer_ 0.5, 0.25 remains, and at 1/60 per frame r ≈ 0.067. Once the
		// time is up, r is 1.
		float timer = 0.5f - ( ( float )timer_ - 0.25f );
		float r = 1.0f;
		if (timer > 0.0f) {		
			r = Time.deltaTime / timer;
			if (r > 1.0f) {
				r = 1.0f;
			}
		}
		
		Vector3 temp_up = new Vector3 (0.0f, 1.0f, 0.0f);
		
		Vector3 cv = Vector3.Cross (temp_up, transform.forward);
		Vector3 temp_cv = Vector3.Cross (cv, temp_up);
		temp_cv.Normalize ();	
		Vector3 tgt_up = new Vector3 (0.0f, 1.0f, 0.0f);
		Quaternion tgt_rot = Quaternion.LookRotation (temp_cv, tgt_up);
		
		transform.rotation = Quaternion.Slerp (transform.rotation, tgt_rot, r);
		
		// r reaches exactly 1 only through the time-up or clamp path. The rotation is then snapped
		// to the target.
		if (r == 1.0f) {
			if (this.emotion_ == Emotion.Plesure) {
				SetReaction (Reaction.Plesure_NoneSe );
			}
			transform.rotation = tgt_rot;
			ChangeState (State.Normal);
		}
	}

	/// <summary>
	/// Turns to face the camera horizontally, finishing at 0.5, using the same time-up easing as
	/// RecoverRot. A touch cancels it.
	/// </summary>
	private void UpdateStateRotToCamera()
	{			
		ChangeMotion ("rea_00_00_loop");			
		CalcInput ();
		if (this.IsExistValidTouchInfo () == true) {
			ChangeState (State.Normal);
			return;
		}

		// Example: at timer_ 0.25 and 1/60 per frame, r = (1/60)/0.25 ≈ 0.067.
		float timer = 0.5f - (float)timer_;
		float r = 1.0f;
		if (timer > 0.0f) {		
			r = Time.deltaTime / timer;
			if (r > 1.0f) {
				r = 1.0f;
			}
		}
		
		Vector3 camera_vec = camera_script_base.GetPosition () - this.transform.position;
		camera_vec.y = 0.0f;
		camera_vec.Normalize ();
		Vector3 tgt_up = new Vector3 (0.0f, 1.0f, 0.0f);
		Quaternion tgt_rot = Quaternion.LookRotation (camera_vec, tgt_up);
		
		transform.rotation = Quaternion.Slerp (transform.rotation, tgt_rot, r);
		
		if (r == 1.0f) {
			transform.rotation = tgt_rot;
			ChangeState (State.Normal);
		}
	}

	/// <summary>
	/// One turn step of the SeekCamera sequence. It uses the same easing toward rot_tgt_, finishing
	/// at 0.5.
	/// </summary>
	private void UpdateStateRotToTgt()
	{			
		ChangeMotion ("rea_00_00_loop");			
		CalcInput ();
		float timer = 0.5f - (float)timer_;
		float r = 1.0f;
		if (timer > 0.0f) {		
			r = Time.deltaTime / timer;
			if (r > 1.0f) {
				r = 1.0f;
			}
		}
	
		transform.rotation = Quaternion.Slerp (transform.rotation, this.rot_tgt_, r);		
		if (r == 1.0f) {
			transform.rotation = this.rot_tgt_;
			// Hands back to SeekCamera, whose fresh timer_ gives the pet a 1.5 pause before the
			// next look.
			ChangeState (State.SeekCamera);
		}
	}

	/// <summary>
	/// Turns to face the oyatsu, finishing at 0.5, then returns to Normal, where the Oyatsu handler
	/// re-checks the alignment.
	/// </summary>
	private void UpdateStateRotToTgtNormal()
	{		
		if (this.emotion_ == Emotion.Oyatsu) {
			huni_oyatsu.COyatsuInfo info = huni_oyatsu.GetOyatsuInfo ();
			if (info.enable_ == false) {
				this.ChangeState (State.Normal);
				this.ChangeEmotion (Emotion.Normal);
			}
		}
		ChangeMotion ("rea_00_00_loop");			
		CalcInput ();
		float timer = 0.5f - (float)timer_;
		float r = 1.0f;
		if (timer > 0.0f) {		
			r = Time.deltaTime / timer;
			if (r > 1.0f) {
				r = 1.0f;
			}
		}
	
		transform.rotation = Quaternion.Slerp (transform.rotation, this.rot_tgt_, r);		
		if (r == 1.0f) {
			transform.rotation = this.rot_tgt_;
			ChangeState (State.Normal);
		}
	}
	
	/// <summary>
	/// Being stroked. Each 60 of stroke length is one stroke with a Happy reaction. More than 6
	/// strokes calms an angry pet and celebrates. No stroke progress for more than 1 ends it.
	/// </summary>
	private void UpdateStatePated()
	{
		ChangeMotion ("rea_00_00_loop");			
		CalcInput ();
		if ( (this.IsLanding == false && this.IsExistValidTouchInfo() == true ) ||this.pull_req_ == true) {
			this.PlaySE(ESEId.SEID_009_a);
			this.ChangeState( State.Pulled );
			return;
		}
		if( this.IsExistValidTouchInfo() == false ){
			ChangeState( State.Normal );
			return;
		}
		// pat_len_ and timer_ are reset by hand so pat_combo_, which ChangeState would clear,
		// keeps counting.
		if (this.pat_len_ >= 60.0f) {
			this.pat_len_ = 0.0f;
			this.timer_ = (CTimer)0.0f;
			this.pat_combo_++;
			// The 7th completed stroke gets no Happy reaction of its own, because UpdatePlesure
			// gives Plesure2 instead.
			if (pat_combo_ > 6) {
				if (this.emotion_ == Emotion.Angry) {
					this.ChangeEmotion (Emotion.Plesure);
				}
				ChangeState (State.Plesure);
				return;
			}
			SetReaction ( Reaction.Happy );
		}
		// timer_ restarts at each stroke, so this measures the time since the last stroke.
		if (this.timer_ > 1.0f) {
			ChangeState( State.Normal );
		}			
	}
	
	/// <summary>
	/// Brief celebration: a Plesure2 reaction (5 notes) on entry, then back to Normal after 1.5.
	/// </summary>
	private void UpdatePlesure()
	{
		ChangeMotion ("fw_00_loop_loop");	
		if (this.timer_.GetCnt () == 1) {
			SetReaction( Reaction.Plesure2 );
		}
		
		if( this.timer_ < 1.5f ){
			return;
		}
		ChangeState (State.Normal);
	}

	/// <summary>
	/// Plays rea_01_00 with a Doyaa reaction (5 notes) and returns to Normal when the clip ends.
	/// </summary>
	private void UpdateDoyaa()
	{
		if (this.timer_.GetCnt () == 1) {
			SetReaction( Reaction.Doyaa );
			ChangeMotion("rea_01_00");		
		}
		
		if (GetComponent<Animation> ().IsPlaying ("rea_01_00") == true) {
			return;
		}
		ChangeState (State.Normal);
	}
	
	/// <summary>
	/// Straight jump from a top double tap. Its height and the bonus depend on how much of the tap
	/// window was left.
	/// </summary>
	private void UpdateJump()
	{
		if (this.timer_.GetCnt () == 1) {
			ChangeMotion("jump_00_00",0.0f);
		}

		switch (this.lc_state_) {
		case 0:
			if (this.timer_ > 0.08f) {
				if (GetComponent<Animation> ().IsPlaying ("jump_00_00") == false) {
					ChangeMotion ("jump_00_01",0.0f);
					// Best timing is 0.75 remaining. z = |power − 0.75| × 6, capped at 1, and the
					// launch speed is 55 − 15z. Examples: 0.75 gives 55, 0.85 gives z 0.6 and 46,
					// and anything at or below about 0.583 or above about 0.917 gives 40.
					float z = this.jump_power_cnt_ - 0.75f;
					if (z < 0.0f) {
						z = -z;
					}
					z *= 6.0f;
					if (z > 1.0f) {
						z = 1.0f;
					}
					// Launch waits until the crouch clip jump_00_00 has finished and more than
					// 0.08 has passed.
					GetComponent<Rigidbody> ().velocity = new Vector3 (0.0f, 55.0f - (15.0f * z), 0.0f);
					this.lc_state_++;
				}
			}
			break;
		case 1:
			if (this.IsLanding == true) {
				// Requiring y velocity ≤ 0 keeps a frame that still counts as landed right after
				// launch from ending the jump.
				if (GetComponent<Rigidbody> ().velocity.y <= 0.0f) {
					this.SetReaction( Reaction.Plesure );
					ChangeMotion ("jump_00_02");
					this.lc_state_++;
				}
			}
			break;
		case 2:
			if (GetComponent<Animation> ().IsPlaying ("jump_00_02") == false) {
				// Tap timing within 0.02 of 0.75 earns the Doyaa pose.
				if ( ( 0.73f <= this.jump_power_cnt_ ) && ( 0.77f >= this.jump_power_cnt_ ) ) {
					ChangeState( State.Doyaa );
				} else {
					ChangeState( State.Normal );
				}
				return;
			}
			break;
		}
	}

	/// <summary>
	/// Back-flip jump from a bottom double tap. It spins the pet and gives the Doyaa bonus only if
	/// it lands upright.
	/// </summary>
	private void UpdateBackRotJump()
	{
		if (this.timer_.GetCnt () == 1) {
			ChangeMotion("jump_00_00",0.0f);
		}
		switch (this.lc_state_) {
		case 0:
			if (this.timer_ > 0.08f) {
				if (GetComponent<Animation> ().IsPlaying ("jump_00_00") == false) {
					ChangeMotion ("jump_00_01",0.0f);
					// Launch speed 25 + 30 × power. The window limits power to 0.5..1, so the
					// speed is 40..55.
					GetComponent<Rigidbody> ().velocity = new Vector3 (0.0f, 25.0f + this.jump_power_cnt_ * 30, 0.0f);
					this.lc_state_++;
				}
			}
			break;
		case 1:
			// Spins 420° per second backward around the local right axis for as long as it is in
			// the air, the landing frame included.
			Quaternion rot_scale = Quaternion.AngleAxis( -420.0f * Time.deltaTime, transform.right );
			this.transform.rotation = ( rot_scale ) * this.transform.rotation;
			if (this.IsLanding == true) {
				if (GetComponent<Rigidbody> ().velocity.y <= 0.0f) {
					Vector3 tgt_up = new Vector3(0.0f, 1.0f, 0.0f);
					float d = Vector3.Dot (tgt_up , transform.up);
					// A dot above 0.98 means within about 11.5° of upright. A tilted landing gets
					// the smaller reaction and leaves RecoverRot to right the pet later.
					if (d > 0.98f) {
					} else {
						this.SetReaction( Reaction.Plesure );
						this.ChangeState( State.Normal );
						return;
					}
					ChangeMotion ("jump_00_02");
					this.lc_state_++;
				}
			}
			break;
		case 2:
			if (GetComponent<Animation> ().IsPlaying ("jump_00_02") == false) {
				ChangeState(State.Doyaa);
				return;
			}
			break;
		}
	}
	/// <summary>
	/// Rolls the pet around its forward axis at rot degrees per second and slides it sideways as if
	/// rolling along the ground. It ends at the captured window time.
	/// </summary>
	private void UpdateRotToSideCommon( float rot, float timer )
	{
		Quaternion total_rot = new Quaternion (0.0f, 0.0f, 0.0f, 1.0f);
		
		// Speed factor (timer − timer_) × 5, clamped to 0..1. Full speed until the last 0.2, then
		// easing to 0. Example: timer 0.8 at timer_ 0.7 gives 0.5, so 300° per second.
		float temp_timer = timer - (float)timer_;
		temp_timer *= 5.0f;
		if (temp_timer < 0.0f) {
			temp_timer = 0.0f;
		}
		if (temp_timer > 1.0f) {
			temp_timer = 1.0f;
		}
		temp_timer *= Time.deltaTime;
		
		// The angle is per frame because of Time.deltaTime. The axis is the current forward, so
		// the roll is around the facing direction.
		Quaternion rot_scale = Quaternion.AngleAxis (rot * temp_timer, transform.forward);
		
		transform.rotation = rot_scale * this.transform.rotation;
		// Upright at the end (dot ≥ 0.98) earns the Plesure celebration. Otherwise the pet gets a
		// Plesure reaction and goes to Normal.
		if (this.timer_ >= timer) {
			Vector3 temp_up = new Vector3(0.0f, 1.0f, 0.0f);
			float d = Vector3.Dot (transform.up, temp_up);
			if (d >= 0.98f) {
				this.ChangeState (State.Plesure);
			} else {
				SetReaction (Reaction.Plesure);
				this.ChangeState (State.Normal);
			}
		}
		// The slide below still runs on the frame the state changes.
		total_rot = rot_scale;
		
		Vector3 up = new Vector3 (0.0f, 1.0f, 0.0f);
		Vector3 tgt = Vector3.Cross (up, transform.forward);
		Vector3 rotated_tgt = total_rot * tgt;
		float d2 = Vector3.Distance (tgt, rotated_tgt);
		// The step is the distance this frame's rotation swings the side vector, times r_. The
		// sign is flipped for positive rot, so the slide direction follows the roll direction.
		tgt *= d2 * r_;
		if (rot > 0.0f) {
			tgt *= -1.0f;
		}
		transform.position += tgt;
	}
	/// <summary>
	/// A right tap arms RotToSideL (+600). A left tap arms RotToSideR (−600).
	/// </summary>
	private void UpdateRotToSideL()
	{
		UpdateRotToSideCommon(600.0f,rot_to_side_cnt_);
	}
	private void UpdateRotToSideR()
	{
		UpdateRotToSideCommon(-600.0f,rot_to_side_cnt_);
	}
	/// <summary>
	/// Celebration dance after arriving in front of the camera. It lasts as long as rea_01_00
	/// plays, and a touch cuts it short.
	/// </summary>
	private void UpdatePlesureFootwork()
	{
		CalcInput ();
		if( this.IsExistValidTouchInfo() == true ){
			ChangeState (State.Normal);
			return;
		}

		if (this.timer_.GetCnt () == 1) {
			ChangeMotion("rea_01_00");	
		}
		if (GetComponent<Animation> ().IsPlaying ("rea_01_00") == true) {
			return;
		}
		ChangeState( State.Normal );
	}
	
	/// <summary>
	/// Grumpy wake-up animation, after which the pet returns to Normal still Angry.
	/// </summary>
	private void UpdateSleepy()
	{
		if (this.timer_.GetCnt () == 1) {
			ChangeMotion("rea_01_00");			
		}
		
		if (GetComponent<Animation> ().IsPlaying ("rea_01_00") == true) {
			return;
		}
		ChangeState( State.Normal );
	}

    /// <summary>
    /// Squashed under a push. The result on release depends on how long the push lasted.
    /// </summary>
    private void UpdateStateCrushed()
    {
        CalcInput();
        ChangeMotion( "tubure_00_loop",0.05f );
        if (this.timer_.GetCnt() == 1) {
            SetReaction(Reaction.Pain);
        }
        // On release: held for more than 0.9 and up to 1 gives Plesure2 (5 notes), more than 1
        // gives Sad, and anything shorter gives Plesure (1 note).
        if (this.PushTimerValue == 0.0f) {
            if (this.timer_ > 0.9f && this.timer_ <= 1.0f) {
                SetReaction(Reaction.Plesure2);
            } else if (this.timer_ > 1.0f) {
                SetReaction(Reaction.Sad);
            } else {
                SetReaction(Reaction.Plesure);
            }
			ChangeMotion( "tubure_00_loop", 0.1f);
            ChangeState(State.Normal);
            return;
        }
    }
}
