/*
 * Builds and runs the settings screen: a set of buttons (friend, item use, shop, item end, review,
 * hide-ads, support) placed from slots on a hidden position part, next to the shared common HUD
 * with its back and sound buttons. init reads the save data to decide which buttons are greyed out
 * and registers for in-app purchase callbacks. A pressed button is stored in m_ePushParts, which
 * outside code reads through the IsPush methods and resets with PushFlgClear. Purchase callbacks
 * are queued and handled in update, and a purchase requested through SetProductId and SetBuyWait
 * starts in lateUpdate. End removes the settings positions from the common HUD.
 */
using UnityEngine;
using System.Collections;
using static InAppPurchase;
using Common;

using System.Collections.Generic;

public class SettingHud : HudBase {
  //-----------------------------------------------.
  // 変数.
  //-----------------------------------------------.
  // コモン.
  private ICommonHud m_HudCom;

  // フェイズのための時間管理変数.
  private float m_time;

  // フェイズ変数.
  private EPhase m_phase;
  /// <summary>
  /// m_oldPhase trails m_phase by one lateUpdate; when they differ, changePhase runs once for the
  /// new phase.
  /// </summary>
  private EPhase m_oldPhase;

  // パーツId.
  private EParts m_ePushParts;

  // ホウキボタンがONかどうか.
  private bool m_bHuniItemUse = false;

  // アイテムを持っているかどうか.
  private bool m_bItemBoxInItem = false;

  // 広告非表示かどうか
  private bool m_bHideAdvertising = false;

  // 購入待ち中かどうか
  private bool m_bBuyWait = false;

  /// <summary>
  /// The product to buy next; it is set from outside with SetProductId and reset to NONE in init
  /// and after a BUY_COMP callback.
  /// </summary>
  private EProductID m_SelectProductID = EProductID.NONE;

  // IAPスレッド回避用.
  private List<InAppPurchase.ECallBackMsg> m_IAPCallbackMsgList = new List<InAppPurchase.ECallBackMsg>();

  //-----------------------------------------------.
  // パーツ種別.
  //-----------------------------------------------.
  private enum EParts {
    /// <summary>
    /// EParts values are part indices and also the button ids, since callBackPushBtn casts uiId
    /// straight to EParts; NONE lies past MAX, so it never matches a created part.
    /// </summary>
    POS=0,   // 座標.
    BG,      // 背景.
    BTN_FRIEND,  // フレンドボタン.
    BTN_ITEM_USE,// 使うボタン.
    BTN_SHOP,    // お店ボタン.
    BTN_ITEM_END, // 使用終わるボタン.
    BTN_REVIEW,  // レビューを書くボタン.
    BTN_HIDE_AD, // 広告非表示ボタン.
    BTN_SUPPORT, // サポートボタン.

    TEXT_FRIEND, // テキストフレンドです.
    TEXT_ITEM_USE, // テキスト使うです.
    TEXT_SHOP, // テキストお店です.
    TEXT_IITEM_END, // テキスト使い終わるです.
    TEXT_REVIEW, // テキストです.
    TEXT_HIDE_AD, // テキストです.
    TEXT_SUPPORT, // テキストです.

    MAX,
    NONE, //! 未使用.
  };

  private enum EAnmLst {
    POSITION=0,
    BG,    // 背景.
    BTN_OFF,  // ボタンOFF.
    BTN_ON,  // ボタンON.
  };

  private enum EPhase
  {
    /// <summary>
    /// NONE seeds m_oldPhase so that the first lateUpdate sees a phase change.
    /// </summary>
    NONE = 0x00,
    RACJIN_IN,   //! ラジン挨拶前.
    RACJIN_UPDATE, //! トースト表示終わまで.
    RACJIN_OUT,  //! ラジン挨拶フェードアウト.
    MAIN_IN,   //！メイン初めて.
    MAIN,    //! メイン処理.
  };

