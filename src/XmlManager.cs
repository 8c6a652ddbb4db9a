/*
 * Loads the game's data tables from XML text assets once in Awake and answers lookups by row index
 * and child element name. The stage, boss, monster and upgrade tables are read from
 * root/data/select rows. The text table is read from root/string/text rows, using the Korean file
 * when the system language is Korean and the English file otherwise. Typed getters parse the inner
 * text of the chosen element. Upgrade helpers combine the default, increment and maxLevel columns
 * into stat values and costs with geometric or linear formulas.
 */
using System.Globalization;
using System.Xml;
using UnityEngine;

public class XmlManager : MonoBehaviour
{

    /// <summary>
    /// Each asset must hold XML with the row paths that Awake selects.
    /// </summary>
    public TextAsset xmlStageInfo;
    public TextAsset xmlBossInfo;
    public TextAsset xmlMonsterInfo;
    public TextAsset xmlUpgradeInfo;

    public TextAsset xmlTextKo;
    public TextAsset xmlTextEn;

    /// <summary>
    /// Node lists are filled in Awake, and every lookup indexes into them, so no getter works
    /// before Awake has run.
    /// </summary>
    private XmlNodeList xmlStageInfoDataList;
    private XmlNodeList xmlBossInfoDataList;
    private XmlNodeList xmlMonsterInfoDataList;
    private XmlNodeList xmlUpgradeInfoDataList;
    private XmlNodeList xmlxmlTextDataList;

    void Awake()
    {
        xmlStageInfoDataList = loadXml(xmlStageInfo).SelectNodes("root/data/select");
        xmlBossInfoDataList = loadXml(xmlBossInfo).SelectNodes("root/data/select");
        xmlMonsterInfoDataList = loadXml(xmlMonsterInfo).SelectNodes("root/data/select");
        xmlUpgradeInfoDataList = loadXml(xmlUpgradeInfo).SelectNodes("root/data/select");
        // The text file is chosen from the device's system language here, not from GlobalManager's
        // language setting.
        string lang = Application.systemLanguage.ToString();

        //한글이라면 default
        if(lang.Equals("Korean"))
        {
            xmlxmlTextDataList = loadXml(xmlTextKo).SelectNodes("root/string/text");
        }
        //영어라면
        else
        {
            xmlxmlTextDataList = loadXml(xmlTextEn).SelectNodes("root/string/text");
        }
        
    }

    /// <summary>
    /// Method that loads the given TextAsset. It returns XmlDocument to create XmlNodeList.
    /// </summary>
    public XmlDocument loadXml(TextAsset textAsset)
    {
        //XML문서를 읽어들임
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, the parser does not fetch external entities or DTDs that the XML
        // refers to.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml("" + textAsset);
        return xmlDoc;
    }

    //=============================메소드

    public int GetValueInt(XmlNodeList xmlNodeList, int idx, string valueKind)
    {
        int valueInt = 0;
        // A missing row or element makes this line throw, and int.Parse throws on text that is not
        // an integer.
        string valueStr = xmlNodeList[idx].SelectSingleNode(valueKind).InnerText;
        valueInt = int.Parse(valueStr);
        return valueInt;
    }

    public float GetValueFloat(XmlNodeList xmlNodeList, int idx, string valueKind)
    {
        float valueFloat = 0.0f;
        string valueStr = xmlNodeList[idx].SelectSingleNode(valueKind).InnerText;
        // Invariant culture keeps the dot as the decimal separator on any device locale, so "1.5"
        // always parses as 1.5.
        valueFloat = float.Parse(valueStr, CultureInfo.InvariantCulture);
        return valueFloat;
    }

    public double GetValueDouble(XmlNodeList xmlNodeList, int idx, string valueKind)
    {
        double valueDouble = 0.0;
        string valueStr = xmlNodeList[idx].SelectSingleNode(valueKind).InnerText;
        // Same lookup as GetValueFloat, parsed at double precision with the invariant culture.
        valueDouble = double.Parse(valueStr, CultureInfo.InvariantCulture);
        return valueDouble;
    }

