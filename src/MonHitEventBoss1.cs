/*
 * Runs a boss enemy that moves down toward an attack point, takes damage from tagged axes, climbs
 * back up at two health thresholds, and pays out gold and advances the stage once its health
 * reaches zero. Init and SetMonsterHp load health, gold and speed for
 * GlobalManager.instance.m_iBossKind and record the home height basePosY. The collision and
 * trigger handlers send damage through SetDmg, which updates Hp, the collider mode, the retreat
 * state and the health bar. LateUpdate then moves the boss down or back up according to bMoveUp
 * and the shared m_fBoss9Time timer. SetDie is reached only through HitCollderOn.
 */
using UnityEngine;

public class MonHitEventBoss1 : MonoBehaviour
{
    public int Hp = 2;
    public float speed = 0.3f;
    /// <summary>
    /// Speed used for the climb back up, for the fast drop once the boss is at or below atk_pos,
    /// and for the charge of the bosses that stay still.
    /// </summary>
    private float upSpeed = 7.0f;
    public Animator anim;
    /// <summary>
    /// These colliders become triggers while Hp is below 2 and solid colliders otherwise, so at 1
    /// Hp the boss gets hits through OnTriggerEnter2D instead of OnCollisionEnter2D.
    /// </summary>
    public CircleCollider2D[] circleCollider2D;
    public SpriteRenderer hpbar;
    private int monsterHp;
    private float baseSize;
    public Transform atk_pos;

    /// <summary>
    /// Height the boss climbs back to. It is recorded each time SetMonsterHp runs, including the
    /// call in SetDie.
    /// </summary>
    private float basePosY = 7.6f;

    /// <summary>
    /// Retreat progress: 0 before the 66% threshold, 1 after it and 2 after the 33% threshold.
    /// </summary>
    int m_iState = 0;
    int m_iHp33= 0;
    int m_iHp66 = 0;

    public int goldCntMax = 3;
    private bool isGoldAxeDie = false;

    bool bMoveUp = false;

    /// <summary>
    /// Time a big gold axe has spent in the trigger since its last damage tick.
    /// </summary>
    float m_fBigGoldAxeTime = 0.0f;

    /// <summary>
    /// Shared wait timer: stationary bosses charge or attack after 15 seconds, and a hit-triggered
    /// retreat or InitBossAtkTime resets it.
    /// </summary>
    float m_fBoss9Time = 0.0f;
    /// <summary>
    /// True while the boss is charging or attacking. Only then do solid collisions with objects
    /// named "mon" kill them.
    /// </summary>
    bool bAtkMode = false;

    /// <summary>
    /// While set, every collision and trigger handler returns at once, including the player damage
    /// from "Line".
    /// </summary>
    bool isNotDmg = false;

    void Start()
    {
        Init();
    }

    void OnEnable()
    {
        // Rebind resets the animator, so a reused boss starts from its default state. Only kinds
        // below 24 start with the "move" trigger.
        anim.Rebind();

        if (GlobalManager.instance.m_iBossKind < 24)
        {
            anim.SetTrigger("move");
        }
        
    }

    private void SetMonsterHp()
    {
        Hp = monsterHp = GlobalManager.instance.xmlManager.GetBossInfo(GlobalManager.instance.m_iBossKind - 1, "health");
        bMoveUp = false;

        m_iState = 0;
        // For example, Hp 100 gives thresholds of 66 and 33. The int casts drop any fraction.
        m_iHp33 = (int)(Hp * 0.33f);
        m_iHp66 = (int)(Hp * 0.66f);

        basePosY = transform.position.y;
    }

