/*
 * A pooled drop item driven by m_iState. In state 0 it eases to its landing spot. In state 1 it
 * waits, vanishing after 30 seconds, while gold flies to the HUD after 3. In state 2 it flies to a
 * HUD target and grants its reward on arrival. State 3 idles. DropBox arms it through SetMovePos.
 * The Set...Get pickup methods jump to state 2 and disable the collider so the item cannot be
 * collected twice. Kinds: 0 gold, 1 heart, 2 bomb, 3 gold axe, 4 diamond, 5 MP.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public Animator anim;
    public BoxCollider2D boxCold2D;

    private Vector3 movePos;
    float m_fTime;
    int m_iState;
    int m_iItemKind;
    bool bGoldTouch;

    float m_fTimeMax = 30f;
    float m_fGoldTime = 3f;

    float moveSpeed = 4f;
    float moveSpeedGet = 6f;

    private void OnEnable()
    {
        anim.Rebind();
        // SetMovePos sets the kind before SetActive(true), so this call sees it; if the slot is
        // already active, OnEnable does not run and the animator keeps its old kind.
        anim.SetInteger("Kind", m_iItemKind);
        bGoldTouch = false;
    }

    private void Update()
    {
        switch (m_iState)
        {
            case 0:
                if (Vector3.Distance(transform.position, movePos) <= 0.1f)
                {
                    m_iState = 1;
                }
                else
                {
                    // Lerp moves 4 × deltaTime of the remaining distance each frame, about 6.7% at
                    // 60 fps, so the item slows near the target until the 0.1 threshold.
                    transform.position = Vector3.Lerp(transform.position, movePos, moveSpeed * Time.deltaTime);
                }
                break;
            case 1:
                if (m_fTime < m_fTimeMax)
                {
                    m_fTime += Time.deltaTime;
                }
                if (m_fTime >= m_fTimeMax)
                {
                    m_fTime = m_fTimeMax;
                    gameObject.SetActive(false);
                }
                // Untouched gold collects itself after 3 seconds; bGoldTouch stays false, so it
                // pays single value.
                if (m_iItemKind == 0)
                {
                    if (m_fTime >= m_fGoldTime)
                    {
                        m_iState = 2;
                        movePos = GlobalManager.instance.player.posGoldEnd.position;
                        boxCold2D.enabled = false;
                    }
                }
                break;
            case 2:
                // Arrival within 1 unit grants the reward before deactivating; state 3 parks the
                // item until SetMovePos resets it.
                if (Vector3.Distance(transform.position, movePos) <= 1f)
                {
                    CheckItemGet();
                    anim.Rebind();
                    gameObject.SetActive(false);
                    m_iState = 3;
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, movePos, moveSpeedGet * Time.deltaTime);
                }
                break;
            case 3:
                break;
        }
    }

    public void SetMovePos(Vector3 oPos, Vector3 mPos, int kind)
    {
        m_iState = 0;
        m_fTime = 0;
        m_iItemKind = kind;
        transform.position = oPos;
        movePos = mPos;
        gameObject.SetActive(true);
        if (!boxCold2D.enabled)
        {
            boxCold2D.enabled = true;
        }
    }

    public void SetGoldGet()
    {
        // The state check ignores a second pickup once the item is already flying.
        if (m_iState < 2)
        {
            GlobalManager.instance.PlayEFFECT(6);
            m_iState = 2;
            movePos = GlobalManager.instance.player.posGoldEnd.position;
            boxCold2D.enabled = false;
            // Marks touched gold so CheckItemGet pays double.
            bGoldTouch = true;
        }
    }

    public void SetDiaGet()
    {
        if (m_iState < 2)
        {
            GlobalManager.instance.PlayEFFECT(9);
            m_iState = 2;
            movePos = GlobalManager.instance.player.posDiaEnd.position;
            boxCold2D.enabled = false;
        }
    }

    public void SetHeartGet()
    {
        if (m_iState < 2)
        {
            GlobalManager.instance.PlayEFFECT(9);
            m_iState = 2;
            movePos = GlobalManager.instance.player.posHeartEnd.position;
            boxCold2D.enabled = false;
        }
    }

    public void SetAxeGet()
    {
        if (m_iState < 2)
        {
            GlobalManager.instance.PlayEFFECT(9);
            m_iState = 2;
            movePos = GlobalManager.instance.player.posAxeEnd.position;
            boxCold2D.enabled = false;
        }
    }


    /// <summary>
    /// Unlike the other pickups, this applies the stop at once, with no flight and no state check.
    /// </summary>
    public void SetStopGet()
    {
        GlobalManager.instance.PlayEFFECT(9);
        anim.Rebind();
        gameObject.SetActive(false);
        GlobalManager.instance.SetStop();
        GlobalManager.instance.PlayEFFECT(12);
    }

    public void SetMpGet()
    {
        if (m_iState < 2)
        {
            GlobalManager.instance.PlayEFFECT(9);
            m_iState = 2;
            movePos = GlobalManager.instance.player.posMpEnd.position;
            boxCold2D.enabled = false;
        }
    }

    void CheckItemGet()
    {
        switch(m_iItemKind)
        {
            case 0:
                if (!bGoldTouch)
                {
                    // ChangeGold takes the new total; for example, 100 gold with GetGoldPlus of 10
                    // gives 110, or 120 if touched.
                    double goldget = GlobalManager.instance.m_dGold + GlobalManager.instance.GetGoldPlus();
                    GlobalManager.instance.player.ChangeGold(goldget);
                    GlobalManager.instance.player.ShowGoldGet(GlobalManager.instance.GetGoldPlus());
                }
                else
                {
                    double goldget = GlobalManager.instance.m_dGold + GlobalManager.instance.GetGoldPlus() * 2;
                    GlobalManager.instance.player.ChangeGold(goldget);
                    GlobalManager.instance.player.ShowGoldGet(GlobalManager.instance.GetGoldPlus() * 2);
                }
                break;
            case 1:
                GlobalManager.instance.PlayEFFECT(11);
                // The player setters take absolute values, so each reward is added to the current
                // global value.
                GlobalManager.instance.player.CHangeHp(GlobalManager.instance.m_iHp + 1);
                break;
            case 2:
                GlobalManager.instance.PlayEFFECT(12);
                GlobalManager.instance.SetStop();
                break;
            case 3:
                // Each gold axe pickup adds 50 to the gold axe count.
                GlobalManager.instance.player.ChangeGoldAxeCnt(GlobalManager.instance.m_iGoldAxe_cnt + 50);
                break;
            case 4:
                GlobalManager.instance.player.ChangeDiamond(GlobalManager.instance.m_dDiamond + 1);
                break;
            case 5:
                // MP rises by m_iMpHalf.
                GlobalManager.instance.player.ChangeMp(GlobalManager.instance.m_iMp + GlobalManager.instance.m_iMpHalf);
                break;
        }
    }
}