  enum EPosNo
  {
    /// <summary>
    /// Slot numbers on the position part; init places buttons at BTN_FRIEND through BTN_ITEM_END
    /// and at BTN_REVIEW through BTN_SUPPORT.
    /// </summary>
    BTN_BACK = 0,
    BTN_FRIEND,
    BTN_ITEM_USE,
    BTN_SHOP,
    BTN_ITEM_END,
    BTN_DUMY,
    BTN_REVIEW,
    BTN_HIDE_AD,
    BTN_SUPPORT,
  };

  //-----------------------------------------------.
  // パーツ種別END.
  //-----------------------------------------------.

  //-----------------------------------------------.
  /*!
  @brief 各HUDリソースの種類の取得.
  @param void.
  @retval 各HUDリソースの種類
  */
  protected override EResourceHud getResourceId() {
    return EResourceHud.PAUSE;
  }
  //-----------------------------------------------.
  /*!
  @brief オブジェクト数の取得.
  @param void.
  @retval オブジェクト数.
  */
  protected override int getNumObject() {
    return (int)EParts.MAX;
  }

  //-----------------------------------------------.
  /*!
  @brief ビルドのロード.
  @param void.
  */
  protected override void load() {
    return;
  }

  //-----------------------------------------------.
  /*!
  @brief ビルドの構築.
  @param void.
  */
  protected override void init() {
    // 使いたいメッセージを登録.
    InitUsedSystemMessage();
    
    // Needs a scene object named SettingParam with a SettingParam component; if it is missing,
    // objSetting is null and GetComponent throws.
    GameObject objSetting = GameObject.Find("SettingParam");
    SettingParam param = objSetting.GetComponent<SettingParam>();
    
    // ユーザーの選択を保存するプロダクトID.
    m_SelectProductID = EProductID.NONE;

    // InAppPurchaseの課金終了通知してもらう先を登録する.
    SystemManager.GetInAppBuyManager().SetCallBack(new callBackInAppBuy(this.callBackInAppBuy));

    // Clears any pending request, so lateUpdate does not start a purchase before one is asked for.
    m_bBuyWait = false;

    SaveData saveData = SystemManager.GetSaveData();

    // ほうきアイテムがONかどうか.
    m_bHuniItemUse = false;
    // m_bHuniItemUse becomes true if any non-room item from TOY_BLOCK_A up to, but not including,
    // EXTRA_BLOCK is in use in the active room; this loop does not stop at the first hit.
    for (ItemDef.EId no = ItemDef.EId.TOY_BLOCK_A; no < ItemDef.EId.EXTRA_BLOCK; ++no)
    {
      // ルームの場合.
      if(ItemDef.getType(no) == ItemDef.EType.ROOM)
      {
        continue;
      }
      if (saveData.IsItemBoxItemUse(saveData.GetActiveRoomId(), no))
      {
        m_bHuniItemUse = true;
      }
    }

    // アイテムを持っているかどうか.
    m_bItemBoxInItem = false;
    // Here the first bought non-room item in the same range sets m_bItemBoxInItem and ends the
    // loop.
    for (ItemDef.EId no = ItemDef.EId.TOY_BLOCK_A; no < ItemDef.EId.EXTRA_BLOCK; ++no)
    {
      // ルームの場合.
      if(ItemDef.getType(no) == ItemDef.EType.ROOM)
      {
        continue;
      }
      if( saveData.IsShopItemBuy(no))
      {
        m_bItemBoxInItem = true;
        break;
      }
    }
    // シンプルルームのみもっていない場合はtrueにする.
    if (false == m_bItemBoxInItem)
    {
      // ルームだけを持っている数
      int numHaveRoom = 0;
      // This loop runs to MAX, so room items past EXTRA_BLOCK count too; for example, one bought
      // room leaves the flag false and two set it true.
      for (ItemDef.EId no = ItemDef.EId.TOY_BLOCK_A; no < ItemDef.EId.MAX; ++no)
      {
        if (ItemDef.getType(no) == ItemDef.EType.ROOM && saveData.IsShopItemBuy(no))
        {
          numHaveRoom += 1;
        }
      }

      // ルーム2個以上持っていたらアイテム入っている判定にする
      if (numHaveRoom >= 2)
      {
        m_bItemBoxInItem = true;
      }
    }

 
    // The position part only supplies slot coordinates and stays hidden; the buttons attached to
    // it take their places from its slots.
    HudObj paternPause = createPatanm((int)EParts.POS, (int)EAnmLst.POSITION);
    paternPause.SetVisibleFlag(false);

    createPatanm((int)EParts.BG, (int)EAnmLst.BG);
    // フレンドボタンを
    HudObj obj = createButton((int)EParts.BTN_FRIEND, (int)EAnmLst.BTN_OFF, 1, delegate(uint uiId){
      callBackPushBtn(uiId);
    });
    addChild(paternPause, obj, (int)EPosNo.BTN_FRIEND);
    HudObj child = createText((int)EParts.TEXT_FRIEND, (int)systemMessage.ELabels.BUTTON_08);
    setTextParameter(child, param.m_Text, 0);
    addChild(obj, child, 0);

    // アイテムボタンを
    obj = createButton((int)EParts.BTN_ITEM_USE, (int)EAnmLst.BTN_OFF, 1, delegate(uint uiId){
      callBackPushBtn(uiId);
    });
    addChild(paternPause, obj, (int)EPosNo.BTN_ITEM_USE);
    child = createText((int)EParts.TEXT_ITEM_USE, (int)systemMessage.ELabels.BUTTON_02);
    setTextParameter(child, param.m_Text, 0);
    addChild(obj, child, 0);

    //　アイテムを使えない場合は対応するボタンをグレーアウトしておく
    if( false == m_bItemBoxInItem)
    {
      // The grey only marks the button; callBackPushBtn also ignores presses on it while
      // m_bItemBoxInItem is false, and the item end button gets the same treatment from
      // m_bHuniItemUse.
      obj.SetColor(Color.gray);
      child.SetColor(Color.gray);
    }

    // お店ボタンを
    obj = createButton((int)EParts.BTN_SHOP, (int)EAnmLst.BTN_OFF, 1, delegate(uint uiId){
      callBackPushBtn(uiId);
    });
    addChild(paternPause, obj, (int)EPosNo.BTN_SHOP);
    child = createText((int)EParts.TEXT_SHOP, (int)systemMessage.ELabels.BUTTON_03);
    setTextParameter(child, param.m_Text, 0);
    addChild(obj, child, 0);

    // ほうきボタンを
    obj = createButton((int)EParts.BTN_ITEM_END, (int)EAnmLst.BTN_OFF, 1, delegate(uint uiId){
      callBackPushBtn(uiId);
    });
    addChild(paternPause, obj, (int)EPosNo.BTN_ITEM_END);
    child = createText((int)EParts.TEXT_IITEM_END, (int)systemMessage.ELabels.BUTTON_04);
    setTextParameter(child, param.m_Text, 0);
    addChild(obj, child, 0);

    if (false == m_bHuniItemUse)
    {
      obj.SetColor(Color.gray);
      child.SetColor(Color.gray);
    }

    // 枠の位置を更新して次の位置合わせに使えるようにしておく
    paternPause.LateUpdate();

    // レビューを書くボタンを
    obj = createButton((int)EParts.BTN_REVIEW, (int)EAnmLst.BTN_OFF, 1, delegate(uint uiId){
      callBackPushBtn(uiId);
    });
    child = createText((int)EParts.TEXT_REVIEW, (int)systemMessage.ELabels.BUTTON_05);
    setTextParameter(child, param.m_TextPrevicw, 0);
    addChild(obj, child, 0);

    // The review button is not attached to the position part, so it is placed at the slot's screen
    // position by hand, shrunk to 80% width and shifted right to make up for the lost width.
    obj.SetPosition(paternPause.GetScreenPos((int)EPosNo.BTN_REVIEW));
    float descaleW = 0.8f;
    float descaleH;
    obj.LateUpdate();
    Rect baseRect = obj.GetRect(1);
    Vector2 addOffset = new Vector2();
    // For a rect 200 wide: 200 - 160 = 40 lost, so offset x = 20, plus 3 base pixels scaled by the
    // screen width rate.
    float descalWidth = baseRect.width - baseRect.width*descaleW;
    addOffset.x = descalWidth*0.5f;
    addOffset.x += 3 * Utility.GetBaseScreenWidthRate(Screen.width); // 微調整
    addOffset.y = 0.0f;
    obj.SetOffset(addOffset);
    obj.SetScale(new Vector2( descaleW, 1.0f ));


    m_bHideAdvertising = false;
    // 既に購入していたら.
    m_bHideAdvertising = saveData.IsPurchaseItemBuy(EProductID.HIDE_AD);
    // The hide-ads button is created only when HIDE_AD is not yet recorded as bought; by their
    // order, ids 7 and 14 match EParts.BTN_HIDE_AD and TEXT_HIDE_AD, slot 7 matches
    // EPosNo.BTN_HIDE_AD, and anim 2 matches BTN_OFF.
    if (false == m_bHideAdvertising)
    {
      // 広告を非表示にするボタン
      obj = createButton(7, 2, 1, delegate(uint uiId){
        callBackPushBtn(uiId);
      });
      child = createText(14, 10);
      setTextParameter(child, param.m_TextAdvertising, (int)SystemManager.GetLanguage());
      addChild(obj, child, 0);


      obj.SetPosition(paternPause.GetScreenPos(7));
      descaleW = 0.28f;
      descaleH = 0.6f;
      obj.LateUpdate();
      obj.SetScale(new Vector2( descaleW, descaleH));
    }
    // The support button is always created; it uses the advertising text parameters with the
    // language index and is scaled to 35% by 60% at its slot.
    obj = createButton((int)EParts.BTN_SUPPORT, (int)EAnmLst.BTN_OFF, 1, delegate(uint uiId){
      callBackPushBtn(uiId);
    });
    child = createText((int)EParts.TEXT_SUPPORT, (int)systemMessage.ELabels.BUTTON_10);
    setTextParameter(child, param.m_TextAdvertising, (int)SystemManager.GetLanguage());
    addChild(obj, child, 0);

    obj.SetPosition(paternPause.GetScreenPos((int)EPosNo.BTN_SUPPORT));
    descaleW = 0.35f;
    descaleH = 0.6f;
    obj.LateUpdate();
    obj.SetScale(new Vector2( descaleW, descaleH ));

    //　ゲームプレイのためのコモン読み込み及び初期化.
    m_HudCom = SystemManager.GetCommonHud();
    // The common HUD comes from SystemManager; the EntrySettingPos call here is paired with
    // RemoveSettingPos in End.
    m_HudCom.InitCommon();

    m_HudCom.EntrySettingPos();

    // フェイズの初期化.
    m_phase = EPhase.MAIN_IN;
    m_oldPhase = EPhase.NONE;

    // パーツＩＤ.
    m_ePushParts = EParts.NONE;

    // Applies MAIN_IN at once; because m_oldPhase is still NONE, the first lateUpdate calls
    // changePhase again with whatever phase is current by then.
    changePhase(m_phase);
  }

