/*
 * HUD for the friend-list screen, built on FriendBaseHud. It reports the FRIEND mode and builds
 * the list tree from the global friend slots, taking each friend's display flag from save data.
 * Loading, init and per-frame drawing are left to the base class.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendHud : FriendBaseHud
{
	public FriendHud() : base() { }

	//**********************************************
	//モードIDを取得
	//**********************************************
	protected override FriendListHud.EMode getModeID() {
		return FriendListHud.EMode.FRIEND;
	}

	//**********************************************
	//フレンドリスト作成
	//**********************************************
	protected override FriendBaseHud.FriendTree getFriendList() {
		FriendBaseHud.FriendTree friendTree = new FriendBaseHud.FriendTree();
		SaveData saveData = SystemManager.GetSaveData();
		List<FriendListHud.InitData> friendList;
		FriendListHud.InitData friendData = null;
		int idMax = SystemManager.GetSaveData().GetFriendMax();
		List<FriendData> allData = Common.GlobalWork.friendList;

		// Only group 0 is filled, so every entry gets friend type 0.
		for( int group=0; group<1; group++ ){
			friendList = friendTree.friendList[group];

			// This adds one entry per slot up to the save data's friend maximum, so the list
			// length always equals that count, and Common.GlobalWork.friendList must hold at least
			// that many slots.
			for( int id=0; id<idMax; id++ ){
				if ( allData[id].id != -1 ){
					int 	tmpID = allData[id].id;
					string	tmpName = allData[id].fdata.name;
					Debug.Log("Friend Name is "+tmpName);
					friendData = new FriendListHud.InitData( tmpID, (ItemDef.EFriendType)group, tmpName, true, saveData.IsFriendDisplay(tmpID));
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
		
		if ( m_phase == FriendBaseHud.EPhase.INVITE_WINDOW ||
			m_phase == FriendBaseHud.EPhase.REMOVE_WINDOW ) {
			if ( m_FriendSubWindow.IsPushButtonYes() ) {

			}
			if ( m_FriendSubWindow.IsPushButtonInvite() ) {
				
			}
		}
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
		// Input is accepted in every phase of this screen.
		return true;
	}
}