    public string GetValueText(XmlNodeList xmlNodeList, int idx, string kind)
    {
        string strXml = xmlNodeList[idx].SelectSingleNode(kind).InnerText;
        // Square brackets become angle brackets, so stored text like [b]x[/b] comes out as
        // <b>x</b>.
        strXml = strXml.Replace("[", "<");
        strXml = strXml.Replace("]", ">");
        return strXml;
    }

    //============================Stage
    public int GetStageInfo(int idx, string valueKind)
    {
        int valueInt = 0;
        valueInt = GetValueInt(xmlStageInfoDataList, idx, valueKind);
        return valueInt;
    }

    //배틀정보
    public int[] GetStageInfoMonsterKind(int idx)
    {
        // monsterNumber holds a comma list such as "1,2,5", which becomes {1, 2, 5}; a trailing
        // comma leaves an empty piece that makes int.Parse throw.
        string strTemp = GetValueText(xmlStageInfoDataList, idx, "monsterNumber");
        string[] tempArray = strTemp.Split(',');
        int len = tempArray.Length;

        int[] resultNumberArr = new int[len];

        for (int i = 0; i < len; i++)
        {
            resultNumberArr[i] = int.Parse(tempArray[i]);
        }
        return resultNumberArr;
    }

    //============================Boss
    //보스 가져오기
    public int GetBossInfo(int idx, string valueKind)
    {
        int valueInt = 0;
        valueInt = GetValueInt(xmlBossInfoDataList, idx, valueKind);
        return valueInt;
    }

    //float형 보스 가져오기
    public float GetBossInfoF(int idx, string valueKind)
    {
        float valueInt = 0;
        valueInt = GetValueFloat(xmlBossInfoDataList, idx, valueKind);
        return valueInt;
    }

    //============================Monster
    //몬스터 가져오기
    public int GetMonsterInfo(int idx, string valueKind)
    {
        int valueInt = 0;
        valueInt = GetValueInt(xmlMonsterInfoDataList, idx, valueKind);
        return valueInt;
    }

    //float형 몬스터 가져오기
    public float GetMonsterInfoF(int idx, string valueKind)
    {
        float valueInt = 0;
        valueInt = GetValueFloat(xmlMonsterInfoDataList, idx, valueKind);
        return valueInt;
    }

    //============================업글정보
    //스탯 업글 정보
    public int GetUpgadeInfo(int idx, string valueKind)
    {
        int valueInt = 0;
        valueInt = GetValueInt(xmlUpgradeInfoDataList, idx, valueKind);
        return valueInt;
    }

    //float형  스탯 업글 정보
    public float GetUpgradeInfoF(int idx, string valueKind)
    {
        float valueInt = 0;
        valueInt = GetValueFloat(xmlUpgradeInfoDataList, idx, valueKind);
        return valueInt;
    }

    //스탯들의 공격력 및 체력회복력 등의 값 (레벨foat로 적어야해)
    public float GetUpdradeInfoFStates(int idx, int lv)
    {
        float result = 0;
        float Xdefault = GetUpgradeInfoF(idx, "default");
        float increment = GetUpgradeInfoF(idx, "increment");

        float fMaxLv = GetUpgradeInfoF(idx, "maxLevel");
        float fLv = lv;
        // The level is capped at the row's maxLevel before either formula uses it.
        if (fLv > fMaxLv)
        {
            fLv = fMaxLv;
        }

        //등비수열 결과값
        if (idx == (int)SHOP_CODE.STATE_1 || idx == (int)SHOP_CODE.STATE_4 || idx == (int)SHOP_CODE.STATE_8)
        {
            // For STATE_1, STATE_4 and STATE_8 the result is the geometric sum default ×
            // (increment^lv − 1) / (increment − 1), rounded. For example, default 10, increment 2
            // and level 3 give 10 × 7 / 1 = 70. An increment of 1 gives 0/0, which is NaN in
            // float.
            result = Xdefault * (Mathf.Pow(increment, fLv) - 1) / (increment - 1);
            result = Mathf.Round(result);
        }
        else
        {
            // Other rows grow linearly: default 5, increment 0.5 and level 4 give 7.
            result = Xdefault + increment * fLv;
        }
        return result;
    }

