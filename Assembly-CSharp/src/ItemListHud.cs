/*
 * Builds a scrollable list of item panels under a tab button. In shop mode the panels show a price
 * and can be bought; in item-window mode the items are used. The constructor wraps each
 * ItemInitData in an Item or ItemPlusPrice. init creates the tab, arrows and panels, stacks the
 * panels one row apart and clips them to the tab's scissor rect. Each frame, update runs a phase
 * machine for arrow and snap animations, and mainUpdate applies drags and forwards taps.
 * lateUpdate clamps the shared offset, applies it to every item and clears push flags, so push
 * queries belong between the two.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;

///----------------------------------------------------------------------------
/// <summary>
/// アイテム一覧Hud
/// </summary>
///----------------------------------------------------------------------------
public class ItemListHud : HudBase
{

    /// <summary>
    /// Lists with this many items or fewer never scroll, because ChangeScroll forces scrolling off
    /// for them; with 4 items all panels fit and the arrows stay hidden.
    /// </summary>
    private const int m_kListDrawItemNum = 4;    // リストに描画するアイテム数
    /// <summary>
    /// Duration in seconds of one arrow or snap animation; update counts m_fTimer down from this
    /// value to zero.
    /// </summary>
    private const float m_kArrowMoveTime = 0.3f;                            // 矢印を押したときとあわせて押してたらこのタイムで矢印まで移動
    /// <summary>
    /// Screen-height scale taken once in the constructor: the one-unit nudges, the 10-unit tap
    /// tolerance and the scroll limit are multiplied by it, and drag deltas are divided by it.
    /// </summary>
    private readonly float m_k_fScreenHeightRate;

    /// モードタイプ
    public enum EMode
    {
        SHOP,
        ITEM_WINDOW
    }

    private EMode m_mode;
    private ItemDef.EType m_type;
    /// <summary>
    /// Must be assigned through SetTextParam before Init, because init reads the tab styles from it
    /// and hands it to every item.
    /// </summary>
    private ItemListTextParam m_Param;  // 適用するテキストパラメータ

    /// ItemListHud用アイテムクラス
    public class ItemInitData
    {
        public ItemDef.EId id;
        public ItemDef.EType type;
        /// <summary>
        /// Starts at 0 and is filled by Item.init from the item's price message; ItemCanBuyUpdate
        /// and ItemBuy compare it with the player's money.
        /// </summary>
        public int price;
        /// <summary>
        /// Changed by the list as well: NoSelect, YesSelect and SoldOut write it on this same
        /// object, which is the entry the caller passed in ListItemData.
        /// </summary>
        public bool bSelect;    // アイテム選択可能かどうか(購入、使用できるか)
        public bool bNewItem;   // NEWアイテムかどうか
        
        public ItemInitData(ItemDef.EId id, ItemDef.EType type, bool bSelect, bool bNewItem)
        {
            this.id = id;
            this.type = type;
            this.bSelect = bSelect;
            this.bNewItem = bNewItem;
            this.price = 0;
        }
    }

    /// アイテム一つ
    private class Item : HudBase
    {
        /// 素材アニメーションリスト
        protected enum EAnmLst
        {
            MARK_ONPU,  // 音符マーク
            MARK_SOLD_OUT, //　売り切れマーク
            MARK_NEW
        };    

        /// <summary>
        /// Object indices of one panel; getNumObject reports MAX, and ItemPlusPrice numbers its
        /// extra parts from MAX onward so the indices never collide.
        /// </summary>
        protected enum EParts
        {
            PANEL,
            TEXT_ITEM,  // アイテムをの名前
            MARK_NEW,
            MAX
        };

        /// 座標配列インデックス
        protected enum EPos
        {
            ITEM_RECT,      // アイテム全体の矩形
            ITEM_TEXT_PAY,  // アイテムの価格
            ITEM_TEXT_PRICE,    // おんぷじるし＋アイテムの価格
            ITEM_TEXT_FREE, // 有料か無料か(非購入品なら使用可か売切で使用不可か)
            MARK_NEW
        };

        /// パーツ
        protected ItemListHud.ItemInitData m_Data;
        protected ItemListTextParam m_Param;    // 適用するテキストパラメータ
        /// <summary>
        /// Set by callBackPushBtn and cleared in lateUpdate, so IsPushButton is true only between
        /// the tap and the end of that frame.
        /// </summary>
        protected bool m_bPush;
        protected int m_priceMsgID;
        protected Rect m_ScissorRect;   // サイシソリング矩形
        /// <summary>
        /// True while the owning list scrolls; taps on panels not fully inside m_ScissorRect are
        /// then ignored.
        /// </summary>
        protected bool m_bScissor;      // サイシソリンング矩形を使うか
        /// <summary>
        /// While true the panel is shown in front for the description window and its taps play no
        /// sound.
        /// </summary>
        protected bool m_bDrawDescWindow; // アイテム説明ウインドウで表示中かどうか

        private Item()
        {
        }
        
        /// <summary>
        /// Each panel keeps a reference to the given data; the button tint, the sound of a tap and
        /// whether the list reports a push all follow its bSelect.
        /// </summary>
        public Item(ItemListHud.ItemInitData initData)
        {
            m_Data = initData;            
            m_bScissor = false;
        }

        protected override EResourceHud getResourceId()
        {
            return EResourceHud.SHOP_ITEM;
        }

        protected override int getNumObject()
        {
            return (int)EParts.MAX;
        }

        protected override EResourceMessage getMessageResourceId()
        {
            return EResourceMessage.SHOP;
        }

        protected override void load()
        {

        }

        protected override void init()
        {
            SetDrawOt(EDrawOt.FRONT);

            // The panel button's animation is chosen per item id; the name text hangs under
            // ITEM_TEXT_FREE and takes the style entry matching the current language number.
            HudObj panel = createButton((int)EParts.PANEL, ItemDef.getAnimID(m_Data.id), (int)EPos.ITEM_RECT, new PushButtonFunc(callBackPushBtn));
            HudObj text = createText((int)EParts.TEXT_ITEM, ItemDef.getItemNameMsgID(m_Data.id));
            setTextParameter(text, m_Param.m_ItemName, (int)SystemManager.GetLanguage());
            addChild(panel, text, (int)EPos.ITEM_TEXT_FREE);

            if (m_Data.bNewItem)
            {
                HudObj markNew = createPatanm((int)EParts.MARK_NEW, (int)EAnmLst.MARK_NEW);
                addChild(panel, markNew, (int)EPos.MARK_NEW);
            }

            m_priceMsgID = ItemDef.getItemPriceMsgID(m_Data.id);
            // If the message is not a number, TryParse stores 0, so the item counts as free.
            int.TryParse(getMessageString(m_priceMsgID), out m_Data.price);

            panel.LateUpdate();

            // Initial tint from bSelect: white when the item can be bought or used, gray
            // otherwise.
            if (m_Data.bSelect)
            {
                drawChangeYesSelect();
            }
            else
            {
                drawChangeNoSelect();
            }
        }

        protected override void update()
        {
        }

        protected override void lateUpdate()
        {
            m_bPush = false;
        }

        // 矩形内に表示しているかチェック
        private bool IsInScissorRect()
        {
            // The panel rect is shrunk by 2 scaled units at top and bottom, then must lie wholly
            // inside the scissor rect. With rate 1, a panel at y=100 with height 50 is tested as
            // y=102, height 46, so a panel cut off at either edge gives false.
            float fHeightRate = Utility.GetBaseScreenHeightRate(Screen.height);
            Rect itemRect = getRect((int)EParts.PANEL, (int)EPos.ITEM_RECT);
            itemRect.y += 2.0f * fHeightRate;
            itemRect.height -= 4.0f * fHeightRate;

            if (itemRect.x >= m_ScissorRect.x && itemRect.x <= m_ScissorRect.x + m_ScissorRect.width &&
                itemRect.x + itemRect.width <= m_ScissorRect.x + m_ScissorRect.width &&
                itemRect.y >= m_ScissorRect.y && itemRect.y <= m_ScissorRect.y + m_ScissorRect.height &&
                itemRect.y + itemRect.height <= m_ScissorRect.y + m_ScissorRect.height)
            {
                return true;
            }
            return false;
        }
        private void callBackPushBtn(uint uiId)
        {
            // Taps on a partly clipped panel are dropped entirely, so a row half out of view
            // cannot be pushed.
            if (m_bScissor && !IsInScissorRect())
            {
                return;
            }
           
            m_bPush = true;
            // A panel in the description window registers the push silently; otherwise SEID_001
            // sounds for a usable item and SEID_002 for an unusable one.
            if (!m_bDrawDescWindow)
            {
                if (m_Data.bSelect)
                {
                    SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);
                }
                else
                {
                    SystemManager.GetSoundManager().PlaySE(ESEId.SEID_002);
                }
            }
        }


        /***********************/
        /* 外部公開メソッド    */
        /***********************/

        // サイシソリングを有効に
        public void EnableScissoring(ref Rect refRect)
        {
            // The rect is kept for the hit test in IsInScissorRect as well as applied to the
            // panel's drawing.
            m_ScissorRect = refRect;
            setScissoring((int)EParts.PANEL, m_ScissorRect);
            m_bScissor = true;
        }

        // サイシソリングを無効に
        public void DisableScissoring()
        {
            clrScissoring((int)EParts.PANEL);
            m_bScissor = false;
        }

        // アイテム説明ウインドウ描画か通常描画か(通常描画を前面から背面のものにする)
        public void EnableDrawFront(bool enable)
        {
            // The panel is visible only while in description mode; when enabling, its draw entry
            // is cancelled and registered again.
            m_bDrawDescWindow = enable;
            DrawChange(m_bDrawDescWindow);
            if (m_bDrawDescWindow)
            {
                CancelDrawEntry();
                DrawEntry();
            }
        }

        public void SetTextParam(ItemListTextParam Param)
        {
            m_Param = Param;
        }

        public void SetPos(Vector2 vPos)
        {
            HudObj rect = getHudObj((int)EParts.PANEL);
            rect.SetPosition(vPos);
        }

        public Vector2 GetPos()
        {
            HudObj rect = getHudObj((int)EParts.PANEL);
            return rect.GetPosition();
        }

        public void SetOffsetPos(Vector2 vOffset)
        {
            HudObj rect = getHudObj((int)EParts.PANEL);
            rect.SetOffset(vOffset);
        }

        public Vector2 GetOffsetPos()
        {
            HudObj rect = getHudObj((int)EParts.PANEL);
            return rect.GetOffset();
        }


        public ItemInitData GetData()
        {
            return m_Data;
        }

        /// <summary>必ずinit()の後に呼ぶこと</summary>
        public float GetHeight()
        {
            return getRect((int)EParts.PANEL, (int)EPos.ITEM_RECT).height;
        }

        // 押されたか
        public bool IsPushButton()
        {
            return m_bPush;
        }

        // 描画変更
        public void DrawChange(bool yesDrawFlg)
        {
            setVisibleFlag((int)EParts.PANEL, yesDrawFlg);
        }

        // 選ばれてない状態へ変更
        public void NoSelect()
        {
            // NoSelect, YesSelect and SoldOut each do nothing when bSelect already has the target
            // value, so repeated calls do not redraw.
            if (!m_Data.bSelect)
            {
                return;
            }
            drawChangeNoSelect();
            m_Data.bSelect = false;
        }

        // 選ばれてる状態へ
        public void YesSelect()
        {
            if (m_Data.bSelect)
            {
                return;
            }
            drawChangeYesSelect();
            m_Data.bSelect = true;
        }

        // 売り切れ
        public virtual void SoldOut()
        {
            // Only a selectable item can become sold out; otherwise nothing changes.
            if (!m_Data.bSelect)
            {
                return;
            }
            drawChangeSoldOut();
            m_Data.bSelect = false;
        }

        protected virtual void drawChangeNoSelect()
        {
            setColor((int)EParts.PANEL, Color.gray);
        }
        protected virtual void drawChangeYesSelect()
        {
            setColor((int)EParts.PANEL, Color.white);
        }

        // 売り切れ表示
        protected virtual void drawChangeSoldOut()
        {
            // In the base class, sold out looks the same as unselectable.
            drawChangeNoSelect();
        }

        // 価格表示
        public virtual void DrawUpdatePrice(bool yesDrawFlg)
        {
        }
    }

    // アイテム一つ(データ付き)
    private class ItemPlusPrice : Item
    {
        /// <summary>
        /// Shop variant of Item that adds a note-mark sprite and a price text; when sold out, the
        /// mark switches to the sold-out animation and the price is hidden.
        /// </summary>
        private enum EMyParts
        {
            SUB = (int)Item.EParts.MAX,
            TEXT_PRICE,
            MAX
        };

        /// <summary>
        /// Set by drawChangeNoSelect, so an item grayed out for lack of money still shows its price
        /// in DrawUpdatePrice; init resets it to false.
        /// </summary>
        protected bool m_bAlwaysPriceDraw;  // 常に値段描画
        
        public ItemPlusPrice(ItemInitData initData) : base(initData)
        {
        }

        protected override int getNumObject()
        {
            return (int)EMyParts.MAX;
        }

        protected override void load()
        {
            base.load();
        }

        protected override void init()
        {
            // base.init creates the panel and name text and reads the price before the extra parts
            // below are added.
            base.init();

            HudObj itemMain = getHudObj((int)EParts.PANEL);
            HudObj subObj = createPatanm((int)EMyParts.SUB, (int)EAnmLst.MARK_ONPU);
            addChild(itemMain, subObj, (int)EPos.ITEM_RECT);

            // アイテム名のHudObj取得
            setTextParameter(getHudObj((int)EParts.TEXT_ITEM), m_Param.m_ItemName, (int)SystemManager.GetLanguage());
            // With a price on the panel, the name is moved from ITEM_TEXT_FREE to ITEM_TEXT_PAY.
            setParentPosNo((int)EParts.TEXT_ITEM, (int)EPos.ITEM_TEXT_PAY);

            HudObj hudPrice = createText((int)EMyParts.TEXT_PRICE, m_priceMsgID);
            // The price text always uses style entry 0, whereas the name follows the language.
            setTextParameter(hudPrice, m_Param.m_ItemPrice, 0);
            addChild(itemMain, hudPrice, (int)EPos.ITEM_TEXT_PRICE);

            // A shop item that is not selectable starts in the sold-out look rather than merely
            // gray.
            if (m_Data.bSelect)
            {
                drawChangeYesSelect();
            }
            else
            {
                drawChangeSoldOut();
            }

            m_bAlwaysPriceDraw = false;
        }

        // 選ばれてない状態へ変更
        protected override void drawChangeNoSelect()
        {
            setColor((int)EParts.PANEL, Color.gray);
            setColor((int)EMyParts.SUB, Color.gray);
            m_bAlwaysPriceDraw = true;

        }

        // 選ばれている状態へ変更
        protected override void drawChangeYesSelect()
        {
            setColor((int)EParts.PANEL, Color.white);
            setColor((int)EMyParts.SUB, Color.white);
            changeAnimation((int)EMyParts.SUB, (int)EAnmLst.MARK_ONPU);
            setVisibleFlag((int)EMyParts.TEXT_PRICE, true);

        }

        // 売り切れ
        protected override void drawChangeSoldOut()
        {
            setColor((int)EParts.PANEL, Color.gray);
            changeAnimation((int)EMyParts.SUB, (int)EAnmLst.MARK_SOLD_OUT);
            setVisibleFlag((int)EMyParts.TEXT_PRICE, false);
        }

        // 価格表示
        public override void DrawUpdatePrice(bool yesDrawFlg)
        {
            // A false flag leaves the price text as it is.
            if (!yesDrawFlg)
            {
                return;
            }

            if (m_bAlwaysPriceDraw)
            {
                setVisibleFlag((int)EMyParts.TEXT_PRICE, true);
            }
            else
            {
                setVisibleFlag((int)EMyParts.TEXT_PRICE, m_Data.bSelect);
            }
        }
    }

    /// アニメーションリスト
    private enum EAnmLst
    {
        /// <summary>
        /// Animation numbers in the SHOP_TAB resource; init picks one of the three window entries
        /// by tab type.
        /// </summary>
        WINDOW_SNACK,   // ウィンドウのアニメーション
        WINDOW_TOY,     // ウィンドウのアニメーション
        WINDOW_ROOM,     // ウィンドウのアニメーション
        ARROW_UP,       // ↑
        ARROW_DOWN,     // ↓
        MARK_NEW
    };  // アニメーションリスト

    /// パーツリスト
    private enum EParts
    {
        BTN_TAB,
        TEXT,
        MARK_NEW,
        ARROW_UP,       // 上矢印ボタン
        ARROW_DOWN,     // 下矢印ボタン
        MAX,
        /// <summary>
        /// NONE lies past MAX, so getNumObject never allocates an object for it.
        /// </summary>
        NONE,       // null値
    }; // パーツ

    /// スクロールフェーズ
    private enum EPhase
    {
        /// <summary>
        /// Each *_INIT phase runs for one update to set up the next: MAIN_INIT clears the arrow and
        /// auto-scroll flags, and the arrow INIT phases capture the start offset and distance.
        /// </summary>
        ARROW_UP_INIT,   // 矢印の上を押した時
        ARROW_UP,
        ARROW_DOWN_INIT, // 矢印の下を押した時
        ARROW_DOWN,
        MAIN_INIT,       // リスト通常状態
        MAIN
    };  // スクロールフェーズ

    /// 座標配列
    private enum EPos
    {
        TAB_TEXT,
        ARROW_UP,       // 上矢印ボタンの座標位置
        ARROW_DOWN,     // 下矢印ボタンの座標位置
        ITEM_01,
        ITEM_02,
        ITEM_03,
        ITEM_04,
        BUTTON_TAB,
        MARK_NEW,
        /// <summary>
        /// Read in init as the visible window of the list; its height bounds how far the list may
        /// scroll.
        /// </summary>
        SCISSOR_RECT,   // サイシソリング用矩形
    };  // 座標配列

    private InputManager m_InputMgr;    // 入力マネージャー キャッシュによりusingを省略
    private int m_itemNum;  // アイテムの数
    private bool m_pushBtn; // ボタンをタップしたか
    private bool m_bNewItem;    // NEWなアイテムがあるか

    private Item[] m_ItemAry;    // アイテム

    // アイテム説明ウィンドウ表示時のデータ保存
    private Vector2 m_vSavePos;
    /// <summary>
    /// Only one saved position and offset exist, so a second AddFrontDrawItem before
    /// RemoveFrontDrawItem overwrites the first item's saved values.
    /// </summary>
    private Vector2 m_vSaveOffset;
    
    // スクロール用のパラメータ
    private bool m_bScroll;   // スクロール描画するか否か    
    private bool m_bAutoScroll; // 矢印押していないのに自動スクロールしているかどうか
    private bool m_bPushArrow;  // 矢印押していたのか(ボタン離したらスクロール停止するため)
    /// <summary>
    /// Vertical scroll offset shared by every item; 0 shows the items at their initial slots, and
    /// it ranges down to the negative m_fLimitOffsetY.
    /// </summary>
    private Vector2 m_vOffset;
    private Rect m_ScissorRect;
    /// <summary>
    /// The scissor rect converted by the screen-rate matrix so mainUpdate can compare it with touch
    /// positions.
    /// </summary>
    private Rect m_ScrollRect;      // スクロール用矩形
    /// <summary>
    /// Signed distance of the running animation: one row for an arrow press, or the remainder
    /// computed on release for a snap.
    /// </summary>
    private float m_vAutoScrollMoveY;
    private float m_fItemHeight;    // 1アイテムの矩形Yサイズ
    private float m_fListHeight;    // リスト全体の矩形Yサイズ

    // 矢印処理用パラメータ
    private EPhase m_phase;
    private float m_fTimer;
    private Vector2 m_vStartOffset;
    private float m_fLimitOffsetY;  // リストがここの座標を超えて下がらないようにする座標

    private ItemListHud()
    {
    }

    // 引数 : tabType : 元になっているタブのタイプ
    public ItemListHud(EMode mode, ItemDef.EType tabType, List<ItemInitData> ListItemData)
    {
        m_k_fScreenHeightRate = Utility.GetBaseScreenHeightRate(Screen.height);

        m_mode = mode;
        m_type = tabType;

        m_itemNum = ListItemData.Count;
        m_ItemAry = new Item[m_itemNum];
        for (int i = 0; i < m_ItemAry.Length; ++i)
        {
            if (m_mode == EMode.SHOP)
            {
                // Shop mode wraps every entry in ItemPlusPrice; item-window mode uses plain Item.
                m_ItemAry[i] = new ItemPlusPrice(ListItemData[i]);
            }
            else
            {
                m_ItemAry[i] = new Item(ListItemData[i]);
            }

            if (ListItemData[i].bNewItem)
            {
                // A single NEW entry is enough for the tab to show its NEW mark.
                m_bNewItem = true;
            }
        }
    }

    protected override EResourceHud getResourceId()
    {
        return EResourceHud.SHOP_TAB;
    }

    protected override int getNumObject()
    {
        return (int)EParts.MAX;
    }

    protected override EResourceMessage getMessageResourceId()
    {
        return EResourceMessage.SHOP;
    }

    protected override void load()
    {
        foreach (Item it in m_ItemAry)
        {
            it.Load();
        }
    }

    protected override void init()
    {
        int resId = 0;
        int msgId = 0;
        TextParameter[] textParam = null;
        // Tab types other than TOY, SNACK and ROOM leave resId and msgId at 0 and textParam null.
        switch (m_type)
        {
            case ItemDef.EType.TOY:
                resId = (int)EAnmLst.WINDOW_TOY;
                msgId = (int)shopMessage.ELabels.TAB_L;
                textParam = m_Param.m_TabToy;
                break;
            case ItemDef.EType.SNACK:
                resId = (int)EAnmLst.WINDOW_SNACK;
                msgId = (int)shopMessage.ELabels.TAB_CEN;
                textParam = m_Param.m_TabSnack;
                break;
            case ItemDef.EType.ROOM:
                resId = (int)EAnmLst.WINDOW_ROOM;
                msgId = (int)shopMessage.ELabels.TAB_ROOM;
                textParam = m_Param.m_TabRoom;
                break;
        }
        // ボタン作成
        HudBase.HudObj button = createButton((int)EParts.BTN_TAB, resId, (int)EPos.BUTTON_TAB, new PushButtonFunc(callBackPushBtn));
        HudObj tabText = createText((int)EParts.TEXT, msgId);
        setTextParameter(tabText, textParam, 0);
        addChild(button, tabText, (int)EPos.TAB_TEXT);

        // 矢印ボタン
        HudObj arrow = createButton((int)EParts.ARROW_UP, (int)EAnmLst.ARROW_UP, 0, new PushButtonFunc(callBackPushBtn));
        // The arrows are created with position index 0 and placed relative to the tab through
        // addChild.
        addChild(button, arrow, (int)EPos.ARROW_UP);
        arrow = createButton((int)EParts.ARROW_DOWN, (int)EAnmLst.ARROW_DOWN, 0, new PushButtonFunc(callBackPushBtn));
        addChild(button, arrow, (int)EPos.ARROW_DOWN);

        //NEWマーク
        if (m_bNewItem)
        {
            arrow = createPatanm((int)EParts.MARK_NEW, (int)EAnmLst.MARK_NEW);
            addChild(button, arrow, (int)EPos.MARK_NEW);
        }

        button.LateUpdate();

        // The same rect later clips each item when scrolling is on and provides the window height
        // for the scroll limit.
        m_ScissorRect = getRect((int)EParts.BTN_TAB, (int)EPos.SCISSOR_RECT);
        m_ScrollRect = Utility.RectMultiMatrix4x4(m_ScissorRect, SystemManager.GetScreenRateMatrix());


        // アイテム作成
        for (int i = 0; i < m_ItemAry.Length; ++i)
        {
            // Each item gets the shared text parameters before its Init reads them;
            // ItemCanBuyUpdate runs only after the loop, because prices are parsed during Init.
            m_ItemAry[i].SetTextParam(m_Param);
            m_ItemAry[i].Init();
        }

        // 所持金で買えるかどうか判断
        ItemCanBuyUpdate();

        // 順番に表示位置を調整
        if (m_ItemAry.Length > 0)
        {
            button.LateUpdate();

            Vector2 pos = getScreenPos((int)EParts.BTN_TAB, (int)EPos.ITEM_01);
            // The first slot is nudged by one scaled unit, and each following item sits one row
            // further along y.
            pos.y -= 1.0f * m_k_fScreenHeightRate;  // 微調整
            // The first item's height is used as the row height for every item, for the list
            // height and for snapping.
            m_fItemHeight = m_ItemAry[0].GetHeight();

            foreach (Item it in m_ItemAry)
            {
                it.SetPos(pos);
                pos.y += m_fItemHeight;
            }

            m_fListHeight = m_fItemHeight * m_ItemAry.Length;
        }

        // Lowest allowed offset: with 6 items of height 50, a scissor height of 200 and rate 1, it
        // is -((300 - 200) - 1) = -99.
        m_fLimitOffsetY = -((m_fListHeight - m_ScissorRect.height) - (1.0f * m_k_fScreenHeightRate));
        // ChangeScroll also sets scissoring on each item and the arrow visibility, so it needs the
        // rect and heights computed above.
        ChangeScroll(true);
        m_pushBtn = false;
        m_vOffset = new Vector2(0.0f, 0.0f);
        m_InputMgr = SystemManager.GetInputManager();

        // update moves on to MAIN in the next frame.
        m_phase = EPhase.MAIN_INIT;
    }


    protected override void update()
    {
        // Without scrolling, every item is updated each frame and drags are not read.
        if (m_bScroll)
        {
            switch (m_phase)
            {
                case EPhase.MAIN_INIT:
                    m_phase = EPhase.MAIN;
                    m_bAutoScroll = false;
                    m_bPushArrow = false;
                    break;

                case EPhase.MAIN:
                    break;

                case EPhase.ARROW_UP_INIT:
                    m_phase = EPhase.ARROW_UP;
                    m_fTimer = m_kArrowMoveTime;
                    m_vStartOffset = m_vOffset;

                    if (!m_bAutoScroll)
                    {
                        // A manual arrow press moves exactly one row; during a snap
                        // (m_bAutoScroll), the distance set in mainUpdate is kept.
                        m_vAutoScrollMoveY = m_fItemHeight;    // 1アイテムだけ進める
                    }
                    break;

                case EPhase.ARROW_UP:
                    if (m_fTimer > 0.0f)
                    {
                        m_fTimer -= Time.deltaTime;
                        if (m_fTimer < 0.0f)
                        {
                            m_fTimer = 0.0f;
                        }
                        // Cosine easing: at timer 0.3 the factor (cos(π) + 1) / 2 is 0, and at
                        // timer 0 it is 1. The offset therefore glides from the start to start +
                        // distance, slowly at both ends; adding moves the list toward offset 0.
                        m_vOffset.y = m_vStartOffset.y + ((Mathf.Cos((m_fTimer * Mathf.PI) / m_kArrowMoveTime) + 1.0f) * 0.5f * m_vAutoScrollMoveY);
                        foreach (Item it in m_ItemAry)
                        {
                            it.SetOffsetPos(m_vOffset);
                        }
                    }
                    else
                    {
                        // Once the timer has reached 0, one more frame returns to MAIN_INIT, which
                        // clears the arrow and auto-scroll flags.
                        m_phase = EPhase.MAIN_INIT;
                    }
                    break;

                case EPhase.ARROW_DOWN_INIT:
                    m_phase = EPhase.ARROW_DOWN;
                    m_fTimer = m_kArrowMoveTime;
                    m_vStartOffset = m_vOffset;

                    if (!m_bAutoScroll)
                    {
                        m_vAutoScrollMoveY = m_fItemHeight;    // 1アイテムだけ進める
                    }
                    break;

                case EPhase.ARROW_DOWN:
                    if (m_fTimer > 0.0f)
                    {
                        m_fTimer -= Time.deltaTime;
                        if (m_fTimer < 0.0f)
                        {
                            m_fTimer = 0.0f;
                        }
                        // Same easing as ARROW_UP but subtracted, so a positive distance moves the
                        // offset further toward m_fLimitOffsetY.
                        m_vOffset.y = m_vStartOffset.y - ((Mathf.Cos((m_fTimer * Mathf.PI) / m_kArrowMoveTime) + 1.0f) * 0.5f * m_vAutoScrollMoveY);
                        foreach (Item it in m_ItemAry)
                        {
                            it.SetOffsetPos(m_vOffset);
                        }
                    }
                    else
                    {
                        m_phase = EPhase.MAIN_INIT;
                    }

                    break;
            }
            // Drags and taps are processed after the phase step, even while an animation runs.
            mainUpdate();
        }
        else
        {
            foreach (Item it in m_ItemAry)
            {
                it.Update();
            }
        }
    }

    /// <summary>
    /// Applies finger drags to the offset, starts a snap when the finger lifts after a drag, and
    /// lets items see taps only when the finger stayed nearly still.
    /// </summary>
    private void mainUpdate()
    {
        Vector2 vPos = m_InputMgr.GetTouchPosition();
        
        float toleranceY = 10.0f * m_k_fScreenHeightRate;        // タップと言えるY軸の動きの許容誤差

        // リストスクロール処理
        Vector2 vMoveDelta = m_InputMgr.GetTouchDeltaPosition();
        vMoveDelta.x = 0;
        // Horizontal movement is discarded and the vertical delta is divided by the height rate.
        vMoveDelta.y = vMoveDelta.y / m_k_fScreenHeightRate;
        

        if (m_InputMgr.IsPress(EInputCode.DECISION))   // 押し続けていたら
        {
            // A drag counts only while the touch point lies inside the list's screen rect.
            if (vPos.x >= m_ScrollRect.x && vPos.x <= m_ScrollRect.x + m_ScrollRect.width &&
                vPos.y >= m_ScrollRect.y && vPos.y <= m_ScrollRect.y + m_ScrollRect.height)
            {
                m_vOffset.y += vMoveDelta.y;
            }
        }
        else if(!m_bPushArrow)  // 矢印押してない時にボタン離したら
        {
            // On release, % keeps the sign of the negative offset, so restWay lies in (-height,
            // 0]. With height 50, offset -70 gives -20, which is above -25, so ARROW_DOWN moves by
            // -20 to -50. Offset -90 gives -40, so ARROW_UP moves by -(50 - 40) = -10 to -100.
            // Either way, the list ends on a whole row.
            if (m_InputMgr.IsRelease(EInputCode.DECISION))   //　矢印押していない時にボタン離したら
            {
                float restWay = m_vOffset.y % m_fItemHeight;
                m_bAutoScroll = true;
                if (restWay > -(m_fItemHeight * 0.5f))
                {
                    m_phase = EPhase.ARROW_DOWN_INIT;
                    m_vAutoScrollMoveY = restWay;  // 余りの距離だけ動かす
                }
                else
                {
                    m_phase = EPhase.ARROW_UP_INIT;
                    m_vAutoScrollMoveY = -(m_fItemHeight + restWay);
                }
            }
        }

        // リストアイテムタップ時の処理
        Vector2 vTapDelta = m_InputMgr.GetTouchStartPosition() - vPos;
        // Items are updated only if the touch moved less than 10 scaled units vertically from
        // where it started, so a drag does not push an item.
        if (vTapDelta.y < toleranceY && vTapDelta.y > -toleranceY)
        {
            foreach (Item it in m_ItemAry)
            {
                it.Update();
            }
        }
    }

    /// <summary>
    /// Clamps the offset to [m_fLimitOffsetY, 0] before applying it, which removes any overshoot
    /// from a drag or snap. The arrows then follow the offset, and the push flags of the list and,
    /// through each item's LateUpdate, of the items are cleared.
    /// </summary>
    protected override void lateUpdate()
    {
        if (m_bScroll)
        {
            if (m_vOffset.y > 0.0f)
            {
                m_vOffset.y = 0.0f;
            }
            else if (m_vOffset.y < m_fLimitOffsetY)
            {
                m_vOffset.y = m_fLimitOffsetY;
            }
            foreach (Item it in m_ItemAry)
            {
                it.SetOffsetPos(m_vOffset);
            }
        }

        drawArrowUpdate();

        m_pushBtn = false;
        foreach (Item it in m_ItemAry)
        {
            it.LateUpdate();
        }
    }

    /// <summary>
    /// Clears the NEW state in the save data for every item that was shown as new.
    /// </summary>
    protected override void finalized()
    {
        SaveData saveData = SystemManager.GetSaveData();
        foreach (Item it in m_ItemAry)
        {
            if (it.GetData().bNewItem)
            {
                saveData.ItemBoxItemEndNew(it.GetData().id);
            }
        }
    }

    /// <summary>
    /// ボタンを押したコールバック
    /// </summary>
    /// <param name="uiId"></param>
    private void callBackPushBtn(uint uiId)
    {
        // Arrow presses are ignored unless the list is idle in MAIN, so a running animation is
        // never restarted; m_bPushArrow then keeps mainUpdate's release check from starting a snap
        // on top.
        switch ((EParts)uiId)
        {
            case EParts.ARROW_UP:
                if (m_phase != EPhase.MAIN)
                {
                    return;
                }
                m_phase = EPhase.ARROW_UP_INIT;
                m_bPushArrow = true;
                break;
            case EParts.ARROW_DOWN:
                if (m_phase != EPhase.MAIN)
                {
                    return;
                }
                m_phase = EPhase.ARROW_DOWN_INIT;
                m_bPushArrow = true;
                break;
            case EParts.BTN_TAB:
                // The tab press is reported by IsPushButton until lateUpdate clears it.
                m_pushBtn = true;
                break;
        }

        // The sound does not play for an arrow tap that was ignored above, but does for an unknown id.
        SystemManager.GetSoundManager().PlaySE(ESEId.SEID_001);

    }

    /// <summary>
    /// スクロールしている時だけ両方表示、端までいたら矢印消す
    /// </summary>
    private void drawArrowUpdate()
    {
        // At offset 0 only the down arrow shows, at the limit only the up arrow shows, and between
        // them both show.
        if (m_bScroll)
        {
            setVisibleFlag((int)EParts.ARROW_UP, true);
            setVisibleFlag((int)EParts.ARROW_DOWN, true);
            if (m_vOffset.y >= 0.0f)
            {
                setVisibleFlag((int)EParts.ARROW_UP, false);
            }
            else if (m_vOffset.y <= m_fLimitOffsetY)
            {
                setVisibleFlag((int)EParts.ARROW_DOWN, false);
            }
        }
        else
        {
            setVisibleFlag((int)EParts.ARROW_UP, false);
            setVisibleFlag((int)EParts.ARROW_DOWN, false);
        }
    }

    /// <summary>
    /// 所持金によって押せるかどうかチェック
    /// </summary>
    public void ItemCanBuyUpdate()
    {
        // Only ever grays out: a selectable shop item priced above the current score, such as
        // price 300 with score 250, becomes unselectable, and nothing is made selectable again
        // when money rises.
        if (m_mode == EMode.SHOP)
        {
            int myMoney = SystemManager.GetSaveData().GetScore();
            for (int i = 0; i < m_ItemAry.Length; ++i)
            {
                ItemInitData data = m_ItemAry[i].GetData();
                if (data.bSelect)
                {
                    if (myMoney < data.price)
                    {
                        m_ItemAry[i].NoSelect();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 必ずInit()呼ぶ前に呼ぶこと
    /// </summary>
    /// <param name="Param"></param>
    public void SetTextParam(ItemListTextParam Param)
    {
        m_Param = Param;
    }

    // 物を集約したナムバーからアイテムデータ＆中身取得
    public ItemInitData GetItemData(ItemDef.EId itemID)
    {
        // Linear search returning the first item with that id, or null.
        foreach (Item it in m_ItemAry)
        {
            if (it.GetData().id == itemID)
            {
                return it.GetData();
            }
        }
        return null;
    }

    // リスト番号からアイテムデータ＆中身取得
    public ItemInitData GetListItemData(int itemlistID)
    {
        // Out-of-range indices, negatives included, return null.
        if (itemlistID < 0 || m_ItemAry.Length <= itemlistID)
        {
            return null;
        }

        return m_ItemAry[itemlistID].GetData();
    }

    public int GetListItemMax()
    {
        return m_ItemAry.Length;
    }

    /// <summary>
    /// Shows or hides every item panel and every part of the tab, arrows included, for parts 0 to
    /// MAX - 1.
    /// </summary>
    public void DrawChange(bool yesDrawFlg)
    {
        foreach (Item it in m_ItemAry)
        {
            it.DrawChange(yesDrawFlg);
        }
        for (int i = 0; i < (int)EParts.MAX; ++i)
        {
            setVisibleFlag(i, yesDrawFlg);
        }
    }

    /// <summary>
    /// An inactive tab is tinted to 85% brightness rather than hidden, while the item panels are
    /// hidden; price texts are refreshed only when showing.
    /// </summary>
    public void DrawChangeActive(bool yesDrawFlg)
    {
        foreach (Item it in m_ItemAry)
        {
            it.DrawChange(yesDrawFlg);
            it.DrawUpdatePrice(yesDrawFlg);
        }

        if (yesDrawFlg)
        {
            setColor((int)EParts.BTN_TAB, Color.white);
        }
        else
        {
            const float brightness = 0.85f;
            setColor((int)EParts.BTN_TAB, new Color(brightness, brightness, brightness, 1.0f));
        }
    }

    /// <summary>
    /// EItemWindowのみ使用可能
    /// </summary>
    /// <param name="listNo"></param>
    /// <param name="setPos"></param>
    public void AddFrontDrawItem(int listNo, Vector2 setPos)
    {
        // Remembers the item's position and offset, then shows it in front at setPos with no
        // scroll offset.
        if (listNo < 0 || m_ItemAry.Length <= listNo)
        {
            return;
        }

        m_vSavePos = m_ItemAry[listNo].GetPos();
        m_vSaveOffset = m_ItemAry[listNo].GetOffsetPos();
        m_ItemAry[listNo].EnableDrawFront(true);
        m_ItemAry[listNo].SetPos(setPos);
        m_ItemAry[listNo].SetOffsetPos(Vector2.zero);
    }

    /// <summary>
    /// EItemWindowのみ使用可能
    /// </summary>
    /// <param name="listNo"></param>
    public void RemoveFrontDrawItem(int listNo)
    {
        // Restores the values saved by the last AddFrontDrawItem.
        if (listNo < 0 || m_ItemAry.Length <= listNo)
        {
            return;
        }

        m_ItemAry[listNo].EnableDrawFront(false);
        m_ItemAry[listNo].SetPos(m_vSavePos);
        m_ItemAry[listNo].SetOffsetPos(m_vSaveOffset);
    }
    
    /// <summary>
    /// The request can be overridden: with four or fewer items, scrolling stays off regardless of
    /// yesScroll.
    /// </summary>
    public void ChangeScroll(bool yesScroll)
    {
        m_bScroll = yesScroll;
        if (m_ItemAry.Length <= m_kListDrawItemNum)
        {
            m_bScroll = false;
        }
        if (m_bScroll)
        {
            foreach (Item it in m_ItemAry)
            {
                it.EnableScissoring(ref m_ScissorRect);
            }
        }
        else
        {
            foreach (Item it in m_ItemAry)
            {
                it.DisableScissoring();
            }
        }
        drawArrowUpdate();
    }

    /// <summary>
    /// Fails with buyPrice 0 outside shop mode, for a bad index, an unselectable item or too little
    /// money (price 300, money 250). On success, the item turns sold out and buyPrice is its price;
    /// the money itself is not changed here.
    /// </summary>
    public bool ItemBuy(int listNo, int myMoney, out int buyPrice)
    {
        buyPrice = 0;
        if (m_mode != EMode.SHOP)
        {
            return false;
        }

        if (listNo < 0 || m_ItemAry.Length <= listNo)
        {
            return false;
        }

        ItemInitData data = m_ItemAry[listNo].GetData();
        if (!data.bSelect)
        {
            return false;
        }

        if (myMoney >= data.price)
        {
            m_ItemAry[listNo].SoldOut();
            buyPrice = data.price;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only item-window mode checks bSelect; in shop mode it returns true for any valid index, and
    /// SoldOut changes nothing if the item was already unselectable.
    /// </summary>
    public bool ItemUse(int listNo)
    {
        if (listNo < 0 || m_ItemAry.Length <= listNo)
        {
            return false;
        }

        ItemInitData data = m_ItemAry[listNo].GetData();
        if (m_mode == EMode.ITEM_WINDOW)
        {
            if (!data.bSelect)
            {
                return false;
            }
        }
        
        // 使用(EShopTabはブックからの購入によって所持)
        m_ItemAry[listNo].SoldOut();

        return true;
    }

    public bool IsPushButton()
    {
        return m_pushBtn;
    }

    /// <summary>
    /// Reports the first selectable item pushed this frame; pushes on grayed items are not
    /// reported, and pushListNo is -1 when none is found.
    /// </summary>
    public bool IsPushItem(out int pushListNo)
    {
        for (int i = 0; i < m_ItemAry.Length; ++i)
        {
            if (m_ItemAry[i].GetData().bSelect && m_ItemAry[i].IsPushButton())
            {
                pushListNo = i;
                return true;
            }
        }

        pushListNo = -1;
        return false;
    }
    
}
