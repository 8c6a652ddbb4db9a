/*
 * Moves one monster downward, applies axe damage from collisions or triggers, and sizes its health
 * bar. On death it pays gold and counts kills, and it waits for the death animation before
 * deactivating. Start runs Init once to read its stats from the XML tables. Later enables
 * recompute health from the current stage. Hp and its maximum, monsterHp, are shared by the
 * damage, bar and collider methods.
 */
using System;
using UnityEngine;

public class MonHitEvent : MonoBehaviour
{
	private void Start()
	{
		this.Init();
	}

	private void OnEnable()
	{
		// Rebind resets the animator for reuse. The first enable comes before Start, whose Init
		// does the setup, so only later enables refresh health.
		this.anim.Rebind();
		this.isGoldAxeDie = false;
		if (this.isNotFirst)
		{
			this.SetMonsterHp();
			this.SetChangHpBar();
			this.CheckSetColldier();
		}
		else
		{
			this.isNotFirst = true;
		}
	}

	private void SetMonsterHp()
	{
		// Kind 10 gains health only every ten stages because of integer division. With baseHp 5,
		// baseHpAddVal 2 and stage 25, it gets 5 + 2*2 = 9, while other kinds get 5 + 2*25 = 55.
		if (this.monsterKind == 10)
		{
			this.Hp = (this.monsterHp = this.baseHp + this.baseHpAddVal * (GlobalManager.instance.m_iStage / 10));
		}
		else
		{
			this.Hp = (this.monsterHp = this.baseHp + this.baseHpAddVal * GlobalManager.instance.m_iStage);
		}
	}

	public void Init()
	{
		this.isGoldAxeDie = false;
		this.baseHp = GlobalManager.instance.xmlManager.GetMonsterInfo(this.monsterKind - 1, "health");
		this.baseHpAddVal = GlobalManager.instance.xmlManager.GetMonsterInfo(this.monsterKind - 1, "incrementHealth");
		this.speed = GlobalManager.instance.xmlManager.GetMonsterInfoF(this.monsterKind - 1, "speed");
		if (GlobalManager.instance.xmlManager.GetMonsterInfo(this.monsterKind - 1, "goldLow") == 1 && GlobalManager.instance.xmlManager.GetMonsterInfo(this.monsterKind - 1, "goldHigh") == 1)
		{
			this.goldCntMax = 1;
		}
		else
		{
			// The int overload of Random.Range excludes its upper bound, hence the +1: goldLow 2
			// and goldHigh 4 yield 2, 3 or 4.
			this.goldCntMax = UnityEngine.Random.Range(GlobalManager.instance.xmlManager.GetMonsterInfo(this.monsterKind - 1, "goldLow"), GlobalManager.instance.xmlManager.GetMonsterInfo(this.monsterKind - 1, "goldHigh") + 1);
		}
		this.SetMonsterHp();
		// This must be read before SetChangHpBar, which scales the bar from it.
		this.baseSize = this.hpbar.size.x;
		this.SetChangHpBar();
		if (this.anim == null)
		{
			this.anim = base.GetComponent<Animator>();
		}
		this.CheckSetColldier();
		this.basePos = base.transform.position;
	}

	private void CheckSetColldier()
	{
		switch (this.monsterKind)
		{
		default:
			if (this.polygonCollider2d == null)
			{
				this.polygonCollider2d = base.GetComponent<PolygonCollider2D>();
			}
			// At one health left, the collider becomes a trigger, so the killing axe passes
			// through and is handled in OnTriggerEnter2D.
			if (this.Hp < 2)
			{
				this.polygonCollider2d.isTrigger = true;
			}
			else
			{
				this.polygonCollider2d.isTrigger = false;
			}
			break;
		case 10:
			if (this.circleCollider2D == null)
			{
				this.circleCollider2D = base.GetComponent<CircleCollider2D>();
			}
			if (this.Hp < 2)
			{
				this.circleCollider2D.isTrigger = true;
			}
			else
			{
				this.circleCollider2D.isTrigger = false;
			}
			break;
		}
	}