    //유존시간 값
    public float GetUpdradeInfoFStates_Minus(int idx, int lv)
    {
        float result = 0;
        float Xdefault = GetUpgradeInfoF(idx, "default");
        float increment = GetUpgradeInfoF(idx, "increment");

        float fMaxLv = GetUpgradeInfoF(idx, "maxLevel");
        float fLv = lv;
        if (fLv > fMaxLv)
        {
            fLv = fMaxLv;
        }

        // The value falls with each level: default 10, increment 0.5 and level 6 give 7.
        result = Xdefault - increment * fLv;
        return result;
    }

    //다이아 레벨 업 필요 비용
    public float GetUpdradeInfoF_Base_BuyCost(int idx, int lv)
    {
        float result = 0;
        float Xdefault = GetUpgradeInfoF(idx, "buyDefault");
        float increment = GetUpgradeInfoF(idx, "buyIncrement");
        float fMaxLv = GetUpgradeInfoF(idx, "maxLevel");

        //얼마 붙이냐 더하나 곱하나
        int kind = GetUpgadeInfo(idx, "buyKind");
        float fLv = lv;

        // Unlike the stat helpers, this cap applies only when maxLevel is above 0, so a row with
        // maxLevel 0 or less has an uncapped cost.
        if (fMaxLv > 0 && fLv > fMaxLv)
        {
            fLv = fMaxLv;
        }

        //상점
        if (idx < 50)
        {
            // Rows below 50 pick their formula by buyKind; any buyKind other than 1 or 2 leaves
            // the cost at 0.
            switch (kind)
            {
                //공식(a*([r의Xn제곱]-1))/(r-1) = 1~n까지 그때마다 올려갈 레벨 가격
                case 1:
                    result = Xdefault * (Mathf.Pow(increment, fLv) - 1) / (increment - 1);
                    break;
                //기본값 + (증가값 + 레벨)
                case 2:
                    // For example, buyDefault 100, buyIncrement 20 and level 3 give 100 + 23 =
                    // 123.
                    result = Xdefault + (increment + fLv);
                    break;
            }
        }
        //스탯업
        else
        {
            // Rows 50 and above use the geometric form. For rows above 50 at level 1, the table's
            // buyPrice replaces it; row 50 keeps the formula at level 1.
            result = Xdefault * (Mathf.Pow(increment, fLv) - 1) / (increment - 1);

            //1레벨 업그레이드는 기본가 입력돼면
            if(idx > 50 && fLv == 1)
                result = GetUpgradeInfoF(idx, "buyPrice");
        }

        return result;
    }

    //돈 레벨 업 필요 비용
    public float GetUpdradeInfoF_Base_BuyCostInApp(int idx, int lv)
    {
        float result = 0;
        float Xdefault = GetUpgradeInfoF(idx, "default");
        float increment = GetUpgradeInfoF(idx, "increment");

        // Uses the default and increment columns rather than the buy columns, with no maxLevel
        // cap. Default 100, increment 1.5 and level 2 give 100 × 1.25 / 0.5 = 250.
        float fLv = lv;

        //공식(a*([r의Xn제곱]-1))/(r-1) = 1~n까지 그때마다 올려갈 레벨 가격
        result = Xdefault * (Mathf.Pow(increment, fLv) - 1) / (increment - 1);
        return result;
    }

    //============================텍스트
    public string GetTextData(int idx)
    {
        string result = string.Empty;
        // Rows are read by position, so the numbers callers pass (108, 114, 300 and so on) are
        // positions in the loaded text file, and both language files must keep the same order.
        result = GetValueText(xmlxmlTextDataList, idx, "value");

        return result;
    }