  //-----------------------------------------------.
  /*!
  @brief 更新.
  @param void.
  */
  protected override void update() {

    // 通常のコモン.
    m_HudCom.Update();

    switch (m_phase) {
      case EPhase.MAIN_IN:
        // MAIN_IN lasts a single update, and IsInputOK returns true only once the phase reaches
        // MAIN.
        m_phase = EPhase.MAIN;
        break;
      case EPhase.MAIN:
        break;
      default:
        break;
    }	// switch(...)

    // Destory()でコールバックスレッド無視するためのキューイング処理後に更新を続ける.
    if(m_IAPCallbackMsgList.Count > 0)
    {
      // Queued messages are handled in the order they arrived, and then the list is emptied.
      foreach (ECallBackMsg msg in m_IAPCallbackMsgList) 
      {
        iabCallbackHandle(msg);
        Debug.Log("IAP Callback: " + msg);
      }
      m_IAPCallbackMsgList.Clear();
    }
  }

  //-----------------------------------------------.
  /*!
  @brief 遅延更新.
  @param void.
  */
  protected override void lateUpdate() {
    m_HudCom.LateUpdate();

    // Runs changePhase only when the phase differs from the one last applied here.
    if (m_oldPhase != m_phase) {
      m_oldPhase = m_phase;
      changePhase(m_phase);
    }

    // 待ち状態だったら.
    if(m_bBuyWait == true)
    {
      Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
      I_InAppPurchase iapHandle = SystemManager.GetInAppBuyManager();
      bool bRet = false;
      // One attempt per request: if AppBuy returns false the wait simply ends; if it returns true
      // the ad is hidden and the hide-ads part is made invisible, and the wait ends as well.
      bRet = iapHandle.AppBuy(InAppProductID.GetProductName(m_SelectProductID) );
      if (false == bRet)
      {
        Debug.Log("!Purchase Failed!");
        m_bBuyWait = false;
        return ;
      }
      Debug.Log("!Purchase Success!");
      SystemManager.GetAd().AdHide();
      setVisibleFlag((int)EParts.BTN_HIDE_AD,false);
      m_bBuyWait = false;
    }
  }

