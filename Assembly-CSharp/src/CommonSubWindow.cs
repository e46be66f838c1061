/*
 * Drives a pop-up panel that shows an item's description and one buy-or-use button; init builds it
 * under a background part and leaves it hidden until a caller calls DrawChange. A press runs
 * through a phase machine: the press callback asks for PUSH_IN, update plays a sound and the on
 * animation, and once that animation ends it raises the buy flag or the use flag. Callers poll
 * IsPushButtonBuy and IsPushButtonUse, and lateUpdate lowers both flags whenever no press
 * animation is running. phaseChangeSoldOut swaps the label and description to sold-out text, and
 * DrawChange restarts the phase at MAIN_IN.
 */
using UnityEngine;
using Common;




/*! アイテム詳細サブウィンドウ.
*/
public class CommonSubWindow : HudBase
{
  //! パーツID.
  private enum EParts
  {
    /// <summary>
    /// EParts values double as part indices; MAX is the count returned by getNumObject and the
    /// bound of the DrawChange visibility loop, so new parts must go before it.
    /// </summary>
    BG=0,    /* 背景 */
    TEXT_DESCRIPTION,   /* テキスト */
    BTN,    /* ボタン */
    TEXT_BTN, /* ボタンのテキスト */

    MAX,
  };
  
  //! アニメID.
  private enum EAnmLst {
    BG=0,     /* 背景 */
    BTN_OFF,   /* ボタンをOFF */
    BTN_ON,   /* ボタンをON */
  };
  
  //! 遷移フェイズ.
  private enum EPhase
  {
    /// <summary>
    /// Each _IN phase runs once: update does its one-time work and moves on to the phase that
    /// follows it.
    /// </summary>
    MAIN_IN=0, /* メイン初めて */
    MAIN,   /* メイン処理 */
    SOLD_OUT_IN, /*! 売り切れ演出入っていく */
    SOLD_OUT,  /*! 売り切れ演出表示 */

    PUSH_IN, /* アイテムを使うボタンプッシュ*/
    PUSH, /* アイテムを使うボタンプッシュ*/
  };
  
  //! 位置種別.
  private enum EPos
  {
    PANEL_ITEM = 0,  /* 中央パネル位置*/
    ITEM_TEXT,    /* アイテムの説明位置*/
    BTN_USE,     /* 使うボタン位置*/
    ICON_GET,     /* GETアイコン位置*/
  }
  
  private CommonSubWindow()
  {
  }

  /// <summary>
  /// The mode picks the button label, buy in SHOP mode and use otherwise, and decides which flag a
  /// finished press raises.
  /// </summary>
  public CommonSubWindow(ItemListHud.EMode mode)
  {
    m_mode = mode;
  }
  
  private ItemListHud.EMode m_mode;

