/*
 * Runs a three-tab shop panel: tab 0 lists stat upgrades, tab 1 lists axe upgrades and lets the
 * player equip an axe, and tab 2 offers video ads, a dia-for-gold trade and store purchases. Every
 * level, cost and text comes from GlobalManager.instance and its xmlManager; this component only
 * writes those values into inspector-assigned UI arrays and toggles objects. ChangeTab is the
 * refresh point: it calls SetStates, shows one tab group and rebuilds that tab. A purchase click
 * checks and deducts gold or dia, raises a level through ChangeStateUpgrade or ChangeAxeUpgrade,
 * and those then redraw through ChangeTab and call SaveData.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The inspector arrays are parallel per row: each loop takes its length from one array and indexes
/// the others with the same i, so every array in a group needs at least that many elements.
/// </summary>
public class ShopManamger : MonoBehaviour {
    public Text textTip;
    /// <summary>
    /// ChangeTab loops over selectTabFocus.Length but also indexes tabGrp with the same i, so
    /// tabGrp must be at least as long.
    /// </summary>
    public GameObject[] selectTabFocus;
    public GameObject[] tabGrp;
	/// <summary>
	/// SetTab0 writes indices 0 to 6 directly, so this needs at least seven entries.
	/// </summary>
	public Text[] textState;
	public Text[] textStateUpgradeInfo;
	/// <summary>
	/// Its length sets how many stat rows SetTab0 draws; the gold and dia icon arrays and
	/// imageStateMaxLv are indexed by the same row.
	/// </summary>
	public Text[] textStateUpgradeCost;
    public GameObject[] imageStateUpgradeIcon_Gold;
    public GameObject[] imageStateUpgradeIcon_Dia;
    public GameObject[] imageStateUpgradeRock;
    public GameObject[] imageStateMaxLv;
    public Text[] textStateUpgradeRock;
    public GameObject[] gob_imageSelect;
    /// <summary>
    /// SetTab0 writes indices 0 to 7, one per stat level field.
    /// </summary>
    public Text[] textStateLV;
    public Text[] textAxeUpgradeInfo;
    /// <summary>
    /// Its length sets how many axe rows SetTab1 draws; textAxeUpgradeInfo, the icon, Rock, MaxLv
    /// and imageBarRock arrays are indexed by the same row.
    /// </summary>
    public Text[] textAxeUpgradeCost;
    public GameObject[] imageAxeUpgradeIcon_Gold;
    public GameObject[] imageAxeUpgradeIcon_Dia;
    public GameObject[] imageAxeUpgradeRock;
    public Text[] textAxeUpgradeRock;
    public GameObject[] imageAxeMaxLv;
    public GameObject[] gob_imageSelect_axe;
    /// <summary>
    /// imageEquip and imageEquipNot form an on/off pair per axe row; each refresh sets one active
    /// and the other inactive.
    /// </summary>
    public GameObject[] imageEquip;
    public GameObject[] imageEquipNot;
    /// <summary>
    /// The sprite of the icon at row idx is what gets copied onto the player's axe when that row is
    /// equipped.
    /// </summary>
    public Image[] imageAxeIcon;
    /// <summary>
    /// SetTab1 writes indices 0 to 11, matching upgrade table rows 50 to 61.
    /// </summary>
    public Text[] textUpgradeLV;
    public GameObject[] imageBarRock;
    public Text[] textInAppInfo;
    /// <summary>
    /// Indices 0 and 1 are the ad buttons, 2 is the dia trade and 3 to 5 are the store purchases,
    /// so at least six entries are needed.
    /// </summary>
    public Text[] textInAppBtn;
    public GameObject[] gob_InAppBtnRock;

    /// <summary>
    /// Index of the tab on display; only ChangeTab assigns it.
    /// </summary>
    private int m_iTabKind;

    void OnEnable()
    {
        // Every time the panel is enabled it reopens on tab 0 and rebuilds that tab's data.
        ChangeTab(0);
        // The banner is shown only once the tutorial is clear, but OnDisable hides it either way.
        if (TutorialManager.instance.IsTutorialClear())
        {
            ADMananger.instance.ShowBanner(true);
        }
    }

    void OnDisable()
    {
        ADMananger.instance.ShowBanner(false);
    }


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// kind indexes selectTabFocus and tabGrp, so it must be in range for both; a value other than
	/// 0, 1 or 2 shows that group but rebuilds no content and leaves the tip text unchanged.
	/// </summary>
	public void ChangeTab(int kind)
	{
		// SetStates runs before any SetTab method reads GlobalManager values.
		GlobalManager.instance.SetStates();

		m_iTabKind = kind;
        

        // All focus markers and groups are hidden first so that only the chosen tab is left
        // visible.
        for (int i = 0; i < selectTabFocus.Length; ++i)
		{
			selectTabFocus [i].SetActive (false);
            tabGrp[i].SetActive(false);
		}
		selectTabFocus [m_iTabKind].SetActive (true);
        tabGrp[m_iTabKind].SetActive(true);

        switch (m_iTabKind)
		{
		case 0:
			SetTab0 ();
                // Unity's integer Random.Range excludes its upper bound, so this picks a text id
                // from 144 to 156; each tab draws its tip from its own id range.
                textTip.text = GlobalManager.instance.xmlManager.GetTextData(Random.Range(144, 157));
            break;
		case 1:
			SetTab1 ();
                textTip.text = GlobalManager.instance.xmlManager.GetTextData(Random.Range(164, 175));
            break;
		case 2:
			SetTab2 ();
                textTip.text = GlobalManager.instance.xmlManager.GetTextData(Random.Range(184, 195));
            break;
		}
	}

    /// <summary>
    /// Sets effectColor on every Outline component on the text, and does nothing if there is none.
    /// It returns the same Text it was given, so assigning the result back to the array leaves that
    /// slot as it was.
    /// </summary>
    Text ChangeOutLines(Text textObj, Color col)
    {
        Outline[] outlineObj;
        outlineObj = textObj.GetComponents<Outline>();        
        for (int i = 0; i < outlineObj.Length; ++i)
        {
            outlineObj[i].effectColor = col;
        }
        return textObj;
    }

    /// <summary>
    /// Rebuilds the stat tab. Values use the "N0" format, which adds group separators and no
    /// decimals (12345.6 becomes "12,346"); some rows add a bonus in parentheses, giving text such
    /// as "1,200 (+35)".
    /// </summary>
    void SetTab0()
	{
		textState [0].text = GlobalManager.instance.FState_1.ToString ("N0") + " (+" + GlobalManager.instance.GetAxePlusDmg ().ToString ("N0") + ")";
		textState [1].text = GlobalManager.instance.FState_2.ToString ("N0") + " (+" + GlobalManager.instance.FState_6_plus.ToString ("N0") + ")";
		textState [2].text = GlobalManager.instance.FState_3.ToString ("N0");
		textState [3].text = GlobalManager.instance.FState_4.ToString ("N0") + " (+" + GlobalManager.instance.GetAxePlusGold ().ToString ("N0") + ")";
		textState [4].text = GlobalManager.instance.FState_5.ToString ("N0") + " (+" + GlobalManager.instance.FState_9_plus.ToString ("N0") + ")";
		textState [5].text = GlobalManager.instance.FState_6.ToString ("N0");
		textState [6].text = GlobalManager.instance.FState_7.ToString ("N0") + " (+" + GlobalManager.instance.FState_3_plus.ToString ("N0") + ")";



		for (int i = 0; i < textStateUpgradeInfo.Length; i++)
		{
			// The info text for each row comes from GlobalManager by row index.
			textStateUpgradeInfo [i].text = GlobalManager.instance.getStateUpgradeInfoText (i);
		}

		// Stat rows use the row index as the upgrade table index without an offset, unlike the axe
		// tab.
		for (int i = 0; i < textStateUpgradeCost.Length; i++)
		{
            if (!GlobalManager.instance.xmlManager.isMaxLv(i))
            {
                textStateUpgradeCost[i].gameObject.SetActive(true);

                textStateUpgradeCost[i].text = GlobalManager.instance.getStateUpgradeInfoCost(i);

                // buyKind 1 means gold and any other value means dia; the matching icon is shown
                // and the cost text gets that currency's fill and outline colours.
                if (GlobalManager.instance.xmlManager.GetUpgadeInfo(i, "buyKind") == 1)
                {
                    imageStateUpgradeIcon_Gold[i].SetActive(true);
                    imageStateUpgradeIcon_Dia[i].SetActive(false);
                    textStateUpgradeCost[i].color = (Color.yellow);
                    textStateUpgradeCost[i] = this.ChangeOutLines(textStateUpgradeCost[i], new Color(137f/255f, 97f / 255f, 32f / 255f));
                }
                else
                {
                    imageStateUpgradeIcon_Gold[i].SetActive(false);
                    imageStateUpgradeIcon_Dia[i].SetActive(true);
                    textStateUpgradeCost[i].color = (new Color(154f / 255f, 155f / 255f, 249f / 255f));
                    textStateUpgradeCost[i] = this.ChangeOutLines(textStateUpgradeCost[i], new Color(0f, 7f/255f, 85f/255f));
                }
            }
            else
            {
                imageStateUpgradeIcon_Gold[i].SetActive(false);
                imageStateUpgradeIcon_Dia[i].SetActive(false);
                textStateUpgradeCost[i].gameObject.SetActive(false);
                imageStateMaxLv[i].SetActive(true);
            }
		}
			

		// GetShopLV takes the current level and the table row, here rows 0 to 7 in the same order
		// as the state fields.
		textStateLV [0].text = GlobalManager.instance.xmlManager.GetShopLV (GlobalManager.instance.m_iState_1_lv, 0);
		textStateLV [1].text = GlobalManager.instance.xmlManager.GetShopLV (GlobalManager.instance.m_iState_2_lv, 1);
		textStateLV [2].text = GlobalManager.instance.xmlManager.GetShopLV (GlobalManager.instance.m_iState_3_lv, 2);
		textStateLV [3].text = GlobalManager.instance.xmlManager.GetShopLV (GlobalManager.instance.m_iState_4_lv, 3);
		textStateLV [4].text = GlobalManager.instance.xmlManager.GetShopLV (GlobalManager.instance.m_iState_5_lv, 4);
		textStateLV [5].text = GlobalManager.instance.xmlManager.GetShopLV (GlobalManager.instance.m_iState_6_lv, 5);
		textStateLV [6].text = GlobalManager.instance.xmlManager.GetShopLV (GlobalManager.instance.m_iState_7_lv, 6);
		textStateLV [7].text = GlobalManager.instance.xmlManager.GetShopLV (GlobalManager.instance.m_iState_8_lv, 7);
	}

	/// <summary>
	/// Rebuilds the axe tab: info text, equipped markers, then for each row one of three states
	/// (unlocked, unlocked after all axes are bought, or locked), then the level labels.
	/// </summary>
	void SetTab1()
	{
		
		for (int i = 0; i < textAxeUpgradeInfo.Length; i++)
		{
			textAxeUpgradeInfo [i].text = GlobalManager.instance.getAxeUpgradeInfoText (i);
		}

		// Exactly one row is marked equipped, the one equal to m_iAxeEquipIdx; if that index is
		// outside the array, every row shows the not-equipped marker.
		for (int i = 0; i < imageEquip.Length; i++)
		{
			if (i == GlobalManager.instance.m_iAxeEquipIdx)
			{
				imageEquip [i].SetActive (true);
				imageEquipNot [i].SetActive (false);
			}
			else
			{
				imageEquip [i].SetActive (false);
				imageEquipNot [i].SetActive (true);
			}
		}


		// Axe row i reads table row i + 50, so row 3 uses row 53; OnClickBtnTab1, ChangePlayerAxe
		// and OnClickBtnTab1Equip use the same offset.
		int idxPlus = 50;
		for (int i=0;i<textAxeUpgradeCost.Length;i++)
		{
            // The bar lock is hidden first and shown again only in the locked branch below.
            imageBarRock[i].SetActive(false);

            // A row is unlocked when its useLevel is 0 or more and no higher than m_iState_1_lv;
            // with useLevel 20 and a level of 25 the row is open, while with a level of 15 it
            // falls through to the checks below.
            if (GlobalManager.instance.xmlManager.GetUpgadeInfo(i + idxPlus, "useLevel") > -1 &&
               GlobalManager.instance.xmlManager.GetUpgadeInfo(i + idxPlus, "useLevel") <= GlobalManager.instance.m_iState_1_lv)
            {
                // For every row except row 0, an axe still at level 0 replaces its info text with
                // text id i + 220, so row 2 shows id 222.
                if (i > 0)
                {
                    if (GetAxeLv(i) == 0)
                        textAxeUpgradeInfo[i].text = GlobalManager.instance.xmlManager.GetTextData(i + 220);
                }

                // isMaxLv is checked with the offset index, so max level for axe row i is read
                // from table row i + 50.
                if (!GlobalManager.instance.xmlManager.isMaxLv(i + idxPlus))
                {
                    imageAxeUpgradeRock[i].SetActive(false);
                    textAxeUpgradeRock[i].gameObject.SetActive(false);
                    textAxeUpgradeCost[i].gameObject.SetActive(true);
                    textAxeUpgradeCost[i].text = GlobalManager.instance.getAxeUpgradeInfoCost(i);

                    // Same gold or dia choice and colours as the stat tab, applied to the axe cost
                    // text.
                    if (GlobalManager.instance.xmlManager.GetUpgadeInfo(i + idxPlus, "buyKind") == 1)
                    {
                        imageAxeUpgradeIcon_Gold[i].SetActive(true);
                        imageAxeUpgradeIcon_Dia[i].SetActive(false);
                        textAxeUpgradeCost[i].color = (Color.yellow);
                        textAxeUpgradeCost[i] = this.ChangeOutLines(textAxeUpgradeCost[i], new Color(137f / 255f, 97f / 255f, 32f / 255f));
                    }
                    else
                    {
                        imageAxeUpgradeIcon_Gold[i].SetActive(false);
                        imageAxeUpgradeIcon_Dia[i].SetActive(true);
                        textAxeUpgradeCost[i].color = (new Color(154f / 255f, 155f / 255f, 249f / 255f));
                        textAxeUpgradeCost[i] = this.ChangeOutLines(textAxeUpgradeCost[i], new Color(0f, 7f / 255f, 85f / 255f));
                    }
                }
                else
                {
                    imageAxeUpgradeRock[i].SetActive(false);
                    textAxeUpgradeRock[i].gameObject.SetActive(false);
                    textAxeUpgradeCost[i].gameObject.SetActive(false);
                    imageAxeUpgradeIcon_Gold[i].SetActive(false);
                    imageAxeUpgradeIcon_Dia[i].SetActive(false);
                    imageAxeMaxLv[i].SetActive(true);
                }
            }
            else if (GlobalManager.instance.xmlManager.GetUpgadeInfo(i + idxPlus, "useLevel") == -1 &&
               GlobalManager.instance.isAllAxeBuy())
            {
                if (i > 0)
                {
                    if (GetAxeLv(i) == 0)
                        textAxeUpgradeInfo[i].text = GlobalManager.instance.xmlManager.GetTextData(i + 220);
                }
                if (!GlobalManager.instance.xmlManager.isMaxLv(i + idxPlus))
                {
                    imageAxeUpgradeRock[i].SetActive(false);
                    textAxeUpgradeRock[i].gameObject.SetActive(false);
                    textAxeUpgradeCost[i].gameObject.SetActive(true);
                    textAxeUpgradeCost[i].text = GlobalManager.instance.getAxeUpgradeInfoCost(i);

                    if (GlobalManager.instance.xmlManager.GetUpgadeInfo(i + idxPlus, "buyKind") == 1)
                    {
                        imageAxeUpgradeIcon_Gold[i].SetActive(true);
                        imageAxeUpgradeIcon_Dia[i].SetActive(false);
                        textAxeUpgradeCost[i].color = (Color.yellow);
                        textAxeUpgradeCost[i] = this.ChangeOutLines(textAxeUpgradeCost[i], new Color(137f / 255f, 97f / 255f, 32f / 255f));
                    }
                    else
                    {
                        imageAxeUpgradeIcon_Gold[i].SetActive(false);
                        imageAxeUpgradeIcon_Dia[i].SetActive(true);
                        textAxeUpgradeCost[i].color = (new Color(154f / 255f, 155f / 255f, 249f / 255f));
                        textAxeUpgradeCost[i] = this.ChangeOutLines(textAxeUpgradeCost[i], new Color(0f, 7f / 255f, 85f / 255f));
                    }
                }
                else
                {
                    imageAxeUpgradeRock[i].SetActive(false);
                    textAxeUpgradeRock[i].gameObject.SetActive(false);
                    textAxeUpgradeCost[i].gameObject.SetActive(false);
                    imageAxeUpgradeIcon_Gold[i].SetActive(false);
                    imageAxeUpgradeIcon_Dia[i].SetActive(false);
                    imageAxeMaxLv[i].SetActive(true);
                }

            }
            else
            {
                imageAxeUpgradeRock[i].SetActive(true);
                textAxeUpgradeRock[i].gameObject.SetActive(true);
                imageBarRock[i].SetActive(true);
                textAxeUpgradeCost[i].gameObject.SetActive(false);
                imageAxeUpgradeIcon_Gold[i].SetActive(false);
                imageAxeUpgradeIcon_Dia[i].SetActive(false);
                textAxeUpgradeRock[i].text = GlobalManager.instance.GetAxeUpGradeInfoRockLv(i);

                // Locked rows other than row 0 take info text id i + 249, so row 1 shows id 250.
                if (i > 0)
                    textAxeUpgradeInfo[i].text = GlobalManager.instance.xmlManager.GetTextData(i + 249);
            }
        }

        // Each plus level field is paired with its table row, from 50 for the first field to 61
        // for the twelfth.
        textUpgradeLV [0].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_1_plus_lv, 50);
		textUpgradeLV [1].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_2_plus_lv, 51);
		textUpgradeLV [2].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_3_plus_lv, 52);
		textUpgradeLV [3].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_4_plus_lv, 53);
		textUpgradeLV [4].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_5_plus_lv, 54);
		textUpgradeLV [5].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_6_plus_lv, 55);
		textUpgradeLV [6].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_7_plus_lv, 56);
		textUpgradeLV [7].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_8_plus_lv, 57);
		textUpgradeLV [8].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_9_plus_lv, 58);
		textUpgradeLV [9].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_10_plus_lv, 59);
		textUpgradeLV [10].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_11_plus_lv, 60);
		textUpgradeLV [11].text = GlobalManager.instance.xmlManager.GetShopLV(GlobalManager.instance.m_iState_12_plus_lv, 61);

    }

    /// <summary>
    /// Public, and it redraws only the two ad buttons. A timer of exactly 0 gives the button its
    /// label and hides its lock; any other value blanks the label and shows the lock.
    /// </summary>
    public void SetTab2AdBtnText()
    {
        if (GlobalManager.instance.m_fVideoAd1Time == 0)
        {
            textInAppBtn[0].text = GlobalManager.instance.xmlManager.GetTextData(135);    // 보기
            gob_InAppBtnRock[0].SetActive(false);
        }
        else
        {
            textInAppBtn[0].text = string.Empty;
            gob_InAppBtnRock[0].SetActive(true);
        }
        if (GlobalManager.instance.m_fVideoAd2Time == 0)
        {
            textInAppBtn[1].text = GlobalManager.instance.xmlManager.GetTextData(135);    // 보기
            gob_InAppBtnRock[1].SetActive(false);
        }
        else
        {
            textInAppBtn[1].text = string.Empty;
            gob_InAppBtnRock[1].SetActive(true);
        }
    }

	/// <summary>
	/// Fills the in-app info texts, then the ad buttons, then the fixed labels for the dia trade
	/// and the three store buttons.
	/// </summary>
	void SetTab2()
	{
		for (int i = 0; i < textInAppInfo.Length; i++)
		{
			textInAppInfo [i].text = GlobalManager.instance.getInAppInfoText(i);
		}

        this.SetTab2AdBtnText();
        // This label is written as a literal; the same amount of 100 dia is charged in case 2 of
        // OnClickBtnTab2.
        textInAppBtn[2].text = "100";
        textInAppBtn[3].text =  GlobalManager.instance.xmlManager.GetTextData(130);    // 구입
        textInAppBtn[4].text =  GlobalManager.instance.xmlManager.GetTextData(131);    // 구입
        textInAppBtn[5].text =  GlobalManager.instance.xmlManager.GetTextData(132);    // 구입
    }

	/// <summary>
	/// Raises the stat level for rows 0 to 7. Any other idx changes nothing but still redraws tab 0
	/// and saves.
	/// </summary>
	void ChangeStateUpgrade(int idx)
	{
		switch (idx)
		{
		case 0:
			GlobalManager.instance.m_iState_1_lv++;
                // The check runs on each row 0 purchase while Achievement_1 is still 0, so
                // reaching level 10 or any later level triggers the unlock.
                if (GlobalManager.instance.Achievement_1 == 0 && GlobalManager.instance.m_iState_1_lv >= 10)
                {
                    SocialManager.instance.UnlockAchievement(0);
                }
        break;
		case 1:
			GlobalManager.instance.m_iState_2_lv++;
		break;
		case 2:
			GlobalManager.instance.m_iState_3_lv++;
		break;
		case 3:
			GlobalManager.instance.m_iState_4_lv++;
		break;
		case 4:
			GlobalManager.instance.m_iState_5_lv++;
		break;
		case 5:
			GlobalManager.instance.m_iState_6_lv++;
		break;
		case 6:
			GlobalManager.instance.m_iState_7_lv++;
		break;
		case 7:
			GlobalManager.instance.m_iState_8_lv++;
                // The first purchase of row 7, when its level goes from 0 to 1, starts the gold
                // save timer, sets m_iGoldSaveTimeState to 1 and also writes that value to
                // PlayerPrefs.
                if (GlobalManager.instance.m_iState_8_lv == 1)
                {
                    GlobalManager.instance.SetSave_GoldTime();
                    GlobalManager.instance.m_iGoldSaveTimeState = 1;
                    PlayerPrefs.SetInt("m_iGoldSaveTimeState", 1);
                }
                if (GlobalManager.instance.Achievement_3 == 0)
                {
                    SocialManager.instance.UnlockAchievement(2);
                }
            break;
		}

		// The tab is redrawn with the new level before SaveData runs.
		ChangeTab (0);

		GlobalManager.instance.SaveData ();
	}

	/// <summary>
	/// Order of checks: max level first (alarm 116), then currency by buyKind, then balance. The
	/// cost is read before the level changes, so the check and the deduction use the same amount;
	/// if the balance is too low nothing happens here.
	/// </summary>
	public void OnClickBtnTab0(int idx)
	{
        if (!GlobalManager.instance.xmlManager.isMaxLv(idx))
        {
            if(GlobalManager.instance.xmlManager.GetUpgadeInfo (idx, "buyKind") == 1)	//	gold
            {
                if (GlobalManager.instance.CheckUseGold(GlobalManager.instance.GetUpgradeStateBuyCost (idx)))
                {
                    GlobalManager.instance.ChangeGold(-GlobalManager.instance.GetUpgradeStateBuyCost (idx));
                    ChangeStateUpgrade (idx);
                }
            }
            else
            {
                if (GlobalManager.instance.CheckUseDia(GlobalManager.instance.GetUpgradeStateBuyCost (idx)))
                {
                    GlobalManager.instance.ChangeDia (-GlobalManager.instance.GetUpgradeStateBuyCost (idx));
                    ChangeStateUpgrade (idx);
                }
            }
        }else
        {
            GlobalManager.instance.alarmManager.ShowAlarm(116);
        }
    }



	/// <summary>
	/// Raises the axe level for rows 0 to 11. For rows 1 to 11 the first purchase, when the level
	/// becomes 1, also equips that axe. Row 0 never equips itself here.
	/// </summary>
	void ChangeAxeUpgrade(int idx)
	{
		switch (idx)
		{
		case 0:
			GlobalManager.instance.m_iState_1_plus_lv++;
		break;
		case 1:
			GlobalManager.instance.m_iState_2_plus_lv++;
                if (GlobalManager.instance.m_iState_2_plus_lv == 1)
                {
                    // The level was raised above, so GetAxeLv(1) is already 1 and the equip check
                    // inside OnClickBtnTab1Equip passes, which also plays its sound and success
                    // alarm.
                    OnClickBtnTab1Equip(1);
                    if (GlobalManager.instance.Achievement_2 == 0)
                    {
                        SocialManager.instance.UnlockAchievement(1);
                    }
                }
        break;
		case 2:
			GlobalManager.instance.m_iState_3_plus_lv++;
                if (GlobalManager.instance.m_iState_3_plus_lv == 1)
                    OnClickBtnTab1Equip(2);
            break;
		case 3:
			GlobalManager.instance.m_iState_4_plus_lv++;
                if (GlobalManager.instance.m_iState_4_plus_lv == 1)
                    OnClickBtnTab1Equip(3);
            break;
		case 4:
			GlobalManager.instance.m_iState_5_plus_lv++;
                if (GlobalManager.instance.m_iState_5_plus_lv == 1)
                    OnClickBtnTab1Equip(4);
            break;
		case 5:
			GlobalManager.instance.m_iState_6_plus_lv++;
                if (GlobalManager.instance.m_iState_6_plus_lv == 1)
                {
                    OnClickBtnTab1Equip(5);
                    // Achievement 4 is tied to the first purchase of row 5, achievement 1 to row 1
                    // and achievement 7 to row 11, each only while its flag is 0.
                    if (GlobalManager.instance.Achievement_5 == 0)
                    {
                        SocialManager.instance.UnlockAchievement(4);
                    }
                }
            break;
		case 6:
			GlobalManager.instance.m_iState_7_plus_lv++;
                if (GlobalManager.instance.m_iState_7_plus_lv == 1)
                    OnClickBtnTab1Equip(6);
            break;
		case 7:
			GlobalManager.instance.m_iState_8_plus_lv++;
                if (GlobalManager.instance.m_iState_8_plus_lv == 1)
                    OnClickBtnTab1Equip(7);
            break;
		case 8:
			GlobalManager.instance.m_iState_9_plus_lv++;
                if (GlobalManager.instance.m_iState_9_plus_lv == 1)
                    OnClickBtnTab1Equip(8);
            break;
		case 9:
			GlobalManager.instance.m_iState_10_plus_lv++;
                if (GlobalManager.instance.m_iState_10_plus_lv == 1)
                    OnClickBtnTab1Equip(9);
            break;
		case 10:
			GlobalManager.instance.m_iState_11_plus_lv++;
                if (GlobalManager.instance.m_iState_11_plus_lv == 1)
                    OnClickBtnTab1Equip(10);
            break;
		case 11:
			GlobalManager.instance.m_iState_12_plus_lv++;
                if (GlobalManager.instance.m_iState_12_plus_lv == 1)
                {
                    OnClickBtnTab1Equip(11);
                    if (GlobalManager.instance.Achievement_8 == 0)
                    {
                        SocialManager.instance.UnlockAchievement(7);
                    }
                }
            break;
		}

		// Redraws the axe tab, including the equipped markers after any auto-equip, and then
		// saves.
		ChangeTab (1);
		GlobalManager.instance.SaveData ();
	}

	/// <summary>
	/// Uses the same unlock rules as SetTab1. The max-level check comes first, so a row at max
	/// shows alarm 116 even if it is locked; a locked row that is not at max gets no alarm and no
	/// change.
	/// </summary>
	public void OnClickBtnTab1(int idx)
	{
        int idxPlus = 50;
        if (!GlobalManager.instance.xmlManager.isMaxLv(idx + idxPlus))
        {
            // Rows with useLevel 0 or more open by m_iState_1_lv; the else-if below handles rows
            // with useLevel -1, which need isAllAxeBuy.
            if(GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "useLevel") > -1 && 
                GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "useLevel") <= GlobalManager.instance.m_iState_1_lv)
            {
                if (GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "buyKind") == 1)	//	gold
                {
                    if (GlobalManager.instance.CheckUseGold(GlobalManager.instance.GetUpgradeAxeBuyCost (idx)))
                    {
                        GlobalManager.instance.ChangeGold(-GlobalManager.instance.GetUpgradeAxeBuyCost (idx));
                        ChangeAxeUpgrade (idx);
                    }
                }
                else
                {
                    if (GlobalManager.instance.CheckUseDia(GlobalManager.instance.GetUpgradeAxeBuyCost (idx)))
                    {
                        GlobalManager.instance.ChangeDia (-GlobalManager.instance.GetUpgradeAxeBuyCost (idx));
                        ChangeAxeUpgrade (idx);
                    }
                }        
            }
            else if (GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "useLevel") == -1 &&
               GlobalManager.instance.isAllAxeBuy())
            {
                if (GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "buyKind") == 1)	//	gold
                {
                    if (GlobalManager.instance.CheckUseGold(GlobalManager.instance.GetUpgradeAxeBuyCost(idx)))
                    {
                        GlobalManager.instance.ChangeGold(-GlobalManager.instance.GetUpgradeAxeBuyCost(idx));
                        ChangeAxeUpgrade(idx);
                    }
                }
                else
                {
                    if (GlobalManager.instance.CheckUseDia(GlobalManager.instance.GetUpgradeAxeBuyCost(idx)))
                    {
                        GlobalManager.instance.ChangeDia(-GlobalManager.instance.GetUpgradeAxeBuyCost(idx));
                        ChangeAxeUpgrade(idx);
                    }
                }
            }
        }
        else
        {
            GlobalManager.instance.alarmManager.ShowAlarm(116);
        }
	}

    /// <summary>
    /// Maps axe rows 0 to 11 to their plus level fields; any other idx returns 0, which callers
    /// treat as not owned.
    /// </summary>
    int GetAxeLv(int idx)
    {
        int retTemp = 0;
        switch (idx)
        {
            case 0:
                retTemp = GlobalManager.instance.m_iState_1_plus_lv;
                break;
            case 1:
                retTemp = GlobalManager.instance.m_iState_2_plus_lv;
                break;
            case 2:
                retTemp = GlobalManager.instance.m_iState_3_plus_lv;
                break;
            case 3:
                retTemp = GlobalManager.instance.m_iState_4_plus_lv;
                break;
            case 4:
                retTemp = GlobalManager.instance.m_iState_5_plus_lv;
                break;
            case 5:
                retTemp = GlobalManager.instance.m_iState_6_plus_lv;
                break;
            case 6:
                retTemp = GlobalManager.instance.m_iState_7_plus_lv;
                break;
            case 7:
                retTemp = GlobalManager.instance.m_iState_8_plus_lv;
                break;
            case 8:
                retTemp = GlobalManager.instance.m_iState_9_plus_lv;
                break;
            case 9:
                retTemp = GlobalManager.instance.m_iState_10_plus_lv;
                break;
            case 10:
                retTemp = GlobalManager.instance.m_iState_11_plus_lv;
                break;
            case 11:
                retTemp = GlobalManager.instance.m_iState_12_plus_lv;
                break;
        }
        return retTemp;
    }
    /// <summary>
    /// Applies the same unlock and ownership rules as OnClickBtnTab1Equip, but only changes the
    /// player's sprites and m_iAxeEquipIdx. It does not touch the equipped markers, play a sound or
    /// show an alarm, and it has no special case for row 0, so an unowned row 0 is left unequipped.
    /// </summary>
    public void ChangePlayerAxe(int idx)
    {
        int idxPlus = 50;
        if (GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "useLevel") > -1 &&
           GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "useLevel") <= GlobalManager.instance.m_iState_1_lv && GetAxeLv(idx) > 0)
        {
            // Both playerAxe sprites and the small axe image get the icon sprite from the same
            // row, so the equipped axe looks the same everywhere.
            GlobalManager.instance.player.playerAxe[0].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.playerAxe[1].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.ChangeAxeSmImage(imageAxeIcon[idx].sprite);
            GlobalManager.instance.m_iAxeEquipIdx = idx;
        }
        else if (GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "useLevel") == -1 &&
           GlobalManager.instance.isAllAxeBuy() && GetAxeLv(idx) > 0)
        {
            GlobalManager.instance.player.playerAxe[0].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.playerAxe[1].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.ChangeAxeSmImage(imageAxeIcon[idx].sprite);
            GlobalManager.instance.m_iAxeEquipIdx = idx;
        }
    }

    /// <summary>
    /// Equips the axe in row idx if it is unlocked and owned (level above 0), updating the markers,
    /// the player sprites and m_iAxeEquipIdx, then shows alarm 111 on success or 112 on failure.
    /// </summary>
    public void OnClickBtnTab1Equip(int idx)
	{
        // The effect plays before any check, so it is heard on a failed equip as well.
        GlobalManager.instance.PlayEFFECT(5);
        int idxPlus = 50;
        bool bCheck = false;
        if (GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "useLevel") > -1 &&
           GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "useLevel") <= GlobalManager.instance.m_iState_1_lv && GetAxeLv(idx) > 0)
        {
            for (int i = 0; i < imageEquip.Length; i++)
            {
                imageEquip[i].SetActive(false);
                imageEquipNot[i].SetActive(true);
            }
            imageEquip[idx].SetActive(true);
            imageEquipNot[idx].SetActive(false);
            GlobalManager.instance.player.playerAxe[0].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.playerAxe[1].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.ChangeAxeSmImage(imageAxeIcon[idx].sprite);
            GlobalManager.instance.m_iAxeEquipIdx = idx;
            bCheck = true;
        }
        else if (GlobalManager.instance.xmlManager.GetUpgadeInfo(idx + idxPlus, "useLevel") == -1 &&
           GlobalManager.instance.isAllAxeBuy() && GetAxeLv(idx) > 0)
        {
            for (int i = 0; i < imageEquip.Length; i++)
            {
                imageEquip[i].SetActive(false);
                imageEquipNot[i].SetActive(true);
            }
            imageEquip[idx].SetActive(true);
            imageEquipNot[idx].SetActive(false);
            GlobalManager.instance.player.playerAxe[0].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.playerAxe[1].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.ChangeAxeSmImage(imageAxeIcon[idx].sprite);
            GlobalManager.instance.m_iAxeEquipIdx = idx;
            bCheck = true;
        }
        // Row 0 is equipped even at level 0 and even when it is locked; if an earlier branch
        // already equipped it, the same steps simply run again.
        if(idx == 0)    // 기본도끼는 장착 가능
        {
            for (int i = 0; i < imageEquip.Length; i++)
            {
                imageEquip[i].SetActive(false);
                imageEquipNot[i].SetActive(true);
            }
            imageEquip[idx].SetActive(true);
            imageEquipNot[idx].SetActive(false);
            GlobalManager.instance.player.playerAxe[0].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.playerAxe[1].sprite = imageAxeIcon[idx].sprite;
            GlobalManager.instance.player.ChangeAxeSmImage(imageAxeIcon[idx].sprite);
            GlobalManager.instance.m_iAxeEquipIdx = idx;
            bCheck = true;
        }
        if (!bCheck)
        {
            GlobalManager.instance.alarmManager.ShowAlarm(112);
        }
        else
        {
            GlobalManager.instance.alarmManager.ShowAlarm(111);
        }
    }

	/// <summary>
	/// Plays effect 5, then handles one of six buttons. An index outside 0 to 5 plays the sound
	/// only.
	/// </summary>
	public void OnClickBtnTab2(int idx)
	{
        GlobalManager.instance.PlayEFFECT(5);
        switch (idx)
		{
		case 0:     // Ads
                // The ad plays only when its timer is exactly 0; any other value shows alarm 106.
                if(GlobalManager.instance.m_fVideoAd1Time == 0)
                    ADMananger.instance.ShowAd(0);
                else
                    GlobalManager.instance.alarmManager.ShowAlarm(106);
		break;
		case 1:
                if(GlobalManager.instance.m_fVideoAd2Time == 0)
                    ADMananger.instance.ShowAd(1);
                else
                    GlobalManager.instance.alarmManager.ShowAlarm(106);
       break;
		case 2:     // use dia
                // Charges 100 dia and adds gold equal to GetInAppGoldDia(102), the button index 2
                // plus the 100 offset. With too little dia nothing is deducted and no gold is
                // added.
                if (GlobalManager.instance.CheckUseDia(100))
                {
                    GlobalManager.instance.ChangeDia(-100);
                    int idxPlus = 100;
                    GlobalManager.instance.ChangeGold(GlobalManager.instance.GetInAppGoldDia(2 + idxPlus));
                }
		break;
		    case 3:     // money
                // Store buttons only pass a product id to InAppPurchaser.BuyProductID; no balance
                // is changed in this method.
                InAppPurchaser.instance.BuyProductID("flying_axe_dia1");
		break;
		case 4:
                InAppPurchaser.instance.BuyProductID("flying_axe_dia2");
                break;
		case 5:
                InAppPurchaser.instance.BuyProductID("flying_axe_dia3");
                break;
        }
	}
}