    public void Init()
    {
        isGoldAxeDie = false;
        SetMonsterHp();
        // Read after SetMonsterHp and before the first SetChangHpBar, so the full bar width
        // becomes the scale for every later update.
        baseSize = hpbar.size.x;
        SetChangHpBar();

        if (anim == null) { anim = GetComponent<Animator>(); }

        CheckSetColldier();

        goldCntMax = GlobalManager.instance.xmlManager.GetBossInfo(GlobalManager.instance.m_iBossKind - 1, "gold");

        speed = GlobalManager.instance.xmlManager.GetBossInfoF(GlobalManager.instance.m_iBossKind - 1, "speed");

        m_fBoss9Time = 0.0f;
        bAtkMode = false;

        isNotDmg = false;
    }

    private void CheckSetColldier()
    {
        // A boss with 1 Hp or less gets trigger colliders, which lets the final blow pass through
        // as a trigger event.
        if (Hp < 2)
        {
            for (int i = 0; i < circleCollider2D.Length; i++)
            {
                circleCollider2D[i].isTrigger = true;
            }
        } else
        {
            for (int i = 0; i < circleCollider2D.Length; i++)
            {
                circleCollider2D[i].isTrigger = false;
            }
        }
    }

    /// <summary>
    /// Kinds 9, 15, 17, 19, 24 and 25 stay at their post and wait on m_fBoss9Time. All other kinds
    /// move down every frame.
    /// </summary>
    private bool isMoveBoss()
    {
        bool ret = true;
        switch(GlobalManager.instance.m_iBossKind)
        {
            case 15:
            case 17:
            case 19:
            case 24:
            case 25:
            case 9:
                ret = false;
                break;
        }

        return ret;
    }
    


    private void LateUpdate()
    {
        if (bMoveUp == false)
        {
            if (isMoveBoss() == true)
            {
                // Below atk_pos the boss drops at upSpeed and is in attack mode. Above it the boss
                // moves at its per-kind speed.
                if (transform.position.y <= atk_pos.position.y)
                {
                    transform.Translate(Vector2.down * upSpeed * Time.deltaTime);
                    bAtkMode = true;
                }
                else
                {
                    transform.Translate(Vector2.down * speed * Time.deltaTime);
                    bAtkMode = false;
                }
            } else
            {
                // Kind 24 moves its parent instead of itself. It fires "move" every frame while
                // bAtkMode is still false from an earlier frame.
                if(GlobalManager.instance.m_iBossKind != 25)
                {
                    if (m_fBoss9Time >= 15.0f)
                    {
                        if (GlobalManager.instance.m_iBossKind == 24)
                        {
                            if (bAtkMode == false)
                            {
                                anim.SetTrigger("move");
                            }

                            transform.parent.Translate(Vector2.down * upSpeed * Time.deltaTime);
                        }
                        else
                        {
                            transform.Translate(Vector2.down * upSpeed * Time.deltaTime);
                        }

                        bAtkMode = true;
                    }
                    else
                    {
                        m_fBoss9Time += Time.deltaTime;
                        bAtkMode = false;
                    }
                } else
                {
                    // Kind 25 never moves. After 15 seconds it fires "atk" once and stays in attack
                    // mode until InitBossAtkTime or a retreat resets the timer.
                    if (m_fBoss9Time >= 15.0f && bAtkMode == false)
                    {
                        anim.SetTrigger("atk");
                        bAtkMode = true;
                    } else if (m_fBoss9Time < 15.0f)
                    {
                        m_fBoss9Time += Time.deltaTime;
                        bAtkMode = false;
                    }
                }              
            }
        } else
        {
            if(GlobalManager.instance.m_iBossKind == 24)
            {
                transform.parent.Translate(Vector2.up * upSpeed * Time.deltaTime);
            } else
            {
                transform.Translate(Vector2.up * upSpeed * Time.deltaTime);
            }

            // Reaching home snaps the boss exactly to basePosY and clears the timer, so a
            // stationary boss waits another 15 seconds before charging again.
            if (transform.position.y >= basePosY)
            {
                if(GlobalManager.instance.m_iBossKind == 24 && bMoveUp == true)
                {
                    anim.SetTrigger("idle");
                }

                bMoveUp = false;
                if (GlobalManager.instance.m_iBossKind == 24)
                {
                    transform.parent.position = new Vector3(transform.parent.position.x, this.basePosY, transform.parent.position.z);
                } else
                {
                    transform.position = new Vector3(transform.position.x, this.basePosY, transform.position.z);
                }

                m_fBoss9Time = 0.0f;
            }

            bAtkMode = false;
        }
    }