	private void LateUpdate()
	{
		if (this.isStop)
		{
			// A freeze lasts ten seconds of frame time and overrides the global stop check.
			if (this.m_fStopTime < 10f)
			{
				this.m_fStopTime += Time.deltaTime;
			}
			else
			{
				this.isStop = false;
			}
			return;
		}
		if (GlobalManager.instance.CheckStop())
		{
			return;
		}
		base.transform.Translate(Vector2.down * this.speed * Time.deltaTime);
	}

	public void HitCollderOn()
	{
		if (this.Hp <= 0)
		{
			this.SetDie();
		}
	}

	private void ChangeHP(int val)
	{
		this.Hp -= val;
		if (this.Hp <= 0)
		{
			this.Hp = 0;
			this.SetDie();
		}
	}

	private void SetDmg()
	{
		// Range(0, 100) yields 0 to 99, so a rate of 30 fires on 30 percent of hits. Dropping
		// health to 1 makes any hit of at least 1 lethal.
		if (UnityEngine.Random.Range(0, 100) < GlobalManager.instance.GetNomalMonsterDiePer())
		{
			this.Hp = 1;
		}
		if (this.Hp > 0)
		{
			this.anim.SetTrigger("hit");
			this.SetMonsterDmg();
			this.CheckSetColldier();
		}
		this.SetChangHpBar();
	}