  //***********************************
  /*! 各HUDリソースの種類の取得.
  @param void.
  @retval 各HUDリソースの種類	*/
  protected override EResourceHud getResourceId() {
    return EResourceHud.SHOP_CHECK;
  }
  //***********************************.
  /*! オブジェクト数の取得.
  @param void.
  @retval オブジェクト数. */
  protected override int getNumObject()
  {
    return (int)EParts.MAX;
  }
  //***********************************.
  /*! メッセージリソースの種類の取得.
  @param void.
  @retval メッセージリソースの種類. */
  protected override EResourceMessage getMessageResourceId()
  {
    return EResourceMessage.ITEM_DESC;
  }
  //***********************************.
  /*! ビルドのロード.
  @param void.	*/
  protected override void load()
  {
    return ;
  }
  //***********************************.
  /*! ビルドの構築.
  @param void.	*/
  protected override void init()
  {
    // 最前面で表示する
    SetDrawOt(EDrawOt.FRONT);

    // A scene object with exactly this name and an ItemListTextParam component must exist, or
    // objParam is null and the next line throws.
    GameObject objParam = GameObject.Find ("ItemListTextParam");
    ItemListTextParam textParam = objParam.GetComponent<ItemListTextParam>();

    HudObj parent = createPatanm((int)EParts.BG,(int)EAnmLst.BG);

    // The button hangs under the background at the BTN_USE slot and is stopped on its off
    // animation, so it stays idle until a press restarts it with BTN_ON.
    HudObj obj = createButton((int)EParts.BTN,(int)EAnmLst.BTN_OFF, 1, delegate(uint uiId){
      this.callBackPushBtn(uiId);
    });
    addChild(parent ,obj,(int)EPos.BTN_USE);
    obj.StopAnimation();

    // The label is a child of the button, while the description sits under the background at the
    // ITEM_TEXT slot.
    HudObj child = createText((int)EParts.TEXT_BTN, 0);
    setTextParameter(child, textParam.m_Button,0);
    addChild(obj,child,0);

    child = createText((int)EParts.TEXT_DESCRIPTION, 0);
    setTextParameter(child, textParam.m_ItemDescript, 0);
    addChild(parent,child,(int)EPos.ITEM_TEXT);

    // Hides every part and also sets the phase to MAIN_IN, which the assignment below repeats.
    DrawChange(false);

    m_bBtnAnim = false;


    // フェイズの初期化.
    m_phase = EPhase.MAIN_IN;
  }
  //***********************************
  /*! 更新.
  @param void.	*/
  protected override void update()
  {
    switch (m_phase)
    {
      case EPhase.PUSH_IN:
          m_phase = EPhase.PUSH;
          // The buy sound plays only while initButtonMsgID has set the buy label; use mode and the
          // sold-out label get the other sound.
          if (m_bSetBtnTextBuy)
          {
            SystemManager.GetSoundManager().PlaySE(ESEId.SEID_018);
          }
          else
          {
            SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
          }
          HudObj obj = getHudObj((int)EParts.BTN);
          obj.ChangeAnim((int)EAnmLst.BTN_ON);
          obj.RestartAnimation();
          m_bBtnAnim = true;
        break;

      case EPhase.PUSH:
        // 押しアニメが終わっていなかったら.
        if (isAnimation((int)EParts.BTN) != false) {    break;  }

        // 押しアニメが終わったら
        obj = getHudObj((int)EParts.BTN);
        obj.ChangeAnim((int)EAnmLst.BTN_OFF);
        obj.StopAnimation();
        m_bBtnAnim = false;
        // The use flag is raised first and then, for a shop item that is not sold out, swapped for
        // buy, so each pass sets exactly one flag.
        m_bPushUse = true;
        // A press on a sold-out shop item, or any press outside SHOP mode, sets the use flag and
        // parks the pop-up in SOLD_OUT, where a further press sets the use flag again.
        if (m_mode == ItemListHud.EMode.SHOP)
        {
          if (m_bSoldOut == true)
          {
            m_phase = EPhase.SOLD_OUT;
          }
          else
          {
            // The phase stays at PUSH here, so after the animation this block runs again every
            // frame and raises the buy flag anew, while the press callback ignores presses, until
            // DrawChange or phaseChangeSoldOut changes the phase.
            m_bPushBuy = true;
            m_bPushUse = false;
          }
        }
        else
        {
          m_phase = EPhase.SOLD_OUT;
        }
        break;

      // Entering the main phase clears the sold-out state, the push flags and a press cut short by
      // closing the pop-up, and restores the buy/use label.
      case EPhase.MAIN_IN:
        m_phase = EPhase.MAIN;
        m_bPushBuy = false;
        m_bPushUse = false;
        m_bSoldOut = false;
        m_bBtnAnim = false;

        // Only the button label is reset; the description keeps whatever message was last set.
        initButtonMsgID();
        break;

      case EPhase.MAIN:
        break;

      case EPhase.SOLD_OUT_IN:
        // Clears m_bSetBtnTextBuy along with the label, so a later press plays the non-buy sound.
        setMessageNo((int)EParts.TEXT_BTN, (int)itemDescMessage.ELabels.BUTTON_SOLD_OUT);
        m_bSetBtnTextBuy = false;

        // 説明も売り切れ表示に変える.
        setMessageNo((int)EParts.TEXT_DESCRIPTION, (int)itemDescMessage.ELabels.DESC_SOLDOUT);

        m_bSoldOut = true;
        m_phase = EPhase.SOLD_OUT;
        break;

      case EPhase.SOLD_OUT:
        break;
    }

  }
  //***********************************
  /*! 後更新.
  @param void.	*/
  protected override void lateUpdate()
  {
    // ボタンのフラグを倒す.
    PushBtnFlgClear();
  }