    /// <summary>
    /// The only path to SetDie. Damage alone only lowers Hp to 0. The boss is removed when this is
    /// called.
    /// </summary>
    public void HitCollderOn()
    {
        if (Hp <= 0)
        {
            SetDie();
        }
    }

    private void ChangeHP(int val)
    {
        Hp = Hp - val;
        // Hp is floored at 0, so a large axe power cannot make it negative.
        if (Hp < 0) { Hp = 0; }
    }

    private void SetDmg()
    {
        // Random.Range(0, 100) returns 0 to 99, so the value from GetBossMonsterDiePer is a
        // percent chance. Setting Hp to 1 lets the damage below take the boss to 0, as long as axe
        // power is at least 1. Kinds 21 and above are exempt.
        if(Random.Range(0, 100) < GlobalManager.instance.GetBossMonsterDiePer() && GlobalManager.instance.m_iBossKind < 21)
        {
            Hp = 1;
        }

        if (Hp > 0)
        {
            anim.SetTrigger("hit");

            ChangeHP(GlobalManager.instance.GetAxePow());
            CheckSetColldier();

            // While the boss is not retreating, one hit can cross both thresholds. For example,
            // going from 100 to 30 moves m_iState from 0 to 2 and starts a single retreat.
            if (bMoveUp == false)
            {
                if (m_iState == 0 && Hp <= m_iHp66)
                {
                    m_fBoss9Time = 0.0f;
                    bMoveUp = true;
                    m_iState = 1;
                }

                if (m_iState == 1 && Hp <= m_iHp33)
                {
                    m_fBoss9Time = 0.0f;
                    bMoveUp = true;
                    m_iState = 2;
                }
            }          
        }

        SetChangHpBar();
    }