  //-----------------------------------------------.
  /*!
  @brief フェイズの更新.
  */
  private void changePhase(EPhase nextPhase) {
    switch (nextPhase) {
      case EPhase.MAIN_IN:
        // コモンのボタン描画.
        m_HudCom.DrawChangeBtn( CommonHud.EPush.BACK ,  true  );
        m_HudCom.DrawChangeBtn( CommonHud.EPush.SOUND , true  );
        m_HudCom.DrawChangeScore( true );
        // 座標パーツを消す.
        setVisibleFlag((int)EParts.POS,false);
        // Index 0 is the position part hidden just above, so the loop starts at 1 and shows parts
        // up to MAX-1.
        for(int i = 1; i < (int)EParts.MAX; ++i)
        {
          setVisibleFlag(i,true);
        }
        break;
      case EPhase.MAIN:
        break;
      default:
        break;
    }	// switch(...)
  }	// changePhase(...)

  void callBackPushBtn(uint uiId)
  {
    // The item use and item end buttons return early while their greyed-out condition holds, so
    // for them no press is recorded and no animation is played.
    switch((EParts)(int)uiId)
    {
      case EParts.BTN_ITEM_USE:
        //　アイテムの持つ数が0の場合アイテムをつかえない(この場合ボタンはグレーアウトしている)
        if (false == m_bItemBoxInItem)
        {
          return ;
        }
        break;
      case EParts.BTN_ITEM_END:
        //　アイテムを使っていない場合はほうきを消すことが出来ない(この場合ボタンはグレーアウトしている)
        if (false == m_bHuniItemUse)
        {
          return ;
        }
        break;
      default:
        break;
    }
    // Only one press is kept: a later press overwrites an earlier one until PushFlgClear resets it
    // to NONE.
    m_ePushParts = (EParts)(int)uiId;
    changeAnimation((int)uiId,(int)EAnmLst.BTN_ON);
  }
  
