/*
 * A dropped box that hides itself after 30 seconds or when EndAni runs. On CreateItem it scatters
 * items from a fixed pool of DropItem slots to random positions taken from the player. Each item
 * type owns a fixed index range: gold 0–9, heart 10, bomb 11, gold axe 12–13, diamond 14–15 and MP
 * 16. dropItem therefore needs at least 17 entries.
 */
using UnityEngine;

public class DropBox : MonoBehaviour
{
    public Animator anim;
    public DropItem[] dropItem;

    float m_fTime = 0f;
    float m_fTimeMax = 30f;

    private void OnEnable()
    {
        // The timer resets on each enable so a reused box gets its full 30 seconds.
        m_fTime = 0;
        anim.Rebind();
    }

    private void Update()
    {
        if (m_fTime < m_fTimeMax)
        {
            m_fTime += Time.deltaTime;
        }
        if (m_fTime >= m_fTimeMax)
        {
            m_fTime = m_fTimeMax;
            gameObject.SetActive(false);
        }
    }

    public void EndAni()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// With a minPer percent chance it returns a count in min..max inclusive, otherwise 0. For
    /// example, (1, 2, 30) gives 0 about 70% of the time.
    /// </summary>
    int GetItemCnt(int min, int max, float minPer)
    {
        int cnt = 0;

        if (Random.Range(0, 100) < minPer)
        {
            cnt = Random.Range(min, max + 1);
        }

        return cnt;
    }

    public void CreateItem()
    {
        // Gold always drops 5 to 10 pieces, because the int Range upper bound is exclusive.
        int goldCnt = Random.Range(5, 10 + 1);
        int heartCnt = GetItemCnt(1, 1, 50f);
        int bombCnt = GetItemCnt(1, 1, 50f);
        int goldAxeCnt = GetItemCnt(1, 2, 50f);
        int diaCnt = GetItemCnt(1, 2, 30f);
        int mpCnt = GetItemCnt(1, 1, 50f);

        for (int i = 0; i < goldCnt; i++)
        {
            // The last argument is the kind code that DropItem uses for its animation and its
            // reward.
            dropItem[i].SetMovePos(transform.position, GlobalManager.instance.player.GetRndBoxPos(), 0);
        }

        for (int i = 10; i < 10 + heartCnt; i++)
        {
            dropItem[i].SetMovePos(transform.position, GlobalManager.instance.player.GetRndBoxPos(), 1);
        }
        for (int i = 11; i < 11 + bombCnt; i++)
        {
            dropItem[i].SetMovePos(transform.position, GlobalManager.instance.player.GetRndBoxPos(), 2);
        }
        for (int i = 12; i < 12 + goldAxeCnt; i++)
        {
            dropItem[i].SetMovePos(transform.position, GlobalManager.instance.player.GetRndBoxPos(), 3);
        }
        for (int i = 14; i < 14 + diaCnt; i++)
        {
            dropItem[i].SetMovePos(transform.position, GlobalManager.instance.player.GetRndBoxPos(), 4);
        }
        for (int i = 16; i < 16 + mpCnt; i++)
        {
            dropItem[i].SetMovePos(transform.position, GlobalManager.instance.player.GetRndBoxPos(), 5);
        }
    }
}
