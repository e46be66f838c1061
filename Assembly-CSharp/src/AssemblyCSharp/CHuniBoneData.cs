/*
 * Drives a spring-like wobble for one bone of a Unity model. Init snapshots the pose of the bone
 * and its parent. Touch code then feeds offsets through SetTouchParam or SetTouchParamTgt. While
 * active_ is set, Update runs each frame: it averages those offsets into a target, moves the
 * current offset toward it and writes the result into localPosition. In a frame with no touch the
 * target returns to zero, so the bone settles back at its saved local position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
//
//
//ふにモデルの骨について、Unity上での計算を行うクラス
//

	public class	CHuniBoneData
	{
		//position、ローカルposition、parent position、
		//rotation、ローカルrotation、parent rotation

		public CHuniBoneData(UnityEngine.Transform trans)
		{
			// active_ is left false here, so Update does nothing until a caller sets it, and Init
			// must run before that to fill the cached local position and parent rotation.
			trans_ = trans;

			position_			= new Vector3(0,0,0);
			local_position_		= new Vector3(0,0,0);
			rotation_			= new Quaternion(0,0,0,0);
			local_rotation_		= new Quaternion(0,0,0,0);
			move_offset_tgt_list_ = new List<Vector3>();
			name_				= "0";
			len_				= 1.0f;
			move_offset_		= new Vector3(0,0,0);
			move_offset_tgt_	= new Vector3(0,0,0);
			touched_			= false;
		}

		public void	Init(UnityEngine.Transform trans)
		{
			name_				= trans.name;
			position_			= trans.position;
			rotation_			= trans.rotation;
			local_position_		= trans.localPosition;
			local_rotation_		= trans.localRotation;
			local_len_ 			= local_position_.magnitude;
			if(trans.parent != null)
			{
				Vector3	v0		= trans.position - trans.parent.position;
	
				len_				= v0.magnitude;
				parent_position_	= trans.parent.position;
				parent_rotation_	= trans.parent.rotation;

			}else{
				// A root bone has no parent, so its length is zero and the identity rotation
				// stands in as the parent rotation.
				len_				= 0.0f;
				parent_position_	= new Vector3(0,0,0);
				parent_rotation_	= new Quaternion(0,0,0,1);
			}
		}
		public void	SetTouchParam(Vector3 offset)
		{
			// Once SetTouchParamTgt has set a direct target this frame, later averaged offsets are
			// ignored until Update clears the flag.
			if(!touched_)
			{
				move_offset_tgt_list_.Add(offset);
			}
		}

		//タップ位置を１回にしてオフセットをいじった場合、ダイレクトに入力する
		public void	SetTouchParamTgt(Vector3 offset)
		{
			touched_					= true;
			move_offset_tgt_list_.Clear();
			move_offset_tgt_			= offset;
			move_offset_				= offset;
		}

		// ex)1フレームの間に位置調整が複数回きたら均等割とする。
		public void SolveTouchParam()
		{
			int count = move_offset_tgt_list_.Count;
			if (count == 0){return;}

			move_offset_tgt_.Set(0.0f, 0.0f, 0.0f);

			foreach(Vector3 v0 in move_offset_tgt_list_)
			{
				move_offset_tgt_ += v0;
			}
			// Example: queued offsets (2,0,0) and (0,4,0) give a target of (1,2,0).
			move_offset_tgt_ /= (float)(count);
			move_offset_tgt_list_.Clear();
			
			touched_ = true;
			return;
		}

		public void	Update()
		{
			if(!active_){return;}

			SolveTouchParam();

			// The touch flag lasts only one frame, so the next frame without input resets the
			// target to zero.
			if(touched_)
			{
				touched_ = false;
			}
			else
			{
				//タッチしないならオフセットを除去
				
				move_offset_tgt_.Set(0.0f, 0.0f, 0.0f);
			}
		
			Vector3 diffV0	= (move_offset_ - move_offset_tgt_);
			Vector3 diffV1 	= diffV0;

				diffV0.Normalize();

			// The normalized direction times the distance equals -move_acc_ * (offset - target), a
			// linear spring pull toward the target; a zero difference gives zero pull.
			diffV0 *= -move_acc_ * diffV1.magnitude;
			
			// 入力値を振動させる。
			move_offset_speed_ += (diffV0 * Time.deltaTime);
	
			// 摩擦係数の設定。
			float tmp = Time.deltaTime / 0.2f;
			// Damping removes dt/0.2 of the speed each frame, capped at all of it; with dt = 0.05
			// the speed keeps 75%.
			if (tmp > 1.0f)
			{
				tmp = 1.0f;
			}
			move_offset_speed_ -= move_offset_speed_ * tmp;
	
			//入力値に振動を適用
			Vector3 tmpPos	= (move_offset_ + move_offset_speed_ * Time.deltaTime);
		
			// 目標値を超えないようにする。
			float hugou = Vector3.Dot(move_offset_ - move_offset_tgt_, tmpPos - move_offset_tgt_);
			move_offset_ = tmpPos;

			// A negative dot product means this step passed the target; if the speed is also
			// nearly zero, the offset snaps onto the target and stops.
			if(hugou<0.0f
			&&(move_offset_speed_.magnitude<0.0001f))
			{
				move_offset_		=move_offset_tgt_;
				move_offset_speed_.Set(0.0f, 0.0f, 0.0f);
			}

			//オフセットを計算。
			Vector3	parent_pos_0 = parent_rotation_ * local_position_;
			Vector3	mod_pos_0	 = new Vector3(0,0,0);
			Quaternion temp_rotation_0 = parent_rotation_;
				// Negating w of a unit quaternion gives its inverse rotation, so the offset is
				// turned into the parent frame cached by Init before it is added to the saved
				// local position.
				temp_rotation_0.w = -temp_rotation_0.w;
			mod_pos_0 = temp_rotation_0 * move_offset_;
			mod_pos_0 += (local_position_);

			trans_.localPosition = mod_pos_0;// 親の回転してない状態から相対的に移る
		}

		public UnityEngine.Transform	trans_;
		public UnityEngine.Vector3		position_;		// World座標
		public UnityEngine.Vector3		local_position_;	// 保存時の座標(のコピー)
		public UnityEngine.Vector3		parent_position_;
		public UnityEngine.Quaternion	rotation_;
		public UnityEngine.Quaternion	local_rotation_;
		public UnityEngine.Quaternion	parent_rotation_;
		public float					len_;
		public float					local_len_;
		public string					name_;
		public bool						active_;
		public bool						catchable_;		// ぴこぴこするか
		public UnityEngine.Vector3		move_offset_;	// ぴこぴこしてる分のオフセット
		public UnityEngine.Vector3		move_offset_tgt_;	// ぴこぴこしてる分のリミットオフセット
		public UnityEngine.Vector3		move_offset_speed_;
		public float		move_acc_	= 270.0f;
		public float		move_fric_	= 0.8f;
		public bool			touched_;
		public List<UnityEngine.Vector3> move_offset_tgt_list_;
	}


}
