/*
 * Drives the game camera as a yaw orbit around the world origin. Requests for a view change and a
 * zoom, held in fields of camera_script_base, flip between two presets each. Each frame, the
 * camera turns toward the current character when it drifts off-centre. The position and rotation
 * ease toward their targets by 10% per frame, and the yaw speed decays over time. An optional
 * directional light follows the camera.
 */
using UnityEngine;

public class camera_script : camera_script_base
{
	Vector3       pos_,
                  pos_mem_,
                  pos_move_,
                  pos_move2_, // カメラから見て

                  initPos_mem_;							  
	Quaternion    rot_,
	              rot2_,
	              rot_mem_,
	              rot_mem2_;    // カメラから見て

	Vector3         tgt_pos_;
	Quaternion      tgt_rot_;

	//ワールド座標用用意した平行光源をライトオブジェクト
	GameObject      m_LightObj;
	public bool     m_LightEnable;

	public void Awake()
    {
		base.Awake();

	}
	
    void Start()
    {
		rot2_ = Quaternion.Euler(   0.0f,  0.0f,   0.0f );

		initPos_mem_ = pos_mem_ = transform.position;
		rot_mem_ = transform.rotation;

		// Second view: 7 up and 6 back with a 20° downward pitch. The zoom step is 10 units
		// forward.
		pos_move_.Set( 0.0f,  7.0f,  -6.0f );
		rot_mem2_ = Quaternion.Euler(   20.0f,  0.0f,   0.0f );
		pos_move2_.Set(   0.0f,  0.0f,  10.0f );

		pos_ = pos_mem_;
		rot_ = rot_mem_;
		tgt_pos_ = pos_mem_;
		tgt_rot_ = rot_mem_;

		//ワールド座標用に平行光源をインスタンス
		if(m_LightEnable == true) {
			m_LightObj = new GameObject("DirectionalLight");
			Light _light = m_LightObj.AddComponent<Light>();
			_light.type = LightType.Directional;
			// The light affects only layer 8.
			_light.cullingMask = 1 << 8;
			
			//平行光源をカメラオブジェクトの子階層にする
			m_LightObj.transform.parent = this.transform;
		}
	}
	
	void Update()
    {
		if(camera_change_req_) {
			camera_type_++;
			// Both requests toggle between states 0 and 1.
			if( camera_type_ > 1 ) {
				camera_type_ = 0;
			}
			if( camera_type_ == 0 ) {
				tgt_pos_ = pos_mem_;
				tgt_rot_ = rot_mem_;
			}
			else {
				tgt_pos_ = pos_mem_+pos_move_;
				tgt_rot_ = rot_mem2_;
			}
			camera_change_req_ = false;
		}

		if(camera_zoom_req_) {
			camera_zoom_type_++;
			if( camera_zoom_type_ > 1 ) {
				camera_zoom_type_ = 0;
			}

			if( camera_zoom_type_ == 0 ) {
				pos_mem_ = initPos_mem_;
				tgt_pos_ = pos_mem_;
			}
			else {

				// The zoom offset is tilted by the camera's current pitch, so zooming moves the
				// camera along its viewing direction.
				Quaternion z_rot = Quaternion.AngleAxis(transform.rotation.eulerAngles.x, Vector3.right);
				pos_mem_ = initPos_mem_+z_rot*pos_move2_;
				tgt_pos_ = pos_mem_;
			}
			camera_zoom_req_ = false;
		}

		rot_timer_ -=1.0f;

        //自分のクラスやインスタンスでもよろしいのでカメラの制御を行ってくれるように依頼をかけておく。
		if(huni_script_base.GetCurrentTransform() != null) {
	        Vector3 tgt      = huni_script_base.GetCurrentTransform().position - transform.position;
	        tgt.y            = 0.0f;
	        tgt.Normalize();
	        Vector3 cur      = transform.rotation * Vector3.forward;
	        cur.y            = 0.0f;
	        cur.Normalize();

	        float   dot      = Vector3.Dot( cur, tgt );
	        // Turning is requested only when the flattened view direction is more than about 26°
	        // from the character. The amount is 1.9 − dot (for example, dot 0.5 gives 1.4), with
	        // its sign taken from the cross product.
	        if ( dot < 0.9f ) {
	            Vector3 cross    = Vector3.Cross( cur, tgt );
	            float   rot_adj  = 1.0f;
	            if ( cross.y < 0.0f ) {
	                rot_adj      = -1.0f;
	            }
	            camera_script_base.ReqRot( ( 1.0f - dot + 0.9f ) * 1.0f * rot_adj );
	        }
		}

	if(m_LightEnable == true) {
		m_LightObj.transform.rotation = this.transform.rotation;
		
		//平行光源をカメラ座標系に対して回転
		m_LightObj.transform.Rotate(new Vector3(30.0f, 45.0f, 0.0f));
		}

		Quaternion   rot_x = Quaternion.AngleAxis(rot_speed_, new Vector3( 0.0f, 1.0f, 0.0f ));
		// The accumulated yaw is applied around the world origin at 790–791.
		rot2_ = rot_x * rot2_;

		pos_ = Vector3.Lerp( pos_, tgt_pos_, 0.1f );
		rot_ = Quaternion.Slerp( rot_, tgt_rot_, 0.1f );
		transform.position = rot2_ * pos_;
		transform.rotation = rot2_ * rot_;


		//回転スピード
        if ( rot_timer_ == 0.0f ) {
            rot_speed_ = 0.0f;
        } else {
            // rot_speed_ loses deltaTime / rot_timer_ of itself each frame. For example, deltaTime
            // 0.02 with rot_timer_ 10 removes 0.2%.
            float  x  = Time.deltaTime / (float)rot_timer_;
            rot_speed_ -= ( rot_speed_ * x );
        }
    }
}