    private void SetGoldAxeHit()
    {
        SetDmg();
        if (Hp < 1)
        {
            isGoldAxeDie = true;
            // SetDmg plays "hit" only while Hp is above 0, so a boss that the big gold axe's first
            // damage left at 0 is removed by this hit's HitCollderOn.
            anim.SetTrigger("hit");
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (isNotDmg)
        {
            return;
        }

        switch (collision.transform.tag)
        {
            case "Axe":
            case "Axe_S":
                SetDmg();
                GlobalManager.instance.PlayEFFECT(3);
                break;
            case "Axe_Gold":
                SetGoldAxeHit();
                GlobalManager.instance.PlayEFFECT(3);
                break;
            case "Axe_Gold_Big":
                // The big gold axe subtracts axe power here and again inside SetDmg, as long as Hp
                // is still above 0 after this first subtraction.
                ChangeHP(GlobalManager.instance.GetAxePow());
                SetGoldAxeHit();
                GlobalManager.instance.PlayEFFECT(3);
                break;
            case "Line":
                SetLineDmg();
                GlobalManager.instance.player.SetDemage();
                GlobalManager.instance.PlayEFFECT(21);
                break;
        }

        // Only solid collisions reach this check. While bAtkMode is set, regular monsters touching
        // the boss are killed through MonHitEvent.SetDieForce.
        if (bAtkMode == true && collision.transform.name.Contains("mon") == true)
        {
            collision.gameObject.GetComponent<MonHitEvent>().SetDieForce();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(isNotDmg)
        {
            return;
        }

        switch (collision.tag)
        {
            case "Axe":
            case "Axe_S":
                SetDmg();
                GlobalManager.instance.PlayEFFECT(3);
                break;
            case "Axe_Gold":
                SetGoldAxeHit();
                GlobalManager.instance.PlayEFFECT(3);
                break;
            case "Axe_Gold_Big":
                ChangeHP(GlobalManager.instance.GetAxePow());
                SetGoldAxeHit();
                GlobalManager.instance.PlayEFFECT(3);
                break;
            case "Line":
                SetLineDmg();
                GlobalManager.instance.player.SetDemage();
                GlobalManager.instance.PlayEFFECT(21);
                break;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (isNotDmg)
        {
            return;
        }

        switch (collision.tag)
        {
            case "Axe_Gold_Big":
                // While a big gold axe stays inside the trigger, it does damage about every 0.3
                // seconds. The timer keeps building only while the axe is overlapping.
                if (m_fBigGoldAxeTime >= 0.3f)
                {
                    ChangeHP(GlobalManager.instance.GetAxePow());
                    SetGoldAxeHit();
                    m_fBigGoldAxeTime = 0.0f;
                } else
                {
                    m_fBigGoldAxeTime += Time.deltaTime;
                }
                break;
        }
    }

    private void SetChangHpBar()
    {
        Vector2 v = hpbar.size;

        // The ratio is clamped to the range 0 to baseSize. For example, with baseSize 2 and Hp 50
        // of 100, the width becomes 1.
        if (Hp > 0 || monsterHp > 0)
        {
            v.x = baseSize * ((float)Hp / (float)monsterHp);

            if (v.x > baseSize)
            {
                v.x = baseSize;
            }
            else if (v.x < 0)
            {
                v.x = 0;
            }
        }
        else
        {
            // When both Hp and monsterHp are 0, the bar is shown at full width.
            v.x = baseSize;
        }

        hpbar.size = v;
    }

    private void SetLineDmg()
    {
        // Touching the line makes the boss climb back to basePosY, and the caller also damages the
        // player.
        bMoveUp = true;
    }

    private void SetDie()
    {
        // Health, the bar and the colliders are reset before the object is deactivated, so a
        // reused boss comes back at full strength.
        SetMonsterHp();
        SetChangHpBar();
        CheckSetColldier();

        if (GlobalManager.instance.m_iBossKind == 24)
        {
            transform.parent.gameObject.SetActive(false);
        } else
        {
            gameObject.SetActive(false);
        }

        GlobalManager.instance.player.monsterGrpManager.bossGauge.SetActive(false);
        GlobalManager.instance.m_iStage++;
        GlobalManager.instance.SetLastBossStage();
        GlobalManager.instance.m_iBossOn_State = 3;
        GlobalManager.instance.player.monsterGrpManager.SetBossAndNormalMonsterDie();

        // A kill from a gold axe hit sets isGoldAxeDie, which spawns a second gold batch of the
        // same size and then clears the flag.
        GlobalManager.instance.player.CreateMonsterGoldBoss(transform.position, goldCntMax);
        if (isGoldAxeDie)
        {
            isGoldAxeDie = false;
            GlobalManager.instance.player.CreateMonsterGoldBoss(transform.position, goldCntMax);
        }

        GlobalManager.instance.PlayEFFECT(2);
        GlobalManager.instance.m_iKill_Boss_Cnt++;
        if (GlobalManager.instance.Achievement_4 == 0 && GlobalManager.instance.m_iKill_Boss_Cnt > 0)
        {
            SocialManager.instance.UnlockAchievement(3);
        }
    }

    public void SetIsNotDmgOFF()
    {
        isNotDmg = false;
    }

    public void SetIsNotDmgON()
    {
        isNotDmg = true;
    }

    /// <summary>
    /// Restarts the 15-second wait for stationary bosses and clears attack mode, which lets kind 25
    /// fire "atk" again.
    /// </summary>
    public void InitBossAtkTime()
    {
        m_fBoss9Time = 0.0f;
        bAtkMode = false;
    }
}
