/*
 * Specializes the item HUD for the shop, where items are bought with the saved score. getItemList
 * builds all three tabs from a fixed id table padded with -1. It lists every item with the shop's
 * new mark and enables an item only while it is unbought. Update runs the base phase logic first,
 * and then, while the sub-window is open, handles the buy button. ItemBuy decides from the score
 * whether the purchase goes through and reports the amount spent; on success the score drops by
 * that amount and the purchase is saved.
 */
using System.Collections.Generic;

public class ShopHud : ItemShopBaseHud
{
	//==============================================
	// constructor
	//==============================================
	public ShopHud()
	{
	}

	//==============================================
	// override
	//==============================================
	protected override ItemListHud.EMode getModeID()
	{
		return ItemListHud.EMode.SHOP;
	}
	
	protected override ItemTree getItemList()
	{
		ItemTree listData = new ItemTree();
		// Unlike the item window table, the album row here starts at TOY_ALBUM_B, so TOY_ALBUM_A
		// is not listed in the shop.
		int[,] itemList = new int[,]{
										{(int)ItemDef.EId.ROOM_SALON, (int)ItemDef.EId.ROOM_KINDERGARTEN, (int)ItemDef.EId.ROOM_SPORT, (int)ItemDef.EId.ROOM_REST, (int)ItemDef.EId.ROOM_WORKSHOP, (int)ItemDef.EId.ROOM_GYM , (int)ItemDef.EId.ROOM_MUSIC, (int)ItemDef.EId.ROOM_LIBRARY, (int)ItemDef.EId.ROOM_EVENT, (int)ItemDef.EId.ROOM_WHACK_A_MOLE},
										{(int)ItemDef.EId.TOY_BLOCK_A,(int)ItemDef.EId.TOY_BLOCK_B,(int)ItemDef.EId.TOY_BLOCK_C,(int)ItemDef.EId.TOY_BLOCK_D,(int)ItemDef.EId.TOY_BLOCK_E,(int)ItemDef.EId.TOY_BLOCK_F,(int)ItemDef.EId.TOY_BLOCK_G, -1, -1, -1},
										{(int)ItemDef.EId.TOY_ALBUM_B,(int)ItemDef.EId.TOY_ALBUM_C,(int)ItemDef.EId.TOY_ALBUM_D,(int)ItemDef.EId.TOY_ALBUM_E,(int)ItemDef.EId.TOY_ALBUM_F, -1, -1, -1, -1, -1},
									 };

		SaveData saveData = SystemManager.GetSaveData();
		//description
		for(int i = 0; i < 3; ++i)
		{
			List<ItemListHud.ItemInitData> tmpItemList = listData.itemList[i];
			for(int j = 0; j < itemList.GetLength(1); ++j)
			{
				//-1はinitでは使用しないIDデータであるため、それが来たら、先に進まない
				if(itemList[i, j] == -1)
					break;
				
				ItemDef.EId tmpId = (ItemDef.EId)itemList[i, j];
				// The third argument enables the entry, so bought items still appear but cannot be
				// bought again.
				ItemListHud.ItemInitData tmpInit = new ItemListHud.ItemInitData(tmpId, (ItemDef.EType)i, !saveData.IsShopItemBuy(tmpId), saveData.IsShopNewItem(tmpId));
				
				tmpItemList.Add(tmpInit);
			}
		}
		
		return listData;
	}
	
	//==============================================
	// interface
	//==============================================
	public override void Load()
	{
		base.Load();
	}
	
	public override void Init()
	{
		base.Init();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update()
	{	
		base.Update();
		
		// Checked after base.Update, so if the base has just moved to MAIN_IN for back or use, the
		// buy button is skipped this frame.
		if(m_phase == EPhase.SUBWINDOW)
		{
			SaveData savedata = SystemManager.GetSaveData();
			if(m_SubWindow.IsPushButtonBuy())
			{
				//フォーカスしたアイテムを購入させる お金より高いか判定
				int nowPoint = savedata.GetScore();
				int useBuyPoint;
				
				//購入成功
				if(m_ItemTabAry[(int)m_activeTab].ItemBuy(m_pushListID, nowPoint, out useBuyPoint))
				{
					// For example, with a score of 500 and 300 spent, the saved score becomes 200.
					savedata.SetScore(nowPoint - useBuyPoint);
					//購入状態の保存をする
					ItemDef.EId tmpId = m_ItemTabAry[(int)m_activeTab].GetListItemData(m_pushListID).id;
					savedata.ShopItemBuy(tmpId);
					
					ItemDef.EType tmpType = m_ItemTabAry[(int)m_activeTab].GetListItemData(m_pushListID).type;
					ItemDef.ERoomId tmpRoomId = savedata.GetActiveRoomId();
					// After a purchase, rooms always count as usable. Toys count as usable only if
					// the active room allows items and holds fewer toys than USE_TOY_MAX_COUNT.
					// Usable purchases keep the sub-window open in its sold-out state, and any
					// other purchase returns to the list.
					bool isUse = tmpType == ItemDef.EType.ROOM || (!ItemDef.isRoomCannotUseItem(tmpRoomId) && savedata.GetUsingToyNum(tmpRoomId) < ItemDef.USE_TOY_MAX_COUNT);
					if(isUse)
					{
						m_SubWindow.phaseChangeSoldOut();
					}
					else
					{
						m_phase = EPhase.MAIN_IN;
					}
				}
				else
				{
					//購入に失敗した場合は、書くべきコードはありません。
				}
				
			}
		}
	}

	public override void LateUpdate()
	{
		base.LateUpdate();
	}

	public override bool IsInputOK()
	{
		return true;
	}
}	// ShopHud
