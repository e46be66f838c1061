/*
 * Drives a pet that hides, rises out of a hole, waits to be tapped and sinks back, through a State
 * machine that UpdateState advances once per update. Each state sets itself up on its first pass
 * after ChangeState, which zeroes timer_ and lc_state_; the game director supplies the waiting
 * spot, the next hole and its position. Taps found by CalcInput reach SetReaction, which picks a
 * face, adds score with note effects and requests a voice. PlaySE3 and PlaySE2 share last_id_,
 * se_timer_ and audio_ to thin out repeated sounds and to skip overlapping ones.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class mogura_huni_script : huni_script_base
{
    /// <summary>
    /// Time spent in the current state; ChangeState zeroes it and UpdateState advances it before
    /// dispatching, and the states compare it with their duration constants.
    /// </summary>
    CTimer timer_ = 0.0f;
    CTimer current_face_timer_ = 0.0f;
    /// <summary>
    /// Remembered id of the last sound played through PlaySE2 that was not a gatt sound; MAX until
    /// one has been played.
    /// </summary>
    ESEId last_id_ = ESEId.MAX;
    CTimer se_timer_ = 0.0f;

	/// <summary>
	/// Bounds for the random time spent hidden before the next hole is asked for.
	/// </summary>
	public float hide_timer_min_ = 1.0f;
	public float hide_timer_max_ = 3.0f;

    int tgt_finger_id_ = -1;
	/// <summary>
	/// The hole used last, passed back to the director so it can choose the next one; -1 before the
	/// first hole.
	/// </summary>
	int hole_index = -1;

    enum State
    {
        Start,
        Hide,
        AppearWait,
        Appear,
        Wait,
        Tap,
        Back,
    };

    enum Reaction
    {
        None,
        Appear,
        Land,
        Tap,
        Back,
    };

    State state_;
    int first_cnt_ = 0;
    /// <summary>
    /// Sub-step inside a state, used by UpdateStateAppear; ChangeState resets it to 0.
    /// </summary>
    int lc_state_ = 0;

    enum FaceType
    {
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
    };

    enum EffectType
    {
        Note,
        Heart,
        Angry,
        Sweat,
        Sad,
        OyatsuAppear,
        OyatsuGet,
        Zzz,
        Exclamation,
    };

    FaceType current_face_no_ = FaceType.Normal;
    /// <summary>
    /// Set by a tap while the pet is up and read by the Back reaction to pick a pleased face
    /// instead of a hurt or angry one.
    /// </summary>
    bool is_tap_succeed_ = false;
    int tap_count_ = 0;

    /// <summary>
    /// Source of the last overlap-checked sound; while it is still playing, PlaySE2 drops a new
    /// checked sound unless the last one was the jump.
    /// </summary>
    AudioSource audio_;

	void Awake()
	{
	
	}

    protected override void start()
    {
        // Each pet takes the next value of the shared counter as its id.
        huni_script_base.id_def_++;
        id_ = huni_script_base.id_def_;
        SaveData save_data = SystemManager.GetSaveData();

        // The player's own pet takes colour and scale from save data. A friend's pet is coloured
        // when SetFriendParam finds its friend; the fillers keep the default colour.
        if (origin_)
        {
            color_no_ = huni_script_base.HuniColor.Default;
            HuniColorBaseRGB = save_data.GetHuniBaseColorRGB();
            HuniColorRefRGB = save_data.GetHuniRefColorRGB();
            HuniColorAmbiRGB = save_data.GetHuniAmbiColorRGB();
            color_no_ = (huni_script_base.HuniColor)save_data.GetHuniColor();
            SetColor(HuniColorBaseRGB, HuniColorRefRGB, HuniColorAmbiRGB);
            SetScale(save_data.GetHuniScale());
        }
        else
        {
            SetFriendParam();
            // mem_id_ is set only when SetFriendParam finds a matching friend, so -1 leaves the
            // default colour and scale.
            if (mem_id_ != -1 )
            {



                Color col_base = HuniColorBaseRGB;
                Color col_ref = HuniColorRefRGB;
                Color col_ambi = HuniColorAmbiRGB;
                // Alpha is forced to 1 on all three colours before they are applied.
                col_base.a = 1.0f;
                col_ref.a = 1.0f;
                col_ambi.a = 1.0f;

                HuniColorBaseRGB = col_base;
                HuniColorRefRGB = col_ref;
                HuniColorAmbiRGB = col_ambi;
                
                // MAX is stored as the colour number because the colour comes from RGB values
                // rather than from a preset.
                color_no_ = huni_script_base.HuniColor.MAX;
                SetColor(HuniColorBaseRGB, HuniColorRefRGB, HuniColorAmbiRGB);

                SetScale((int)scale_level_);
            }
        }
        
        // The pet begins hidden; Hide then moves it to the waiting spot and chooses its first
        // hole.
        ChangeState(State.Hide);
    }

    protected override void update()
    {
        UpdateState();
    }

    protected override void lastUpdate()
    {

    }

    protected override void fixedUpdate()
    {

    }

    void OnDestroy()
    {

    }

    protected override bool boundEnabled() 
    {
        return true;
    }
    protected override void onCollisionEnter(Collision collision) 
    {


    }

    protected override void onCollisionExit(Collision collision)
    { 

    }

    /// <summary>
    /// Only contacts with moving, non-kinematic rigidbodies push or spin the pet; static and
    /// kinematic colliders return at once.
    /// </summary>
    protected override void onCollisionStay(Collision collision) 
    {
        bool is_dynamic = true;

        if (collision.rigidbody == null)
        {
            is_dynamic = false;
        }
        else if (collision.rigidbody.isKinematic == true)
        {
            is_dynamic = false;
        }

        if (is_dynamic == false)
        {
            return;
        }

        foreach (ContactPoint contact in collision.contacts)
        {

            Vector3 up_vec = new Vector3(0.0f, 1.0f, 0.0f);
            // With a contact normal of (1,0,0): right = (0,0,-1), front = (0,-1,0) and roll_axis =
            // (1,0,0), so the pet is pushed down and spun about -z at 16 times the normal's dot
            // with roll_axis. A normal straight up makes every cross product zero, so nothing is
            // added.
            Vector3 right_vec = Vector3.Cross(up_vec, contact.normal);
            Vector3 front_vec = Vector3.Cross(right_vec, contact.normal);
            Vector3 roll_axis = Vector3.Cross(right_vec, up_vec);

            front_vec *= 1.0f;
            // The push is applied only while the pet's velocity does not point against front_vec.
            if (Vector3.Dot(front_vec, GetComponent<Rigidbody>().velocity) >= 0.0f)
            {
                GetComponent<Rigidbody>().velocity += front_vec;

                Vector3 axis = right_vec;
                axis *= Vector3.Dot(contact.normal, roll_axis);

                GetComponent<Rigidbody>().angularVelocity += axis * 16.0f;
            }

        }
    }

    void OnTriggerEnter(Collider collision)
    {

    }

    void OnTriggerExit(Collider collision)
    {

    }

    protected void SetFriendParam()
    {
        int friend_max = Common.GlobalWork.friendListMax;
        dispFriend obj = SystemManager.GetDispFriend();
        int id = 0;

        id = obj.GetDisplayFriendIndex();

        // The first non-null entry whose id matches the displayed friend index gives the list
        // slot, scale and three colours; later entries are not checked.
        for (int i = 0; i < friend_max; ++i)
        {
            FriendData data = Common.GlobalWork.GetFriendListData(i);
            if (data != null)
            {
                if (data.id == id)
                {
                    mem_id_ = i;

                    scale_level_ = (huni_script_base.HuniScale)data.fdata.scale;
                    HuniColorAmbiRGB = data.fdata.RGBColor(data.fdata.ambi_color);
                    HuniColorBaseRGB = data.fdata.RGBColor(data.fdata.base_color);
                    HuniColorRefRGB = data.fdata.RGBColor(data.fdata.ref_color);

					 var mem = Common.GlobalWork.GetFriendMemList(mem_id_);
					color_no_ = mem.color_no_;
                    break;
                }
            }
        }
       
    }

    protected override bool input_tap_enable()
    {
        // Taps are allowed only in the states that input_state_enable permits; flick, pull and
        // push are always off.
        return input_state_enable();
    }

    protected override bool input_flic_enable()
    {
        return false;
    }

    protected override bool input_pull_enable()
    {
        return false;
    }

    protected override bool input_push_enable()
    {
        return false;
    }

    protected override void onFliced(bool flicIsCameraZ, out float angularVelAddScale, out float velAddScale)
    {
        // Flicks are off, so neutral scales of 1 are returned.
        angularVelAddScale = 1.0f;
        velAddScale = 1.0f;
    }

    protected override void onTaped()
    {

    }

    protected override float GetPullStartMinVelocity()
    {
        return base.GetPullStartMinVelocity();
    }




    void ChangeState(State state)
    {
        state_ = state;
        timer_ = 0.0f;
        lc_state_ = 0;
        // A pull request is dropped on every state change.
        pull_req_ = false;


        // Rigidbody constraints are cleared on every state change.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    EffectControl PlayEffect(EffectType no)
    {
        // The effect prefab is looked up by the EffectType value and instantiated as a new object.
        GameObject obj = SystemManager.GetIO().GetObj(EResource.EFFECT, (uint)no) as GameObject;
        GameObject rr = Instantiate(obj);

        EffectControl eff = rr.AddComponent<EffectControl>();

        eff.transform.position = transform.position;

        Vector3 to_camera_vec = camera_script_base.GetPosition();
        to_camera_vec -= transform.position;
        // Flattening the camera direction turns the effect about the vertical axis only, so it
        // faces the camera without tilting.
        to_camera_vec.y = 0.0f;
        to_camera_vec.Normalize();

        Vector3 axis = new Vector3(0.0f, 1.0f, 0.0f);
        Quaternion rot = Quaternion.LookRotation(to_camera_vec, axis);

        // The camera-facing turn is applied on top of the prefab's own rotation.
        eff.transform.rotation = rot * eff.transform.rotation;
        
        eff.m_bAutoDestroy = true;

        return eff;
    }

    const float se_timer_max_ = 4.0f;

	const int se_div_rd = 30;



    void PlaySERand(ESEId id, int r)
    {
        // The sound plays when rd <= r, so r = 30 gives 31 of the 100 possible values.
        int rd = Random.Range(0, 100);
        if (rd > r)
        {
            return;
        }
        PlaySE2(id);
    }

    void PlaySE(ESEId id)
    {
        PlaySE3(id, se_div_rd);
    }

    void PlaySE3(ESEId id, int r)
    {
        // A repeat of the last sound while se_timer_ is still non-zero plays only by chance; any
        // other sound always goes on to PlaySE2.
        if (last_id_ == id)
        {
            if (se_timer_ != 0.0f)
            {
                PlaySERand(id, r);
                return;
            }
        }

        PlaySE2(id);
    }

    void PlaySE2(ESEId id)
    {
        PlaySE2(id, true);
    }

    void PlaySE2(ESEId id,bool sameCheck)
    {
        // Nothing plays while the IO manager reports a pending request.
        if (SystemManager.GetIO().RequestExist())
        {
            return;
        }
        ESEId n_id = id;

        // SEID_010_b is recorded as SEID_010_a in last_id_, so both count as the same sound for
        // the repeat check.
        switch (id)
        {
            case ESEId.SEID_010_b:
                n_id = ESEId.SEID_010_a;
                break;
        }

        //低い位置&フィールド上(効果音が絶対かぶっちゃいけないSE)は除く
        switch (id)
        {
            // The four gatt sounds skip the overlap check and, further down, leave audio_,
            // last_id_ and se_timer_ untouched.
            case ESEId.SEID_001://gattB
            case ESEId.SEID_002://gattH
            case ESEId.SEID_003://gattHH
            case ESEId.SEID_004://gattHHH
               
                break;
            default:
                if (sameCheck)
                {
                    if (audio_ != null)
                    {
                        if (audio_.isPlaying)
                        {
                            //ジャンプは鳴らしたい
                            bool bJump = false;
                            // Only a jump sound is cut off for a new one; any other sound still
                            // playing makes the new one be dropped.
                            switch (last_id_)
                            {
                                case ESEId.SEID_012_d://jump
                                    bJump = true;
                                    break;
                            }
                            if (bJump)
                            {
                                audio_.Stop();
                            }
                            else
                            {
                                return;
                            }

                        }
                        // A source that has finished, or the stopped jump, is released before the
                        // new sound is stored.
                        audio_ = null;
                    }
                }
                break;
        }

        switch (id)
        {
            case ESEId.SEID_006_a://helpyo
                {
                    // Random.Range(0, 5) gives 0 to 4; 0 keeps the base sound and 1 to 4 pick the
                    // other variants, so each of the five plays one time in five.
                    switch (Random.Range(0, 5))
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
                }
                break;
            case ESEId.SEID_007_a://tuntunn
                {
                    switch (Random.Range(0, 5))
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
                }
                break;
            case ESEId.SEID_008_a://nadenade
                {
                    switch (Random.Range(0, 5))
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
                }
                break;
            case ESEId.SEID_009_a://honpyo
                {
                    // Four choices here: the base sound or one of three variants.
                    switch (Random.Range(0, 4))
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
                }
                break;
            // Half the time the base sound is swapped for SEID_010_d.
            case ESEId.SEID_010_a://paal
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        id = ESEId.SEID_010_d;
                    }
                }
                break;
            case ESEId.SEID_010_b://paan
                {
                    switch (Random.Range(0, 3))
                    {
                        case 1:
                            id = ESEId.SEID_010_c;
                            break;
                        case 2:
                            id = ESEId.SEID_010_e;
                            break;
                    }
                }
                break;

            case ESEId.SEID_011_a:
                {
                    switch (Random.Range(0, 5))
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
                }
                break;
            case ESEId.SEID_012_a:
                //ジャンプ中
                {
                        // SEID_012_a is always replaced by SEID_012_c.
                        id = ESEId.SEID_012_c;
                }
                break;
            case ESEId.SEID_013_a:
                //ジャンプ中
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        id = ESEId.SEID_013_b;
                    }
                }
                break;
           
        }

        // The variant chosen above is the one played, while n_id keeps the requested id for
        // last_id_.
        AudioSource au = SystemManager.GetSoundManager().PlaySE(id);

        //低い位置&フィールド上(効果音が絶対かぶっちゃいけないSE)は除く
        switch (id)
        {
            case ESEId.SEID_001://gattB
            case ESEId.SEID_002://gattH
            case ESEId.SEID_003://gattHH
            case ESEId.SEID_004://gattHHH
                // Returning here keeps the previous audio_, last_id_ and se_timer_, so gatt sounds
                // never count as repeats.
                return;

            default:
                audio_ = au;
                break;
        }
        last_id_ = n_id;
        // Opens the repeat window for the same sound, counted down by the frame time in UpdateState.
        se_timer_ = se_timer_max_;
    }

    void ChangeColor(huni_script_base.HuniColor color)
    {
        //friend
        if (origin_ == false)
        {
            return;
        }

        // Only the owner's pet changes and saves its colour; friend pets return above.
        SetColor(color);
        SaveHuniColor();
    }

    void SaveHuniColor()
    {
        SaveData save_data = SystemManager.GetSaveData();
        save_data.SetHuniBaseColorRGB(HuniColorBaseRGB);
        save_data.SetHuniRefColorRGB(HuniColorRefRGB);
        save_data.SetHuniAmbiColorRGB(HuniColorAmbiRGB);
    }


    void ChangeFace(FaceType no, float timer)
    {
        // The face is left alone while an IO request is pending or when it is already shown, so
        // its timer is not restarted.
        if (SystemManager.GetIO().RequestExist())
        {
            return;
        }

        if (current_face_no_ == no)
        {
            return;
        }
        
        current_face_no_ = no;
        current_face_timer_ = timer;
		Material asset = SystemManager.GetIO().GetObj(EResource.FACE_MATERIAL, (uint)no) as Material;

        // The face material is copied, and the copy is tinted before it is handed to the
        // renderers.
        Material material = Instantiate(asset);
        SetColorCMY(material, false);

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in renderers)
        {
            if (rend.CompareTag("face"))
            {
                // The old face material on the renderer is destroyed before the new copy replaces
                // it.
                Destroy(rend.material);
                rend.material = material;
            }
            // Every child renderer is tinted again, not only the face renderers.
            SetColorCMY(rend.material, false);
        }
    }

    void ChangeFace(FaceType no)
    {
        ChangeFace(no, 0.0f);
    }

    void UpdateFace()
    {
        // The face timer counts down by the frame time. A timer of 0 means the face stays until it is
        // changed.
        if (current_face_timer_ != 0.0f)
        {
            current_face_timer_--;
            if (current_face_timer_ == 0.0f)
            {
                ChangeFace(FaceType.Normal);
            }
        }
    }

    /// <summary>
    /// Adds num to the saved score and spawns one note effect per point, all at the pet's position.
    /// </summary>
    void AddNote(int num )
    {

        int score = SystemManager.GetSaveData().GetScore();
        score += num;
        SystemManager.GetSaveData().SetScore(score);
        
        for (int i = 0; i < num; i++)
        {
            PlayEffect(EffectType.Note);
        }
        return ;
    }


    Reaction reaction_;

    void SetReaction(Reaction reaction)
    {
        SetReaction(reaction, se_div_rd);
    }

	void SetReactionRandSe(Reaction reaction,int r)
	{
		SetReaction(reaction, r);
	}

	/// <summary>
	/// Picks the face for the reaction and at most one voice; the voice goes to PlaySE2 with the
	/// overlap check turned off, so a tap is always heard unless an IO request is pending.
	/// </summary>
	void SetReaction(Reaction reaction, int r)
    {
        ESEId se_id = ESEId.MAX;

        reaction_ = reaction;
        int rd = 0;
        switch (reaction_)
        {
            case Reaction.None:
                ChangeFace(FaceType.Normal);
                break;
            case Reaction.Appear:
                ChangeFace(FaceType.Normal2);
                is_tap_succeed_ = false;
                tap_count_ = 0;
                break;
            case Reaction.Land:
                ChangeFace(FaceType.Normal);
                break;
            case Reaction.Tap:
                {
                    rd = Random.Range(0, 100);
                    // rd runs from 0 to 99, so 75 of 100 taps give 1 point with SEID_006_a and 25
                    // give 3 points with SEID_007_a.
                    if (rd < TAP_GOOD_RATE)
                    {
                        AddNote(TAP_GOOD_SCORE);
                        se_id = ESEId.SEID_006_a;
                    }
                    else
                    {
                        AddNote(TAP_BEST_SCORE);
                        se_id = ESEId.SEID_007_a;
                    }

                    // The first tap after the pet appears picks one of four happy faces; Appear
                    // resets tap_count_ to 0.
                    if (tap_count_ == 0)
                    {
                        rd = Random.Range(0, 4);
                        if (rd == 0)
                        {
                            ChangeFace(FaceType.Happy);
                        }
                        else if (rd == 1)
                        {
                            ChangeFace(FaceType.Plesure2);
                        }
                        else if (rd == 2)
                        {
                            ChangeFace(FaceType.Kitaa);
                        }
                        else
                        {
                            ChangeFace(FaceType.Love2);
                        }
                    }
                    else if (tap_count_ == 5)
                    {
                        // The sixth tap picks one of two faces and always uses SEID_007_a,
                        // whichever score was rolled.
                        rd = Random.Range(0, 2);
                        if (rd == 0)
                        {
                            ChangeFace(FaceType.Doyaa);
                        }
                        else
                        {
                            ChangeFace(FaceType.Happy2);
                        }
                        se_id = ESEId.SEID_007_a;
                    }

                    tap_count_++;
                    is_tap_succeed_ = true;
                }
                break;
            case Reaction.Back:
                {
                    // A pet that was tapped sinks with Love3; otherwise, including after a feint,
                    // it picks one of three hurt or angry faces.
                    if (is_tap_succeed_)
                    {
                        ChangeFace(FaceType.Love3);
                    }
                    else
                    {
                        rd = Random.Range(0, 3);
                        if (rd == 0)
                        {
                            ChangeFace(FaceType.Pain);
                        }
                        else if (rd == 1)
                        {
                            ChangeFace(FaceType.Flurry);
                        }
                        else
                        {
                            ChangeFace(FaceType.Anger2);
                        }
                    }
                }
                break;
        }

        if (se_id != ESEId.MAX)
        {
            PlaySE2(se_id, false);
        }
    }


    string current_motion_name_;

    void ChangeMotion(string name)
    {
		if(current_motion_name_==name)
		{
			return;
		}
		GetComponent<Animation>().CrossFade(name);
		current_motion_name_ = name;
	
		// run_00_loop is set to double speed on each motion change.
		GetComponent<Animation>()["run_00_loop"].speed = 2.0f;
    }

    void ChangeMotion(string name, float time)
    {
        if (current_motion_name_ == name)
        {
            return;
        }
		GetComponent<Animation>().CrossFade(name, time);
        current_motion_name_ = name;
		
		GetComponent<Animation>()["run_00_loop"].speed = 2.0f;
    }
    // wait 状態からタッチしに行くターゲットを取る
    // タッチ開始から時間がたったもの
    // 移動していないもの

    int CheckWalkToTouch()
    {
        // Only a landed pet with no valid touch of its own looks for a finger that has been held
        // past 0.16 without moving and whose position falls on the touch plane; -1 means none.
        if (IsLanding && !IsExistValidTouchInfo() )
        {
            List<CHuniInput.CHuniInputData> input = input_.GetInputData();

            foreach(CHuniInput.CHuniInputData i in input )
            {

                if (i.timer_ > 0.16f && i.moved_ == false)
                {

                    Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);

                    if (CalcTouchPlanePos(out pos, i.position_.x, i.position_.y) == false)
                    {
                        continue;
                    }
                    return i.finger_id_;
                }
            }
        }
        return -1;
    }

    bool CheckRecoverRot()
    {

        // Both rotation checks wait until NoneTouchTimerValue reaches 0.2 and the pet is nearly
        // still, with speed and spin under 1.
        if (NoneTouchTimerValue < APPEAR_WAIT_TIMER_MOVE)
        {
            return false;
        }

        if (GetComponent<Rigidbody>().velocity.magnitude < 1.0f)
        {
            if (GetComponent<Rigidbody>().angularVelocity.magnitude < 1.0f)
            {
                Vector3 vec = new Vector3(0.0f, 1.0f, 0.0f);

                // A dot below 0.98 means the pet's up axis leans more than about 11.5 degrees from
                // vertical.
                if (Vector3.Dot(vec, transform.up) < 0.98f)
                {
                    return true;
                }
            }
        }
        return false;
    }

    bool CheckRotToCamera()
    {
        if (NoneTouchTimerValue < APPEAR_WAIT_TIMER_MOVE)
        {
            return false;
        }

        if (GetComponent<Rigidbody>().velocity.magnitude < 1.0f)
        {
            if (GetComponent<Rigidbody>().angularVelocity.magnitude < 1.0f)
            {
                Vector3 view_vec = camera_script_base.GetPosition() - transform.position;
                view_vec.y = 0.0f;
                view_vec.Normalize();

                float dot = Vector3.Dot(transform.forward, view_vec);

                // A dot below 0.97 means the pet faces more than about 14 degrees away from the
                // flattened direction to the camera.
                if ( dot < 0.97f)
                {
                    return true;
                }
            }
        }
        return false;
    }


    void ScaleDefault()
    {
        int scale = 3;
        SetScale(scale);
    }

    const float r_ = 3.0f;

    void UpdateState()
    {
        timer_++;
        first_cnt_++;

        // Rotation and tap requests last one update only; CalcInput sets them again when input is
        // still there.
        rotation_move_req_ = false;
        tap_req_ = false;

        // The sound-repeat window is counted down on every update, in every state.
        se_timer_--;

        UpdateFace();

        switch (state_)
        {
            case State.Start:
                UpdateStateStart();
                break;
	            
			case State.Hide:
                UpdateStateHide();
                break;
            case State.AppearWait:
                UpdateStateAppearWait();
                break;

            case State.Appear:
                UpdateStateAppear();
                break;

            case State.Wait:
                UpdateStateWait();
                break;

            case State.Tap:
                UpdateStateTap();
                break;

            case State.Back:
                UpdateStateBack();
                break;

        }

    }

    const int TAP_GOOD_RATE = 75;
    const int TAP_BEST_RATE = 25;

    const int TAP_GOOD_SCORE = 1;
    const int TAP_BEST_SCORE = 3;

    protected bool input_state_enable()
    {
        // Taps count only in Wait, and in Appear once the jump has started; Start, Hide, Tap, Back
        // and any other state return false.
        switch (state_)
        {
            case State.Start:
            case State.Hide:
                return false;

            case State.Appear:
                return tap_enable_;

            case State.Wait:
                return true;

            case State.Tap:
                return false;

            case State.Back:
                return false;
        }
        return false;
    }

    void UpdateStateStart()
    {
        ChangeState(State.Hide);
    }

	void UpdateStateHide()
	{
		// On the first pass the pet is parked at the director's waiting spot, turned 180 degrees,
		// stopped, without gravity or collider, and given a neutral face.
		if (timer_.GetCnt() == 1)
		{
			GetComponent<Collider>().enabled = false;

			transform.position = moguraGame_director.GetWaitPosition();
			transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

			GetComponent<Rigidbody>().useGravity = false;

			SetReaction(Reaction.None);

			// A new random hide time is drawn for each hide, between hide_timer_min_ and
			// hide_timer_max_.
			hide_timer_ = Random.Range(hide_timer_min_, hide_timer_max_);
		}
		if (timer_ < hide_timer_)
		{
			return;
		}

		hole_index = moguraGame_director.GetNextHole(hole_index);
		if(hole_index < 0 )
		{
			// With no hole available, re-entering Hide restarts the timer and draws a new hide
			// time before the next try.
			ChangeState(State.Hide);
		}
		else
		{
			ChangeState(State.AppearWait);
		}
	}

    const float APPEAR_WAIT_TIMER_MOVE = 0.2f;
    const float APPEAR_WAIT_TIMER_WAIT_MAX = 0.4f;

	float hide_timer_;

    float appear_wait_end_y_;
    float appear_wait_init_y_;

    const int FEINT_RATE = 15;

    void UpdateStateAppearWait()
    {
        if (timer_.GetCnt() == 1)
        {
            GetComponent<Collider>().enabled = false;

            Vector3 pos = moguraGame_director.GetHolePosition(hole_index);
            // The pet starts 8 units below the hole and rises to 5 below, still out of sight and
            // with its collider off.
            appear_wait_end_y_ = pos.y - 5.0f;
            appear_wait_init_y_ = pos.y - 8.0f;
            pos.y = appear_wait_init_y_;

            transform.position = pos;

            transform.rotation = Quaternion.Euler(0.0f,180.0f,0.0f);

            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().useGravity = false;

        }
        else if (timer_ <= APPEAR_WAIT_TIMER_MOVE)
        {

            // Linear rise over the first 0.2: at timer 0.1, rate is 0.5 and y is halfway between,
            // at hole y - 6.5.
            float rate = (float)timer_ / APPEAR_WAIT_TIMER_MOVE;

            Vector3 pos = transform.position;
            pos.y = appear_wait_end_y_ * rate + appear_wait_init_y_ * (1.0f - rate);

            transform.position = pos;
        }
        else 
        {
            Vector3 pos = transform.position;
            pos.y = appear_wait_end_y_;
            transform.position = pos;
        }

        // The pet holds 5 units down until the timer reaches 0.4 and only then chooses between a
        // feint and a real appearance.
        if (timer_ < APPEAR_WAIT_TIMER_WAIT_MAX)
        {
            
            return;
        }

        //feint
        int rd = Random.Range(0, 100);
        // 15 of 100 rolls are a feint: the pet sinks again without appearing, and is_tap_succeed_
        // is cleared so Back shows a hurt or angry face.
        if (rd < FEINT_RATE)
        {
            is_tap_succeed_ = false;
            ChangeState(State.Back);
        }
        else
        {
            ChangeState(State.Appear);
        }
   
        return;
    }

    bool tap_enable_;

    void UpdateStateAppear()
    {
        if (timer_.GetCnt() == 1)
        {

            // Taps stay off until the jump starts, and the pet starts 4 units below the hole.
            tap_enable_ = false;

           GetComponent<Collider>().enabled = false;

            Vector3 pos = moguraGame_director.GetHolePosition(hole_index);
            
            pos.y -= 4.0f;

            transform.position = pos;

            transform.rotation = Quaternion.Euler(0.0f,180.0f,0.0f);

            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().useGravity = false;

        }

        if (tap_enable_)
        {
            // A tap during the jump sets reaction_ to Tap, which later steers both the landing
            // face and the next state.
            CalcInput();

            if (tap_req_)
            {
                SetReaction(Reaction.Tap);
            }
        }

        switch(lc_state_)
        {
            case 0:
                // Step 0: after jump_00_00 ends, the pet is launched upward at 50 with gravity and
                // taps are enabled.
                if (GetComponent<Animation>().IsPlaying("jump_00_00") == false)
                {
                    tap_enable_ = true;
                    GetComponent<Rigidbody>().useGravity = true;
                    GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 50.0f, 0.0f);
                    SetReaction(Reaction.Appear);

                    ChangeMotion("jump_00_01", 0.0f);
                    lc_state_++;
                }
                break;
            case 1:
                // Step 1: the collider is turned on only once the pet stops rising, at the top of
                // the jump.
                if (GetComponent<Rigidbody>().velocity.y <= 0.0f)
                {
                    GetComponent<Collider>().enabled = true;
                    lc_state_++;
                }
                break;
            case 2:
                if (IsLanding)
                {
                    GetComponent<Rigidbody>().velocity = new Vector3(0.0f, 0.0f, 0.0f);

                    ChangeMotion("jump_00_02");
                    // A tap made in the air keeps its face instead of being replaced by the
                    // landing face.
                    if (reaction_ != Reaction.Tap)
                    {
                        SetReaction(Reaction.Land);
                    }
                    lc_state_++;
                }

                break;
            case 3:
                if (GetComponent<Animation>().IsPlaying("jump_00_02") == false)

                {
                    // Step 3: after the landing motion, a pet tapped in the air goes to Tap and
                    // any other goes to Wait.
                    if (reaction_ == Reaction.Tap)
                    {
                        ChangeState(State.Tap);
                    }
                    else
                    {
                        ChangeState(State.Wait);
                    }
                    return;
                }
                break;

        }
    }

    float wait_timer_max_;

    const float WAIT_TIMER_MAX_MIN = 0.1f;
    const float WAIT_TIMER_MAX_MAX = 0.25f;



    void UpdateStateWait()
    {
        if (timer_.GetCnt() == 1)
        {
            // The pet stays up for a random 0.1 to 0.25 unless it is tapped first.
            wait_timer_max_ = Random.Range(WAIT_TIMER_MAX_MIN, WAIT_TIMER_MAX_MAX);
        }


        CalcInput();

        // A tap moves the pet to Tap at once, which resets the timer.
        if(tap_req_)
        {
            SetReaction(Reaction.Tap);
            ChangeState(State.Tap);
            return;
        }

        if (timer_ < wait_timer_max_)
        {

            return;
        }

        ChangeState(State.Back);


    }

    const float TAP_TIMER_MAX = 0.1f;

    void UpdateStateTap()
    {
        // Input is still read during the short Tap state; a tap request here scores again through
        // SetReaction.
        CalcInput();

        if (tap_req_)
        {
            SetReaction(Reaction.Tap);
        }

        // Tap lasts 0.1 and then the pet sinks.
        if (timer_ < TAP_TIMER_MAX)
        {

            return;
        }

        ChangeState(State.Back);
    }


    void UpdateStateBack()
    {
        if (timer_.GetCnt() == 1)
        {
            // Sinking is left to gravity, with the collider off and velocity cleared.
            GetComponent<Collider>().enabled = false;

            GetComponent<Rigidbody>().useGravity = true;

            GetComponent<Rigidbody>().velocity = new Vector3(0.0f,0.0f,0.0f);

            SetReaction(Reaction.Back);

            ChangeMotion("fw_00_loop_loop");
        }

        if (timer_ < 0.5f)
        {
          
            return;
        }

        // After 0.5 the pet goes back to Hide, where it is moved to the waiting spot and a new
        // hole is chosen.
        ChangeState(State.Hide);
   }
}