  //-----------------------------------------------.
  /*!
  @brief セッティングの終了
  */
  public void End()
  {
    m_HudCom.RemoveSettingPos();
  }

  //-----------------------------------------------.
  /*!
  @brief セッティングのボタンが押されたフラグをクリアに戻す.
  外部に操作されることを防ぐため.
  */
  public void PushFlgClear()
  {
    m_ePushParts = EParts.NONE;
  }

  //-----------------------------------------------.
  /*!
  @brief セッティングの操作可能かどうか.
  */
  public bool IsInputOK()
  {
    // True from the first update after init onward, since MAIN_IN turns into MAIN there.
    if (m_phase == EPhase.MAIN) {
      // 操作可能.
      return true;
    }
    return false;
  }
  //-----------------------------------------------.
  public bool IsPushItemUse()
  {
    return EParts.BTN_ITEM_USE == m_ePushParts;
  }
  //-----------------------------------------------.
  public bool IsPushFriend()
  {
    return EParts.BTN_FRIEND == m_ePushParts;
  }
  //-----------------------------------------------.
  public bool IsPushShop()
  {
    return EParts.BTN_SHOP == m_ePushParts;
  }
  //-----------------------------------------------.
  public bool IsPushItemEnd()
  {
    return EParts.BTN_ITEM_END == m_ePushParts;
  }
  //-----------------------------------------------.
  public bool IsPushReview()
  {
    return EParts.BTN_REVIEW == m_ePushParts;
  }
  //-----------------------------------------------.
  /*!
  @brief セッティングの戻るボタンが押された時の処理 BACK.
  */
  public bool isPushBack()
  {
    // The back button belongs to the common HUD, so this asks the HUD rather than m_ePushParts,
    // and PushFlgClear does not reset it.
    return m_HudCom.IsPushBtn(CommonHud.EPush.BACK);
  }
  //-----------------------------------------------.
  public bool isPushHideAdvertising()
  {
    return EParts.BTN_HIDE_AD == m_ePushParts;
  }
  //-----------------------------------------------.
  public bool isPushSupport()
  {
    return EParts.BTN_SUPPORT == m_ePushParts;
  }
  //-----------------------------------------------.
  public void SetBuyWait( bool flag )
  {
    // Setting this to true makes the next lateUpdate try one purchase of m_SelectProductID, after
    // which the flag is false whatever the result.
    m_bBuyWait = flag;
  }
  //-----------------------------------------------.
  public void SetProductId( EProductID id )
  {
    m_SelectProductID = id;
  }