    //상점 레벨 텍스트
    public string GetShopLV(int lv, int idx)
    {
        string result = string.Empty;
        bool isMaxLevel = false;
        //스탯 정보

        //최대치 확인
        if (lv >= GetUpgadeInfo(idx, "maxLevel"))
        {
            isMaxLevel = true;
        }
        //아직 다 못올림
        if (!isMaxLevel)
        {
            // Row 142 is a template whose %d is replaced by the level; row 143 is used instead
            // once lv reaches maxLevel.
            result = GetTextData(142);
            result = result.Replace("%d", lv.ToString());
        }
        //다올림
        else
        {
            result = GetTextData(143);
        }
        return result;
    }

    //최대치 올린 상태?
    public bool isMaxLv(int idx)
    {
        bool result = false;
        int maxLv = 0;
        // Puts the saved GlobalManager level for the shop row into maxLv. Any other idx leaves 0,
        // which counts as maxed only when that row's maxLevel is 0 or less.
        switch (idx)
        {
            case (int)SHOP_CODE.STATE_1:
                maxLv = GlobalManager.instance.m_iState_1_lv;
                break;
            case (int)SHOP_CODE.STATE_2:
                maxLv = GlobalManager.instance.m_iState_2_lv;
                break;
            case (int)SHOP_CODE.STATE_3:
                maxLv = GlobalManager.instance.m_iState_3_lv;
                break;
            case (int)SHOP_CODE.STATE_4:
                maxLv = GlobalManager.instance.m_iState_4_lv;
                break;
            case (int)SHOP_CODE.STATE_5:
                maxLv = GlobalManager.instance.m_iState_5_lv;
                break;
            case (int)SHOP_CODE.STATE_6:
                maxLv = GlobalManager.instance.m_iState_6_lv;
                break;
            case (int)SHOP_CODE.STATE_7:
                maxLv = GlobalManager.instance.m_iState_7_lv;
                break;
            case (int)SHOP_CODE.STATE_8:
                maxLv = GlobalManager.instance.m_iState_8_lv;
                break;
            case (int)SHOP_CODE.STATE_1_PLUS:
                maxLv = GlobalManager.instance.m_iState_1_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_2_PLUS:
                maxLv = GlobalManager.instance.m_iState_2_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_3_PLUS:
                maxLv = GlobalManager.instance.m_iState_3_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_4_PLUS:
                maxLv = GlobalManager.instance.m_iState_4_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_5_PLUS:
                maxLv = GlobalManager.instance.m_iState_5_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_6_PLUS:
                maxLv = GlobalManager.instance.m_iState_6_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_7_PLUS:
                maxLv = GlobalManager.instance.m_iState_7_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_8_PLUS:
                maxLv = GlobalManager.instance.m_iState_8_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_9_PLUS:
                maxLv = GlobalManager.instance.m_iState_9_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_10_PLUS:
                maxLv = GlobalManager.instance.m_iState_10_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_11_PLUS:
                maxLv = GlobalManager.instance.m_iState_11_plus_lv;
                break;
            case (int)SHOP_CODE.STATE_12_PLUS:
                maxLv = GlobalManager.instance.m_iState_12_plus_lv;
                break;
        }

        //최대치 확인
        if (maxLv >= GetUpgadeInfo(idx, "maxLevel"))
        {
            result = true;
        }

        return result;
    }
}

/// <summary>
/// Upgrade rows of the upgrade table: stats 0-7, axes 50-61.
/// </summary>
public enum SHOP_CODE
{
    /// <summary>
    /// Values are row positions in the upgrade table. No members fall between 8 and 49, and the
    /// 50-and-above branch of GetUpdradeInfoF_Base_BuyCost covers the _PLUS rows.
    /// </summary>
    STATE_1 = 0,
    STATE_2,
    STATE_3,
    STATE_4,
    STATE_5,
    STATE_6,
    STATE_7,
    STATE_8,

    /// <summary>
    /// Numbering restarts at 50, so STATE_12_PLUS is 61.
    /// </summary>
    STATE_1_PLUS = 50,
    STATE_2_PLUS,
    STATE_3_PLUS,
    STATE_4_PLUS,
    STATE_5_PLUS,
    STATE_6_PLUS,
    STATE_7_PLUS,
    STATE_8_PLUS,
    STATE_9_PLUS,
    STATE_10_PLUS,
    STATE_11_PLUS,
    STATE_12_PLUS,
}
