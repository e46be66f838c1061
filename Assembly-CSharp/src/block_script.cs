/*
 * Gives each block a sequential id and snapshots its starting transform. While the director
 * reports a reinit, the block is snapped back to that snapshot with its motion zeroed. A static
 * list can also store transforms by id, so a block can take its stored position back if the last
 * scene is the one loaded now.
 */
using UnityEngine;
using System.Collections.Generic;

public class block_script : MonoBehaviour {
	
	private float alpha_ = 1.0f;

	private Vector3     position_;
	private Quaternion  rotation_;
	private int id_;


	/// <summary>
	/// Shared id counter. Destroying any block resets it to 0, so ids repeat after a scene unloads.
	/// </summary>
	private static int id_cnt_=0;

	private class BlockMem {
		public int id_;
		public Vector3 position_;
		public Quaternion rotation_;
	}
	private static List<BlockMem> blockMemList_;

	private void SetBlockMemory(){
		if( blockMemList_ == null ){
			blockMemList_ = new List<BlockMem>();
		}
		BlockMem blockMem = new BlockMem();
		blockMem.position_ = transform.position;
		blockMem.rotation_ = transform.rotation;
		blockMem.id_ = id_;
		blockMemList_.Add( blockMem );
	}
	private void RecoverBlockMem(){
		if( blockMemList_ == null )return;

		string lastSceneName = mainGame_director.GetLastSceneName();

		// Memory from a different scene, or from no scene, is discarded instead of applied.
		if( lastSceneName == null || lastSceneName != Application.loadedLevelName ){
			blockMemList_.Clear();
			return;
		}

		foreach( BlockMem blockMem in blockMemList_ ){
			if( id_ != blockMem.id_ ) continue;
			transform.position = blockMem.position_;
			transform.rotation = blockMem.rotation_;
			// The matching entry is removed, and the method returns straight away, so the foreach
			// never continues over the changed list.
			blockMemList_.Remove( blockMem );
			return;
		}
	}

	void Start () {
		id_ = id_cnt_++;
		position_ = transform.position;
		rotation_ = transform.rotation;
	}

	void Update () {
		// Runs on every frame that the flag stays set, and zeroes both velocities so physics
		// doesn't carry the block away from its start.
		if( mainGame_director.GetReinitFlag() ) {
			transform.position = position_;
			transform.rotation = rotation_;
			GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
			GetComponent<Rigidbody>().angularVelocity = new Vector3(0,0,0);
		}
	}
	void OnDestroy(){
		id_cnt_ = 0;
	}

	void OnCollisionEnter(){
	}

}
