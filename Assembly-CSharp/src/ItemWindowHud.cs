/*
 * Specializes the item HUD for the item window, where owned items are used rather than bought.
 * getItemList walks a fixed table of room, block and album ids, one row per item type padded with
 * -1, and lists only items the save data shows as bought. Each listed item is enabled only if it
 * is not already used in the active room and is not the current room, with extra limits for the
 * TOY row. The lifecycle overrides just call the base, and IsInputOK accepts input in every phase.
 */
using System.Collections.Generic;

public class ItemWindowHud : ItemShopBaseHud
{
	//==============================================
	// constructor
	//==============================================
	public ItemWindowHud()
	{
	}

	//==============================================
	// override
	//==============================================
	protected override ItemListHud.EMode getModeID()
	{
		return ItemListHud.EMode.ITEM_WINDOW;
	}
	
	protected override ItemTree getItemList()
	{
		ItemTree listData = new ItemTree();
		// Row i is tagged as item type i, so the rows must follow ItemDef.EType order; a -1 ends a
		// row early.
		int[,] itemList = new int[,]{
											{(int)ItemDef.EId.ROOM_SALON, (int)ItemDef.EId.ROOM_KINDERGARTEN, (int)ItemDef.EId.ROOM_SPORT, (int)ItemDef.EId.ROOM_REST, (int)ItemDef.EId.ROOM_WORKSHOP, (int)ItemDef.EId.ROOM_GYM, (int)ItemDef.EId.ROOM_MUSIC, (int)ItemDef.EId.ROOM_LIBRARY, (int)ItemDef.EId.ROOM_EVENT, (int)ItemDef.EId.ROOM_WHACK_A_MOLE},
											{(int)ItemDef.EId.TOY_BLOCK_A,(int)ItemDef.EId.TOY_BLOCK_B,(int)ItemDef.EId.TOY_BLOCK_C,(int)ItemDef.EId.TOY_BLOCK_D,(int)ItemDef.EId.TOY_BLOCK_E,(int)ItemDef.EId.TOY_BLOCK_F,(int)ItemDef.EId.TOY_BLOCK_G, -1, -1, -1},
											{(int)ItemDef.EId.TOY_ALBUM_A,(int)ItemDef.EId.TOY_ALBUM_B,(int)ItemDef.EId.TOY_ALBUM_C,(int)ItemDef.EId.TOY_ALBUM_D,(int)ItemDef.EId.TOY_ALBUM_E,(int)ItemDef.EId.TOY_ALBUM_F, -1, -1, -1, -1},
									 };
									 
		//うさっちの部屋かどうかをチェック
		//うさっちの部屋の場合、ブロックやおもちゃは使えない
		ItemDef.ERoomId nowRoom = SystemManager.GetSaveData().GetActiveRoomId();
		bool cannotUseItemFlag = ItemDef.isRoomCannotUseItem(nowRoom);

		SaveData saveData = SystemManager.GetSaveData();
		//description
		for(int i = 0; i < 3; ++i)
		{
			List<ItemListHud.ItemInitData> tmpItemList = listData.itemList[i];
			// GetLength(1) is the row width of 10, so the -1 padding is what stops the shorter
			// rows.
			for(int j = 0; j < itemList.GetLength(1); ++j)
			{
				//-1はinitでは使用しないIDデータであるため、それが来たら、先に進まない
				if(itemList[i, j] == -1)
				{
					break;
				}
				
				ItemDef.EId tmpId = (ItemDef.EId)itemList[i, j];
				// For example, a bought item in the row whose index equals ItemDef.EType.TOY is
				// disabled if it is already used in the active room, if the room forbids items, or
				// if GetUsingToyNum has reached USE_TOY_MAX_COUNT. Items in other rows are
				// disabled only by the used check.
				if(saveData.IsShopItemBuy(tmpId))
				{
					//タブの切り替えや、使用状況なども反映させる
					bool itemUseFlag = !saveData.IsItemBoxItemUse(nowRoom, tmpId) && (i != (int)ItemDef.EType.TOY || !cannotUseItemFlag) && (i != (int)ItemDef.EType.TOY || saveData.GetUsingToyNum(nowRoom) < ItemDef.USE_TOY_MAX_COUNT);
					//または、部屋だった場合、currnetの場合はボタンを無効にする
					bool isCurrentRoom = ItemDef.isRoomIdEqualItemDefId(nowRoom, tmpId);
					// A room item that matches the active room is disabled.
					if(isCurrentRoom)
					{
						itemUseFlag = false;
					}
					
					// The new mark comes from the item box here, not from the shop.
					ItemListHud.ItemInitData tmpInit = new ItemListHud.ItemInitData(tmpId, (ItemDef.EType)i, itemUseFlag, saveData.IsItemBoxNewItem(tmpId));
					tmpItemList.Add(tmpInit);
				}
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
	}

	public override void LateUpdate()
	{
		base.LateUpdate();
	}
	
	public override bool IsInputOK()
	{
		// Overrides the base rule, so the director checks back and end in every phase.
		return true;
	}
}	// ItemWindowHud
