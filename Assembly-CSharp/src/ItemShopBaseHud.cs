/*
 * Drives a two-screen item HUD that the shop and the item window share: a main screen with three
 * tabbed item lists, and a sub-window for the item that was picked. Derived classes supply the
 * list mode through getModeID and the item data through getItemList, and the constructor uses both
 * to build one ItemListHud per item type. Each frame, Update moves m_phase on from button state,
 * and LateUpdate runs changePhase once whenever m_phase differs from m_oldPhase. Using the name
 * seal item opens the touch keyboard. The typed name is confirmed through an Android dialog and
 * then saved, and IsEnd reports when the screen should close.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ItemShopBaseHud
{
	/// <summary>
	/// Holds the initial list data with one list per item type. Slot i becomes the tab of type
	/// (ItemDef.EType)i in the constructor.
	/// </summary>
	protected class ItemTree
	{
		public List<ItemListHud.ItemInitData>[] itemList;
		
		public ItemTree()
		{
			// Every slot starts as an empty list, so a derived getItemList can Add to it directly,
			// and a type with no entries still gets an empty tab.
			itemList = new List<ItemListHud.ItemInitData>[3];
			for(int i = 0; i < 3; ++i)
			{
				itemList[i] = new List<ItemListHud.ItemInitData>();
			}
		}
	}

	//==============================================
	// enum
	//==============================================
	public enum EStep
	{
		NONE,
		MAIN,
		SUBWINDOW,
	}

	/// <summary>
	/// The _IN phases last for one Update only: Update turns MAIN_IN into MAIN and SUBWINDOW_IN
	/// into SUBWINDOW, and the LateUpdate change check runs the matching entry work.
	/// </summary>
	protected enum EPhase
	{
		NONE,
		MAIN_IN,
		MAIN,
		SUBWINDOW_IN,
		SUBWINDOW,
	}
	
	private enum EDialogResult
	{
		NONE,
		PUSH_NO,
		PUSH_YES,
	}
	
	/// <summary>
	/// NONE means no confirmation dialog is pending. NOW_SHOW is set when the name dialog opens,
	/// and the dialog callback resets it to NONE.
	/// </summary>
	private enum EDialogPhase
	{
		NONE,
		NOW_SHOW,
		NOW_SHOW_FINISH,
	}

	//==============================================
	// member property
	//==============================================
	protected ItemShopCommonHud m_baseHud;
	/// <summary>
	/// One list HUD per item type, indexed by the int value of ItemDef.EType; m_activeTab selects
	/// the entry in use.
	/// </summary>
	protected ItemListHud[] m_ItemTabAry;
	protected CommonSubWindow m_SubWindow;
	
	protected float m_time;
	/// <summary>
	/// Index into the active tab's list of the item picked on the main screen. Init sets it to -1,
	/// and the sub-window, item use and name saving all read it.
	/// </summary>
	protected int m_pushListID;
	protected EPhase m_phase;
	/// <summary>
	/// The phase whose entry work last ran; LateUpdate compares it with m_phase to decide whether
	/// changePhase must run.
	/// </summary>
	protected EPhase m_oldPhase;
	protected ItemDef.EType m_activeTab;
	/// <summary>
	/// Set once an item has been used or the name has been saved. IsEnd returns it, and the
	/// directors then leave the scene.
	/// </summary>
	private bool m_exitFlg;
	
	/// <summary>
	/// Name length limit, fixed in the constructor from the language setting; LateUpdate trims
	/// keyboard text to it.
	/// </summary>
	private readonly int m_kMaxNameLen;

	//名前入力
	private TouchScreenKeyboard m_Keyboard;
	/// <summary>
	/// The name shown when the keyboard opens. Init loads it from save data and falls back to the
	/// default name message when the saved name is empty.
	/// </summary>
	private string m_HuniName;
	/// <summary>
	/// True while LateUpdate should track the keyboard; keyboardHide or a closed keyboard clears it
	/// and turns the HUD buttons back on.
	/// </summary>
	private bool m_KeyboardUse;
	private bool m_NameInputFinish;
	/// <summary>
	/// Text from the previous check, so the length and character checks run only when the keyboard
	/// text changes.
	/// </summary>
	private string m_OldKeyboardText;
	private AndroidDialog m_Dialog;
	private EDialogPhase m_DialogPhase;
	private EDialogResult m_DialogResult;
	/// <summary>
	/// Name waiting for confirmation; both the dialog callback and the final save write this value.
	/// </summary>
	private string m_keepHuniName;
	
	
	/// <summary>
	/// Chooses the mode handed to the sub-window and to every list HUD, and which description text
	/// Init shows.
	/// </summary>
	protected abstract ItemListHud.EMode getModeID();
	/// <summary>
	/// Must fill three lists ordered by ItemDef.EType value, because the constructor reads
	/// itemList[0] to itemList[2] for the three tabs.
	/// </summary>
	protected abstract ItemTree getItemList();


	//==============================================
	// constructor
	//==============================================
	public ItemShopBaseHud()
	{
		m_baseHud = new ItemShopCommonHud();
		// Calls the abstract getModeID and getItemList from the base constructor, so derived
		// overrides run before derived constructor bodies.
		m_SubWindow = new CommonSubWindow(getModeID());
		m_ItemTabAry = new ItemListHud[3];
				
		//データベースからアイテム状況をもらう
		ItemTree itemTree = getItemList();
		
		//idの初期化をする
		for(int i = 0; i < m_ItemTabAry.Length; ++i)
		{
			// The tab index doubles as the item type: tab i shows itemTree.itemList[i].
			m_ItemTabAry[i] = new ItemListHud(getModeID(), (ItemDef.EType)i, itemTree.itemList[i]);
		}
		
		//言語設定によって、名前の長さを決める
		if(SystemManager.GetLanguage() == ELanguage.JAPANESE)
		{
			m_kMaxNameLen = (int)EFuniNameLengh.JAPANESE;
		}
		else
		{
			m_kMaxNameLen = (int)EFuniNameLengh.ENGLISH;
		}

		// The dialog reports the yes or no answer back to CallBackAndroidDialog on this instance.
		m_Dialog = AndroidDialog.Create();
		m_Dialog.SetCallBack( new CallBackAndroidDialog( CallBackAndroidDialog ) );
		m_DialogPhase = EDialogPhase.NONE;
		m_DialogResult = EDialogResult.NONE;
	}

	//==============================================
	// method
	//==============================================
	public virtual void Load()
	{
		//アイテムリストハッドの使用する
		foreach(ItemListHud item in m_ItemTabAry)
		{
			item.Load();
		}
		
		m_SubWindow.Load();
		m_baseHud.Load();
	}
	
	public virtual void Init()
	{
		GameObject textParamObj = GameObject.Find("ItemListTextParam");
		ItemListTextParam param = textParamObj.GetComponent<ItemListTextParam>();
		if(getModeID() == ItemListHud.EMode.SHOP)
		{
			m_baseHud.SetTextParam(param, shopMessage.ELabels.DESC_SHOP);
		}
		else
		{
			m_baseHud.SetTextParam(param, shopMessage.ELabels.DESC_ITEMUSE);
		}
		// SetTextParam has to come before m_baseHud.Init, because the common HUD's init builds its
		// text node from the stored parameter and message id.
		m_baseHud.Init();
		
		//メンバの初期化
		foreach(ItemListHud item in m_ItemTabAry)
		{
			item.SetTextParam(param);
			item.Init();
		}
		m_SubWindow.Init();
		
		m_HuniName = SystemManager.GetSaveData().GetHuniName();
		if (m_HuniName == "")
			m_HuniName = SystemManager.GetSystemMessageNo( (int)systemMessage.ELabels.DEFAULT_NAME ); //はにー　初回の名前

		// Starts out equal to the current name, so the pending name always holds a value before
		// any keyboard entry.
		m_keepHuniName = m_HuniName;
		
		m_phase = EPhase.MAIN_IN;
		m_oldPhase = EPhase.NONE;
		m_activeTab = ItemDef.EType.NONE;
		m_pushListID = -1;
		m_OldKeyboardText = "";
		m_exitFlg = false;
		
		//アクティブのタブを設定
		ItemDef.EType activeTab = SystemManager.GetSaveData().GetActiveTab();
		// changeTab runs before the first changePhase, so m_activeTab is a real tab when MAIN_IN
		// indexes the tab array.
		changeTab(activeTab);
		changePhase(m_phase);
	}

	public virtual void Update()
	{
		//ハッドそのものの更新
		m_baseHud.Update();
		
		//ボタンの更新
		foreach(ItemListHud item in m_ItemTabAry)
		{
			item.Update();
		}
		m_SubWindow.Update();
		
		//内部で状況遷移もやりたいので、空にしているフェーズもあります。
		switch(m_phase)
		{
		// The MAIN_IN entry work already ran in changePhase. Here the phase moves on, every list
		// refreshes which items are available, and keyboard tracking is switched off.
		case EPhase.MAIN_IN:
			m_phase = EPhase.MAIN;
			for(int i = 0; i < m_ItemTabAry.Length; ++i)
			{
				m_ItemTabAry[i].ItemCanBuyUpdate();
			}
			m_KeyboardUse = false;
			break;
			
		// Only the first list that reports an item press or a tab press is handled each frame, and
		// within one list an item press wins over a tab press. IsPushItem assigns m_pushListID
		// through its out argument on each call.
		case EPhase.MAIN:
			//子供の状態取得
			for(int i = 0; i < m_ItemTabAry.Length; ++i)
			{
				//アイテムボタンが押されたか調べる
				if(m_ItemTabAry[i].IsPushItem(out m_pushListID))
				{
					m_phase = EPhase.SUBWINDOW_IN;
					break;
				}
				//タブが押されたか調べる
				else if(m_ItemTabAry[i].IsPushButton())
				{
					changeTab((ItemDef.EType)i);
					break;
				}
			}
			break;
			
		case EPhase.SUBWINDOW_IN:
			m_phase = EPhase.SUBWINDOW;
			break;
			
		case EPhase.SUBWINDOW:
			
			// Back is checked before the use button. Going to MAIN_IN lets changePhase put the
			// focused item back into its list.
			if(IsPushBack())
			{
				m_baseHud.PushFlgClear();
				m_phase = EPhase.MAIN_IN;
			}
			//ボタンをおした
			else if(m_SubWindow.IsPushButtonUse())
			{
				//どの子が押したのか
				ItemListHud itemFocus = m_ItemTabAry[(int)m_activeTab];
				ItemDef.EId itemId = itemFocus.GetListItemData(m_pushListID).id;

				// Nothing is saved for the name seal at this point. LateUpdate watches the
				// keyboard, and the seal is recorded as used only after the name is confirmed.
				if ( itemId == ItemDef.EId.TOY_NAME_SEAL )//はにの名前シールの場合
				{
					m_KeyboardUse = true;
					m_Keyboard = TouchScreenKeyboard.Open( m_HuniName );
					m_baseHud.SetButtonTouchFlg( false );//サブウインドのみ使いたい

					//入力が終了して進んだかどうか見る時に使う
					m_NameInputFinish = false;
				}
				else
				{
					// ItemUse reports whether using the item changed its state, and only then is
					// the save data updated; the screen ends either way.
					bool originChangeFlg = itemFocus.ItemUse(m_pushListID);
					if(originChangeFlg)
					{
						//部屋アイテム、ハニアイテムはいじる必要がある。
						//というか、今使用の施設とかもろもろ
						//これはオリジナルでいじったから帰ってきたフラグなので、
						//派生でやってもらいたい
						saveItemUseFlg( itemFocus, itemId );
					}
					m_exitFlg = true;
				}

			}

			break;
		}
	
	}

	public virtual void LateUpdate()
	{
		m_baseHud.LateUpdate();
		foreach(ItemListHud itemData in m_ItemTabAry)
		{
			itemData.LateUpdate();
		}
		m_SubWindow.LateUpdate();
		
		// Enter work for a phase runs once per change, in LateUpdate after the change made in Update.
		if(m_oldPhase != m_phase)
		{
			changePhase(m_phase);
			m_oldPhase = m_phase;
		}

		// The steps below trim the text to m_kMaxNameLen, replace undrawable characters, re-enable
		// buttons when the keyboard closes, and, once entry is done with non-empty text, ask for
		// confirmation.
		if ( m_Keyboard != null && m_KeyboardUse )//キーボードの方証もつかっている
		{
			//入力された文字列をもらう
			string text = m_Keyboard.text;
			
			//何かしら文字を打ってた場合
			if ( text != m_OldKeyboardText )
			{
				//長すぎた場合、頭から数えて入力できないようにする
				if ( text.Length > m_kMaxNameLen )
				{
					// For example, with a limit of 6, an 8-character entry is cut to its first 6
					// characters and written back, so the keyboard itself shows the shortened
					// text.
					text = text.Remove( m_kMaxNameLen );
					m_Keyboard.text = text;
				}
				//有効な文字でないかチェックする
				for ( int i=0; i<text.Length; ++i )
				{
					// At the first character the font cannot draw, the whole string goes through
					// GetValidString once and the scan stops.
					if ( DrawText.HasCharacter( text[i] ) == false )
					{
						text = SystemManager.GetMessageManager().GetValidString( text );
						m_Keyboard.text = text;
						break;
					}
				}
				//今回の文字を保存しておく
				m_OldKeyboardText = text;
			}
			
			if ( m_Keyboard.active == false )
			{
				//バックの処理を受け付けないようにしているので
				//キーボードが消えたらしないとだめ。
				m_baseHud.SetButtonTouchFlg(true);
				m_KeyboardUse = false;
			}
			
			// An empty name is never confirmed or saved.
			if ( m_Keyboard.done && m_Keyboard.text != "" )
			{
				//ユーザーに保存してもらうため、はにに名前シールのダイヤログ表示する
				m_keepHuniName = m_Keyboard.text;
				
				// The first frame shows the confirmation dialog and ends the name entry, so the
				// done flag still set on later frames does not save before the answer.
				if( m_DialogPhase == EDialogPhase.NONE )
				{
					m_Keyboard.active = false;//キーボード呼び出し者が閉じる。
					// keyboardHide clears m_KeyboardUse, so this block stops running after this
					// frame and the dialog callback takes over the saving.
					keyboardHide();

					string title = SystemManager.GetSystemMessageNo( (int)systemMessage.ELabels.DIALOG_TITLE );//ハニー
					m_Dialog.Show( title, m_keepHuniName );
					m_DialogPhase = EDialogPhase.NOW_SHOW;
				}
				else
				{
					//最終保存
					nameInputFinish( m_keepHuniName );
					m_exitFlg = true;
				}
			}
		}
		
	}

	public virtual void End()
	{
		//アイテム達の終わり処理
		for(int i = 0; i < m_ItemTabAry.Length; ++i)
		{
			// Finalizes every list, turns the common buttons back on in case the keyboard left
			// them off, and stores the active tab so the next Init reopens it.
			m_ItemTabAry[i].Finalized();
		}
		
		//ボタンをタッチ可能
		m_baseHud.SetButtonTouchFlg(true);
		
		//アクティブタブを保存
		SystemManager.GetSaveData().SetActiveTab(m_activeTab);
	}

	public virtual void PushFlgClear()
	{
		m_baseHud.PushFlgClear();
	}
	
	public virtual bool IsInputOK()
	{
		// True only in MAIN; both derived HUDs override this to return true.
		return m_phase == EPhase.MAIN;
	}
	
	public virtual bool IsPushBack()
	{
		return m_baseHud.IsPushBack();
	}
	
	public virtual bool IsEnd()
	{
		return m_exitFlg;
	}
	
	public virtual void RequestChangePhase(EStep reqStep)
	{
		// Only MAIN and SUBWINDOW requests change the phase, and NONE is ignored. A request goes
		// through the _IN phase, so Update and LateUpdate run the usual transition.
		switch(reqStep)
		{
		case EStep.MAIN:
			m_phase = EPhase.MAIN_IN;
			break;
		case EStep.SUBWINDOW:
			m_phase = EPhase.SUBWINDOW_IN;
			break;
		}
	}
	
	public virtual EStep GetNowStep()
	{
		// NONE and the _IN phases all report NONE, so a caller sees SUBWINDOW only after the
		// sub-window phase has settled.
		switch(m_phase)
		{
		case EPhase.MAIN:
			return EStep.MAIN;
		case EPhase.SUBWINDOW:
			return EStep.SUBWINDOW;
		}
		return EStep.NONE;
	}

	//==============================================
	// local method
	//==============================================
	protected virtual void changePhase(EPhase nextPhase)
	{
		switch(nextPhase)
		{
		// Entry to the list screen also runs from Init, before any item has been picked. The
		// focused item returns to its slot, the sub-window pops out, texts and lists pop in, and
		// changeTab re-selects the current tab.
		case EPhase.MAIN_IN:
			
			//フォーカスしているアイテムを元に戻す
			m_ItemTabAry[(int)m_activeTab].RemoveFrontDrawItem(m_pushListID);
			
			//サブウインドのポップアウト
			m_SubWindow.DrawChange(false);
			
			//ボタンフラグクリア
			m_baseHud.PushFlgClear();
			
			//ベースハッドの子供達をポップイン
			m_baseHud.DrawChangeText(true);
			
			//全てのリストやアイテムをポップインさせる
			foreach(ItemListHud itemList in m_ItemTabAry)
			{
				itemList.DrawChange(true);
			}
			
			//アクティブタブの購入等始動
			changeTab(m_activeTab);
			
			// Clears any keyboard state left over from a name seal entry and turns the buttons
			// back on.
			keyboardHide();
			break;
			
		case EPhase.MAIN:
			break;
		
		// Every list stops scrolling while the sub-window is open. The picked item is drawn in
		// front at the sub-window's item position, and its description is looked up by id.
		case EPhase.SUBWINDOW_IN:
			
			//サブウインドのポップイン
			m_SubWindow.DrawChange(true);
			
			//テキスト達をポップアウト
			m_baseHud.DrawChangeText(false);
			
			//リストと子供達をポップアウトさせる
			foreach(ItemListHud itemList in m_ItemTabAry)
			{
				itemList.DrawChange(false);
				itemList.ChangeScroll(false);
			}
			
			//フォーカスしたアイテムをサブウインドに入れる
			m_ItemTabAry[(int)m_activeTab].AddFrontDrawItem(m_pushListID, m_SubWindow.GetItemPos());
			
			//何のアイテムかで説明分代入を変える
			ItemDef.EId nowFocusItem = m_ItemTabAry[(int)m_activeTab].GetListItemData(m_pushListID).id;
			// The description message id is looked up from the picked item's ItemDef.EId.
			m_SubWindow.SetItemDescriptionMsgID( ItemDef.getItemDescriptionMsgID( nowFocusItem ) );
			
			break;
			
		case EPhase.SUBWINDOW:
			break;
		}
	}
	
	protected virtual void changeTab(ItemDef.EType nextTab)
	{
		// Every other tab is deactivated and stops scrolling, so after this call only the chosen
		// tab scrolls.
		for(int i = 0; i < m_ItemTabAry.Length; ++i)
		{
			m_ItemTabAry[(int)nextTab].ChangeScroll(false);
			if(i != (int)nextTab)
			{
				m_ItemTabAry[i].DrawChangeActive(false);
				m_ItemTabAry[i].ChangeScroll(false);
			}
		}
			
		// CancelDrawEntry runs before DrawEntry on every call, including when the tab is already
		// active.
		m_ItemTabAry[(int)nextTab].DrawChangeActive(true);
		
		//アクティブタブの更新
		m_ItemTabAry[(int)nextTab].CancelDrawEntry();
		m_ItemTabAry[(int)nextTab].DrawEntry();
		m_ItemTabAry[(int)nextTab].ChangeScroll(true);
		
		// Updated last, so m_activeTab still names the previous tab during the calls above.
		m_activeTab = nextTab;
	}

	
	//セーブ周りのセットを行う
	void saveItemUseFlg( ItemListHud activeTab, ItemDef.EId saveItemID )
	{
		// A used room becomes the active room first, so the room id read next is the new room and
		// the item's use is recorded under it.
		SaveData saveData = SystemManager.GetSaveData();

		//部屋更新が行われていたら、セーブデータに反映させる
		if( ItemDef.getType( saveItemID ) == ItemDef.EType.ROOM )
		{
			saveData.SetActiveRoomId( ItemDef.ConvEIdToERoomId( saveItemID ) );
		}
				
		//ここでアイテムの使用状況の変更を行っている
		//ハニと部屋にアイテム使ったら、アイテム状況を変更する。
		ItemDef.ERoomId nowRoomID = saveData.GetActiveRoomId();
		// The whack-a-mole room clears the used mark of every item in all three lists for the new
		// active room, then the shared steps below mark itself as used.
		if( saveItemID == ItemDef.EId.ROOM_WHACK_A_MOLE )
		{
			//モグラの場合、アイテムの使用状況を全て初期化する。
			for(int j = 0, endTypeCnt = m_ItemTabAry.Length; j < endTypeCnt; ++j)
			{
				ItemListHud tmpTypeTab = m_ItemTabAry[j];
				int tmpItemMax = tmpTypeTab.GetListItemMax();
				for(int i = 0; i < tmpItemMax; ++i)
				{
					saveData.ItemBoxItemNoUse( nowRoomID, tmpTypeTab.GetListItemData(i).id );
				}
			}
		}
					
		//モグラの場合は上の処理で全て初期化しているので問題ない
		saveData.ItemBoxItemUse( nowRoomID, saveItemID );
		// After the item is marked used in the active room, its new mark in the item box is
		// cleared.
		saveData.ItemBoxItemEndNew(saveItemID);
	}
	
	void nameInputFinish( string finalNameText )
	{
		// Saves the name, then records the name seal as used through the same path as other items,
		// taking the item from m_pushListID in the active tab.
		SystemManager.GetSaveData().SetHuniName( finalNameText );
		
		m_NameInputFinish = true;
		ItemListHud frontItemData = m_ItemTabAry[(int)m_activeTab];
		ItemDef.EId itemId = frontItemData.GetListItemData(m_pushListID).id;
		saveItemUseFlg( frontItemData, itemId );
	}
	
	void keyboardHide()
	{
		// Does nothing unless the keyboard was in use, so every MAIN_IN entry can call it.
		if ( m_KeyboardUse == true )
		{
			m_baseHud.SetButtonTouchFlg( true );
			m_KeyboardUse = false;
		}
	}
	
	public void	CallBackAndroidDialog( AndroidDialog.ECallBackMsg msg )
	{
		// Yes saves the pending name and ends the screen. No only records the answer and leaves
		// the name unsaved.
		switch( msg )
		{
		case AndroidDialog.ECallBackMsg.PUSH_YES:			
			m_DialogResult = EDialogResult.PUSH_YES;
			
			nameInputFinish( m_keepHuniName );

			m_exitFlg = true;//終わります。
			break;
			
		case AndroidDialog.ECallBackMsg.PUSH_NO:
			m_DialogResult = EDialogResult.PUSH_NO;

			break;
		}
		
		// Either answer resets the dialog state, so the next finished keyboard entry shows a new
		// dialog.
		m_DialogPhase = EDialogPhase.NONE;
		//次の表示に備える
	}


}	// ItemShopBaseHud