	private void SetGoldAxeHit()
	{
		// The flag is up while the hit's damage runs, so a kill by it (SetDie) pays the bonus gold.
		this.isGoldAxeDie = true;
		this.SetDmg();
		this.isGoldAxeDie = false;
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		switch (collision.transform.tag)
		{
		case "Axe":
		case "Axe_S":
			this.SetDmg();
			GlobalManager.instance.PlayEFFECT(4);
			break;
		case "Axe_Gold":
			this.SetGoldAxeHit();
			GlobalManager.instance.PlayEFFECT(4);
			break;
		case "Axe_Gold_Big":
			// The big gold axe can hit twice: once here with the bonus flag set, and again through
			// SetGoldAxeHit if the monster survives.
			this.isGoldAxeDie = true;
			this.SetMonsterDmg();
			if (this.Hp > 0)
			{
				this.SetGoldAxeHit();
			}
			GlobalManager.instance.PlayEFFECT(4);
			break;
		case "Line":
			if (TutorialManager.instance.IsTutorialClear())
			{
				this.SetDie();
				GlobalManager.instance.player.SetDemage();
				GlobalManager.instance.PlayEFFECT(0x14);
			}
			else
			{
				base.transform.position = this.basePos;
			}
			break;
		}
		// Only the plain Axe tag, with axe index 9 equipped, can freeze the monster, with a chance
		// of m_iState_10_plus_lv percent.
		if (collision.transform.tag.Equals("Axe"))
		{
			if (GlobalManager.instance.m_iAxeEquipIdx == 9 && UnityEngine.Random.Range(0, 100) < GlobalManager.instance.m_iState_10_plus_lv)
			{
				this.isStop = true;
				this.m_fStopTime = 0f;
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		switch (collision.tag)
		{
		case "Axe":
		case "Axe_S":
			this.SetDmg();
			GlobalManager.instance.PlayEFFECT(4);
			break;
		case "Axe_Gold":
			this.SetGoldAxeHit();
			GlobalManager.instance.PlayEFFECT(4);
			break;
		case "Axe_Gold_Big":
			this.isGoldAxeDie = true;
			this.SetMonsterDmg();
			if (this.Hp > 0)
			{
				this.SetGoldAxeHit();
			}
			GlobalManager.instance.PlayEFFECT(4);
			break;
		case "Line":
			if (TutorialManager.instance.IsTutorialClear())
			{
				this.SetDie();
				GlobalManager.instance.player.SetDemage();
				GlobalManager.instance.PlayEFFECT(0x14);
			}
			else
			{
				base.transform.position = this.basePos;
			}
			break;
		}
		if (collision.tag.Equals("Axe"))
		{
			if (GlobalManager.instance.m_iAxeEquipIdx == 9 && UnityEngine.Random.Range(0, 100) < GlobalManager.instance.m_iState_10_plus_lv)
			{
				this.isStop = true;
				this.m_fStopTime = 0f;
			}
		}
	}

	private void OnTriggerStay2D(Collider2D collision)
	{
		string tag = collision.tag;
		if (tag != null)
		{
			if (!(tag == "Axe_Gold_Big"))
			{
				return;
			}
			// While a big gold axe overlaps, its double hit repeats each time the accumulated
			// frame time reaches 0.3 seconds.
			if (this.m_fBigGoldAxeTime >= 0.3f && this.Hp > 0)
			{
				this.isGoldAxeDie = true;
				this.SetMonsterDmg();
				if (this.Hp > 0)
				{
					this.SetGoldAxeHit();
				}
				this.m_fBigGoldAxeTime = 0f;
			}
			else
			{
				this.m_fBigGoldAxeTime += Time.deltaTime;
			}
		}
	}

	private void SetChangHpBar()
	{
		Vector2 size = this.hpbar.size;
		// Width is baseSize times Hp / monsterHp, clamped: baseSize 1.2 with 3 of 6 health gives
		// 0.6. When both are zero, the bar is drawn full.
		if (this.Hp > 0 || this.monsterHp > 0)
		{
			size.x = this.baseSize * ((float)this.Hp / (float)this.monsterHp);
			if (size.x > this.baseSize)
			{
				size.x = this.baseSize;
			}
			else if (size.x < 0f)
			{
				size.x = 0f;
			}
		}
		else
		{
			size.x = this.baseSize;
		}
		this.hpbar.size = size;
	}

	public void SetDieForce()
	{
		this.anim.SetTrigger("die");
		GlobalManager.instance.PlayEFFECT(0x13);
	}

	public void SetDie()
	{
		this.anim.SetTrigger("die");
		// Gold drops once, and a second time when the killing hit came from a gold axe.
		GlobalManager.instance.player.CreateMonsterGold(base.transform.position, this.goldCntMax);
		if (this.isGoldAxeDie)
		{
			this.isGoldAxeDie = false;
			GlobalManager.instance.player.CreateMonsterGold(base.transform.position, this.goldCntMax);
		}
		GlobalManager.instance.PlayEFFECT(0x13);
		// Kill counts and achievements advance only after the tutorial; indices 8 and 9 unlock at
		// 100 and 10000 kills while their Achievement fields are 0.
		if (TutorialManager.instance.IsTutorialClear())
		{
			GlobalManager.instance.AddDieMonsterCnt();
			GlobalManager.instance.m_iKill_Normal_Cnt++;
			if (GlobalManager.instance.Achievement_9 == 0 && GlobalManager.instance.m_iKill_Normal_Cnt >= 100)
			{
				SocialManager.instance.UnlockAchievement(8);
			}
			if (GlobalManager.instance.Achievement_10 == 0 && GlobalManager.instance.m_iKill_Normal_Cnt >= 10000)
			{
				SocialManager.instance.UnlockAchievement(9);
			}
		}
	}

	public void AniDieEnd()
	{
		// Restores health, bar and collider before hiding, so the object is ready for reuse.
		this.SetMonsterHp();
		this.SetChangHpBar();
		this.CheckSetColldier();
		base.gameObject.SetActive(false);
	}

	private void SetMonsterDmg()
	{
		int[] axePowNormalMonster = GlobalManager.instance.GetAxePowNormalMonster();
		// Element 1 is the damage subtracted; both elements go to the damage display.
		this.ChangeHP(axePowNormalMonster[1]);
		GlobalManager.instance.player.ShowMonsterDmg(axePowNormalMonster[0], axePowNormalMonster[1], base.transform.position);
	}

	public int monsterKind = 1;

	public Animator anim;

	public PolygonCollider2D polygonCollider2d;

	public CircleCollider2D circleCollider2D;

	public int Hp = 2;

	public float speed = 0.3f;

	private int monsterHp;

	public SpriteRenderer hpbar;

	private float baseSize;

	public int baseHp = 1;

	public int baseHpAddVal = 1;

	public int goldCntMax = 3;

	private bool isGoldAxeDie;

	private float m_fBigGoldAxeTime;

	private bool isStop;

	private float m_fStopTime;

	private bool isNotFirst;

	private Vector3 basePos;
}
