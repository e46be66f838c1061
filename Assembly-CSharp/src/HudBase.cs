/*
 * Builds and drives a screen's HUD. A subclass creates objects by index (pattern animations,
 * buttons, text, textures), and HudBase keeps them in an array for lookup and in a root list for
 * per-frame work, with index-checked helpers around them. Load requests the subclass's HUD and
 * message resources, and Init fetches them and sizes the object array. Each frame, Update routes
 * the decision input through the root objects, their children and an optional scrolling
 * DisplayList before the subclass hook runs, and LateUpdate lets children copy position, scale,
 * alpha or rect from their parent. Callbacks receive a uint ID that is either the object's array
 * index or, for list items, a packed value with the top bit set.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

public abstract class HudBase
{
	/// <summary>
	/// The top bit marks an ID as belonging to a display list. Below it, bits 8 and up hold the
	/// list entry index and the low 8 bits hold the slot number, as packed in DisplayList and
	/// unpacked by getDisplayListId and getDisplayListObjId.
	/// </summary>
	protected static uint s_m_uiDisplayListFlag = 0x80000000;	// 表示リスト対象フラグ

	/// <summary>
	/// A node of a HUD tree. It wraps one DrawObj, forwards per-frame and input calls to subclass
	/// hooks, and recurses to children for update, visibility, depth, draw registration and
	/// scissoring. The base virtual getters return neutral values (zero position, white, scale 1)
	/// and the base setters do nothing, so a subclass overrides only what its draw object supports.
	/// </summary>
	protected class HudObj
	{
		public HudObj		m_Parent;
		public List<HudObj>	m_Child;
		/// <summary>
		/// Sprite number on the parent to follow; -1 means follow the parent as a whole (its
		/// position plus this object's stored position, or its whole rect).
		/// </summary>
		public int			m_iParentPosNo;
		/// <summary>
		/// Each subclass constructor sets this to its concrete draw object. SetVisibleFlag,
		/// SetDepth, GetVisibleFlag and the base scissoring hooks dereference it directly.
		/// </summary>
		public DrawObj		m_DrawObj;

		// 編集用パラメータ.
		public TextParameter	m_Parameter;
		/// <summary>
		/// The edge and shadow entries come from the same TextParameter array as m_Parameter,
		/// chosen by its edge and shadow numbers. setTextParameter fills all three only in the
		/// editor, and Update reapplies whichever are non-null.
		/// </summary>
		public TextParameter	m_ParameterEdge;
		public TextParameter	m_ParameterShadow;

		/// <summary>
		/// Identifier passed to button callbacks: HudBase sets it to the array index, and
		/// DisplayList sets it to a packed list ID.
		/// </summary>
		protected uint		m_uiId;
		/// <summary>
		/// When true, HudButton treats the object as untouchable; setColorHalfTone sets it together
		/// with the grey colour.
		/// </summary>
		protected bool		m_bInvalid;

		/// <summary>
		/// Key under which the draw object is added to and removed from the draw manager; DrawEntry
		/// and CancelDrawEntry both read it through GetDrawOt.
		/// </summary>
		protected EDrawOt		m_iOtNo;

		public HudObj()
		{
			m_Parent		= null;
			m_Child			= new List<HudObj>();
			m_iParentPosNo	= -1;
			m_DrawObj		= null;

			m_Parameter = null;
			m_ParameterEdge = null;
			m_ParameterShadow = null;

			m_uiId			= 0;
			m_bInvalid		= false;
			m_iOtNo			= EDrawOt.NORMAL;
		}

		/// <summary>
		/// Runs the editor-only parameter refresh, then this object's update hook, then recurses
		/// depth-first into every child. In the editor the referenced TextParameter objects are
		/// reapplied every frame, so edits to them show while running; builds outside the editor
		/// skip this step.
		/// </summary>
		public void Update()
		{
			if (Application.isEditor)
			{
				if (m_Parameter != null)
				{
					SetColor(m_Parameter.m_color);
					SetScale(m_Parameter.m_scale);
					SetAnchor(m_Parameter.m_anchor);
					SetUserFlag(m_Parameter.m_FontKurokane ? 1 : 0);
				}

				if (m_ParameterEdge != null)
				{
					SetEdge(m_ParameterEdge.m_margin, m_ParameterEdge.m_scale, m_ParameterEdge.m_color, m_ParameterEdge.m_offset);
				}

				if (m_ParameterShadow != null)
				{
					SetShadow(m_ParameterShadow.m_scale, m_ParameterShadow.m_color, m_ParameterShadow.m_offset);
				}
			}
			update();
			foreach (HudObj obj in m_Child)
			{
				obj.Update();
			}
		}

		/// <summary>
		/// This object's lateUpdate runs before its children's, so a nested parent has already
		/// taken its own values from its parent before its children read them.
		/// </summary>
		public void LateUpdate()
		{
			lateUpdate();
			foreach (HudObj obj in m_Child)
			{
				obj.LateUpdate();
			}
		}

		// ボタン押下.
		public bool Push(Vector2 vTouchPos)
		{
			// Offers the touch to this object, then to each direct child's push hook in order,
			// stopping at the first that accepts. Grandchildren are not asked, and true tells the
			// caller the push was consumed.
			if (push(vTouchPos))
			{
				return true;
			}

			foreach (HudObj obj in m_Child)
			{
				if (obj.push(vTouchPos))
				{
					return true;
				}
			}
			return false;
		}

		// ボタンリリース.
		public void Release()
		{
			// Release reaches this object and its direct children through their release hooks, one
			// level deep like Push.
			release();
			foreach (HudObj obj in m_Child)
			{
				obj.release();
			}
		}

		/// <summary>
		/// Visibility, depth, draw registration and whole-object scissoring apply to the full
		/// subtree; the sprite-numbered overloads touch only this object.
		/// </summary>
		public void SetVisibleFlag(bool bVisible)
		{
			m_DrawObj.SetVisibleFlag(bVisible);
			foreach (HudObj obj in m_Child)
			{
				obj.SetVisibleFlag(bVisible);
			}
		}
		public void SetVisibleFlag(int iNo, bool bVisible)
		{
			setVisibleFlag(iNo, bVisible);
		}

		public void SetDepth(int iDepth)
		{
			m_DrawObj.SetDepth(iDepth);
			foreach (HudObj obj in m_Child)
			{
				obj.SetDepth(iDepth);
			}
		}

		// オブジェクトID取得・設定.
		public void SetID(uint uiId)
		{
			m_uiId = uiId;
		}
		public uint GetID()
		{
			return m_uiId;
		}

		// スプライトの表示状態を取得.
		public bool GetVisibleFlag()
		{
			return m_DrawObj.GetVisibleFlag();
		}

		// DrawMngEntry.
		public void DrawEntry()
		{
			// Registers the draw object under GetDrawOt, then does the same for the subtree. The
			// subclass constructors already add their object once, so this pairs with
			// CancelDrawEntry to put a removed tree back.
			SystemManager.GetDrawManager().Add(m_DrawObj, GetDrawOt());
			foreach (HudObj obj in m_Child)
			{
				obj.DrawEntry();
			}
		}
		public void CancelDrawEntry()
		{
			// DrawMngEntry 解除.
			SystemManager.GetDrawManager().Remove(m_DrawObj, GetDrawOt());
			foreach (HudObj obj in m_Child)
			{
				obj.CancelDrawEntry();
			}
		}

		public void EnableScissoring(Rect rect)
		{
			enableScissoring(rect);
			foreach (HudObj obj in m_Child)
			{
				obj.EnableScissoring(rect);
			}
		}
		public void EnableScissoring(int iNo, Rect rect)
		{
			enableScissoring(iNo, rect);
		}
		public void	DisableScissoring()
		{
			disableScissoring();
			foreach (HudObj obj in m_Child)
			{
				obj.DisableScissoring();
			}
		}
		public void	DisableScissoring(int iNo)
		{
			disableScissoring(iNo);
		}

		/// <summary>
		/// Links a child both ways. The child is not taken out of an earlier parent's list, so a
		/// child moved between parents must be removed from the old one first.
		/// </summary>
		public void AddChild(HudObj obj)
		{
			m_Child.Add(obj);
			obj.m_Parent = this;
		}
		public void RemoveChild(HudObj obj)
		{
			m_Child.Remove(obj);
			obj.m_Parent = null;
		}
		/// <summary>
		/// Throws for an index outside the child list, as List indexing does.
		/// </summary>
		public HudObj GetChild(int iNo)
		{
			return m_Child[iNo];
		}

		// 描画オブジェクト取得.
		public DrawObj GetDrawObj()
		{
			return m_DrawObj;
		}

		// 無効フラグ.
		public void SetInvalidFlag(bool bFlag)
		{
			m_bInvalid = bFlag;
		}

		// OT.
		public void SetDrawOt(EDrawOt iOtNo)
		{
			m_iOtNo = iOtNo;
		}
		public EDrawOt GetDrawOt()
		{
			return m_iOtNo;
		}

		public virtual Vector2 GetPosition()
		{
			return Vector2.zero;
		}
		public virtual Vector2 GetPosition(int iNo)
		{
			return Vector2.zero;
		}
		public virtual Vector2 GetScreenPos()
		{
			return Vector2.zero;
		}
		public virtual Vector2 GetScreenPos(int iNo)
		{
			return Vector2.zero;
		}
		public virtual Vector2 GetOffset()
		{
			return Vector2.zero;
		}
		public virtual Rect GetRect()
		{
			return new Rect();
		}
		public virtual Rect GetRect(int iNo)
		{
			return new Rect();
		}
		public virtual Vector2 GetScale()
		{
			return new Vector2(1, 1);
		}
		public virtual Color GetColor()
		{
			return Color.white;
		}
		public virtual float GetRotation()
		{
			return 0.0f;
		}

		public virtual void SetPosition(Vector2 vPos)
		{}
		public virtual void SetColor(Color color)
		{}

		public virtual string GetString()
		{
			return string.Empty;
		}
		public virtual void SetString(string str)
		{}
		public virtual void AddString(string str)
		{}
		public virtual void SetMessage(Message msg)
		{}
		public virtual void SetMessageNo(int iMsgNo)
		{}

		public virtual void SetAnchor(TextAnchor anchor)
		{}

		public virtual void SetRect(Rect rect)
		{}
		public virtual void SetScale(Vector2 vScale)
		{}
		public virtual void SetScale(float fScale)
		{}
		public virtual void SetOffset(Vector2 vOffset)
		{}
		public virtual void SetEdge(float fMargin, Vector2 scale, Color color, Vector2 offset)
		{}
		public virtual void SetEdge(float fMargin, float fScaleX, float fScaleY, Color color, Vector2 offset)
		{}
		public virtual void SetShadow(Vector2 scale, Color color, Vector2 offset)
		{}
		public virtual void SetShadow(float fScaleX, float fScaleY, Color color, Vector2 offset)
		{}

		public virtual void SetAnimNo(int iNo)
		{}
		public virtual void ResetAnimation()
		{}
		public virtual	void StopAnimation()
		{}
		public virtual	void RestartAnimation()
		{}
		public virtual	bool IsAnimation()
		{
			return false;
		}
		public virtual	bool IsAnimationEnd()
		{
			// This returns true once the animation has stopped, the opposite of IsAnimation.
			return	IsAnimation() ? false : true;
		}
		public virtual void SetAnimationNo(int iNo)
		{}
		public virtual void ChangeAnim(int iNo)
		{}

		public virtual void SetUserFlag(int iFlag)
		{}

		public virtual bool IsTexture()
		{
			return false;
		}
		public virtual void SetTexture(Texture texture)
		{}
		public virtual void ClrTexture()
		{}

		public virtual	void SetEnableInput(bool bEnable)
		{}

		/// <summary>
		/// The base version hides or shows the whole draw object. The sprite-numbered overload
		/// below does the same and ignores iNo unless a subclass overrides it.
		/// </summary>
		public virtual void SetNoDispFlag(bool bNoDisp)
		{
			if (m_DrawObj != null)
			{
				m_DrawObj.SetNoDispFlag(bNoDisp);
			}
		}
		public virtual	void SetNoDispFlag(int iNo, bool bNoDisp)
		{
			if (m_DrawObj != null)
			{
				m_DrawObj.SetNoDispFlag(bNoDisp);
			}
		}

		public virtual void SetLineHeight(float fLineHeight)
		{}

		/// <summary>
		/// Per-object hooks called by the public Update, LateUpdate, Push and Release; push returns
		/// true to claim a touch.
		/// </summary>
		protected virtual void update()
		{}
		protected virtual void lateUpdate()
		{}
		protected virtual bool push(Vector2 vTouchPos)
		{
			return false;
		}
		protected virtual void release()
		{}

		protected virtual void setVisibleFlag(int iNo, bool bVisible)
		{}

		/// <summary>
		/// The base scissoring hooks clip the whole draw object. The sprite-numbered versions
		/// ignore the number here and in HudText; only HudPatAnm clips a single sprite.
		/// </summary>
		protected virtual void enableScissoring(Rect rect)
		{
			m_DrawObj.EnableScissoring(rect);
		}
		protected virtual void enableScissoring(int iNo, Rect rect)
		{
			m_DrawObj.EnableScissoring(rect);
		}
		protected virtual void disableScissoring()
		{
			m_DrawObj.DisableScissoring();
		}
		protected virtual void disableScissoring(int iNo)
		{
			m_DrawObj.DisableScissoring();
		}
	}

	/// <summary>
	/// HUD object backed by a pattern animation. User position, scale, offset and colour go to the
	/// animation, and sprite-numbered queries read its per-sprite data. When parented, it copies
	/// the parent's placement every LateUpdate.
	/// </summary>
	protected class HudPatAnm : HudObj
	{
		// パターンアニメーションクラス拡張（外部制御用）.
		protected class PatObj : PatAnm
		{
			/// <summary>
			/// Set by each Update and cleared by LateUpdate, so base.LateUpdate runs at most once
			/// per Update. It starts true so the first LateUpdate runs even if no Update came
			/// before it.
			/// </summary>
			private	bool	m_bUpdate;

			public PatObj()
			{
				m_bUpdate = true;
			}

			public override void Update()
			{
				base.Update();
				m_bUpdate = true;
			}
			public override void LateUpdate()
			{
				if (m_bUpdate == false)
				{
					return;
				}

				base.LateUpdate();
				m_bUpdate = false;
			}
		};

		/// <summary>
		/// The base size is a float, so the division keeps fractional screen ratios. These are
		/// computed once, when the class is first used.
		/// </summary>
		protected static float s_m_fScreenWRate = SystemManager.GetBaseScreenWidth() / Screen.width;
		protected static float s_m_fScreenHRate = SystemManager.GetBaseScreenHeight() / Screen.height;

		protected PatObj	m_PatAnm;

		/// <summary>
		/// Position and offset last set through SetPosition and SetOffset. When the object is
		/// parented without a sprite number, lateUpdate adds m_vTmpPos to the parent's position, so
		/// it acts as a relative offset.
		/// </summary>
		protected Vector2	m_vTmpPos;
		protected Vector2	m_vTmpOffset;

		/// <summary>
		/// Creates the animation from the shared pattern data, registers it with the draw manager
		/// under iOtNo and records the same key, so later draw entry calls match this registration.
		/// </summary>
		public HudPatAnm(SPatData patData, int iAnimNo, EDrawOt iOtNo) : base()
		{
			m_PatAnm = new PatObj();
			m_PatAnm.SetData(patData, iAnimNo);
			// DrawMngに登録
			SetDrawOt(iOtNo);
			SystemManager.GetDrawManager().Add(m_PatAnm, iOtNo);
			m_DrawObj = m_PatAnm;

			m_vTmpPos = Vector2.zero;
			m_vTmpOffset = Vector2.zero;
		}

		public override Vector2 GetPosition()
		{
			return m_PatAnm.GetUserPosition();
		}
		/// <summary>
		/// The sprite's local position passes through that sprite's matrix; MultiplyPoint3x4
		/// applies no projection, and the z part is dropped when the result becomes a Vector2.
		/// </summary>
		public override Vector2 GetPosition(int iNo)
		{
			// スプライトローカル座標.
			Vector2 vWorld = m_PatAnm.GetSpritePosition(iNo);

			// ワールド座標に変換.
			vWorld = m_PatAnm.GetSpriteMatrix(iNo).MultiplyPoint3x4(vWorld);

			return vWorld;
		}
		public override Vector2 GetScreenPos()
		{
			// Shifts the position by the base screen centre; with a centre of (640,360), a
			// position of (700,300) gives (60,-60).
			Vector2 realPos = GetPosition();

			// V座標変換（左上が原点）.
			realPos -= SystemManager.GetBaseScreenCenter();

			return realPos;
		}
		public override Vector2 GetScreenPos(int iNo)
		{
			Vector2 realPos = GetPosition(iNo);

			// V座標変換（左上が原点）.
			realPos -= SystemManager.GetBaseScreenCenter();

			return realPos;
		}
		public override Vector2 GetOffset()
		{
			return m_PatAnm.GetUserOffset();
		}
		public override Rect GetRect(int iNo)
		{
			// The sprite rect is transformed by the sprite's matrix; HudButton tests touches
			// against this rect.
			Rect rect	= m_PatAnm.GetSpriteRect(iNo);

			rect = Utility.RectMultiMatrix4x4(rect, m_PatAnm.GetSpriteMatrix(iNo));

			return rect;
		}

		public override void SetScale(Vector2 vScale)
		{
			m_PatAnm.SetUserScale(vScale);
		}
		public override void SetScale(float fScale)
		{
			m_PatAnm.SetUserScale(new Vector2(fScale, fScale));
		}
		public override Vector2 GetScale()
		{
			return m_PatAnm.GetUserScale();
		}

		/// <summary>
		/// Multiplies the animation's own colour by the user colour channel by channel; an
		/// animation alpha of 0.5 and a user alpha of 0.8 give 0.4.
		/// </summary>
		public override Color GetColor()
		{
			Color color = m_PatAnm.GetColor();
			Color usercolor = m_PatAnm.GetUserColor();

			return new Color(color.r * usercolor.r, color.g * usercolor.g, color.b * usercolor.b, color.a * usercolor.a);
		}
		public override float GetRotation()
		{
			return m_PatAnm.GetRotation();
		}

		/// <summary>
		/// Besides moving the animation, remembers the value so that a parented lateUpdate can
		/// reuse it as an offset from the parent.
		/// </summary>
		public override void SetPosition(Vector2 vPos)
		{
			m_PatAnm.SetUserPosition(vPos);
			m_vTmpPos = vPos;
		}
		public override void SetOffset(Vector2 vOffset)
		{
			m_PatAnm.SetUserOffset(vOffset);
			m_vTmpOffset = vOffset;
		}

		public override void SetAnimNo(int iNo)
		{
			m_PatAnm.SetAnimNo(iNo);
		}

		public override void SetColor(Color color)
		{
			m_PatAnm.SetUserColor(color);
		}

		// アニメーションリセット.
		public override void ResetAnimation()
		{
			m_PatAnm.Reset();
		}
		// アニメーションストップ.
		public override void  StopAnimation()
		{
			m_PatAnm.Stop(true);
		}
		// アニメーションリストア.
		public override void  RestartAnimation()
		{
			m_PatAnm.Stop(false);
		}

		// アニメーション中判定.
		public override bool  IsAnimation()
		{
			return m_PatAnm.IsStop()	? false : true;
		}

		public override void  SetAnimationNo(int iNo)
		{
			m_PatAnm.SetAnimNo(iNo);
		}
		public override void  ChangeAnim(int iNo)
		{
			m_PatAnm.ChangeAnimNo(iNo);
		}

		// 表示フラグをCurAnimの状態を保ちつつ、すべてON/OFF
		// 子供クラスでの使い方想定：HudButton
		public override void SetNoDispFlag(bool bNoDisp)
		{
			if (m_PatAnm != null)
			{
				m_PatAnm.SetAllNoDispFlag(bNoDisp);
			}
		}
		public override void SetNoDispFlag(int iNo, bool bNoDisp)
		{
			if (m_PatAnm != null)
			{
				m_PatAnm.SetNoDispFlag(iNo,bNoDisp);
			}
		}
		
		/// <summary>
		/// When parented, overwrites this frame's user position, scale and colour before the
		/// animation's LateUpdate. Scale comes from the parent, and colour is this object's
		/// GetColor result with the parent's alpha. Position is the parent's sprite m_iParentPosNo,
		/// or the parent position plus m_vTmpPos, shifted back by half the base screen. For
		/// example, with a 1280x720 base, a parent at (640,360) and m_vTmpPos (20,0): (660,360)
		/// minus (640,360) gives (20,0).
		/// </summary>
		protected override void lateUpdate()
		{
			if (m_Parent != null)
			{
				Vector2	vPos;
				Vector2 vScale	= m_Parent.GetScale();
				Color	color	= m_Parent.GetColor();
				Color	uColor	= GetColor();

				uColor.a		= color.a;

				if (m_iParentPosNo != -1)
				{
					vPos	= m_Parent.GetPosition(m_iParentPosNo);
				}
				else
				{
					vPos	= m_Parent.GetPosition() + m_vTmpPos;
				}

				// 中心原点に戻す.
				vPos	-= new Vector2(SystemManager.GetBaseScreenWidth() * 0.5f, SystemManager.GetBaseScreenHeight() * 0.5f);

				// テスト.
				m_PatAnm.SetUserPosition(vPos);
				m_PatAnm.SetUserScale(vScale);
				m_PatAnm.SetUserColor(uColor);
			}

			// Runs for parented and unparented objects alike; PatObj skips it if no Update has
			// happened since its last run.
			m_PatAnm.LateUpdate();
		}

		protected override void setVisibleFlag(int iNo, bool bVisible)
		{
			m_PatAnm.SetSpriteVisibleFlag(iNo, bVisible);
		}

		protected override void enableScissoring(Rect rect)
		{
			m_PatAnm.SetScissoring(rect);
		}
		protected override void enableScissoring(int iNo, Rect rect)
		{
			m_PatAnm.SetSpriteScissoring(iNo, rect);
		}
		protected override void disableScissoring()
		{
			m_PatAnm.ClrScissoring();
		}
		protected override void disableScissoring(int iNo)
		{
			m_PatAnm.ClrSpriteScissoring(iNo);
		}
	};

	/// <summary>
	/// Pattern animation that acts as a touch button. A push on the hit sprite rect makes it active
	/// and calls the active callback, and a release while still active calls the push callback.
	/// Dragging away, or dragging too far, cancels the press.
	/// </summary>
	protected class HudButton : HudPatAnm
	{
		/// <summary>
		/// Sprite whose rect is the hit area; a negative value means the button is never hit.
		/// </summary>
		protected int				m_iRectNo;
		protected PushButtonFunc	m_PushFunc;
		protected ActiveButtonFunc	m_ActiveFunc;

		protected bool				m_bActive;

		public HudButton(SPatData patData, int iAnimNo, int iRectNo, PushButtonFunc pushFunc, ActiveButtonFunc activeFunc, EDrawOt iOtNo) : base(patData, iAnimNo, iOtNo)
		{
			m_iRectNo	= iRectNo;
			m_PushFunc	= pushFunc;
			m_ActiveFunc = activeFunc;
			m_bActive	= false;
		}

		/// <summary>
		/// Only the cancel checks run here; activation happens in push. Leaving the hit rect, or
		/// dragging at least a quarter of the screen height from where the touch began (270 pixels
		/// on a 1080-pixel screen), clears m_bActive, so the following release calls nothing.
		/// </summary>
		protected override void update()
		{
			InputManager	inputMng	= SystemManager.GetInputManager();

			if (m_bActive)
			{
				// スワイプをしていたらボタン効果を解除.
				if (isPushButton(inputMng.GetTouchPosition()) == false)
				{
					m_bActive	= false;
				}
				else
				if ((inputMng.GetTouchPosition() - inputMng.GetTouchStartPosition()).magnitude >= (Screen.height * 0.25f))
				{
					m_bActive	= false;
				}
			}
		}

		/// <summary>
		/// Only an inactive button can be activated, so a second push while active returns false
		/// and lets other objects claim the touch.
		/// </summary>
		protected override bool push(Vector2 vTouchPos)
		{
			if (m_bActive == false)
			{
				if (isPushButton(vTouchPos) == true)
				{
					m_bActive = true;
					// ボタン押下時処理呼び出し
					if (m_ActiveFunc != null)
					{
						m_ActiveFunc(m_uiId);
					}
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Active is cleared whether or not a callback ran, so every release ends the press.
		/// </summary>
		protected override void release()
		{
			if (m_bActive == true)
			{
				if (m_PushFunc != null)
				{
					m_PushFunc(m_uiId);
				}
			}
			m_bActive = false;
		}

		/// <summary>
		/// A hit needs a non-negative rect number, a visible animation and no invalid flag. The
		/// sprite rect is then mapped through the screen rate matrix into touch coordinates and
		/// tested with inclusive edges, so a touch exactly on the border counts.
		/// </summary>
		private bool isPushButton(Vector2 vTouchPos)
		{
			if (m_iRectNo < 0)
			{
				return false;
			}

			if (m_PatAnm.GetVisibleFlag() == false)
			{
				return false;
			}

			if (m_bInvalid == true)
			{
				return false;
			}

			Rect rect	= GetRect(m_iRectNo);

			rect	= Utility.RectMultiMatrix4x4(rect, SystemManager.GetScreenRateMatrix());

			if (vTouchPos.x >= rect.x && vTouchPos.x <= (rect.x + rect.width)
			&&	vTouchPos.y >= rect.y && vTouchPos.y <= (rect.y + rect.height))
			{
				return true;
			}

			return false;
		}
	};

	/// <summary>
	/// HUD object showing a DrawText string, given directly or taken from a Message by number. When
	/// parented, it takes the parent's rect as its layout rect and the parent's alpha.
	/// </summary>
	protected class HudText : HudObj
	{
		public DrawText		m_Text;
		protected Message	m_Msg;

		/// <summary>
		/// SetMessage must come before SetMessageNo, because SetMessageNo reads m_Msg to look up
		/// the string; with a null Message the text becomes empty.
		/// </summary>
		public HudText(Message msg, int iMsgNo, EDrawOt iOtNo) : base()
		{
			m_Text = new DrawText();
			SetMessage(msg);
			SetMessageNo(iMsgNo);
			SetDrawOt(iOtNo);
			SystemManager.GetDrawManager().Add(m_Text, iOtNo);
			m_DrawObj = m_Text;
		}
		public HudText(string str, EDrawOt iOtNo) : base()
		{
			m_Text = new DrawText();
			m_Text.SetString(str);
			SetDrawOt(iOtNo);
			SystemManager.GetDrawManager().Add(m_Text, iOtNo);
			m_DrawObj = m_Text;
		}

		/// <summary>
		/// Uses the parent's rect for sprite m_iParentPosNo, or its whole rect for -1. A HudPatAnm
		/// parent overrides only the numbered form, so -1 there gives the base's empty Rect.
		/// </summary>
		protected override void lateUpdate()
		{
			if (m_Parent != null)
			{
				Rect rect;
				if (m_iParentPosNo != -1)
				{
					rect	= m_Parent.GetRect(m_iParentPosNo);
				}
				else
				{
					rect	= m_Parent.GetRect();
				}

				// テスト.
				m_Text.SetRect(rect);

				Color	color	= m_Parent.GetColor();
				Color	uColor	= GetColor();
				uColor.a		= color.a;

				m_Text.SetColor(uColor);
			}
		}


		public override Color GetColor()
		{
			return m_Text.GetColor();
		}
		public override void SetColor(Color color)
		{
			m_Text.SetColor(color);
		}

		public override string GetString()
		{
			return m_Text.GetString();
		}
		public override void SetString(string str)
		{
			m_Text.SetString(str);
		}
		public override void AddString(string str)
		{
			m_Text.AddString(str);
		}
		public override void SetMessage(Message msg)
		{
			m_Msg = msg;
		}
		/// <summary>
		/// Replaces the shown text with message iMsgNo from the stored Message, or with an empty
		/// string when none is set; changing the Message alone does not refresh the text.
		/// </summary>
		public override void SetMessageNo(int iMsgNo)
		{
			if (m_Msg == null)
			{
				m_Text.SetString(string.Empty);
			}
			else
			{
				m_Text.SetString(m_Msg.GetString(iMsgNo));
			}
		}

		public override void SetAnchor(TextAnchor anchor)
		{
			m_Text.SetAnchor(anchor);
		}

		public override void SetScale(Vector2 vScale)
		{
			m_Text.SetScale(vScale);
		}
		public override void SetScale(float fScale)
		{
			m_Text.SetScale(fScale);
		}
		public override void SetRect(Rect rect)
		{
			m_Text.SetRect(rect);
		}
		public override void SetOffset(Vector2 vOffset)
		{
			m_Text.SetOffset(vOffset);
		}
		public override void SetEdge(float fMargin, Vector2 scale, Color color, Vector2 offset)
		{
			m_Text.SetEdge(fMargin, scale, color, offset);
		}
		// マージンと、おまけで個別スケール指定可能なVer. 使うときは、DrawText側を参照すること.
		public override void SetEdge(float fMargin, float fScaleX, float fScaleY, Color color, Vector2 offset)
		{
			m_Text.SetEdge(fMargin, fScaleX, fScaleY, color, offset);
		}
		public override void SetShadow(Vector2 scale, Color color, Vector2 offset)
		{
			m_Text.SetShadow(scale, color, offset);
		}
		public override void SetShadow(float fScaleX, float fScaleY, Color color, Vector2 offset)
		{
			m_Text.SetShadow(fScaleX, fScaleY, color, offset);
		}

		/// <summary>
		/// Any positive flag selects the first font type, and zero or negative selects the second;
		/// the editor refresh passes 1 or 0 from m_FontKurokane.
		/// </summary>
		public override void SetUserFlag(int iFlag)
		{
			if (iFlag > 0)
			{
				m_Text.SetFontTypeA();
			}
			else
			{
				m_Text.SetFontTypeB();
			}
		}

		/// <summary>
		/// Besides enabling input on the text, hands the text to the DrawInputText component of the
		/// scene object named DrawInputText, when such an object exists. If none is found, only the
		/// text's own flag changes.
		/// </summary>
		public override void SetEnableInput(bool bEnable)
		{
			m_Text.SetEnableInput(bEnable);

			// 入力コントローラに登録.
			GameObject obj	= GameObject.Find("DrawInputText");
			if (obj)
			{
				DrawInputText ipText	= obj.GetComponent<DrawInputText>();
				ipText.SetText(m_Text);
			}
		}

		/// <summary>
		/// Lineheightを設定します。
		/// </summary>
		public override void SetLineHeight(float fLineHeight)
		{
			m_Text.SetLineHeight( fLineHeight );
		}

		protected override void enableScissoring(Rect rect)
		{
			m_Text.EnableScissoring(rect);
		}
		protected override void enableScissoring(int iNo, Rect rect)
		{
			m_Text.EnableScissoring(rect);
		}
		protected override void disableScissoring()
		{
			m_Text.DisableScissoring();
		}
		protected override void disableScissoring(int iNo)
		{
			m_Text.DisableScissoring();
		}
	};

	/// <summary>
	/// HUD object drawing a single texture; when parented it takes the parent's rect and alpha, as
	/// HudText does.
	/// </summary>
	protected class HudTexture : HudObj
	{
		private DrawTexture m_Texture;

		public HudTexture(Texture texture, EDrawOt iOtNo) : base()
		{
			m_Texture = new DrawTexture(texture);
			SetDrawOt(iOtNo);
			SystemManager.GetDrawManager().Add(m_Texture, iOtNo);
			m_DrawObj = m_Texture;
		}
		/// <summary>
		/// The rect comes from the parent's sprite m_iParentPosNo, or from the parent's whole rect.
		/// Alpha comes from the parent, and RGB from this object's GetColor.
		/// </summary>
		protected override void lateUpdate()
		{
			if (m_Parent != null)
			{
				Rect rect;
				if (m_iParentPosNo != -1)
				{
					rect	= m_Parent.GetRect(m_iParentPosNo);
				}
				else
				{
					rect	= m_Parent.GetRect();
				}

				// テスト.
				m_Texture.SetRect(rect);

				Color	color	= m_Parent.GetColor();
				Color	uColor	= GetColor();
				uColor.a		= color.a;

				m_Texture.SetColor(uColor);
			}
		}
		/// <summary>
		/// The stored colour is read back at double value, so a stored 0.5 gives 1.0. SetColor
		/// passes its value to DrawTexture.SetColor, which halves it, so Get after Set gives the
		/// same colour.
		/// </summary>
		public override Color GetColor()
		{
			Color color = m_Texture.GetColor();
			
			// 設定した時の逆算処理.
			color.r *= 2.0f;
			color.g *= 2.0f;
			color.b *= 2.0f;
			color.a *= 2.0f;

			return color;
		}
		public override void SetColor(Color color)
		{
			m_Texture.SetColor(color);
		}
		public override void SetRect(Rect rect)
		{
			m_Texture.SetRect(rect);
		}
		public override bool IsTexture()
		{
			return m_Texture.IsTexture();
		}
		public override void SetTexture(Texture texture)
		{
			m_Texture.SetTexture(texture);
		}
		public override void ClrTexture()
		{
			m_Texture.ClrTexture();
		}
	};

	/// <summary>
	/// Scrolling list that reuses a small ring of HUD objects to show m_iNumList entries. Only the
	/// top item's position is tracked, and each LateUpdate lays the others out at fixed intervals
	/// after it. When the top item scrolls a full interval, it moves to the other end of the ring
	/// and the callback refills it with the entry shown there.
	/// </summary>
	protected class DisplayList
	{
		/// <summary>
		/// Items in insertion (slot) order; the Item links form a ring over these same items.
		/// </summary>
		private List<Item>	m_ItemList;
		/// <summary>
		/// Item currently drawn first; Move and SetItemListNum change it by walking the ring.
		/// </summary>
		private Item		m_ItemTop;
		private Vector2		m_vBasePos;
		/// <summary>
		/// Step between consecutive items: a positive x selects horizontal scrolling, otherwise a
		/// positive y selects vertical.
		/// </summary>
		private Vector2		m_vInterval;
		private Rect		m_VisibleRect;
		/// <summary>
		/// Total data entries versus items shown at once; their difference is the largest top
		/// index.
		/// </summary>
		private int			m_iNumList;
		private int			m_iNumDrawItem;
		/// <summary>
		/// Index of the data entry shown by the top item.
		/// </summary>
		private int			m_iTopNo;
		private DrawDisplayItemFunc m_Func;

		/// <summary>
		/// False until the first Update fills every slot through the callback; Reset and
		/// SetItemListNum clear it so the next Update refills.
		/// </summary>
		private bool		m_bInit;

		private class Item
		{
			public Item	m_Prev;
			public Item	m_Next;
			public HudObj	m_Obj;

			public Item(HudObj obj)
			{
				m_Obj	= obj;
				m_Prev	= null;
				m_Next	= null;
			}
		};

		public DisplayList(Vector2 vBasePos, Vector2 vInterval, Rect visibleRect, int iNumList, int iNumDrawItem, DrawDisplayItemFunc func)
		{
			m_ItemList		= new List<Item>();
			m_vBasePos		= vBasePos;
			m_vInterval		= vInterval;
			m_VisibleRect	= visibleRect;
			m_iNumList		= iNumList;
			m_iNumDrawItem	= iNumDrawItem;
			m_iTopNo		= 0;
			m_ItemTop		= null;
			m_Func			= func;
			m_bInit			= false;
		}

		/// <summary>
		/// Appends to the ring. The first item is placed at the base position and becomes the top;
		/// later items link between the last item and the first, so Next from the last wraps round,
		/// and a single item stays unlinked. Each item is clipped to the visible rect and gets ID
		/// flag | slot&lt;&lt;8 | slot, so slot 2 gives 0x80000202.
		/// </summary>
		public void Add(HudObj obj)
		{
			int iNum = m_ItemList.Count;
			Item	item	= new Item(obj);
			if (iNum == 0)
			{
				obj.SetPosition(m_vBasePos);
				m_ItemTop	= item;
			}
			else
			{
				m_ItemList[iNum-1].m_Next	= item;
				item.m_Prev					= m_ItemList[iNum-1];
				item.m_Next					= m_ItemList[0];
				m_ItemList[0].m_Prev		= item;
				// Positions of later items are overwritten by LateUpdate, which lays them out from
				// the top item.
				obj.SetPosition(m_vInterval);
			}

			// シザリング設定.
			obj.EnableScissoring(m_VisibleRect);

			// IDを表示リスト対象として設定.
			obj.SetID(s_m_uiDisplayListFlag | ((uint)iNum << 8) | (uint)iNum);

			m_ItemList.Add(item);
		}
		/// <summary>
		/// Scrolls by vMove, at most one interval per axis per call, so at most one item is
		/// recycled per call. Nothing moves when every item fits on screen or the top item is
		/// hidden.
		/// </summary>
		public void Move(Vector2 vMove)
		{
			int iNum = m_ItemList.Count;
			if (iNum <= m_iNumDrawItem)
			{
				return;
			}

			if (m_ItemTop.m_Obj.GetVisibleFlag() == false)
			{
				return;
			}

			// The clamp keeps the sign: with an interval of 100, a move of -150 becomes -100.
			if (Mathf.Abs(vMove.x) > m_vInterval.x)
			{
				vMove.x	= m_vInterval.x * ((vMove.x < 0) ? -1 : 1);
			}
			if (Mathf.Abs(vMove.y) > m_vInterval.y)
			{
				vMove.y	= m_vInterval.y * ((vMove.y < 0) ? -1 : 1);
			}

			Vector2	vNewPos = m_ItemTop.m_Obj.GetPosition();
			Vector2	vWorkPos = vNewPos + vMove;

			bool	bTopMove = false;
			bool	bBottomMove = false;
			// Example with interval (0,100) and base y 0: a top at y 0 moved by -100 reaches -100,
			// which is at or past base minus one interval, so the top item is recycled. Moving
			// positive from y -10 by 20 reaches 10, past the base, so the previous item becomes
			// top.
			if (m_vInterval.x > 0)
			{
				if (vMove.x < 0)
				{
					if (vWorkPos.x <= (m_vBasePos.x - m_vInterval.x))
					{
						bTopMove = true;
					}
				}
				else
				if (vMove.x > 0)
				{
					if (vWorkPos.x >= (m_vBasePos.x))
					{
						bBottomMove = true;
					}
				}
			}
			else
			if (m_vInterval.y > 0)
			{
				if (vMove.y < 0)
				{
					if (vWorkPos.y <= (m_vBasePos.y - m_vInterval.y))
					{
						bTopMove = true;
					}
				}
				else
				if (vMove.y > 0)
				{
					if (vWorkPos.y >= (m_vBasePos.y))
					{
						bBottomMove = true;
					}
				}
			}

			// Recycling stops once the top index reaches m_iNumList - m_iNumDrawItem, the last
			// entry that still fills every drawn row; a list with fewer entries never recycles.
			if (bTopMove == true && (m_iNumList - m_iNumDrawItem) > m_iTopNo)
			{
				// The leaving top item goes to the end of the ring, and the position steps forward
				// one interval to keep the layout continuous (-100 becomes 0). When a callback is
				// set, the leaving item gets entry index m_iTopNo + m_iNumDrawItem in its ID, with
				// its slot byte kept, and is passed to the callback to show that entry.
				Item workItem = m_ItemTop;
				m_ItemTop	= m_ItemTop.m_Next;

				vWorkPos.x	+= m_vInterval.x;
				vWorkPos.y	+= m_vInterval.y;

				m_iTopNo++;

				// リストアイテム入れ替え時の呼び出し
				if (m_Func != null)
				{
					uint iNo	= workItem.m_Obj.GetID() & 0xff;

					workItem.m_Obj.SetID(s_m_uiDisplayListFlag | (((uint)m_iTopNo + (uint)m_iNumDrawItem) << 8) | iNo);
					m_Func(m_iTopNo + m_iNumDrawItem, workItem.m_Obj);
				}
			}
			else
			if (bBottomMove == true && m_iTopNo != 0)
			{
				// Stepping back makes the ring's previous item the top, showing entry m_iTopNo
				// after the decrement. The position moves back one interval to stay continuous, so
				// 10 becomes -90.
				m_ItemTop	= m_ItemTop.m_Prev;
				vWorkPos.x	-= m_vInterval.x;
				vWorkPos.y	-= m_vInterval.y;

				m_iTopNo--;

				// リストアイテム入れ替え時の呼び出し
				if (m_Func != null)
				{
					uint iNo	= m_ItemTop.m_Obj.GetID() & 0xff;

					m_ItemTop.m_Obj.SetID(s_m_uiDisplayListFlag | ((uint)(m_iTopNo << 8)) | iNo);
					m_Func(m_iTopNo, m_ItemTop.m_Obj);
				}
			}

			// 端末の移動判定.
			if (m_iTopNo == 0)
			{
				// At the first entry the top item cannot pass the base position forward, and at
				// the last top index it cannot fall behind it, so scrolling stops at both ends.
				// When the entry count is no larger than the view, both clamps apply and the list
				// stays at the base.
				if (vWorkPos.x > m_vBasePos.x)
				{
					vWorkPos.x	= m_vBasePos.x;
				}
				if (vWorkPos.y > m_vBasePos.y)
				{
					vWorkPos.y	= m_vBasePos.y;
				}
			}
			if ((m_iNumList - m_iNumDrawItem) <= m_iTopNo)
			{
				if (vWorkPos.x < m_vBasePos.x)
				{
					vWorkPos.x	= m_vBasePos.x;
				}
				if (vWorkPos.y < m_vBasePos.y)
				{
					vWorkPos.y	= m_vBasePos.y;
				}
			}

			m_ItemTop.m_Obj.SetPosition(vWorkPos);
		}

		/// <summary>
		/// Removes every item from the draw manager and empties the list; the top index and the
		/// first-update flag return to their start values.
		/// </summary>
		public void Reset()
		{
			foreach (Item item in m_ItemList)
			{
				item.m_Obj.CancelDrawEntry();
			}
			m_ItemList.Clear();

			m_iTopNo	= 0;
			m_bInit		= false;
		}

		/// <summary>
		/// Walks the ring from the top item, updating each one and offering it the push or release
		/// as HudBase.Update does. bPushButton is cleared by reference once an item claims the
		/// touch. The first call after creation, Reset or SetItemListNum passes each slot index and
		/// object to the callback, which must be set whenever items exist.
		/// </summary>
		public void Update(ref bool bPushButton, bool bReleaseButton, Vector2 vTouchPos)
		{
			int iNum = m_ItemList.Count;

			// 初回処理.
			if (m_bInit == false)
			{
				m_bInit	= true;

				for (int ii = 0; ii < iNum; ++ii)
				{
					m_Func(ii, m_ItemList[ii].m_Obj);
				}
			}

			Item workItem = m_ItemTop;
			while (iNum-- > 0)
			{
				workItem.m_Obj.Update();

				// ボタン操作.
				if (bPushButton)
				{
					if (workItem.m_Obj.Push(vTouchPos))
					{
						bPushButton	= false;
					}
				}
				else
				if (bReleaseButton)
				{
					workItem.m_Obj.Release();
				}

				workItem = workItem.m_Next;
			}
		}
		/// <summary>
		/// Places each item one interval after the previous one, starting at the top item's current
		/// position, then runs its LateUpdate; with interval (0,100) and the top at y -30, items
		/// sit at -30, 70, 170 and so on.
		/// </summary>
		public void LateUpdate()
		{
			int iNum = m_ItemList.Count;
			if (0 >= iNum)
			{
				return;
			}

			Item	workItem	= m_ItemTop;
			Vector2	vWorkPos	= workItem.m_Obj.GetPosition();
			while (iNum-- > 0)
			{
				workItem.m_Obj.SetPosition(vWorkPos);
				workItem.m_Obj.LateUpdate();

				workItem	= workItem.m_Next;
				vWorkPos	+= m_vInterval;
			}
		}

		/// <summary>
		/// 表示アイテムリストの数を設定します。
		/// </summary>
		/// <param name="iItemListNum">Item list number.</param>
		public void	SetItemListNum(int iItemListNum)
		{
			// Negative counts are treated as zero.
			if (0 > iItemListNum)
			{
				iItemListNum	= 0;
			}

			m_iNumList	= iItemListNum;
			// Changing the entry count returns the list to the top, with the first item at the
			// base position and every row back on its own slot's entry and ID, and refills every
			// row on the next Update.
			m_iTopNo	= 0;
			m_bInit		= false;
			for (int ii = 0; ii < m_ItemList.Count; ++ii)
			{
				m_ItemList[ii].m_Obj.SetID(s_m_uiDisplayListFlag | ((uint)ii << 8) | (uint)ii);
			}
			if (0 < m_ItemList.Count)
			{
				m_ItemTop	= m_ItemList[0];
				m_ItemTop.m_Obj.SetPosition(m_vBasePos);
			}
		}
	};

	/// <summary>
	/// Draw key handed to every object the create helpers make; SetDrawOt changes only objects
	/// created afterwards.
	/// </summary>
	protected EDrawOt	m_iOtNo	= EDrawOt.NORMAL;

	protected SPatData	m_PatData;

	protected Message		m_Message;

	/// <summary>
	/// Objects by subclass-defined index, sized by getNumObject. Most index-taking helpers below
	/// skip the call, or return a default, when the index is past the end or the slot is empty.
	/// </summary>
	protected HudObj[]		m_aObj;

	/// <summary>
	/// Root objects that HudBase itself updates, draws and feeds input each frame; children and
	/// display list items are removed from it and reached through their owners.
	/// </summary>
	protected List<HudObj>	m_ObjList;

	protected DisplayList	m_DisplayList;

	/// <summary>
	/// Button callbacks get the object's ID; the display list callback gets an entry index and the
	/// object to fill.
	/// </summary>
	protected delegate void PushButtonFunc(uint uiId);
	protected delegate void ActiveButtonFunc(uint uiId);
	protected delegate void DrawDisplayItemFunc(int iNo, HudObj obj);

	/// <summary>
	/// The subclass supplies the HUD resource to load and the number of object slots.
	/// </summary>
	abstract protected EResourceHud getResourceId();
	abstract protected int getNumObject();

	// コンストラクタ.
	public	HudBase()
	{
		m_iOtNo = EDrawOt.NORMAL;
	}
	public	HudBase(EDrawOt iOtNo)
	{
		m_iOtNo = iOtNo;
	}

	// ロード.
	public void Load()
	{
		// Requests the HUD pattern data and message data by id before the subclass load hook runs;
		// Init later fetches data by the same ids.
		SystemManager.GetHudManager().Load(getResourceId());
		SystemManager.GetMessageManager().Load(getMessageResourceId());

		load();
	}

	// 初期化.
	public void Init()
	{
		// Fetches the loaded data, creates a fresh object array and root list, and drops any
		// display list before the subclass init builds its objects.
		m_PatData = SystemManager.GetHudManager().GetData(getResourceId());
		m_Message = SystemManager.GetMessageManager().GetData(getMessageResourceId());

		m_aObj		= new HudObj[getNumObject()];
		m_ObjList	= new List<HudObj>();
		m_DisplayList	= null;

		init();
	}

	// 更新.
	public void Update()
	{
		// Reads the decision input once per frame: whether a new push was triggered or a release
		// happened, and where the touch is.
		InputManager	inputMng	= SystemManager.GetInputManager();
		Vector2			vTouchPos		= inputMng.GetTouchPosition();
		bool			bPushButton		= inputMng.IsTrigger(EInputCode.DECISION);
		bool			bReleaseButton	= inputMng.IsRelease(EInputCode.DECISION);

		// Each root object updates, then is offered the push until one claims it. Objects reached
		// after the claim, or all of them when there was no trigger, receive Release when the
		// release input fired.
		foreach(HudObj obj in m_ObjList)
		{
			obj.Update();

			// ボタン操作.
			if (bPushButton)
			{
				if (obj.Push(vTouchPos))
				{
					bPushButton	= false;
				}
			}
			else
			if (bReleaseButton)
			{
				obj.Release();
			}
		}

		// リストを先に判定（表示はせずにリストの処理だけをする）されるのを想定.
		if (m_DisplayList != null)
		{
			// The list sees the push only if no root object claimed it, and it clears the flag
			// itself if one of its items does.
			m_DisplayList.Update(ref bPushButton, bReleaseButton, vTouchPos);
		}

		// ボタン操作でボタン範囲外をタッチした場合.
		if (bPushButton)
		{
			// Reached when the trigger fired but neither the root objects nor the list claimed it.
			callbackOutOfButton();
		}

		update();
	}

	public void LateUpdate()
	{
		// Root objects, each with its children and parents first, settle before the display list
		// and the subclass hook.
		foreach (HudObj obj in m_ObjList)
		{
			obj.LateUpdate();
		}
		if (m_DisplayList != null)
		{
			m_DisplayList.LateUpdate();
		}

		lateUpdate();
	}

	// 終了.
	public void Finalized()
	{
		finalized();
	}

	// DrawMngに表示登録.
	public void DrawEntry()
	{
		// Affects root objects and their children; display list items are not included.
		foreach(HudObj obj in m_ObjList)
		{
			obj.DrawEntry();
		}
	}
	public void CancelDrawEntry()
	{
		foreach(HudObj obj in m_ObjList)
		{
			obj.CancelDrawEntry();
		}
	}

	// システムメッセージ用初期化.
	public void InitUsedSystemMessage()
	{
		// Switches the message source to the system message set; createText with a message number
		// and restoreMessageNo then use it.
		m_Message = SystemManager.GetSystemMessage();
	}

	// OT.
	public void SetDrawOt(EDrawOt iOtNo)
	{
		m_iOtNo = iOtNo;
	}
	public EDrawOt GetDrawOt()
	{
		return m_iOtNo;
	}

	protected HudObj createPatanm(int iNo, int iAnimNo)
	{
		// Each create helper stores the new object at slot iNo, replacing whatever was there, uses
		// the index as the object's ID and appends it to the root list.
		m_aObj[iNo]	= new HudPatAnm(m_PatData, iAnimNo, GetDrawOt());
		m_aObj[iNo].SetID((uint)iNo);
		m_ObjList.Add(m_aObj[iNo]);
		return m_aObj[iNo];
	}
	protected HudObj createButton(int iNo, int iAnimNo, int iRectNo, PushButtonFunc pushFunc)
	{
		// Buttons created here have no active callback; the overload below adds one.
		m_aObj[iNo]	= new HudButton(m_PatData, iAnimNo, iRectNo, pushFunc, null, GetDrawOt());
		m_aObj[iNo].SetID((uint)iNo);
		m_ObjList.Add(m_aObj[iNo]);
		return m_aObj[iNo];
	}
	protected HudObj createButton(int iNo, int iAnimNo, int iRectNo, PushButtonFunc pushFunc, ActiveButtonFunc activeFunc)
	{
		m_aObj[iNo]	= new HudButton(m_PatData, iAnimNo, iRectNo, pushFunc, activeFunc, GetDrawOt());
		m_aObj[iNo].SetID((uint)iNo);
		m_ObjList.Add(m_aObj[iNo]);
		return m_aObj[iNo];
	}
	protected HudObj createText(int iNo, string str)
	{
		m_aObj[iNo] = new HudText(str, GetDrawOt());
		m_aObj[iNo].SetID((uint)iNo);
		m_ObjList.Add(m_aObj[iNo]);
		return m_aObj[iNo];
	}
	protected HudObj createText(int iNo, int iMsgNo)
	{
		m_aObj[iNo] = new HudText(m_Message, iMsgNo, GetDrawOt());
		m_aObj[iNo].SetID((uint)iNo);
		m_ObjList.Add(m_aObj[iNo]);
		return m_aObj[iNo];
	}
	protected HudObj createTexture(int iNo, Texture texture)
	{
		m_aObj[iNo] = new HudTexture(texture, GetDrawOt());
		m_aObj[iNo].SetID((uint)iNo);
		m_ObjList.Add(m_aObj[iNo]);
		return m_aObj[iNo];
	}

	protected HudObj getHudObj(int iNo)
	{
		return m_aObj[iNo];
	}

	// 親子関係.
	protected void addChild(HudObj parent, HudObj child, int iPosNo)
	{
		// The child leaves the root list, so it is updated and drawn only through its parent. It
		// then follows sprite iPosNo of the parent, or the whole parent for -1.
		m_ObjList.Remove(child);

		parent.AddChild(child);
		child.m_iParentPosNo	= iPosNo;
	}
	protected void addChild(HudObj parent, HudObj child)
	{
		addChild(parent, child, -1);
	}
	protected void removeChild(HudObj parent, HudObj child)
	{
		// Reverses addChild: the child is unlinked, stops following a sprite and goes back to the
		// end of the root list.
		parent.RemoveChild(child);
		child.m_iParentPosNo	= -1;

		m_ObjList.Add(child);
	}
	// 親の座標指定番号を再設定.
	protected void	setParentPosNo(int iNo, int iPosNo)
	{
		// Checks the index against the array length and rejects an empty slot; most helpers below
		// repeat this guard.
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].m_iParentPosNo	= iPosNo;
	}

	protected void setVisibleFlag(int iNo, bool bVisible)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetVisibleFlag(bVisible);
	}
	protected void setVisibleFlag(int iNo, int iSubNo, bool bVisible)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetVisibleFlag(iSubNo, bVisible);
	}

	protected void setNoDispFlag(int iNo, bool bNoDisp)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetNoDispFlag(bNoDisp);
	}

	protected Vector2 getPosition(int iNo, int iSpriteNo)
	{
		return m_aObj[iNo].GetPosition(iSpriteNo);
	}
	protected void setPosition(int iNo, Vector2 vPos)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetPosition(vPos);
	}
	protected Vector2 getScreenPos(int iNo, int iSpriteNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return Vector2.zero;
		}
		return m_aObj[iNo].GetScreenPos(iSpriteNo);
	}
	protected void setOffset(int iNo, Vector2 vOffset)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetOffset(vOffset);
	}

	protected Rect getRect(int iNo, int iSpriteNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return new Rect();
		}
		return m_aObj[iNo].GetRect(iSpriteNo);
	}
	protected void setRect(int iNo, Rect pRect)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetRect(pRect);
	}
	protected Rect getScreenRect(int iNo, int iSpriteNo)
	{
		// Shifts the rect by the base screen centre; with a centre of (640,360), a rect at
		// (700,400) moves to (60,40).
		Rect	rect	= getRect(iNo, iSpriteNo);

		// 左上原点変換.
		rect.x		-= SystemManager.GetBaseScreenCenter().x;
		rect.y		-= SystemManager.GetBaseScreenCenter().y;

		return rect;
	}

	protected Vector2 getScale(int iNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return new Vector2(1.0f, 1.0f);
		}
		return m_aObj[iNo].GetScale();
	}
	protected void setScale(int iNo, Vector2 vScale)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetScale(vScale);
	}
	protected void setScale(int iNo, float fScale)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetScale(fScale);
	}

	protected Color getColor(int iNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			// An invalid index gives transparent black.
			return new Color(0, 0, 0, 0);
		}
		return m_aObj[iNo].GetColor();
	}
	protected void setColor(int iNo, Color color)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetColor(color);
	}
	protected void setColorHalfTone(int iNo)
	{
		// Greys the object to half RGB with full alpha and marks it invalid, so a button stops
		// reacting; restoreColor sets white and clears the flag.
		setColor(iNo, new Color(0.5f, 0.5f, 0.5f, 1.0f));
		setInvalidFlag(iNo, true);
	}
	protected void restoreColor(int iNo)
	{
		setColor(iNo, new Color(1.0f, 1.0f, 1.0f, 1.0f));
		setInvalidFlag(iNo, false);
	}

	protected void setDepth(int iNo, int iDepth)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetDepth(iDepth);
	}

	protected bool isNotString(int iNo)
	{
		// True when there is no object at iNo or its string is null or empty; objects without text
		// return the base's empty string, so they count as having none.
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return true;
		}
		string str = m_aObj[iNo].GetString();

		if (null == str || 0 >= str.Length)
		{
			return true;
		}
		return false;
	}
	protected string getString(int iNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return string.Empty;
		}
		return m_aObj[iNo].GetString();
	}
	protected void setString(int iNo, string str)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetString(str);
	}
	protected void addString(int iNo, string str)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].AddString(str);
	}

	// メッセージ設定.
	protected void setMessage(int iNo, Message msg)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetMessage(msg);
	}
	protected void setMessageNo(int iNo, int iMsgNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetMessageNo(iMsgNo);
	}

	// メッセージ設定(システムメッセージ).
	protected void setSystemMessageNo(int iNo, int iMsgNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		// Points the object at the system message set and shows message iMsgNo from it;
		// restoreMessageNo switches back to this HUD's own Message.
		setMessage(iNo, SystemManager.GetSystemMessage(), iMsgNo);
	}
	// メッセージ設定(メッセージNoとセットで).
	protected void setMessage(int iNo, Message msg, int iMsgNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		setMessage(iNo, msg);
		setMessageNo(iNo, iMsgNo);
	}
	// 元のメッセージ設定に戻す.
	protected void restoreMessageNo(int iNo, int iMsgNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		setMessage(iNo, m_Message);
		setMessageNo(iNo, iMsgNo);
	}

	// シザリング.
	protected void	setScissoring(int iNo, Rect pRect)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].EnableScissoring(pRect);
	}
	protected void	setScissoring(int iNo, int iRectNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		Rect	rect	= m_aObj[iNo].GetRect(iRectNo);

		m_aObj[iNo].EnableScissoring(rect);
	}
	protected void	setScissoring(int iNo, float rateX, float rateY)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		HudObj obj = m_aObj[iNo];
		// Clips to sprite 0's rect scaled from its corner, keeping x and y: a width of 200 with
		// rateX 0.5 gives a 100-wide clip at the same x. The sprite-numbered call clips only
		// sprite 0 of a pattern animation.
		Rect	rect	= obj.GetRect(0);

		rect.width	*= rateX;
		rect.height	*= rateY;

		obj.EnableScissoring(0, rect);
	}
	protected void	clrScissoring(int iNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		HudObj obj = m_aObj[iNo];
		// Clears clipping on the object and its whole subtree.
		obj.DisableScissoring();
	}

	// 無効フラグ.
	protected void setInvalidFlag(int iNo, bool bFlag)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetInvalidFlag(bFlag);
	}

	// テクスチャ描画.
	protected bool isTexture(int iNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return false;
		}
		return m_aObj[iNo].IsTexture();
	}
	protected void	setTexture(int iNo, Texture texture)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetTexture(texture);
	}
	protected void	clrTexture(int iNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].ClrTexture();
	}

	//　入力設定.
	protected	void	setEnableInput(int iNo, bool bEnable)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetEnableInput(bEnable);
	}

	// アニメーション変更.
	protected	void	setAnimation(int iNo, int iAnimNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].SetAnimationNo(iAnimNo);
	}

	// アニメーション変更（アニメ番号のみ）.
	protected	void	changeAnimation(int iNo, int iAnimNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].ChangeAnim(iAnimNo);
	}

	// アニメーションリセット.
	protected	void	resetAnimation(int iNo, bool bStop)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		// Rewinds the animation and, when bStop is set, holds it stopped until restartAnimation.
		m_aObj[iNo].ResetAnimation();

		if (bStop == true)
		{
			m_aObj[iNo].StopAnimation();
		}
	}
	// アニメーション再開.
	protected	void	restartAnimation(int iNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return;
		}
		m_aObj[iNo].RestartAnimation();
	}

	// アニメーション実行中判定.
	protected	bool	isAnimation(int iNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			return	false;
		}
		return	m_aObj[iNo].IsAnimation();
	}
	// アニメーション終了判定.
	protected	bool	isAnimationEnd(int iNo)
	{
		if (m_aObj.Length <= iNo || m_aObj[iNo] == null)
		{
			// A missing object reports false, the same answer a running animation gives.
			return	false;
		}
		return	m_aObj[iNo].IsAnimationEnd();
	}

	// 表示リスト生成.
	protected void createDisplayList(Vector2 vBasePos, Vector2 vInterval, Rect visibleRect, int iNumList, int iNumDrawItem, DrawDisplayItemFunc func)
	{
		// Replaces any earlier list; objects that were added to the old one do not return to the
		// root list.
		m_DisplayList	= new DisplayList(vBasePos, vInterval, visibleRect, iNumList, iNumDrawItem, func);
	}
	protected void addDisplayList(HudObj obj)
	{
		if (m_DisplayList == null)
		{
			return;
		}
		// The object leaves the root list, so only the display list updates it; without a list the
		// call does nothing and the object stays a root.
		m_ObjList.Remove(obj);

		m_DisplayList.Add(obj);
	}
	protected void moveDisplayList(Vector2 vMove)
	{
		if (m_DisplayList == null)
		{
			return;
		}
		m_DisplayList.Move(vMove);
	}
	protected void resetDisplayList()
	{
		if (m_DisplayList == null)
		{
			return;
		}
		m_DisplayList.Reset();
	}
	protected uint getDisplayListId(uint uiId)
	{
		// Unpacks the entry index by clearing the flag and the slot byte, then shifting down 8:
		// 0x80000503 gives 5, and getDisplayListObjId gives 3. IDs without the flag, such as array
		// indexes, give 0 from both.
		if ((uiId & s_m_uiDisplayListFlag) == 0)
		{
			return 0;
		}
		return (uiId & ~(s_m_uiDisplayListFlag | 0xff)) >> 8;
	}
	protected uint	getDisplayListObjId(uint uiId)
	{
		if ((uiId & s_m_uiDisplayListFlag) == 0)
		{
			return 0;
		}
		return uiId & 0xff;
	}

	/// <summary>
	/// 表示リストアイテムリスト数を設定します。
	/// </summary>
	/// <param name="iItemListNum">Item list number.</param>
	protected void	setDisplayListItemListNum(int iItemListNum)
	{
		if (null == m_DisplayList)
		{
			return;
		}

		m_DisplayList.SetItemListNum(iItemListNum);
	}

	// テキスト編集パラメータ設定.
	protected	void	setTextParameter(HudObj obj, TextParameter[] aParameter, int iNo)
	{
		// Applies one entry of a parameter table: colour, scale, anchor, font choice and line
		// height. Edge and shadow are taken from the entries that this entry's edge and shadow
		// numbers point to, when those numbers fall inside the array; a negative number skips that
		// effect.
		if (iNo >= aParameter.Length)
		{
			return;
		}

		obj.SetColor(aParameter[iNo].m_color);
		obj.SetScale(aParameter[iNo].m_scale);
		obj.SetAnchor(aParameter[iNo].m_anchor);
		obj.SetUserFlag((aParameter[iNo].m_FontKurokane == true) ? 1 : 0);
		obj.SetLineHeight(aParameter[iNo].m_lineHeigh);

		if (0 <= aParameter[iNo].m_edgeNo && aParameter.Length > aParameter[iNo].m_edgeNo)
		{
			obj.SetEdge(aParameter[aParameter[iNo].m_edgeNo].m_margin, aParameter[aParameter[iNo].m_edgeNo].m_scale, aParameter[aParameter[iNo].m_edgeNo].m_color, aParameter[aParameter[iNo].m_edgeNo].m_offset);
		}
		if (0 <= aParameter[iNo].m_shadowNo && aParameter.Length > aParameter[iNo].m_shadowNo)
		{
			obj.SetShadow(aParameter[aParameter[iNo].m_shadowNo].m_scale, aParameter[aParameter[iNo].m_shadowNo].m_color, aParameter[aParameter[iNo].m_shadowNo].m_offset);
		}

		// エディタからの設定変更用解析情報.
		if (Application.isEditor)
		{
			// In the editor the object keeps references to these same entries, so HudObj.Update
			// reapplies them every frame.
			obj.m_Parameter = aParameter[iNo];

			if (0 <= aParameter[iNo].m_edgeNo && aParameter.Length > aParameter[iNo].m_edgeNo)
			{
				obj.m_ParameterEdge = aParameter[aParameter[iNo].m_edgeNo];
			}
			if (0 <= aParameter[iNo].m_shadowNo && aParameter.Length > aParameter[iNo].m_shadowNo)
			{
				obj.m_ParameterShadow = aParameter[aParameter[iNo].m_shadowNo];
			}
		}
	}

	// 表示用のメッセージデータを取得.
	protected string	getMessageString(int iMsgNo)
	{
		// Without a loaded Message this returns an empty string.
		if (m_Message == null)
		{
			return string.Empty;
		}
		return m_Message.GetString(iMsgNo);
	}

	// システムメッセージデータを取得.
	protected string	getSystemMessageString(int iMsgNo)
	{
		return SystemManager.GetSystemMessageNo(iMsgNo);
	}

	// SE再生.
	protected void PlaySE(ESEId seId)
	{
		SystemManager.GetSoundManager().PlaySE(seId);
	}

	// スクリーンキャプチャ.
	protected Texture	getScreenCapture()
	{
		// Copies the pixels of the currently active render target into a new 32-bit ARGB texture
		// the size of the screen; Apply uploads them for drawing. Each call creates a new texture.
		int iWidth	= Screen.width;
		int iHeight	= Screen.height;

		Texture2D tex	= new Texture2D(iWidth, iHeight, TextureFormat.ARGB32, false);
		tex.ReadPixels(new Rect(0,0,iWidth,iHeight), 0, 0);
		tex.Apply();

		return tex;
	}

	// クラス固有処理 Virtual.
	virtual protected void init()
	{}
	/// <summary>
	/// Subclass hooks: load runs inside Load after the resources are requested, init inside Init
	/// once the object array exists, update and lateUpdate after all objects each frame, finalized
	/// from Finalized, and callbackOutOfButton on an unclaimed push.
	/// </summary>
	virtual protected void load()
	{}
	virtual protected void update()
	{}
	virtual protected void lateUpdate()
	{}
	virtual protected void finalized()
	{}
	virtual protected void callbackOutOfButton()
	{}

	// サブクラス要求メソッド.
	virtual protected EResourceMessage getMessageResourceId()
	{
		// Load and Init both ask the message manager for the id returned here.
		return (EResourceMessage.MAX);
	}
};
