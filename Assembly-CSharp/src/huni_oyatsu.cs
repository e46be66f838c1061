/*
 * Snack object that drops into the scene. It joins a static list shared by all snacks and hangs
 * without gravity or collision until its timer passes 0.5, then falls. On an end request it
 * updates the save data for its item, plays a sound, ends its shadow and destroys itself. Other
 * code reads the snack through GetOyatsuInfo and ends it through reqEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class huni_oyatsu : MonoBehaviour
{
	public class COyatsuInfo
	{
		public bool enable_;
		public Vector3 position_;
		public int oyatsu_no_;
	}
	
	/// <summary>
	/// Filled in Start and emptied in OnDestroy; it stays null until the first snack starts.
	/// </summary>
	static List<huni_oyatsu> oyatsu_list_ = null;

	/// <summary>
	/// The loop overwrites info on each pass, so the result describes the last registered snack.
	/// With no list or an empty list, enable_ stays false.
	/// </summary>
	public static COyatsuInfo GetOyatsuInfo(){
		COyatsuInfo info = new COyatsuInfo();
		if(oyatsu_list_ ==null ){
			return info;
		}
		foreach(huni_oyatsu oyatsu in oyatsu_list_){
			info.enable_ = true;
			info.position_ = oyatsu.transform.position;
			info.oyatsu_no_ = oyatsu.oyatsu_no_;
		}

		return info;
	}

	
	public int oyatsu_no_;


	private huni_shadow shadow_;



	/// <summary>
	/// Sets the end flag only on the last snack in the list.
	/// </summary>
	public static void reqEnd(){
		huni_oyatsu target = null;
		foreach(huni_oyatsu oyatsu in oyatsu_list_){
			target = oyatsu;
		}
		if(target!=null){
			target.setEndFlag();
		}
	}

	void AddList(){
		if(oyatsu_list_==null){
			oyatsu_list_ = new List<huni_oyatsu>();
		}
		oyatsu_list_.Add(this);
	}

	void RemoveList(){
		if(oyatsu_list_==null){
			return;
		}
		oyatsu_list_.Remove(this);
	}
	
	private bool end_flag_;
	public void setEndFlag(){end_flag_ = true;}


	// Use this for initialization
	void Awake () {

		// Awake adds the Rigidbody and switches the collider off before Start and Update read
		// them.
		gameObject.AddComponent<Rigidbody>();
        GetComponent<Collider>().enabled = false;
		
		GetComponent<Rigidbody>().velocity = new Vector3(0f,0.0f,0.0f);

	}
	
	// Use this for initialization
	void Start () 
	{

		SystemManager.GetSoundManager().PlaySE(ESEId.SEID_014);
		// Registration comes before the shadow check, so a snack whose shadow load is skipped is
		// still listed.
		AddList();
        GetComponent<Collider>().enabled = false;
		GetComponent<Rigidbody>().useGravity = false;


		if(shadow_ == null)
		{
            if (SystemManager.GetIO().RequestExist())
            {
                return;
            }
            GameObject obj = SystemManager.GetIO().GetObj(EResource.MODEL, 1) as GameObject;
            GameObject shadow_obj = GameObject.Instantiate(obj);
			shadow_ = shadow_obj.AddComponent<huni_shadow>();
			shadow_.parent_ = this.transform;
		}
	}
	
	// Update is called once per frame
	void Update()
    {
		// Cleared every frame so the snack never spins.
		GetComponent<Rigidbody>().angularVelocity = new Vector3(0f,0.0f,0.0f);

		timer_++;
		// After half a second, collision and gravity turn on and the snack drops.
		if(timer_>0.5f)
        {
            GetComponent<Collider>().enabled = true;
            GetComponent<Rigidbody>().useGravity = true;
        }

		if( end_flag_ == true )
		{
            // Calls ShopItemBuyReset and ItemBoxItemNoUse for this item id in the active room
            // before the object is destroyed.
            SystemManager.GetSaveData().ShopItemBuyReset(this.id_);
            SystemManager.GetSaveData().ItemBoxItemNoUse(SystemManager.GetSaveData().GetActiveRoomId(), this.id_);
            SystemManager.GetSoundManager().PlaySE(ESEId.SEID_015);
			
			// Start leaves the snack without a shadow while a resource request is pending.
			if(shadow_ != null)
			{
				shadow_.End();
			}
			GameObject.Destroy(this.gameObject);
		}
	}
    public ItemDef.EId id_;
    private CTimer timer_ = 0f;

	void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("huni"))
        {
            
        }
	}

	void OnDestroy()
    {
		// Keeps the static list from holding destroyed snacks.
		RemoveList();
	}
	
}
