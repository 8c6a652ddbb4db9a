/*
 * Runs the player side of the game scene. Each frame, Update reads mouse or touch input, turns it
 * into a world position and raycasts it to pick up drop items, open the drop box or throw the axe.
 * It also runs timers for MP regeneration, the floating drop box and a 60-second autosave. Game
 * state such as HP, MP, gold, diamonds, axe counts, stage and boss state lives on
 * GlobalManager.instance; the Change methods clamp a value, write it there and refresh the
 * matching UI. Popups are tracked in m_iPopupKind: ShowPopup saves, mutes music and sets
 * Time.timeScale to 0, and ClosePopup undoes this only when no popup is left open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
	//Popup종류
	public const int      POPUP_NONE		= -1;	//Popup안뜬 상황
	public const int      POPUP_PAUSE		=  0;	//일시정지
	public const int      POPUP_GAMEOVER	=  1;	//게임오버
	public const int      POPUP_CLEAR		=  2;	//클리어
	public const int      POPUP_SHOP		=  3;	//상점
	public const int      POPUP_CLEAR_TUTORIAL	=  4;//튜토리얼 클리어 메세지

	public Transform player_cha;
	public AxeGoldManager axeGoldManager;
	public MonsterGrpManager monsterGrpManager;
	//캐릭터 관련------------------------
	public Axe axeManager;
	public Animator anim;
	public GameObject axe;
	public GameObject handAxe;
	public Transform hitCon;
	public Animator hitConAnim;
	public Sprite[] spHitCon;
	public SpriteRenderer sprHitCon;
	//------------------------------------
	public GameObject[] img_hp;
	public Text text_gold;
	public Text text_diamond;
	public Text text_axe_cnt;
	public Animator animDropBox; // 공중에 뜨다가 떨이지면 보상을 얻는 드랍박스.
	public Transform posStart_XY;
	public Transform posEnd_XY;
	public Transform posGoldEnd;
	public Transform posDiaEnd;
	public Transform posHeartEnd;
	public Transform posAxeEnd;
	public Text textGoldAxe;
	public GameObject goldAxeBtn;
	public Text textBoss;
	public DropItem[] monsterDropItem;
	public GameObject mp_state_1;
	public Image mp_state_bar;
	public Transform posMpEnd;
	public GameObject[] popups;
	public GameObject btnNext;
	public Animator animResultVideoAd;
	public Text text_result_tip;
	public Text text_pause_tip;

	/// <summary>
	/// Seconds counted toward the next 180-second drop box roll in CheckDropBox.
	/// </summary>
	private float fDropBoxTime;
	/// <summary>
	/// Shared by both branches of CheckMpGauge, regeneration and magnet drain. CheckTouchPic_Began
	/// resets it to 0 when a magnet drag starts, so the drain interval restarts from that touch.
	/// </summary>
	private float fGaugeTime;
	/// <summary>
	/// Regeneration interval chosen each frame in CheckMpGauge: 0.1 s in rage state, 0.3 s
	/// otherwise.
	/// </summary>
	private float fGuageTimeMpMax;

	public AlarmManager alarmManager;

	//상점
	public ShopManamger shopManamger;
	//비디오
	public Text textVideoAd;
	public GameObject gob_VideoAd;
	public SpriteRenderer []playerAxe;
	public SpriteRenderer []playerAxeSm;

	//토템----------------------------
	[HideInInspector]public bool isMagent;
	/// <summary>
	/// World position where the current magnet touch began; CheckTouchPic_Moved measures the drag's
	/// x offset from it.
	/// </summary>
	private Vector3 mMagentTouchPos;
	//--------------------------------

	//저장----------------------------
	private float fAutoSaveTime;
	//-------------------------------

	public Animator anim_Hp_Dmg1;
	public Animator[] anim_Hp;
	public TextMonsterDmg[] textMonsterDmgs;
	/// <summary>
	/// Round-robin slot in textMonsterDmgs. ShowMonsterDmg wraps it with modulo, so the oldest
	/// damage text is reused first.
	/// </summary>
	private int m_iMonsterDmgIdx;
	public Animator anim_gold_get;
	public Text text_gold_get;
	//Popup종류
	private int m_iPopupKind = POPUP_NONE;
	/// <summary>
	/// Remembers the last result popup (game over, clear or tutorial clear), so closing a shop
	/// opened on top of it can bring it back.
	/// </summary>
	private int m_iPopupKindShowBefore = POPUP_NONE;
	[HideInInspector]public bool isShowResultAd;

	public GameObject btn_goldSave;

	/// <summary>
	/// Set in SetDemage1End when HP reaches 0 and cleared by Start and SetRevivalEnd. While it is
	/// true, CheckTouchEvent ignores all input.
	/// </summary>
	private bool bPlayerDie;	//플레이어가 사망했는지 체크하는 변수
	public Text[] uiTexts;

	//광고(Review)-----
	public GameObject gob_Review;
	public GameObject gob_ReviewBtn;

	public GameObject gob_revival;
	public RevivalGrp [] revivalGrps;
	//-------------------
	void OnApplicationQuit()
	{
		// Gold time is recorded before SaveData, so the save written on quit includes it.
		GlobalManager.instance.SetSave_GoldTime();
		GlobalManager.instance.SaveData();
	}
	/// <summary>
	/// The first OnApplicationPause callback is skipped entirely, including the gold time save.
	/// Each later call saves gold time, and when pausing with no popup, review or revival panel
	/// open, it shows the pause popup.
	/// </summary>
	private bool bNotFirstPause;
	void OnApplicationPause (bool pauseStatus){
		if (bNotFirstPause) {
			GlobalManager.instance.SetSave_GoldTime ();
			if (pauseStatus) {
				if (m_iPopupKind == POPUP_NONE) {
					if (!gob_Review.activeSelf) {
						if (!gob_revival.activeSelf) {
							ShowPopup (POPUP_PAUSE);
						}
					}
				}
			}
		}
		bNotFirstPause = true;
	}
	void Awake()
	{
		// Other components reach this object through GlobalManager.instance.player, so it is
		// registered in Awake, before any Start runs.
		GlobalManager.instance.player = this;
		GlobalManager.instance.alarmManager = alarmManager;
		shopManamger.ChangePlayerAxe (GlobalManager.instance.m_iAxeEquipIdx);
	}

	void Start()
	{
		bPlayerDie = false;
		isShowResultAd = false;
		GlobalManager.instance.SetStates();
		// The boss state is reset before ChangeState so that its boss test, which requires state
		// 0, can fire for the stage being loaded.
		GlobalManager.instance.m_iBossOn_State = 0;
		ChangeState(GlobalManager.instance.m_iStage);

		axe.SetActive(false);
		handAxe.SetActive(true);
		hitCon.gameObject.SetActive(false);
		ChangeHitCon (0);
		GlobalManager.instance.SetInitHp ();
		GlobalManager.instance.SetInitMp ();
		SetHp_UI ();
		SetGold_UI ();
		SetDiamond_UI ();
		ChangeAxeCnt (0);
		ChangeMp (GlobalManager.instance.m_iMp);
		textVideoAd.text = GlobalManager.instance.xmlManager.GetTextData (141);// "영상을 끝까지 보시면 다이아몬드를 드립니다.";

		ADMananger.instance.ShowBanner (false);
		ADMananger.instance.ShowBanner2 (false);

		//Magent버튼 초기화--
		if (isMagent) {
			isMagent = false;
		}
		//------------------
		m_iMonsterDmgIdx = 0;
		// Music is unmuted only when m_iSoundMuteBGM is 0; ShowPopup and ClosePopup use the same
		// test when muting and restoring it.
		if (GlobalManager.instance.m_iSoundMuteBGM == 0) {
			GlobalManager.instance.SetMuteBGM (false);
		}

		if (GlobalManager.instance.CheckGoldSave()) {
			btn_goldSave.SetActive (true);
		} else {
			btn_goldSave.SetActive (false);
		}

		// The uiTexts slots are fixed by position: slot 3 copies slot 0, and slots 7 and 13 share
		// one text id.
		uiTexts [0].text = GlobalManager.instance.xmlManager.GetTextData (95);
		uiTexts [3].text = uiTexts [0].text;
		uiTexts [1].text = GlobalManager.instance.xmlManager.GetTextData (96);
		uiTexts [2].text = GlobalManager.instance.xmlManager.GetTextData (97);
		uiTexts [4].text = GlobalManager.instance.xmlManager.GetTextData (98);
		uiTexts [5].text = GlobalManager.instance.xmlManager.GetTextData (99);
		uiTexts [6].text = GlobalManager.instance.xmlManager.GetTextData (94);
		uiTexts [7].text = GlobalManager.instance.xmlManager.GetTextData (91);
		uiTexts [8].text = GlobalManager.instance.xmlManager.GetTextData (92);
		uiTexts [9].text = GlobalManager.instance.xmlManager.GetTextData (93);
		uiTexts [10].text = GlobalManager.instance.xmlManager.GetTextData (90);
		uiTexts [11].text = GlobalManager.instance.xmlManager.GetTextData (88);
		uiTexts [12].text = GlobalManager.instance.xmlManager.GetTextData (89);
		uiTexts [13].text = GlobalManager.instance.xmlManager.GetTextData (91);
	}

	void Update()
	{
		CheckTouchEvent();
		CheckMpGauge ();
		CheckDropBox ();
		CheckAutoSave ();

		// The Android back key works only after the tutorial is cleared. It closes the first of
		// these that is open: the review panel, then the revival panel, then any popup. If none is
		// open, it opens the pause popup.
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				if (TutorialManager.instance.IsTutorialClear ()) {
					if (gob_Review.activeSelf) {
						CloseReview ();
					} else {
						if (gob_revival.activeSelf) {
							CloseRevival ();
						} else {
							if (m_iPopupKind > POPUP_NONE) {
								ClosePopup ();
							} else {
								ShowPopup (POPUP_PAUSE);
							}
						}
					}
				}
			}
		}

		// The character follows the axe's x each frame and keeps its own y and z.
		player_cha.position = new Vector3 (axe.transform.position.x, player_cha.position.y, player_cha.position.z); 
	}

	/// <summary>
	/// Swaps the hand axe for the thrown one; if the axe is already out, nothing changes.
	/// </summary>
	public void Shot()
	{
		if (!axe.activeSelf) {
			axe.SetActive (true);
			handAxe.SetActive (false);
		}
	}
	private void CheckTouchEvent()
	{
		// Input is ignored while any popup is open or the player is dead.
		if (m_iPopupKind != POPUP_NONE) {
			return;
		}

		if (bPlayerDie) {
			return;
		}

		//Touch Event가 있는지 체크
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) // pc
		{
			if (Input.GetMouseButtonDown (0)) {
				Vector3 touchPos = Input.mousePosition;
				// ScreenToWorldPoint takes z as the distance from the camera, so 1 places the
				// point one unit in front of it.
				touchPos.z = 1.0f;

				Vector3 worldPos = Camera.main.ScreenToWorldPoint (touchPos);

				CheckTouchPic_Began (worldPos);
			} else if (Input.GetMouseButton (0)) {
				Vector3 touchPos = Input.mousePosition;
				touchPos.z = 1.0f;

				Vector3 worldPos = Camera.main.ScreenToWorldPoint (touchPos);

				CheckTouchPic_Moved (worldPos);
			} else if (Input.GetMouseButtonUp (0)) {
				Vector3 touchPos = Input.mousePosition;
				touchPos.z = 1.0f;

				Vector3 worldPos = Camera.main.ScreenToWorldPoint (touchPos);

				CheckTouchPic_Ended (worldPos);
			}
		} else {
			// Canceled is handled like Ended, so an interrupted touch still releases the magnet.
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					Vector3 touchPos = new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0.0f);

					touchPos.z = 1.0f;

					Vector3 worldPos = Camera.main.ScreenToWorldPoint (touchPos);

					CheckTouchPic_Began (worldPos);
				} else if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					Vector3 touchPos = new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0.0f);

					touchPos.z = 1.0f;

					Vector3 worldPos = Camera.main.ScreenToWorldPoint (touchPos);
					CheckTouchPic_Moved (worldPos);
				} else {
					if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) {
						Vector3 touchPos = new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0.0f);

						touchPos.z = 1.0f;

						Vector3 worldPos = Camera.main.ScreenToWorldPoint (touchPos);

						CheckTouchPic_Ended (worldPos);
					}
				}
			}
		}
	}
	private void CheckTouchPic_Began(Vector3 worldPos)
	{
		// A zero-direction ray acts as a point query at the touch position; only the first
		// collider hit is used.
		Ray2D ray = new Ray2D(worldPos, Vector2.zero);

		//2D Raycast
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

		bool isBox = false;

		if (hit.collider != null) {
			// The tapped object counts as the drop box by its layer name, not by its object name.
			if (hit.collider.gameObject.layer == LayerMask.NameToLayer ("Box")) {
				isBox = true;
			} else {
				// Items are matched by the collider object's name, and DropItem is read from its
				// parent, so a pickup collider must sit on a child of the DropItem object.
				switch (hit.collider.gameObject.name) {
				case "drop_gold":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetGoldGet ();
					break;
				case "drop_heart":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetHeartGet ();
					break;
				case "drop_stop":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetStopGet ();
					break;
				case "drop_goldaxe":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetAxeGet ();
					break;
				case "drop_dia":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetDiaGet ();
					break;
				case "drop_mp":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetMpGet ();
					break;
				}
			}
		} 

		//토템 관련---------
		if (isMagent) {
			mMagentTouchPos = worldPos;
			fGaugeTime = 0f;
			return;
		}
		//------------------

		if (!isBox) {
			anim.SetTrigger ("Shot");//캐릭터가 도끼던지는 모션 재생
			// The hit cone appears only while the axe is in flight and rage state (mp_state_1) is
			// off. In rage with the axe out, an alarm is shown instead.
			if (axe.activeSelf && !mp_state_1.activeSelf) {
				hitCon.gameObject.SetActive (true);
				hitCon.GetComponent<CircleCollider2D> ().enabled = true;
				hitConAnim.Rebind ();
			} else {
				if (axe.activeSelf) {
					if (GlobalManager.instance.player.mp_state_1.activeSelf) {
						GlobalManager.instance.alarmManager.ShowAlarm (123);//"분노상태에서는 토템을 사용할 수 없습니다.");
					}
				}
			}
		} else {
			// Tapping the box plays its Touch trigger and an effect, and unlocks achievement 5
			// while Achievement_6 is 0.
			if (isBox) {
				animDropBox.SetTrigger("Touch");
				GlobalManager.instance.PlayEFFECT (7);

				if (GlobalManager.instance.Achievement_6 == 0) {
					SocialManager.instance.UnlockAchievement (5);
				}
			}
		}
	}
	private void CheckTouchPic_Moved(Vector3 worldPos)
	{
		Ray2D ray = new Ray2D(worldPos, Vector2.zero);

		//2D Raycast
		RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);

		foreach (RaycastHit2D hit in hits) {
			if (hit.collider != null) {
				switch (hit.collider.gameObject.name) {
				case "drop_gold":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetGoldGet ();
					break;
				case "drop_heart":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetHeartGet ();
					break;
				case "drop_stop":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetStopGet ();
					break;
				case "drop_goldaxe":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetAxeGet ();
					break;
				case "drop_dia":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetDiaGet ();
					break;
				case "drop_mp":
					hit.collider.transform.parent.GetComponent<DropItem> ().SetMpGet ();
					break;
				}
			}
		}

		//토템 관련--------------------------
		if (isMagent) {
			// SetRayX receives the horizontal drag offset; for example, a touch that started at x
			// 0.5 and is now at 1.7 passes 1.2.
			axeManager.SetRayX(worldPos.x - mMagentTouchPos.x);
		}
		//--------------------------
	}
	private void CheckTouchPic_Ended(Vector3 worldPos)
	{
		//토템 관련-------------------------
		if (isMagent) {
			// Lifting or cancelling the touch ends the magnet.
			axeManager.RelaseMagent ();
		}
		//-------------------------
	}

	private void ShowInterstitial()
	{
		// Interstitials appear only after stage 50, with a 30% chance: Range(0, 100) yields 0 to
		// 99, and 0 to 29 is 30 of those 100 values.
		if (GlobalManager.instance.m_iStage > 50) {
			int rnd = Random.Range (0, 100);
			if (rnd < 30) {
				ADMananger.instance.ShowInterstitial ();
			}
		}
	}

	public void OnClickBtn(string name)
	{
		// Every button plays the click effect except goldAxe, which plays its own effect only when
		// it fires.
		if (!name.Equals ("goldAxe")) {
			GlobalManager.instance.PlayEFFECT (5);//BUTTON
		}
		switch (name) {
		case "goldAxe":
			// The gold axe fires only when its counter is full. Resetting the counter to 0 through
			// ChangeGoldAxeCnt also hides its button.
			if (GlobalManager.instance.m_iGoldAxe_cnt == GlobalManager.instance.m_iGoldAxe_cnt_max) {
				ChangeGoldAxeCnt (0);
				axeGoldManager.AxeGoldOn ();
				GlobalManager.instance.PlayEFFECT (8);
			}
			break;
			case "Shop":
			if (TutorialManager.instance.IsTutorialClear ()) {
				ShowPopup (POPUP_SHOP);
			}else {
				// During the tutorial, Shop works only at step 3 and advances the step; ShopExit
				// works only at step 5, where it advances the step and then closes the shop.
				if (TutorialManager.instance.GetStep () == 3) {
					ShowPopup (POPUP_SHOP);
					TutorialManager.instance.NextStep ();
				}
			}
			break;
			case "ShopExit":
			if (TutorialManager.instance.IsTutorialClear ()) {
				ClosePopup ();
			}else {
				if (TutorialManager.instance.GetStep () == 5) {
					TutorialManager.instance.NextStep ();
					ClosePopup ();
				}
			}
			break;
			case "Pause":
			if (!gob_Review.activeSelf) {
				ShowPopup (POPUP_PAUSE);
			}
			break;
			case "Continue":
			ClosePopup ();
			break;
			case "Restart":
			// Popups leave Time.timeScale at 0, so it is restored before the scene reloads.
			Time.timeScale = 1;
			ChangeGoldAxeCnt (0);
			ADMananger.instance.ShowBanner2 (false);
			ShowInterstitial ();
			GlobalManager.instance.ChangeScene ("Main");
			break;
			case "nextStage":
			if (TutorialManager.instance.IsTutorialClear ()) {
				ADMananger.instance.ShowBanner2 (false);
				Time.timeScale = 1;
				// Stages below 251 reload Main. At 251, the cap set by ChangeState, the game goes
				// to Ending and no interstitial is rolled.
				if (GlobalManager.instance.m_iStage < 251) {
					ShowInterstitial ();
					GlobalManager.instance.ChangeScene ("Main");
				} else {
					GlobalManager.instance.ChangeScene ("Ending");
				}
			} else {
				// Before the tutorial is cleared, this only advances step 6 and does not change
				// the scene.
				if (TutorialManager.instance.GetStep () == 6) {
					TutorialManager.instance.NextStep ();
				}
			}
			break;
			case "GoTitle":
			// GoTitle is ignored until the tutorial is cleared.
			if (TutorialManager.instance.IsTutorialClear ()) {
				ChangeGoldAxeCnt (0);
				ADMananger.instance.ShowBanner2 (false);
				GlobalManager.instance.ChangeScene ("Title");
			}
			break;
			case "VideoAd":
			ADMananger.instance.ShowAd (2);
			break;
			case "GoldSave":
			GlobalManager.instance.GetSave_Gold ();
			btn_goldSave.SetActive (false);
			break;
			case "ReviewLink":
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.dorberix.axe");
			break;
			case "Close":
			CloseReview ();
			break;
			case "revival_dia":
			SetRevival (0);
			break;
			case "revival_ad":
			SetRevival (1);
			break;
			case "Close_revival":
			CloseRevival ();
			break;
		}
	}
	private void SetRevival(int kind)
	{
		switch (kind) {
		case 0:
			// Revival by diamonds costs 10, checked with CheckUseDia before they are deducted. If
			// there are not enough, nothing happens and the revival panel stays open.
			if (GlobalManager.instance.CheckUseDia (10)) {
				GlobalManager.instance.ChangeDia (-10);
				SetRevivalEnd ();
			}
			break;
		case 1:
			ADMananger.instance.ShowAd (3);
			break;
		}
	}
	/// <summary>
	/// Resumes time, refills HP and MP, returns the axe to the hand, clears the death flag, plays
	/// the revival animation and has monsterGrpManager kill the boss and normal monsters.
	/// </summary>
	public void SetRevivalEnd()
	{
		Time.timeScale = 1;
		gob_revival.SetActive (false);
		GlobalManager.instance.SetInitHp ();
		GlobalManager.instance.SetInitMp ();
		SetHp_UI ();
		ChangeMp (GlobalManager.instance.m_iMp);
		axe.SetActive (false);
		handAxe.SetActive (true);
		hitCon.gameObject.SetActive (false);
		ChangeHitCon (0);
		bPlayerDie = false;
		anim.SetTrigger ("Revival");
		monsterGrpManager.SetBossAndNormalMonsterDie ();
	}
	private void CloseRevival()
	{
		// On this path SetGameOver finds the revival panel active, so it replaces the panel with
		// the game over popup.
		if (gob_revival.activeSelf) {
			SetGameOver ();
		}
	}
	private void CloseReview()
	{
		// The review panel is active when this runs, so SetGameClear hides it and shows the clear
		// popup.
		SetGameClear ();
	}
	public void ChangeTab(int kind)
	{
		shopManamger.ChangeTab (kind);
		//BUTTON
		GlobalManager.instance.PlayEFFECT (5);
	}
	public float GetRndMonsterPosX()
	{
		// Returns a random x between the start and end markers.
		float fPosX = Random.Range (posStart_XY.position.x, posEnd_XY.position.x);
		return fPosX;
	}
	public Vector3 GetRndBoxPos()
	{
		Vector3 v3Pos;
		// During the tutorial, the y lower bound is fixed at 1.4 instead of the start marker's y.
		if (TutorialManager.instance.IsTutorialClear ()) {
			v3Pos = new Vector3 (Random.Range (posStart_XY.position.x, posEnd_XY.position.x), Random.Range (posStart_XY.position.y, posEnd_XY.position.y), 0);
		} else {
			v3Pos = new Vector3 (Random.Range (posStart_XY.position.x, posEnd_XY.position.x), Random.Range (1.4f, posEnd_XY.position.y), 0);
		}
		return v3Pos;
	}
	public void ShowDropBox()
	{
		animDropBox.transform.position = GetRndBoxPos ();
		animDropBox.gameObject.SetActive(true);
		GlobalManager.instance.PlayEFFECT (22);
	}

	public void CreateDropBox()
	{
		// Gives a 30% chance of showing the box, and only if none is already showing.
		if (!animDropBox.gameObject.activeSelf) {
			int rnd = Random.Range (0, 100);
			if (rnd < 30) {
				ShowDropBox ();
			}
		}
	}
	/**
	 * 떠있는 드랍박스 체크
	 **/
	private void CheckDropBox()
	{
		// The timer resets at every roll whether or not a box appears, so rolls are about 180
		// seconds apart, each with a 50% chance.
		if (fDropBoxTime >= 180f) {
			fDropBoxTime = 0;

			if (!animDropBox.gameObject.activeSelf) {
				int rnd = Random.Range (0, 100);
				if (rnd < 50) {
					ShowDropBox ();
				}
			}
		} else {
			fDropBoxTime += Time.deltaTime;
		}
	}

	//히트독 함수--------------------
	public void SetDemage()
	{
		// Damage is applied only while HP is above 0, and HP drops at once through SetDemage1End.
		if (GlobalManager.instance.m_iHp > 0) {
			anim.SetTrigger ("Demage");
			anim_Hp_Dmg1.SetTrigger ("hit");

			GlobalManager.instance.alarmManager.ShowAlarm (120);//"-데미지를 입었습니다.\n(hit Event : Damage End)");

			SetDemage1End ();
		}
	}
	public void SetDemage1End()
	{
		// HP never goes below 0. For example, HP 3 becomes 2 and anim_Hp[2] plays, which is the
		// third heart, the one just lost. anim_Hp needs an entry for each HP point.
		int hp = GlobalManager.instance.m_iHp - 1;
		if (hp < 0) {
			hp = 0;
		}
		GlobalManager.instance.m_iHp = hp;

		//이펙트는 쏘고
		anim_Hp[hp].enabled = true;
		anim_Hp[hp].Rebind ();

		// At 0 HP the character dies, the alarm manager handles game over, any active magnet is
		// released with the axe hidden, and input is blocked. The heart images are not refreshed
		// here; SetDemage2End does that through CHangeHp.
		if (hp == 0) {
			anim.SetTrigger ("Die");
			GlobalManager.instance.alarmManager.SetGameOver ();
			GlobalManager.instance.PlayEFFECT (27);
			if (isMagent) {
				axeManager.RelaseMagent ();
				axe.SetActive (false);
			}
			bPlayerDie = true;
		}
	}
	public void SetDemage2End()
	{
		CHangeHp (GlobalManager.instance.m_iHp);
	}
	public void SetHp_UI()
	{
		// The first m_iHp images are shown and reset with InIt, and the rest are hidden. For
		// example, HP 3 with five images shows indexes 0 to 2 and hides 3 and 4.
		for (int i = 0; i < img_hp.Length; i++) {
			if (i < GlobalManager.instance.m_iHp) {
				img_hp [i].SetActive (true);
				img_hp [i].GetComponent<HpDmgEventEnd> ().InIt ();
			} else {
				img_hp [i].SetActive (false);
			}
		}
	}
	//---------------------------------

	/// <summary>
	/// Change Hp.
	/// </summary>
	/// <param name="mHp">current Hp value</param>
	public void CHangeHp(int mHp)
	{
		// HP is clamped to the range 0 to 5 before it is stored and the hearts are redrawn.
		if (mHp < 0) {
			mHp = 0;
			GlobalManager.instance.m_iHp = mHp;
		} else {
			if (mHp > 5) {
				mHp = 5;
			}
			GlobalManager.instance.m_iHp = mHp;
		}
		SetHp_UI ();
	}

	private void initRevivalBtn()
	{
		// Each time the revival panel opens, every revival button is re-enabled and its animation
		// restarted; SetDisableRevivalBtn turns one off and covers it with its block overlay.
		for (int i = 0; i < revivalGrps.Length; i++) {
			revivalGrps [i].btn.enabled = true;
			revivalGrps [i].anim.enabled = true;
			revivalGrps [i].anim.Rebind ();
			revivalGrps [i].gob_block.SetActive (false);
		}
	}
	public void SetDisableRevivalBtn(int kind)
	{
		revivalGrps [kind].btn.enabled = false;
		revivalGrps [kind].anim.enabled = false;
		revivalGrps [kind].gob_block.SetActive (true);
	}
	/**
	 * 게임오버시 보여줄것.
	 **/
	public void SetGameOver()
	{
		// During a boss fight (state 2), the first call stops time and shows the revival panel. A
		// call while that panel is open hides it and shows game over. Outside boss fights, game
		// over is shown directly.
		if (GlobalManager.instance.m_iBossOn_State == 2) {
			if (!gob_revival.activeSelf) {
				Time.timeScale = 0f;
				gob_revival.SetActive (true);
				initRevivalBtn ();
				GlobalManager.instance.PlayEFFECT (13);
			} else {
				gob_revival.SetActive (false);
				ShowPopup (POPUP_GAMEOVER);
			}
		} else {
			ShowPopup (POPUP_GAMEOVER);
			GlobalManager.instance.PlayEFFECT (13);
		}
	}
	public void SetGameClear()
	{
		// ChangeState sets m_iBossKind to 1 for the boss reached at stage 11 (mode 2). After that
		// boss, the review panel is shown first with time stopped, and the next call, from
		// CloseReview, shows the clear popup.
		if (GlobalManager.instance.m_iBossKind == 1) {
			if (gob_Review.activeSelf) {
				gob_Review.SetActive (false);
				ShowPopup (POPUP_CLEAR);
				GlobalManager.instance.PlayEFFECT (24);
			} else {
				Time.timeScale = 0f;
				gob_Review.SetActive (true);
			}
		} else {
			ShowPopup (POPUP_CLEAR);
			GlobalManager.instance.PlayEFFECT (24);
		}
	}

	public void SetGold_UI()
	{
		// "N0" formats with group separators and no decimals; for example, 12345.6 shows as 12,346
		// under an English culture.
		text_gold.text = GlobalManager.instance.m_dGold.ToString("N0");
	}
	public void ChangeGold(double gold)
	{
		// Takes the new total, not a change amount, and clamps negative totals to 0.
		if (gold < 0) {
			gold = 0;
		}
		GlobalManager.instance.m_dGold = gold;
		SetGold_UI ();
	}
	public void SetDiamond_UI()
	{
		text_diamond.text = GlobalManager.instance.m_dDiamond.ToString("N0");
	}
	public void ChangeDiamond(double mDia)
	{
		if (mDia < 0) {
			mDia = 0;
		}
		GlobalManager.instance.m_dDiamond = mDia;
		SetDiamond_UI ();
	}

	public void SetAxeCnt_UI()
	{
		text_axe_cnt.text = GlobalManager.instance.m_iAxe_cnt+"/"+GlobalManager.instance.m_iAxe_cnt_max;
	}
	public void ChangeAxeCnt(int cnt)
	{
		// The count is clamped to the range 0 to m_iAxe_cnt_max; for example, with a max of 10, a
		// count of 12 is stored as 10.
		if (cnt < 0) {
			GlobalManager.instance.m_iAxe_cnt = 0;
		} else {
			GlobalManager.instance.m_iAxe_cnt = cnt;
			if (GlobalManager.instance.m_iAxe_cnt > GlobalManager.instance.m_iAxe_cnt_max) {
				GlobalManager.instance.m_iAxe_cnt = GlobalManager.instance.m_iAxe_cnt_max;
			}
		}
		SetAxeCnt_UI ();
	}

	public void SetGoldAxeCnt_UI()
	{
		textGoldAxe.text = GlobalManager.instance.m_iGoldAxe_cnt+"/"+GlobalManager.instance.m_iGoldAxe_cnt_max;
	}
	public void ChangeGoldAxeCnt(int cnt)
	{
		if (cnt < 0) {
			GlobalManager.instance.m_iGoldAxe_cnt = 0;
		} else {
			GlobalManager.instance.m_iGoldAxe_cnt = cnt;
			if (GlobalManager.instance.m_iGoldAxe_cnt > GlobalManager.instance.m_iGoldAxe_cnt_max) {
				GlobalManager.instance.m_iGoldAxe_cnt = GlobalManager.instance.m_iGoldAxe_cnt_max;
			}
		}

		// The gold axe button is visible only while the count equals its max.
		if (GlobalManager.instance.m_iGoldAxe_cnt == GlobalManager.instance.m_iGoldAxe_cnt_max) {
			goldAxeBtn.SetActive (true);
		} else {
			goldAxeBtn.SetActive (false);
		}
		SetGoldAxeCnt_UI ();
	}

	//스테이지 체인지 처리
	public void ChangeState(int stage)
	{
		// Stages above 251 are capped at 251, the last stage before Ending.
		if (stage > 251) {
			GlobalManager.instance.m_iStage = 251;
			stage = 251;
		}
		GlobalManager.instance.m_iBossAppear_mon = 0;//보스출현체크해서 보스 소환시 보스가 때문에 스테이지클리어가 되는걸로 수정함.
		// Stages come in blocks of 10. For stage 23, mode is 22 / 10 + 1 = 3 and tmpStage is 23 -
		// 20 = 3, so the label reads "3 - 3"; stage 21 gives mode 3 and tmpStage 1.
		int mode = (stage-1) / 10 + 1;//보스나오는 구간 체크
		int tmpStage = stage - (mode -1) * 10;//1~10구간 체크
		// A boss is spawned when no boss is pending, the stage is past the first block, it is the
		// first stage of its block, and it is beyond the last recorded boss stage. For stage 21,
		// the stored stage becomes 20 and m_iBossKind becomes 2. The state goes through 1 and is
		// set to 2 in the same call, which hides the stage label and spawns the boss.
		if (GlobalManager.instance.m_iBossOn_State == 0 && mode > 1 && tmpStage == 1 && stage > GlobalManager.instance.GetLastBossStage()) {
			GlobalManager.instance.m_iBossOn_State = 1;//보스를 부를준비
			GlobalManager.instance.m_iBossKind = mode - 1;
			textBoss.text = "BOSS";
			GlobalManager.instance.m_iStage = stage - 1;
			GlobalManager.instance.SetRequiredMonster ();
			if (GlobalManager.instance.m_iBossOn_State == 1) {//위과정을 통해서 보스출현 상태이므로
				GlobalManager.instance.m_iBossOn_State = 2;//보스소환
				textBoss.transform.parent.gameObject.SetActive(false);
				monsterGrpManager.ShowBoss ();
			}
		} else {//일반 몬스터 상황
			GlobalManager.instance.m_iBossOn_State = 0;
			textBoss.transform.parent.gameObject.SetActive(true);
			textBoss.text = "" + mode + " - " + tmpStage;
			GlobalManager.instance.m_iStage = stage;
			GlobalManager.instance.SetRequiredMonster ();// 방식이 바꼈다.
		}

		// During the tutorial, the stage label is hidden and the skip button is shown.
		if (!TutorialManager.instance.IsTutorialClear ()) {
			textBoss.transform.parent.gameObject.SetActive(false);
			TutorialManager.instance.btnSkip.SetActive (true);
		}
	}

	public void CreateMonsterGold(Vector3 monsterDiePos, int maxGoldCnt)
	{
		// The integer Range excludes its upper bound, so the count is 1 to maxGoldCnt; a max of 3
		// gives 1, 2 or 3. Only inactive pool items are used, so fewer drop if the pool runs out.
		int rnd_cnt = Random.Range (1, maxGoldCnt+1);
		int valid_cnt = 0;
		for (int i = 0; i < monsterDropItem.Length; i++) {
			if (!monsterDropItem [i].gameObject.activeSelf) {
				if (valid_cnt < rnd_cnt) { 
					GlobalManager.instance.PlayEFFECT (14);
					monsterDropItem [i].SetMovePos (monsterDiePos, GlobalManager.instance.player.GetRndBoxPos (), 0);
					valid_cnt++;
					if (valid_cnt == rnd_cnt) {
						break;
					}
				}
			}
		}
	}
	//보스 드랍
	public void CreateMonsterGoldBoss(Vector3 monsterDiePos, int maxGoldCnt)
	{
		// A boss drops exactly maxGoldCnt items, with no random roll, still limited by free pool
		// items.
		int rnd_cnt = maxGoldCnt;
		int valid_cnt = 0;
		for (int i = 0; i < monsterDropItem.Length; i++) {
			if (!monsterDropItem [i].gameObject.activeSelf) {
				if (valid_cnt < rnd_cnt) { 
					GlobalManager.instance.PlayEFFECT (14);
					monsterDropItem [i].SetMovePos (monsterDiePos, GlobalManager.instance.player.GetRndBoxPos (), 0);
					valid_cnt++;
					if (valid_cnt == rnd_cnt) {
						break;
					}
				}
			}
		}
	}
	//위치 체크용.
	public bool CheckShowOnItem()
	{
		// Returns true if any drop item is currently active.
		bool bCheck = false;
		for (int i = 0; i < monsterDropItem.Length; i++) {
			if (monsterDropItem [i].gameObject.activeSelf) {
				bCheck = true;
			}
		}
		return bCheck;
	}

	public void SetMpUI()
	{
		// The bar fills inversely to MP: MP 30 of a base of 100 gives a fill of 0.7, and full MP
		// empties it.
		mp_state_bar.fillAmount =  1f - ((float)GlobalManager.instance.m_iMp / (float)GlobalManager.instance.m_iMpBase);
	}
	public void ChangeMp(int mp)
	{
		if (mp < 0) {
			mp = 0;
		}
		if (mp > GlobalManager.instance.m_iMpBase) {
			mp = GlobalManager.instance.m_iMpBase;
		}
		GlobalManager.instance.m_iMp = mp;
		SetMpUI ();

		//분노상태 처리
		if (GlobalManager.instance.m_iMp == 0) {
			mp_state_1.SetActive (true);
		} else if (GlobalManager.instance.m_iMp >= GlobalManager.instance.m_iMpBase) {
			if (mp_state_1.activeSelf) {
				mp_state_1.SetActive (false);
			}
		}
	}
	private void CheckMpGauge()
	{
		if (!isMagent) {
			//MP Guage증가 처리-
			if (GlobalManager.instance.m_iMp < GlobalManager.instance.m_iMpBase) {
				if (mp_state_1.activeSelf) {
					fGuageTimeMpMax = 0.1f; //분노 상태에서 채우는 속도
				} else {
					fGuageTimeMpMax = 0.3f;
				}
				if (fGaugeTime > fGuageTimeMpMax) {
					if (mp_state_1.activeSelf) {
						ChangeMp (GlobalManager.instance.m_iMp + 1); //분노상태에서 채우는 속도
					} else {
						ChangeMp (GlobalManager.instance.m_iMp + 1 + GlobalManager.instance.GetMpGuagePlus());
					}
					fGaugeTime = 0f;
				} else {
					fGaugeTime += Time.deltaTime;
				}
			}
			//----------------------
		} else {
			//토템활성중-
			if (fGaugeTime > 0.5f) {
				ChangeMp (GlobalManager.instance.m_iMp - 2);
				fGaugeTime = 0f;
				if (GlobalManager.instance.m_iMp == 0) {
					axeManager.RelaseMagent ();
				}
			} else {
				fGaugeTime += Time.deltaTime;
			}
			//-----------------
		}
	}

	/**
	 * 팝업 호출.
	 **/
	public void ShowPopup(int kind)
	{
		//튜토리얼 중에는 팝업이 뜨지 않아야 하기 때문에 예외처리.
		if (!TutorialManager.instance.IsTutorialClear()) {
			// Only the pause popup is blocked during the tutorial; other kinds still open.
			if (kind == POPUP_PAUSE) {
				return ;
			}
		}

		// Data is saved each time a popup opens.
		GlobalManager.instance.SaveData ();

		if (GlobalManager.instance.m_iSoundMuteBGM == 0) {
			GlobalManager.instance.SetMuteBGM (true);
		}
		// All popups are hidden first, so only the requested one is left active.
		for (int i = 0; i < popups.Length; i++) {
			popups [i].SetActive (false);
		}
		m_iPopupKind = kind;
		popups [m_iPopupKind].SetActive (true);

		switch (m_iPopupKind) {
		case POPUP_PAUSE:
			ADMananger.instance.ShowBanner2 (true);
				text_pause_tip.text = GlobalManager.instance.xmlManager.GetTextData (139);// "스테이지를 포기하시겠습니까?\n(팁 영역입니다.)";
			break;
			case POPUP_GAMEOVER://게임오버 팝업 중복처리 방지
			ADMananger.instance.ShowBanner2 (true);
			m_iPopupKindShowBefore = m_iPopupKind;
				btnNext.SetActive (false);
				// Once isShowResultAd is true, the video ad button is left in whatever state it
				// already has.
				if (!isShowResultAd) {
					if (ADMananger.instance.CheckGetAdVideo2 ()) {
						gob_VideoAd.SetActive (true);
					}else {
						gob_VideoAd.SetActive (false);
					}
				}
				GlobalManager.instance.PlayBGM (0);
				text_result_tip.text = GlobalManager.instance.xmlManager.GetTextData (138);//"보상형 광고를 보시면 최대 50%\n보상받을 수 있습니다.";
			break;
			case POPUP_CLEAR:
			ADMananger.instance.ShowBanner2 (true);
			m_iPopupKindShowBefore = m_iPopupKind;
				btnNext.SetActive (true);
				if (!isShowResultAd) {
					if (ADMananger.instance.CheckGetAdVideo2 ()) {
						gob_VideoAd.SetActive (true);
					}else {
						gob_VideoAd.SetActive (false);
					}
				}
				GlobalManager.instance.PlayBGM (0);
				text_result_tip.text = GlobalManager.instance.xmlManager.GetTextData (137);//"보상형 광고를 보시면 최대 500%\n보상받을 수 있습니다.";
			break;
		case POPUP_SHOP:
			ADMananger.instance.ShowBanner2 (false);
			break;
			case POPUP_CLEAR_TUTORIAL:// 튜토리얼 클리어 팝업
			ADMananger.instance.ShowBanner2 (false);
			m_iPopupKindShowBefore = m_iPopupKind;
			btnNext.SetActive (true);
			gob_VideoAd.SetActive (false);
			GlobalManager.instance.PlayBGM (0);
			text_result_tip.text = GlobalManager.instance.xmlManager.GetTextData (137);//"보상형 광고를 보시면 최대 500%\n보상받을 수 있습니다.";
			break;
		}
		// Time stops for every popup that is shown; ClosePopup restarts it.
		Time.timeScale = 0;
	}
	public void ClosePopup()
	{
		// The kind being closed is kept because m_iPopupKind is cleared before the switch.
		int max_popup = m_iPopupKind;
		for (int i = 0; i < popups.Length; i++) {
			popups [i].SetActive (false);
		}
		m_iPopupKind = POPUP_NONE;

		switch (max_popup) {
		case POPUP_PAUSE:
			ADMananger.instance.ShowBanner2 (false);
			break;
		case POPUP_GAMEOVER:
			ADMananger.instance.ShowBanner2 (false);
			// Closing the game over or clear popup goes back to Title.
			GlobalManager.instance.ChangeScene("Title");
			break;
		case POPUP_CLEAR:
			ADMananger.instance.ShowBanner2 (false);
			GlobalManager.instance.ChangeScene("Title");
			break;
		case POPUP_SHOP:
			// Closing the shop reopens the result popup that was showing before it, if any. ShowPopup
			// sets m_iPopupKind again, so the check below does not resume time or music.
			if (m_iPopupKindShowBefore != POPUP_NONE) {
				ShowPopup (m_iPopupKindShowBefore);
			}
			break;
		}
		// Time and music resume only if no popup was reopened above.
		if (m_iPopupKind == POPUP_NONE) {
			Time.timeScale = 1;
			if (GlobalManager.instance.m_iSoundMuteBGM == 0) {
				GlobalManager.instance.SetMuteBGM (false);
			}
		}
		GlobalManager.instance.SaveData ();
	}

	public void ChangeHitCon(int kind)
	{
		// kind indexes spHitCon directly, so it must be within that array's bounds.
		sprHitCon.sprite = spHitCon [kind];
	}

	private void CheckAutoSave()
	{
		// Saves about every 60 seconds; the frame that saves resets the timer without adding its
		// delta.
		if (fAutoSaveTime < 60f) {
			fAutoSaveTime += Time.deltaTime;
		} else {
			fAutoSaveTime = 0;
			GlobalManager.instance.SaveData ();
		}
	}

	public void ShowMonsterDmg(int kind, int dmg, Vector3 pos)
	{
		textMonsterDmgs [m_iMonsterDmgIdx].SetDmgText (kind, dmg, pos);
		// The slot wraps around; with 8 texts, slot 7 is followed by slot 0.
		m_iMonsterDmgIdx = (m_iMonsterDmgIdx + 1) % textMonsterDmgs.Length;
	}
	public void ShowGoldGet(double gold)
	{
		anim_gold_get.gameObject.SetActive (true);
		// Rebind restarts the gold gain animation even if it is already playing.
		anim_gold_get.Rebind ();
		text_gold_get.text = "+ "+gold.ToString("N0");
	}
	/** 도끼 변경 처리 **/
	public void ChangeAxeSmImage(Sprite spAxe)
	{
		// Only the small axe renderers are updated here; playerAxe is left unchanged.
		for (int i = 0; i < playerAxeSm.Length; i++) {
			playerAxeSm [i].sprite = spAxe;
		}
	}
}