  private void callBackPushBtn( uint uiId )
  {
    // Presses during the on animation are dropped, and a press while already in PUSH does not
    // restart it; any other phase switches to PUSH_IN.
    if( m_bBtnAnim == true )
    {
      return;
    }
    if( m_phase != EPhase.PUSH )
    {
      m_phase = EPhase.PUSH_IN;
    }
  }

  void initButtonMsgID()
  {
    itemDescMessage.ELabels msgID;
    if( m_mode == ItemListHud.EMode.SHOP )
    {
      msgID = itemDescMessage.ELabels.BUTTON_BUY;
      m_bSetBtnTextBuy = true;
    }else{
      msgID = itemDescMessage.ELabels.BUTTON_USE;
      m_bSetBtnTextBuy = false;
    }
    setMessageNo((int)EParts.TEXT_BTN,(int)msgID);

  }

  /// <summary>
  /// Shows or hides parts 0 to MAX-1 and, either way, sets MAIN_IN so the next update clears the
  /// flags and the sold-out state.
  /// </summary>
  public void DrawChange( bool yesDrawFlg )
  {
    for(int i = 0; i < (int)EParts.MAX; ++i)
    {
      setVisibleFlag(i,yesDrawFlg);
    }
    m_phase = EPhase.MAIN_IN;
  }

  public void phaseChangeSoldOut()
  {
    m_phase = EPhase.SOLD_OUT_IN;
  }

  public Vector2 GetItemPos()
  {
    return getScreenPos((int)EParts.BG,(int)EPos.PANEL_ITEM);
  }

  /// <summary>
  /// init applies text parameter index 0, but this call applies the description parameters again
  /// with the current language as the index.
  /// </summary>
  public void SetItemDescriptionMsgID( int msgNo )
  {
   GameObject objParam = GameObject.Find ("ItemListTextParam");
   ItemListTextParam textParam = objParam.GetComponent<ItemListTextParam>();
    setMessageNo((int)EParts.TEXT_DESCRIPTION, msgNo );
    m_itemDescMsgID = msgNo;
    setTextParameter(getHudObj((int)EParts.TEXT_DESCRIPTION), textParam.m_ItemDescript,(int)SystemManager.GetLanguage());
  }

  /// <summary>
  /// Flags survive while the press animation runs; because PUSH clears m_bBtnAnim before raising a
  /// flag, that flag is cleared by the next lateUpdate, so callers must read it in between.
  /// </summary>
  public void PushBtnFlgClear()
  {
    if( m_bBtnAnim == true )
    {
      return ;
    }
    m_bPushBuy = false;
    m_bPushUse = false;
  }

  public bool IsPushButtonBuy()
  {
    return m_bPushBuy;
  }

  public bool IsPushButtonUse()
  {
    return m_bPushUse;
  }
  private bool m_bPushBuy = false;
  private bool m_bPushUse = false;
  private bool m_bSoldOut = false;

  //! フェイズ.
  private EPhase m_phase;

  private int m_itemDescMsgID;

  private bool m_bSetBtnTextBuy;

  // ボタンのアニメ中かどうか.
  private bool m_bBtnAnim;
}