  //-----------------------------------------------.
  // -- In App Purchase Handling functions.
  private void updatePurcahseSaveData()
  {
    SaveData saveData = SystemManager.GetSaveData();
    I_InAppPurchase iapHandle = SystemManager.GetInAppBuyManager();
    
    // Walks every product id from HIDE_AD up to MAX and records each one the store reports as
    // bought; an id already recorded is recorded again.
    for (EProductID id = EProductID.HIDE_AD; 
      id < EProductID.MAX; 
      ++id) 
    {
      // NOTE: 非該当IDだったらNULLが返るのでUTF8のPlayerPrefバグも同時に回避する.
      string prefname = InAppProductID.GetProductName(id); 
      // Each product is checked with the store by its name, and a bought one is written to the
      // save data, which init reads through IsPurchaseItemBuy.
      if( true == iapHandle.IsAppBought( prefname ) )
      {
        saveData.PurchaseItemBuy( id );
      }
    }
  }
  
  //-----------------------------------------------.
  // コールバック処理.
  private void iabCallbackHandle(ECallBackMsg msg)
  {
    I_InAppPurchase iapHandle = SystemManager.GetInAppBuyManager();
    SaveData saveData = SystemManager.GetSaveData();
    
    // PRODUCT_COMP copies bought products into the save data, and BUY_COMP asks the store for its
    // inventory again and forgets the selected product; the other messages are accepted without
    // any action.
    switch (msg) 
    {
    case ECallBackMsg.PRODUCT_COMP:
      // AppProductの初期化と再取得が終了した.
      Debug.Log("!PRODUCT_COMP!");
      updatePurcahseSaveData();
      break;
      
    case ECallBackMsg.BUY_COMP:
      // 購入完了済みの商品IDがPlayerPrefに格納された後に呼ばれる.
      Debug.Log("!BUY_COMP!");
      iapHandle.queryInventory();
      m_SelectProductID = EProductID.NONE;
      break;
      
    case ECallBackMsg.BUY_END:
      break;
      
    case ECallBackMsg.BUY_END_CANNCEL:
      break;
       
    case ECallBackMsg.BUY_FAILED:
      break;

    case ECallBackMsg.RESTORE_COMP:
      // 過去商品を復元した後に呼ばれる
      break;

    case ECallBackMsg.RESTORE_FAILED:
      break;

      // 未使用の通知
    case ECallBackMsg.BUY_NOW:
      break;
      
    default:
      break;
    }
  }
  
  // InAppBuyManager側から呼ばれるコールバック.
  void callBackInAppBuy( ECallBackMsg msg ) 
  {
	  // Only logs and queues the message; update handles it later through iabCallbackHandle.
	  Debug.Log("!!!InAppPurchase:" + msg);
    if (Debug.isDebugBuild)
    {
      Debug.Log("callBackInAppBuy Msg =" + msg.ToString() );
    }
    // Add Queue.
    m_IAPCallbackMsgList.Add(msg);
  }
  
  //-----------------------------------------------.
}
