/*
 * Runs a gold axe attack started by AxeGoldOn. With at least 2 HP it activates pooled small axes
 * in batches of up to four, every half second, until the run has spawned the global maximum or no
 * axe can be created. Below 2 HP it shows the big axe and its background a single time instead.
 * The isOn, isNormal, fTime and m_iCreateCnt fields hold the run's state, and AxeGoldOn resets
 * them.
 */
using UnityEngine;

public class AxeGoldManager : MonoBehaviour
{
    public GameObject[] goldAxe;
    public GameObject goldAxeBig;
    public GameObject goldAxeBigBG;
    bool isOn;
    bool isNormal;
    int m_iCreateCnt = 0;

    float fTime;

    void Start()
    {
        // Pooled axes start hidden so that activeSelf counts reflect only live axes.
        for (int i = 0; i < goldAxe.Length; i++)
        {
            goldAxe[i].SetActive(false);
        }
    }

    void Update()
    {
        if (isOn)
        {
            if (fTime <= 0)
            {
                bool isCreate = false;
                int cnt = 0;
                
                if (isNormal)
                {
                    int cur_cnt = 0;
                    for (int i = 0; i < goldAxe.Length; i++)
                    {
                        if (goldAxe[i].activeSelf)
                        {
                            cur_cnt++;
                        }
                    }

                    int max_cnt = 4;
                    // A batch goes out only if the active axes plus a full batch of 4 fit under
                    // the maximum. For example, with a maximum of 20 and 17 active, 20 - 21 = -1,
                    // so nothing spawns and the run ends.
                    int cal_cnt = cur_cnt + max_cnt;
                    cal_cnt = GlobalManager.instance.GetGoldAxeMaxCount() - cal_cnt;

                    if (cal_cnt >= 0)
                    {
                        for (int i = 0; i < goldAxe.Length; i++)
                        {
                            if (!goldAxe[i].activeSelf)
                            {
                                isCreate = true;
                                goldAxe[i].SetActive(true);
                                cnt++;
                                m_iCreateCnt++;
                                // fTime is set only after a full batch of four; a smaller batch
                                // leaves it at 0, so the next frame tries again at once.
                                if (cnt == max_cnt)
                                {
                                    fTime = 0.5f;
                                    break;
                                }
                            }
                        }
                    }

                    // Counts every activation in this run, including reused slots, so the run
                    // stops after that many spawns in total.
                    if (m_iCreateCnt >= GlobalManager.instance.GetGoldAxeMaxCount())
                    {
                        isOn = false;
                    }
                }
                else
                {
                    if (!goldAxeBig.activeSelf)
                    {
                        goldAxeBig.SetActive(true);
                        goldAxeBigBG.SetActive(true);
                    }
                }

                // If no axe was activated (no room, no free slot, or big mode), the run ends here.
                if (!isCreate)
                {
                    isOn = false;
                }
            }
            else
            {
                fTime -= Time.deltaTime;
                if (fTime <= 0)
                {
                    // Clamping to 0 lets the next frame enter the spawn branch.
                    fTime = 0;
                }
            }
        }
    }

    public void AxeGoldOn()
    {
        isOn = true;
        fTime = 0f;
        m_iCreateCnt = 0;

        // HP below 2 selects the big axe mode for this run.
        if (GlobalManager.instance.m_iHp < 2)
        {
            isNormal = false;
        }
        else
        {
            isNormal = true;
        }

        // Requests achievement 6 whenever Achievement_7 is still 0.
        if (GlobalManager.instance.Achievement_7 == 0)
        {
            SocialManager.instance.UnlockAchievement(6);
        }
    }
}
