/*
 * Shows a four-digit score with a note icon on a background part and rolls the digits toward a new
 * value. SetScore records the difference in m_plusScore and a per-frame step in fixed point, where
 * m_drawScore holds the shown value times 16. Update adds the step each frame until the shown
 * value reaches the target, then commits it into m_score. StartEffect plays a highlight: the
 * background animates, holds for three seconds, then fades over 1.5 seconds, and rolling waits one
 * second after it starts. SetScoreDisp flashes a digit's effect only while the highlight runs and
 * that digit changed, and EndEffect commits any pending change at once.
 */
using System;

using UnityEngine;

/// <summary>
/// スコアHUD
/// </summary>
public class Score : HudBase
{
    /// <summary>
    /// Timings are in seconds; m_kSht is the fixed-point shift, so m_drawScore counts sixteenths of
    /// a point.
    /// </summary>
    const float m_kFadeTime = 1.5f;
    const float m_k_fWaitTime = 3.0f;
    const float m_k_fCountStartTime = 1.0f;
    const int m_kDigit = 4;
    const int m_kSht = 4;

    private enum EParts
    {
        POS,
        ONPU,
        /// <summary>
        /// Digit parts run ones, tens, hundreds, thousands so that NUMBER_000X + i addresses digit
        /// i; the EFF_ parts follow the same order.
        /// </summary>
        NUMBER_000X,
        NUMBER_00X0,
        NUMBER_0X00,
        NUMBER_X000,
        SCORE_BG,
        EFF_000X,
        EFF_00X0,
        EFF_0X00,
        EFF_X000,

        MAX,
    }

    /// <summary>
    /// メモ帳リソース対応パーツの位置取得用
    /// </summary>
    private enum EPos
    {
        ONPU,
        NUMBER_000X,
        NUMBER_00X0,
        NUMBER_0X00,
        NUMBER_X000,
    }

    internal enum EAnmLst
    {
        POSITION,
        BTN_SYSTEM_OFF,
        BTN_SYSTEM_ON,
        BTN_BACK_OFF,
        BTN_BACK_ON,
        BTN_SOUND_ON,
        BTN_SOUND_OFF,
        BTN_CAM_OFF,
        BTN_CAM_ON,
        ONPU,
        /// <summary>
        /// NUMBER_0 through NUMBER_9 are consecutive, so NUMBER_0 + d selects the animation for
        /// digit d.
        /// </summary>
        NUMBER_0,
        NUMBER_1,
        NUMBER_2,
        NUMBER_3,
        NUMBER_4,
        NUMBER_5,
        NUMBER_6,
        NUMBER_7,
        NUMBER_8,
        NUMBER_9,
        SCORE_BG,
        NUMBER_EFF,
        SCORE_BG_EFF
    }


    /// <summary>
    /// スコア及び加算中のスコア
    /// </summary>
    int m_score;
    /// <summary>
    /// Change still to be rolled in; m_score + m_plusScore is the target.
    /// </summary>
    int m_plusScore;
    /// <summary>
    /// Shown score shifted left by m_kSht; m_drawPlusScore is its per-frame step, negative when
    /// rolling down.
    /// </summary>
    int m_drawScore;
    int m_drawPlusScore;

    /// <summary>
    /// エフェクト中フラグ
    /// </summary>
    bool m_bEff;
    /// <summary>
    /// True while the digits are rolling toward the target.
    /// </summary>
    bool m_bEffNumber;

    /// <summary>
    /// エフェクト用
    /// </summary>
    float m_fWaitTime;
    float m_fFadeTime;
    float m_fCountWaitTime;
    /// <summary>
    /// Last digit drawn at each position, ones first; SetScoreDisp compares against it to pick the
    /// digits that flash.
    /// </summary>
    int[] m_aNumber = new int[m_kDigit];

    protected override EResourceHud getResourceId()
    {
        return EResourceHud.COMMON;
    }

    protected override int getNumObject()
    {
        return (int)EParts.MAX;
    }

