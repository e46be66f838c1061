/*
 * Builds the rows for the friend-remove screen and hands them to FriendBaseHud through its
 * overrides, along with the FRIEND_REMOVE_WINDOW mode. Each row comes from one slot of
 * Common.GlobalWork.friendList, and the lifecycle methods only forward to the base.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendWindowHud : FriendBaseHud
{
	public FriendWindowHud() : base() { }

	//**********************************************
	//モードIDを取得
	//**********************************************
	protected override FriendListHud.EMode getModeID() {
		return FriendListHud.EMode.FRIEND_REMOVE_WINDOW;
	}

	//**********************************************
	//フレンドリスト作成
	//**********************************************
	protected override FriendBaseHud.FriendTree getFriendList() {
		FriendBaseHud.FriendTree friendTree = new FriendBaseHud.FriendTree();
		List<FriendListHud.InitData> friendList;
		FriendListHud.InitData friendData = null;
		// idMax sets how many slots are read, so friendList must hold at least that many entries
		// or allData[id] throws.
		int idMax = SystemManager.GetSaveData().GetFriendMax();
		List<FriendData> allData = Common.GlobalWork.friendList;

		// Only group 0 runs, and that index becomes the friend type of every row.
		for( int group=0; group<1; group++ ){
			friendList = friendTree.friendList[group];

			for( int id=0; id<idMax; id++ ){
				// A slot id of -1 still adds a blank row, so the list always has idMax rows: ids
				// 5, -1, 7 give three rows, the middle one with no name.
				if ( allData[id].id != -1 ){
					int 	tmpID = allData[id].id;
					string	tmpName = allData[id].fdata.name;
					// The last flag is always false on this screen, whatever the saved display
					// setting is.
					friendData = new FriendListHud.InitData( tmpID, (ItemDef.EFriendType)group, tmpName, true, false );
				}else{
					friendData = new FriendListHud.InitData( -1, (ItemDef.EFriendType)group, string.Empty, false, false );
				}
				friendList.Add( friendData );
			}
		}
		return friendTree;
	}

	//**********************************************
	//ロード
	//**********************************************
	public override void Load() {
		base.Load();
	}


	//------------------------------------------------------------
	// 初期化
	//------------------------------------------------------------
	public override void Init() {
		base.Init();
	}

	//------------------------------------------------------------
	// 更新
	//------------------------------------------------------------
	public override void Update() {
		base.Update();
	}

	//------------------------------------------------------------
	// 再描画
	//------------------------------------------------------------
	public override void LateUpdate() {
		base.LateUpdate();
	}

	//----------------------------------------
	//入力可能かフラグ所得
	//----------------------------------------
	public override bool IsInputOK() {
		// Always true, so FriendWindowDirectore never returns early at its input check.
		return true;
	}
}
