using UnityEngine;

public class MonsterGrpManager : MonoBehaviour
{
	public MonsterGrp[] monsterGrp;
    public GameObject[] boss;
	public GameObject bossGauge;
	//----------------------------------
	private const int	m_iMaxDisplayMonsterCnt = 20;
	private float		m_fTime;
	private int			m_iCnt;
	private Vector3		basePos = new Vector3( 0f, 9f, 0f );			//기준pos(기본pos초기값)
	private int			m_iOnceCreateMonsterCnt = 1;
	//----------------------------------
	void Start () 
	{
		init();
	}
//----------------------------------
	void Update () 
	{
		// 튜토리얼 생성관련 ///////////////////////////////////////////////////////////////
		if( TutorialManager.instance.IsTutorialClear() == true )
		{
			if( GlobalManager.instance.m_iBossOn_State < 2 )		//보스on전
			{
				if( m_fTime < GlobalManager.instance.m_fIntervalSec )
				{
					m_fTime += Time.deltaTime;
				}
				else
				{
					m_fTime = 0;

					ShowMonster();
				}
			}
			else if( GlobalManager.instance.m_iBossOn_State == 2		//보스on
				&& GlobalManager.instance.m_iBossAppear_mon == 1 )		//보스도 출연시키는 경우-> "1"인 경우만
			{
				if( m_fTime < GlobalManager.instance.m_fIntervalSec )
				{
					m_fTime += Time.deltaTime;
				}
				else
				{
					m_fTime = 0;

					// While the boss is up, ordinary monsters spawn on the low row y=1 instead of
					// the usual 9.
					basePos.y = 1f;

					ShowMonster();
				}
			}
			else if( GlobalManager.instance.m_iBossOn_State == 3 )	//보스Off
			{
				// The clear alarm waits until no item is still showing; state 4 makes this branch
				// run only once.
				if( GlobalManager.instance.player.CheckShowOnItem() == false )
				{
					// Puts the row back to the opening height before the game ends.
					basePos.y = 6.38f;
					GlobalManager.instance.m_iBossOn_State = 4;

					GlobalManager.instance.alarmManager.SetGameClear();
				}
			}
		}
		else
		{
			switch( TutorialManager.instance.GetStep() )
			{
			case 0:
				// Each tutorial step waits until the single tutorial monster is gone and no item
				// is still showing.
				if( monsterGrp[0].monster[0].activeSelf == false
					&& GlobalManager.instance.player.CheckShowOnItem() == false )
				{
					TutorialManager.instance.NextStep();
					ShowTutorialMonster();	//다음단계 몬스터도 나오게
				}
				break;
			case 1:
				if( monsterGrp[0].monster[0].activeSelf == false
					&& GlobalManager.instance.player.CheckShowOnItem() == false )	//튜토2
				{
					if( TutorialManager.instance.isTouchMagicAxe == true )
					{
						TutorialManager.instance.NextStep();
						ShowTutorialMonster();	//다음단계 몬스터도 나오게
					}
					else	//반복되는 튜토리얼이나 화면 어디를 터치해도 진행되므로 나오게
					{
						// Touching anywhere ends the tutorial monster, so without the expected
						// touch it is shown again and the step repeats.
						ShowTutorialMonster();	//마법벽을 치려고 한(다른데 터치한) 경우
					}
				}
				break;
			case 2:
				if( monsterGrp[0].monster[0].activeSelf == false
					&& GlobalManager.instance.player.CheckShowOnItem() == false )	//튜토3
				{
					if( TutorialManager.instance.isTouchMagent == true )
					{
						// The last step shows no new monster, so normal spawning starts only once
						// the tutorial counts as cleared.
						TutorialManager.instance.NextStep();
					}
					else	//반복되는 튜토리얼이나 화면 어디를 터치해도 진행되므로 나오게
					{
						ShowTutorialMonster();	//마법벽을 사용안하고 다른곳 터치시
					}
				}
				break;
			}
		}
		////////////////////////////////////////////////////////////////////////////
	}
//----------------------------------
	private void init()
	{
		//몬스터그룹(몬스터)
		for( var i=0; i<monsterGrp.Length; i++ )
		{
			var len = monsterGrp[i].monster.Length;
			for( var j=0; j<len; j++ )
			{
				monsterGrp[i].monster[j].SetActive( false );
			}
		}
		//보스몹
		for( var i=0; i<boss.Length; i++ )
		{
			boss[i].SetActive( false );
		}

		bossGauge.SetActive( false );
	}
//----------------------------------
	// 게임시작시 첫 몬스터 보여주기
	private void ShowMonsterFirst()
	{
		// Three calls each roll their own batch, on rows 4, 5 and 6.38; the last height stays as
		// the row for later spawns.
		basePos.y = 4f;
		ShowMonster();
		basePos.y = 5f;
		ShowMonster();
		basePos.y = 6.38f;
		ShowMonster();
	}
//----------------------------------
	// 튜토리얼용 몬스터
	private void ShowTutorialMonster()
	{
		basePos.x = 0f;
		basePos.y = 1.4f;

		monsterGrp[0].monster[0].SetActive( true );
		monsterGrp[0].monster[0].transform.position = basePos;
		// Scales the parent, so the monster's whole group is doubled, not just this monster.
		monsterGrp[0].monster[0].transform.parent.localScale = Vector3.one * 2f;
	}
//----------------------------------
	// 몬스터 X출현값이 기존 몬스터 X출현값과 같나?
	private bool CheckSamePosX( int mKind, int idx, float x )
	{
		bool cc = false;
		var len = monsterGrp[mKind].monster.Length;
		for( var i=0; i<len; i++ )
		{
			if( monsterGrp[mKind].monster[i].activeSelf == true && i != idx )
			{
				// Exact float compares only match monsters placed on the same row with the same x
				// value.
				if( basePos.y == monsterGrp[mKind].monster[i].transform.position.y )
				{
					if( x == monsterGrp[mKind].monster[i].transform.position.x )
					{
						cc = true;
					}
				}
			}
		}
		return cc;
	}
//----------------------------------
	// 몬스터X출현값이 기존 몬스터X출현값과 1.9거리이하일 경우엔 몇개 겹치는지 체크 후
	// 기존 몬스터 X출현값보다 1.9만큼 나오게 설정
	private float GetMonsterPosX( int mKind, int idx, float x )
	{
		var xx = x;
		//----- 몇개 겹치는지 체크 -----
		var sum = 0;
		var len = monsterGrp[mKind].monster.Length;
		for( var i=0; i<len; i++ )
		{
			if( monsterGrp[mKind].monster[i].activeSelf == true && i != idx )
			{
				if( basePos.y == monsterGrp[mKind].monster[i].transform.position.y )
				{
					//절대기준 + 쪽값인 경우
					if( xx > monsterGrp[mKind].monster[i].transform.position.x )
					{
						if( xx - monsterGrp[mKind].monster[i].transform.position.x < 1.9f )
						{
							sum ++;	//겹침갯수 100%이기 때문에 2개이상 겹칠시 2개이상 넘어가는 현상도생김
						}
					}
					//절대기준 - 쪽값인 경우
					else if( xx < monsterGrp[mKind].monster[i].transform.position.x )
					{
						if( xx - monsterGrp[mKind].monster[i].transform.position.x > -1.9f )
						{
							sum ++;
						}
					}
				}
			}
		}
		//몇개겹치는지에 따라 위치검사->설정
		for( var i=0; i<sum; i++ )
		{
			len = monsterGrp[mKind].monster.Length;
			for( var j=0; j<len; j++ )
			{
				if( monsterGrp[mKind].monster[j].activeSelf == true && j != idx )
				{
					if( basePos.y == monsterGrp[mKind].monster[j].transform.position.y )
					{	//절대기준 + 쪽값인 경우
						if( xx > monsterGrp[mKind].monster[j].transform.position.x )
						{
							if( xx - monsterGrp[mKind].monster[j].transform.position.x < 1.9f )
							{
								xx = monsterGrp[mKind].monster[j].transform.position.x + 1.9f;
							}
						}//절대기준 - 쪽값인 경우
						else if( xx < monsterGrp[mKind].monster[j].transform.position.x )
						{
							if( xx - monsterGrp[mKind].monster[j].transform.position.x > -1.9f )
							{
								xx = monsterGrp[mKind].monster[j].transform.position.x - 1.9f;
							}
						}
					}
				}
			}
		}		

		return xx;
	}
//----------------------------------
	//몬스터 보여주기
	private void ShowMonster()
	{
		//몬스터 총 갯수 체크
		m_iCnt = 0;
		for( var i=0; i<monsterGrp.Length; i++ )
		{
			var len = monsterGrp[i].monster.Length;
			for( var j=0; j<len; j++ )
			{
				if( monsterGrp[i].monster[j].activeSelf == true )
				{
					m_iCnt ++;
				}
			}
		}
		//--------------------
		if( m_iCnt < m_iMaxDisplayMonsterCnt )
		{
			//몬스터 최초 생성개수
			m_iOnceCreateMonsterCnt = Random.Range( 1, GlobalManager.instance.m_iOnectCreateMonsterCountMax + 1 );
			//--------------------
			//몬스터 최초 생성개수만큼돈다
			for( var k=0; k<m_iOnceCreateMonsterCnt; k++ )
			{
				//몬스터 종류 하나를 무작위로 고른다(여러몬스터 보유중)
				var accessKind = Random.Range( 0, GlobalManager.instance.m_iMonsterKind.Length );
				// Monster kinds in the global list are 1-based, so subtract one to index
				// monsterGrp; a zero or a value past the array length throws here.
				var i = GlobalManager.instance.m_iMonsterKind[accessKind]-1;
				var len = monsterGrp[i].monster.Length;
				for( var j=0; j<len; j++ )	//총개수만큼 돈다
				{
					if( monsterGrp[i].monster[j].activeSelf == false )
					{
						monsterGrp[i].monster[j].SetActive( true );
						//--> 몬스터 x출현값 - 최초 생성됬을때 위치
						basePos.x = GlobalManager.instance.player.GetRndMonsterPosX();
						//위치체크- 최초생성개수 > 1이고, 돌기시작은 2번째몬스터(정상이라면유지, 원래 바른값인데 다른몬스터1이격거리밖에 안남을시 위치 유동시켜줌)
						if( m_iOnceCreateMonsterCnt > 1 && j > 0 )
						{
							//처음x출현값 = 기존 몬스터X출현 X출현값 검사 결과
							basePos.x = GetMonsterPosX( i, j, basePos.x );
							//바로껏다 켰다하는 처리
							if( basePos.x > 3 || basePos.x < -3			//위치유동값 불인상인경우 or
								|| CheckSamePosX( i, j, basePos.x )	)	//중복검사x
							{
								// The slot was turned on before the check, so it is turned off
								// again and the search moves on to the next free slot of the same
								// kind.
								monsterGrp[i].monster[j].SetActive( false );
								continue;
							}
						}
						monsterGrp[i].monster[j].transform.position = basePos;
						m_iCnt ++;
						//----------
						break;	//체크된 타입만큼 돌리기
					}
				}
				//총 갯수 초과시
				if( m_iCnt >= m_iMaxDisplayMonsterCnt )
				{
					break;
				}
			}
		}
	}
//----------------------------------
	//일반몬스터랑 보스몬스터 죽이기
	public void SetBossAndNormalMonsterDie()
	{
		//몬스터 모두죽인다
		for( var i=0; i<monsterGrp.Length; i++ )
		{
			var len = monsterGrp[i].monster.Length;
			for( var j=0; j<len; j++ )
			{
				//활성화된 오브젝트만
				if( monsterGrp[i].monster[j].activeSelf == true )
				{
					monsterGrp[i].monster[j].GetComponent<MonHitEvent>().SetDie();
				}
			}
		}
	}
//----------------------------------
	//보스보여주기
	public void ShowBoss()
	{
		// Boss kinds are 1-based as well.
		boss[GlobalManager.instance.m_iBossKind-1].SetActive( true );
        bossGauge.SetActive( true );
		//몬스터 모두없앤다
		SetBossAndNormalMonsterDie();
		//배경음악 보스음악으로 변경
		GlobalManager.instance.PlayEFFECT( 23 );
		GlobalManager.instance.PlayBGM( 1 );
		GlobalManager.instance.alarmManager.ShowAlarm( 119 );
		// 파일에서 선언된 정보 저장
		GlobalManager.instance.m_iBossAppear_mon = GlobalManager.instance.xmlManager.GetBossInfo(
			GlobalManager.instance.m_iBossKind-1, "appear_mon" );
    }
//----------------------------------
	public void StartInItShowMonster()
	{
		if( TutorialManager.instance.IsTutorialClear() == true )
		{
			//게임시작시 첫 몬스터 보여주기
			ShowMonsterFirst();
		}
		else
		{
			//튜토리얼 몬스터
			ShowTutorialMonster();
		}
	}
//----------------------------------
}