    protected override void init()
    {
        HudObj pos = createPatanm((int)EParts.POS, (int)EAnmLst.POSITION);
        pos.LateUpdate();
        pos.SetVisibleFlag(false);

        HudObj scoreBase = createPatanm((int)EParts.SCORE_BG, (int)EAnmLst.SCORE_BG);
        scoreBase.StopAnimation();

        {// HUD描画スコアパーツ構築
            HudObj eff;
            HudObj number;

            for (int i = 0; i < m_kDigit; i++)
            {
                eff = createPatanm(
                    (int)EParts.EFF_000X + i,
                    (int)EAnmLst.NUMBER_EFF);
                number = createPatanm(
                    (int)EParts.NUMBER_000X + i,
                    (int)EAnmLst.NUMBER_0);

                addChild(scoreBase, number, (int)EPos.NUMBER_000X + i);
                addChild(number, eff, 1);

                eff.StopAnimation();
                eff.SetVisibleFlag(false);
            }
        }

        {// HUD描画スコア単位パーツ構築
            HudObj unit = createPatanm((int)EParts.ONPU, (int)EAnmLst.ONPU);

            addChild(scoreBase, unit, (int)EPos.ONPU);
        }

        // Only the lowest four digits are drawn: a saved 12345 fills m_aNumber with 5, 4, 3, 2 and
        // shows 2345.
        m_score = SystemManager.GetSaveData().GetScore();
        m_drawScore	= m_score << m_kSht;
        m_plusScore = 0;

        int score = m_score;
        for (int i = 0; i < m_kDigit; i++)
        {
            m_aNumber[i] = score % 10;
            score /= 10;
        }

        SetScoreDisp(m_score);

        m_bEff = false;
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void update()
    {
        if(m_bEff)
        {
            // The hold counts down first; the fade runs only once it reaches zero.
            m_fWaitTime -= Time.deltaTime;

            if(m_fWaitTime <= 0.0f)
            {
                m_fWaitTime = 0.0f;
                m_fFadeTime -= Time.deltaTime;

                float alpha = 0.0f;
                if(m_fFadeTime < 0.0f)
                {
                    // The effect ends at alpha 0, which SetAlpha turns into hiding the background
                    // part.
                    m_bEff = false;
                    alpha = 0.0f;
                }
                else
                {
                    // Equals m_fFadeTime / 1.5, so alpha falls linearly from 1; with 0.75 s left
                    // it is 0.5.
                    alpha = 1.0f - ((m_kFadeTime - m_fFadeTime) / m_kFadeTime);
                }

                SetAlpha(alpha);
            }

            // Runs down only while the effect is on.
            m_fCountWaitTime -= Time.deltaTime;
            if(m_fCountWaitTime < 0.0f)
            {
                m_fCountWaitTime = 0.0f;
            }
        }


        if (m_bEffNumber)
        {
            // While the highlight is on, rolling is held until one second after StartEffect;
            // without it, rolling starts on the next update.
            if (m_bEff && (0.0f < m_fCountWaitTime))
            {
                return;
            }

            if (m_plusScore < 0)
            {
                // Rolling from 100 to 60 at 60 fps gives a step of -13: m_drawScore goes 1600,
                // 1587, ... and after 49 frames reaches 963, shown as 60, so the next frame
                // commits the exact target.
                if (m_score + m_plusScore < (m_drawScore >> m_kSht))
                {
                    m_drawScore += m_drawPlusScore;

                    // Keeps the shown value from dropping below zero.
                    if ((m_drawScore >> m_kSht) < 0)
                    {
                        m_drawScore = 0;
                    }
                }
                else
                {
                    m_score     += m_plusScore;
                    m_drawScore = m_score << m_kSht;
                    m_plusScore = 0;
                    m_bEffNumber = false;
                }
            }
            else
            {
                // Rolling up stops once the shown value reaches or passes the target, and the
                // commit snaps m_drawScore to it, discarding any rounded-up overshoot.
                if (m_score + m_plusScore > (m_drawScore >> m_kSht))
                {
                    m_drawScore += m_drawPlusScore;
                }
                else
                {
                    m_score     += m_plusScore;
                    m_drawScore = m_score << m_kSht;
                    m_plusScore = 0;
                    m_bEffNumber = false;
                }
            }

            SetScoreDisp(m_drawScore >> m_kSht);
        }
    }

    /// <summary>
    /// スコア数値描画変更
    /// </summary>
    /// <param name="score">スコア：数字</param>
    private void SetScoreDisp(int score)
    {
        // Works up from the ones digit; a changed digit's effect restarts only while m_bEff is
        // set, and every effect is hidden otherwise.
        int score2 = score;
        for (int i = 0; i < m_kDigit; i++)
        {
            int		num = score2 % 10;
            HudObj	eff = getHudObj((int)EParts.EFF_000X + i);
            if (m_bEff)
            {
                if (num != m_aNumber[i])
                {
                    eff.ResetAnimation();
                    eff.RestartAnimation();
                    eff.SetVisibleFlag(true);
                }
            }
            else
            {
                eff.SetVisibleFlag(false);
            }

            m_aNumber[i] = num;

            changeAnimation((int)EParts.NUMBER_000X + i, (int)EAnmLst.NUMBER_0 + m_aNumber[i]);

            score2 /= 10;
        }
    }

    /// <summary>
    /// 描画変更(HUDシステム)
    /// </summary>
    /// <param name="yesDrawFlg">true:表示</param>
    public void DrawChange(bool yesDrawFlg)
    {
        setVisibleFlag((int)EParts.SCORE_BG, yesDrawFlg);
    }

    /// <summary>
    /// スコアエフェクト開始
    /// </summary>
    public void StartEffect()
    {
        // A repeated call while the effect runs only restarts the hold and fade and resets alpha;
        // the background animation and count wait carry on.
        if (m_bEff == false)
        {
            m_bEff = true;

            m_fCountWaitTime = m_k_fCountStartTime;

            HudObj scoreBase = getHudObj((int)EParts.SCORE_BG);
            scoreBase.ChangeAnim((int)EAnmLst.SCORE_BG_EFF);
            scoreBase.ResetAnimation();
            scoreBase.RestartAnimation();
        }

        SetAlpha(1.0f);

        m_fWaitTime = m_k_fWaitTime;
        m_fFadeTime = m_kFadeTime;
    }

    /// <summary>
    /// スコアエフェクト終了
    /// </summary>
    public void EndEffect()
    {
        // Stops both the highlight and the roll, commits the target at once and redraws without
        // flashes, since m_bEff is already false.
        m_bEff = false;

        m_bEffNumber = false;
        m_score += m_plusScore;
        m_drawScore = m_score << m_kSht;
        m_plusScore = 0;

        SetAlpha(1.0f);

        SetScoreDisp(m_score);

        HudObj scoreBase = getHudObj((int)EParts.SCORE_BG);
        scoreBase.ChangeAnim((int)EAnmLst.SCORE_BG);
        scoreBase.StopAnimation();
    }

    /// <summary>
    /// スコアをセットします
    /// </summary>
    /// <param name="score">スコア</param>
    /// <returns>変更があったかどうか(真:あった)</returns>
    public bool SetScore(int score)
    {
        // Compared with the committed m_score, not with the target of a roll still running.
        if (score == m_score)
        {
            return false;
        }

        // 連打で進入時、前回の残りを適応させる
        if (m_plusScore != 0)
        {
            // A call during a roll first commits the previous target, so the new roll starts there
            // and the display jumps to it when m_drawScore is reset below.
            m_score += m_plusScore;
            m_plusScore = 0;
        }

        int	addScore = score - m_score;
        if (addScore < 0)
        {
            // A drop below zero is clamped to exactly reaching zero, and rolls there like any drop.
            int minusScore = m_score + addScore;
            if(minusScore < 0)
            {
                // With m_score 30 and score -10 this gives -30 instead of -40.
                addScore = -m_score;
            }
        }

        m_plusScore += addScore;
        m_drawScore = m_score << m_kSht;

        // Frames per roll: 50 at 60 fps and 25 at 30 fps, so a roll lasts about the same time
        // either way.
        float fCountTime = 50.0f / (60 / (float)Application.targetFrameRate);
        // Step per frame in fixed point (times 2^4 = 16), rounded away from zero: adding 100 over
        // 50 frames gives 32, i.e. 2 points per frame, and a drop of 1 still steps by -1.
        m_drawPlusScore = Mathf.CeilToInt(Math.Abs((float)m_plusScore) / fCountTime * (float)Math.Pow(2.0f, m_kSht)) * Math.Sign(m_plusScore);

        m_bEffNumber = true;

        return true;
    }

    /// <summary>
    /// HUD描画パーツ座標変更
    /// </summary>
    /// <param name="vPos">変更後の座標</param>
    public void SetPos(Vector2 vPos)
    {
        setPosition((int)EParts.SCORE_BG, vPos);
    }

    /// <summary>
    /// HUD描画パーツスケール変更
    /// </summary>
    /// <param name="fScal"></param>
    public void SetScale(float fScal)
    {
        setScale((int)EParts.SCORE_BG, fScal);
    }

    /// <summary>
    /// スコアα変更
    /// </summary>
    /// <param name="fAlpha"></param>
    public void SetAlpha(float fAlpha)
    {
        setColor((int)EParts.SCORE_BG, new Color(1.0f, 1.0f, 1.0f, fAlpha));

        // Alpha also drives visibility, so any positive alpha re-shows a part hidden by
        // DrawChange(false).
        if(fAlpha <= 0)
        {
            setVisibleFlag((int)EParts.SCORE_BG, false);
        }
        else
        {
            setVisibleFlag((int)EParts.SCORE_BG, true);
        }
    }
};
