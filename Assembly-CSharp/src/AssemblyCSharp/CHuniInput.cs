/*
 * Tracks pointer contacts as CHuniInputData entries, each holding screen and world positions,
 * start and previous positions, and gesture flags. CHuniInput.Update runs once per frame with the
 * camera depth. It first clears every entry's active_ flag, then refreshes the mouse entry (finger
 * id 65535) from button 0, and finally removes any entry still inactive. Each refresh projects the
 * screen point through camera_script_base at the shared static camera_z_, so that depth must be
 * set before any entry method runs. On release, End classifies the contact as a tap or flick, and
 * the entry stays exactly one more frame with end_ set before it is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace AssemblyCSharp
{
	public class CHuniInput
	{
		///////////////////////////////////////////////////////////////////
		public class CHuniInputData{
			public Vector2 position_;
			public Vector2 delta_position_;
			public Vector2 old_position_;
			public Vector2 start_position_;
			public Vector3 world_position_;
			public Vector3 old_world_position_;
			public Vector3 start_world_position_;
			public int finger_id_;
			public int tap_count_;
			public bool begin_;
			public bool touched_once_;
			public bool active_;
			public bool end_;
			public bool moved_;
			public bool tapped_;
			public bool fliced_;
			public bool touched_fliced_;
			/// <summary>
			/// Rolling buffer of recent positions, filled by UpdateCommon and holding at most
			/// position_mem_max_ (4) entries; GetFlicVector reads its two ends.
			/// </summary>
			public List<Vector2> position_mem_;
			private const int position_mem_max_ = 4;
			public CTimer timer_ = 0f;

			public CHuniInputData(){
				position_mem_ = new List<Vector2>();
			}

			public bool CheckFingerId(int finger_id){
				if( finger_id_ == finger_id ){
					return true;
				}
				return false;
			}

			/// <summary>
			/// The flick is the newest buffered position minus the oldest. For example, samples
			/// (0,0),(5,0),(12,0),(20,0) give (20,0); with zero or one sample the result is zero.
			/// </summary>
			public Vector2 GetFlicVector(){
				if( position_mem_.Count <= 1 ){
					return new Vector2(0f,0f);
				}
				Vector2 flic = position_mem_[position_mem_.Count - 1] - position_mem_[0];
				return flic;
			}

			/// <summary>
			/// Per-frame step shared by the touch and mouse updates. Init and InitMouse do not call
			/// it, so the first frame of a contact adds nothing to the buffer and does not advance
			/// timer_.
			/// </summary>
			void UpdateCommon(){
				timer_++;
				// Once the pointer has gone more than 16 screen units from its start, moved_ stays
				// true even if the pointer comes back.
				float move_length = 16f;
				if( Vector2.Distance(position_, start_position_) > move_length ){
					moved_ = true;
				}

				// With a full buffer of 4, only indices greater than Count - 4 = 0 are kept, which
				// is the last 3, so after the Add below the buffer holds 4 again.
				if( position_mem_.Count >= position_mem_max_ ){
					List<Vector2> new_list = new List<Vector2>();
					int index = 0;
					foreach(Vector2 pos in position_mem_){
						if( index > position_mem_.Count - position_mem_max_ ){
							new_list.Add(pos);
						}
						index++;
					}
					position_mem_ = new_list;
				}
				position_mem_.Add(position_);
			}

			public void Init(Touch touch){
				delta_position_.Set(0f,0f);
				position_.Set( touch.position.x,touch.position.y );
				// camera_z_ is the outer class's static depth, which CHuniInput.Update sets before
				// refreshing any entry.
				Vector3 screen_pos = new Vector3(position_.x, position_.y, camera_z_);
				world_position_ = camera_script_base.ScreenToWorldPoint(screen_pos);
				old_position_ = position_;
				old_world_position_ = world_position_;
				start_position_ = position_;
				start_world_position_ = world_position_;
				finger_id_ = touch.fingerId;
				tap_count_ = touch.tapCount;
				begin_ = true;
				active_ = true;
			}

			public void Update(Touch touch){
				delta_position_ = touch.deltaPosition;
				old_position_ = position_;
				old_world_position_ = world_position_;
				position_.Set( touch.position.x,touch.position.y );
				Vector3 screen_pos = new Vector3(position_.x, position_.y, camera_z_);
				world_position_ = camera_script_base.ScreenToWorldPoint(screen_pos);
				tap_count_ = touch.tapCount;
				begin_ = false;
				active_ = true;
				UpdateCommon();
			}

			public void InitMouse(int finger_id){
				delta_position_.Set(0f,0f);
				position_ = Input.mousePosition;
				Vector3 screen_pos = new Vector3(position_.x, position_.y, camera_z_);
				world_position_ = camera_script_base.ScreenToWorldPoint(screen_pos);
				old_position_ = position_;
				old_world_position_ = world_position_;
				start_position_ = position_;
				start_world_position_ = world_position_;
				finger_id_ = finger_id;
				tap_count_ = 0;
				begin_ = true;
				active_ = true;
			}

			public void UpdateMouse(){
				old_position_ = position_;
				old_world_position_ = world_position_;
				position_.Set( Input.mousePosition.x, Input.mousePosition.y );
				Vector3 screen_pos = new Vector3(position_.x, position_.y, camera_z_);
				world_position_ = camera_script_base.ScreenToWorldPoint(screen_pos);
				// The mouse gives no deltaPosition, so the delta is taken from the previous
				// frame's position.
				delta_position_ = position_ - old_position_;
				tap_count_ = 0;
				begin_ = false;
				active_ = true;
				UpdateCommon();
			}

			/// <summary>
			/// Called on release. tapped_ needs timer_ at most 0.2; fliced_ needs timer_ below 0.27
			/// and a straight-line move from the start above 4 screen units. touched_fliced_ is set
			/// only if touched_once_ was already true. Setting active_ keeps the entry through this
			/// frame's cleanup.
			/// </summary>
			public void End(){
				if( timer_ <= 0.2f ){
					tapped_ = true;
				}
				if( timer_ < 0.27f ){
					if( (position_ - start_position_).magnitude > 4f ){
						fliced_ = true;
						if( touched_once_ ){
							touched_fliced_ = true;
						}
					}
				}
				active_ = true;
				end_ = true;
			}
		}



		//////////////////////////////////////////////////////////////////////////////
		private List<CHuniInputData> data_list_;
		/// <summary>
		/// Static, so every CHuniInput and every entry share it, and the last value passed to
		/// Update wins.
		/// </summary>
		private static float camera_z_ = 50f;


		public CHuniInput()
		{
			data_list_ = new List<CHuniInputData>();
		}
		/// <summary>
		/// Linear search that returns the first entry with that id, or null.
		/// </summary>
		CHuniInputData findData(int finger_id){
			foreach(CHuniInputData data in data_list_){
				if( data.finger_id_ == finger_id ){
					return data;
				}
			}
			return null;
		}

		/////////////////////////
		public List<CHuniInputData> GetInputData(){
			return data_list_;
		}


		public void Update(float camera_z){
			camera_z_ = camera_z;
			foreach(CHuniInputData data in data_list_){
				data.active_ = false;
			}

			CHuniInputData mouse_data = findData(65535);
			// An entry that has already ended is left untouched, so it stays inactive and is
			// removed below; a new press can only create an entry after that.
			if( mouse_data == null || !mouse_data.end_ ){
				if( Input.GetMouseButton(0) ){
					if( mouse_data == null ){
						mouse_data = new CHuniInputData();
						mouse_data.InitMouse(65535);
						data_list_.Add(mouse_data);
					}
					else if( mouse_data != null ){
						mouse_data.UpdateMouse();
					}
				}
				else if( mouse_data != null ){
					mouse_data.End();
				}
			}

			// Removals are gathered first because the list cannot be changed while foreach walks
			// it.
			List<CHuniInputData> delete_list = new List<CHuniInputData>();
			foreach(CHuniInputData data in data_list_){
				if(data.active_== false){
					delete_list.Add(data);
				}
			}

			foreach(CHuniInputData delete_data in delete_list){
				data_list_.Remove(delete_data);
			}

		}

	}
}
