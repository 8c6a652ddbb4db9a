/*
 * Keeps the game's progress, currencies, upgrade levels and sound in one object that survives
 * scene loads, and turns those levels into combat and gold values. The instance getter builds the
 * object from a Resources prefab when none exists. Awake then loads PlayerPrefs, applies the saved
 * mute flags and starts the music. SetStates converts each saved upgrade level into a float stat
 * through xmlManager, and the Get* methods combine the base stats with the "plus" stats into
 * damage, critical chance, MP and gold. SaveData writes every persisted field and runs before
 * scene changes and stage advances. The offline gold reward compares a stored UTC timestamp with
 * the current time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Text;
using System.Globalization;


public class GlobalManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for the singleton. Awake sets it on the first manager that wakes, or the
    /// instance getter sets it after creating one from the prefab.
    /// </summary>
    private static GlobalManager _instance;
    public static GlobalManager instance
    {
        get
        {
            // Unity's bool conversion on an Object is false for destroyed objects as well as null,
            // so a destroyed manager is replaced by a new one here.
            if( !_instance)
            {
                // If the prefab is active, its Awake runs during Instantiate and already assigns
                // _instance because it is still null. The next line assigns the same component
                // again either way.
                GameObject gm = Instantiate(Resources.Load("Prefabs/GlobalManager") as GameObject) as GameObject;
                _instance = gm.GetComponent<GlobalManager>();
            }

            return _instance;
        }
       
    }

    /// <summary>
    /// Most stage, stat and currency methods below call into these two references, so both must be
    /// set before SetStates, SetRequiredMonster, ChangeGold or any text builder runs.
    /// </summary>
    public Player player;
    public XmlManager xmlManager;


    /// <summary>
    /// Value that SetInitHp copies back into m_iHp. Nothing in this class changes it.
    /// </summary>
    private int m_iBaseHp = 3;
    [HideInInspector]
    public int m_iHp = 3;

    [HideInInspector]
    public int m_iMp = 50;
    /// <summary>
    /// SetInitMp recomputes m_iMpBase and m_iMpHalf from GetMpMax. Until then these initial values
    /// stand.
    /// </summary>
    [HideInInspector]
    public int m_iMpBase = 50;
    [HideInInspector]
    public int m_iMpHalf = 25;

    //스몰도끼 5개
    [HideInInspector]
    public int m_iAxe_cnt_max = 50;
    /// <summary>
    /// SetStates overwrites m_iAxe_cnt_max from FState_3 and m_iGoldAxe_cnt_max from FState_6, so
    /// the initial 50 and 500 only hold until the first SetStates call.
    /// </summary>
    [HideInInspector]
    public int m_iAxe_cnt = 0;
    [HideInInspector]
    public int m_iGoldAxe_cnt_max = 500;
    [HideInInspector]
    public int m_iGoldAxe_cnt = 0;
    //몬스터가 나온다.
    [HideInInspector]
    public float m_fIntervalSec = 8;


    /// <summary>
    /// Kills counted in the current stage. SetRequiredMonster resets it to 0, and AddDieMonsterCnt
    /// compares it against monsterAppearance.
    /// </summary>
    [HideInInspector]
    public int m_iDieMonsterCnt = 0;
    /// <summary>
    /// Kill count that ends a stage. SetRequiredMonster replaces the default 15 with the
    /// "monsterAppearance" value of the current stage row.
    /// </summary>
    private int monsterAppearance = 15;
    [HideInInspector]
    public int[] m_iMonsterKind;
    [HideInInspector]
    public int m_iOnectCreateMonsterCountMax = 0;
    [HideInInspector]
    public int m_iBossKind = 1;

    /// <summary>
    /// Stage number starting at 1. Every XML stage lookup uses m_iStage - 1 as the row, so stage 1
    /// reads row 0.
    /// </summary>
    public int m_iStage = 1;
    /// <summary>
    /// While this is nonzero, AddDieMonsterCnt does not count kills, so a stage cannot advance by
    /// kill count.
    /// </summary>
    [HideInInspector]
    public int m_iBossOn_State = 0;
    [HideInInspector]
    public int m_iBossAppear_mon = 0;
    
    //특정 필요속성 - 업그레이드 하고 수치 최종 그대로 기억해둠.
    //플레이어왼쪽 터치시 돌아가는속도
    private float m_fState_1; 
    //도끼 돌아가는 시간.
    private float m_fState_2; 
    //스몰도끼 돌아가는 스피드
    private float m_fState_3; 
    //골드도끼맥스개수
    private float m_fState_4;
    //골드스몰도끼 돌아가는 속도 
    private float m_fState_5;
    //골드도끼맥스개수
    private float m_fState_6;
    //MP맥스
    private float m_fState_7;
    //MP증가
    private float m_fState_8;

    //특정 추가 속성 (즉각반영)
    private float m_fState_1_plus;
    private float m_fState_2_plus;
    private float m_fState_3_plus;
    private float m_fState_4_plus;
    private float m_fState_5_plus;
    private float m_fState_6_plus;
    private float m_fState_7_plus;
    private float m_fState_8_plus;
    private float m_fState_9_plus;
    private float m_fState_10_plus;

    private float m_fState_11_plus;
    private float m_fState_12_plus;

    /// <summary>
    /// The FState_n properties are plain pass-throughs to the private fields. SetStates fills all
    /// of them from the upgrade table for the current levels, and the getters further down read
    /// them.
    /// </summary>
    public float FState_1{
        get{
            return m_fState_1;
        }
        set{
            m_fState_1 = value;
        }
    }
    public float FState_2{
        get{
            return m_fState_2;
        }
        set{
            m_fState_2 = value;
        }
    }
    public float FState_3{
        get{
            return m_fState_3;
        }
        set{
            m_fState_3 = value;
        }
    }
    public float FState_4{
        get{
            return m_fState_4;
        }
        set{
            m_fState_4 = value;
        }
    }
    public float FState_5{
        get{
            return m_fState_5;
        }
        set{
            m_fState_5 = value;
        }
    }
    public float FState_6{
        get{
            return m_fState_6;
        }
        set{
            m_fState_6 = value;
        }
    }
    public float FState_7{
        get{
            return m_fState_7;
        }
        set{
            m_fState_7 = value;
        }
    }
    public float FState_8{
        get{
            return m_fState_8;
        }
        set{
            m_fState_8 = value;
        }
    }
    
    /// <summary>
    /// The *_plus properties hold values from upgrade table ids 50 to 61. They are read directly by
    /// the getters, such as critical chance from FState_2_plus and MP bonus from FState_3_plus.
    /// </summary>
    public float FState_1_plus{
        get{
            return m_fState_1_plus;
        }
        set{
            m_fState_1_plus = value;
        }
    }
    
    public float FState_2_plus{
        get{
            return m_fState_2_plus;
        }
        set{
            m_fState_2_plus = value;
        }
    }
    public float FState_3_plus{
        get{
            return m_fState_3_plus;
        }
        set{
            m_fState_3_plus = value;
        }
    }
    public float FState_4_plus{
        get{
            return m_fState_4_plus;
        }
        set{
            m_fState_4_plus = value;
        }
    }
    public float FState_5_plus{
        get{
            return m_fState_5_plus;
        }
        set{
            m_fState_5_plus = value;
        }
    }
    public float FState_6_plus{
        get{
            return m_fState_6_plus;
        }
        set{
            m_fState_6_plus = value;
        }
    }
    public float FState_7_plus{
        get{
            return m_fState_7_plus;
        }
        set{
            m_fState_7_plus = value;
        }
    }
    public float FState_8_plus{
        get{
            return m_fState_8_plus;
        }
        set{
            m_fState_8_plus = value;
        }
    }
    public float FState_9_plus{
        get{
            return m_fState_9_plus;
        }
        set{
            m_fState_9_plus = value;
        }
    }
    public float FState_10_plus{
        get{
            return m_fState_10_plus;
        }
        set{
            m_fState_10_plus = value;
        }
    }
    public float FState_11_plus{
        get{
            return m_fState_11_plus;
        }
        set{
            m_fState_11_plus = value;
        }
    }
    public float FState_12_plus{
        get{
            return m_fState_12_plus;
        }
        set{
            m_fState_12_plus = value;
        }
    }

    /// <summary>
    /// Currencies are doubles. ChangeGold and ChangeDia clamp them at 0, and SaveData stores them
    /// as invariant-culture strings.
    /// </summary>
    public double m_dDiamond = 0;
    public double m_dGold = 0;
    /// <summary>
    /// Persisted by SaveData. SetLastBossStage, SetLastBossState and GetLastBossStage are the only
    /// accessors.
    /// </summary>
    int m_iLastBossStage = 0;

    public int m_iTutorial = 0;
    [HideInInspector]
    public int m_iSoundMuteBGM = 0;
    [HideInInspector]
    public int m_iSoundMuteEFFECT = 0;
    [HideInInspector]
    public int m_iAxeEquipIdx = 0;

    /// <summary>
    /// Level of each base upgrade, used as the row into the upgrade table. LoadData defaults levels
    /// 1 and 4 to 1 and the rest to 0. Cost and preview text look up level + 1.
    /// </summary>
    [HideInInspector]
    public int m_iState_1_lv = 0;
    [HideInInspector]
    public int m_iState_2_lv = 0;
    [HideInInspector]
    public int m_iState_3_lv = 0;
    [HideInInspector]
    public int m_iState_4_lv = 0;
    [HideInInspector]
    public int m_iState_5_lv = 0;
    [HideInInspector]
    public int m_iState_6_lv = 0;
    [HideInInspector]
    public int m_iState_7_lv = 0;
    [HideInInspector]
    public int m_iState_8_lv = 0;
    /// <summary>
    /// Levels of the twelve plus upgrades, looked up in table ids 50 to 61. isAllAxeBuy tests
    /// whether the first eleven are above 0.
    /// </summary>
    [HideInInspector]
    public int m_iState_1_plus_lv = 0;
    [HideInInspector]
    public int m_iState_2_plus_lv = 0;
    [HideInInspector]
    public int m_iState_3_plus_lv = 0;
    [HideInInspector]
    public int m_iState_4_plus_lv = 0;
    [HideInInspector]
    public int m_iState_5_plus_lv = 0;
    [HideInInspector]
    public int m_iState_6_plus_lv = 0;
    [HideInInspector]
    public int m_iState_7_plus_lv = 0;
    [HideInInspector]
    public int m_iState_8_plus_lv = 0;
    [HideInInspector]
    public int m_iState_9_plus_lv = 0;
    [HideInInspector]
    public int m_iState_10_plus_lv = 0;
    [HideInInspector]
    public int m_iState_11_plus_lv = 0;
    [HideInInspector]
    public int m_iState_12_plus_lv = 0;

    /// <summary>
    /// Plain persisted counters. SaveData and LoadData round-trip each one under a key equal to its
    /// field name.
    /// </summary>
    [HideInInspector]
    public int Achievement_1 = 0;
    [HideInInspector]
    public int Achievement_2 = 0;
    [HideInInspector]
    public int Achievement_3 = 0;
    [HideInInspector]
    public int Achievement_4 = 0;
    [HideInInspector]
    public int Achievement_5 = 0;
    [HideInInspector]
    public int Achievement_6 = 0;
    [HideInInspector]
    public int Achievement_7 = 0;
    [HideInInspector]
    public int Achievement_8 = 0;
    [HideInInspector]
    public int Achievement_9 = 0;
    [HideInInspector]
    public int Achievement_10 = 0;

    [HideInInspector]
    public int m_iKill_Normal_Cnt = 0;
    [HideInInspector]
    public int m_iKill_Boss_Cnt = 0;

    public AlarmManager alarmManager;

    /// <summary>
    /// asBGM plays one looping track chosen by PlayBGM. asEFFECT plays overlapping one-shots from
    /// EFFECT.
    /// </summary>
    public AudioSource asBGM ; // 배경음
    public AudioSource asEFFECT ; // 효과음
    public AudioClip[] BGM;
    public AudioClip[] EFFECT;


    /// <summary>
    /// Shared buffer for every text builder below. Each builder first sets Length to 0 and returns
    /// sb.ToString(), a new string, so a later reuse does not alter strings already returned.
    /// </summary>
    StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Awake overwrites this with the name of Application.systemLanguage, such as "Korean" or
    /// "English".
    /// </summary>
    public string lang = "Korean";

    /// <summary>
    /// m_sTimeGoldSave is the persisted timestamp that SetSave_GoldTime moves forward during play.
    /// m_sTimeGoldSaveLoad is the value read at launch, and only it feeds the offline reward, so
    /// that reward does not shift while the game runs.
    /// </summary>
    [HideInInspector]
    public string m_sTimeGoldSave = string.Empty;
    [HideInInspector]
    public string m_sTimeGoldSaveLoad = string.Empty;
    /// <summary>
    /// 1 once the offline reward has been claimed in this launch. LoadData resets it to 0, so the
    /// reward can be claimed at most once per launch.
    /// </summary>
    [HideInInspector]
    public int m_iGoldSaveTimeState = 0;

    /// <summary>
    /// Countdowns in seconds. Update lowers them each frame and holds them at 0 once they run out.
    /// </summary>
    [HideInInspector]
    public float m_fVideoAd1Time = 0;
    [HideInInspector]
    public float m_fVideoAd2Time =0;

    /// <summary>
    /// Timer and flag for the temporary stop. SetStop starts it, and Update clears isStop once
    /// m_fStopTime reaches 5 seconds.
    /// </summary>
    float m_fStopTime = 0f;
    bool isStop = false;
    public bool CheckStop()
    {
        return isStop;
    }
    /// <summary>
    /// Calling this while already stopped restarts the 5-second timer from 0. It shows the
    /// INAPP_2_CALL alarm each time.
    /// </summary>
    public void SetStop()
    {
        isStop = true;
        m_fStopTime = 0;
        
        alarmManager.ShowAlarm((int)ALARM.INAPP_2_CALL);
    }

    /// <summary>
    /// LoadData must run before the mute flags are applied and before PlayBGM, because both depend
    /// on the loaded values. asBGM, asEFFECT and a non-empty BGM array must be assigned on the
    /// prefab.
    /// </summary>
    void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }

        DontDestroyOnLoad(gameObject);

        this.lang = Application.systemLanguage.ToString();
       
        LoadData();
        // A saved 0 means the sound is audible and any other value means muted.
        if(m_iSoundMuteBGM == 0 )
            SetMuteBGM(false);
        else
            SetMuteBGM(true);

        if(m_iSoundMuteEFFECT == 0 )
             SetMuteEffect(false);
        else
            SetMuteEffect(true);

      
        PlayBGM();
        // The height is computed as width * 16 / 9 with the multiply first, so integer division
        // truncates only once. For example, width 1000 gives 16000 / 9 = 1777, while dividing
        // first would give 111 * 16 = 1776. The last argument false requests windowed mode.
        Screen.SetResolution(Screen.width,Screen.width*16 / 9, false);

        // Keeps the device screen from dimming or locking while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    
    void Update () {
        
        if(isStop) 
        {
            // The timer only grows while below 5, so the frame after it reaches 5 clears isStop.
            // The stop therefore lasts a little more than 5 seconds.
            if(m_fStopTime < 5.0f)
            {
                m_fStopTime += Time.deltaTime;
            }
            else
            {
                isStop = false;
            }
        }

        // A frame can push the value below 0, for example 0.01 left minus a 0.016 deltaTime gives
        // -0.006. The else branch snaps it to 0 on the next frame.
        if(m_fVideoAd1Time > 0)
        {
            m_fVideoAd1Time = m_fVideoAd1Time - Time.deltaTime;
        }
        else
        {
            m_fVideoAd1Time = 0;
        }

        if(m_fVideoAd2Time > 0)
        {
            m_fVideoAd2Time = m_fVideoAd2Time - Time.deltaTime;
        }
        else
        {
            m_fVideoAd2Time = 0;
        }
         
	}

    
    /// <summary>
    /// Saves before loading so progress reaches PlayerPrefs first. This object itself survives the
    /// load through DontDestroyOnLoad.
    /// </summary>
    public void ChangeScene(string sceneName)
    {
       
        SaveData();
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Every key equals its field name and must match the key used in LoadData, or a value will
    /// silently fall back to its default when read.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("m_iStage", m_iStage);
        PlayerPrefs.SetInt("m_iLastBossStage", m_iLastBossStage);
        // Gold and diamonds are stored as strings because PlayerPrefs only holds int, float and
        // string, and a float would lose precision on large doubles. LoadData parses them back
        // with double.Parse, both in the invariant culture.
        PlayerPrefs.SetString("m_dDiamond", m_dDiamond.ToString(CultureInfo.InvariantCulture)); //Diamond
        PlayerPrefs.SetString("m_dGold", m_dGold.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("m_iTutorial", m_iTutorial); //m_iTutorial

        PlayerPrefs.SetInt("m_iSoundMuteBGM", m_iSoundMuteBGM);
        PlayerPrefs.SetInt("m_iSoundMuteEFFECT", m_iSoundMuteEFFECT);
        PlayerPrefs.SetInt("m_iAxeEquipIdx", m_iAxeEquipIdx);

        PlayerPrefs.SetInt("m_iState_1_lv", m_iState_1_lv);
        PlayerPrefs.SetInt("m_iState_2_lv", m_iState_2_lv);
        PlayerPrefs.SetInt("m_iState_3_lv", m_iState_3_lv);
        PlayerPrefs.SetInt("m_iState_4_lv", m_iState_4_lv);
        PlayerPrefs.SetInt("m_iState_5_lv", m_iState_5_lv);
        PlayerPrefs.SetInt("m_iState_6_lv", m_iState_6_lv);
        PlayerPrefs.SetInt("m_iState_7_lv", m_iState_7_lv);
        PlayerPrefs.SetInt("m_iState_8_lv", m_iState_8_lv);

        PlayerPrefs.SetInt("m_iState_1_plus_lv", m_iState_1_plus_lv);
        PlayerPrefs.SetInt("m_iState_2_plus_lv", m_iState_2_plus_lv);
        PlayerPrefs.SetInt("m_iState_3_plus_lv", m_iState_3_plus_lv);
        PlayerPrefs.SetInt("m_iState_4_plus_lv", m_iState_4_plus_lv);
        PlayerPrefs.SetInt("m_iState_5_plus_lv", m_iState_5_plus_lv);
        PlayerPrefs.SetInt("m_iState_6_plus_lv", m_iState_6_plus_lv);
        PlayerPrefs.SetInt("m_iState_7_plus_lv", m_iState_7_plus_lv);
        PlayerPrefs.SetInt("m_iState_8_plus_lv", m_iState_8_plus_lv);
        PlayerPrefs.SetInt("m_iState_9_plus_lv", m_iState_9_plus_lv);
        PlayerPrefs.SetInt("m_iState_10_plus_lv", m_iState_10_plus_lv);
        PlayerPrefs.SetInt("m_iState_11_plus_lv", m_iState_11_plus_lv);
        PlayerPrefs.SetInt("m_iState_12_plus_lv", m_iState_12_plus_lv);

         
        PlayerPrefs.SetInt("Achievement_1", Achievement_1);
        PlayerPrefs.SetInt("Achievement_2", Achievement_2);
        PlayerPrefs.SetInt("Achievement_3", Achievement_3);
        PlayerPrefs.SetInt("Achievement_4", Achievement_4);
        PlayerPrefs.SetInt("Achievement_5", Achievement_5);
        PlayerPrefs.SetInt("Achievement_6", Achievement_6);
        PlayerPrefs.SetInt("Achievement_7", Achievement_7);
        PlayerPrefs.SetInt("Achievement_8", Achievement_8);
        PlayerPrefs.SetInt("Achievement_9", Achievement_9);
        PlayerPrefs.SetInt("Achievement_10", Achievement_10);
        PlayerPrefs.SetInt("m_iKill_Normal_Cnt", m_iKill_Normal_Cnt);
        PlayerPrefs.SetInt("m_iKill_Boss_Cnt", m_iKill_Boss_Cnt);

        // Persists the running timestamp, not the launch-time copy kept in m_sTimeGoldSaveLoad.
        PlayerPrefs.SetString("m_sTimeGoldSave", m_sTimeGoldSave);
        PlayerPrefs.SetInt("m_iGoldSaveTimeState", m_iGoldSaveTimeState);

        // Flushes the written values to storage immediately instead of waiting for the application
        // to quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// On a first launch every key is missing, so the defaults apply: stage 1, zero currencies and
    /// upgrade levels 1 and 4 at 1.
    /// </summary>
    public void LoadData()
    {
        m_iStage = PlayerPrefs.GetInt("m_iStage", 1);
        m_iLastBossStage = PlayerPrefs.GetInt("m_iLastBossStage", 0);
        // The stored strings were written with the invariant culture. A stored value that is not a
        // number makes double.Parse throw here.
        m_dDiamond = double.Parse(PlayerPrefs.GetString("m_dDiamond", "0"), CultureInfo.InvariantCulture);
        m_dGold = double.Parse(PlayerPrefs.GetString("m_dGold", "0"), CultureInfo.InvariantCulture);

        m_iTutorial = PlayerPrefs.GetInt("m_iTutorial", 0);
        m_iSoundMuteBGM = PlayerPrefs.GetInt("m_iSoundMuteBGM", 0);
        m_iSoundMuteEFFECT = PlayerPrefs.GetInt("m_iSoundMuteEFFECT", 0);
        m_iAxeEquipIdx = PlayerPrefs.GetInt("m_iAxeEquipIdx", 0);
        // Levels 1 and 4 default to 1 and the other base levels to 0, which sets the starting row
        // for each stat in SetStates.
        m_iState_1_lv = PlayerPrefs.GetInt("m_iState_1_lv", 1); 
        m_iState_2_lv = PlayerPrefs.GetInt("m_iState_2_lv", 0); 
        m_iState_3_lv = PlayerPrefs.GetInt("m_iState_3_lv", 0); 
        m_iState_4_lv = PlayerPrefs.GetInt("m_iState_4_lv", 1); 
        m_iState_5_lv = PlayerPrefs.GetInt("m_iState_5_lv", 0); 
        m_iState_6_lv = PlayerPrefs.GetInt("m_iState_6_lv", 0); 
        m_iState_7_lv = PlayerPrefs.GetInt("m_iState_7_lv", 0); 
        m_iState_8_lv = PlayerPrefs.GetInt("m_iState_8_lv", 0); 

        m_iState_1_plus_lv = PlayerPrefs.GetInt("m_iState_1_plus_lv", 0); 
        m_iState_2_plus_lv = PlayerPrefs.GetInt("m_iState_2_plus_lv", 0); 
        m_iState_3_plus_lv = PlayerPrefs.GetInt("m_iState_3_plus_lv", 0); 
        m_iState_4_plus_lv = PlayerPrefs.GetInt("m_iState_4_plus_lv", 0); 
        m_iState_5_plus_lv = PlayerPrefs.GetInt("m_iState_5_plus_lv", 0); 
        m_iState_6_plus_lv = PlayerPrefs.GetInt("m_iState_6_plus_lv", 0); 
        m_iState_7_plus_lv = PlayerPrefs.GetInt("m_iState_7_plus_lv", 0); 
        m_iState_8_plus_lv = PlayerPrefs.GetInt("m_iState_8_plus_lv", 0); 
        m_iState_9_plus_lv = PlayerPrefs.GetInt("m_iState_9_plus_lv", 0); 
        m_iState_10_plus_lv = PlayerPrefs.GetInt("m_iState_10_plus_lv", 0);
        m_iState_11_plus_lv = PlayerPrefs.GetInt("m_iState_11_plus_lv", 0);
        m_iState_12_plus_lv = PlayerPrefs.GetInt("m_iState_12_plus_lv", 0);


        Achievement_1 = PlayerPrefs.GetInt("Achievement_1", 0); 
        Achievement_2 = PlayerPrefs.GetInt("Achievement_2", 0); 
        Achievement_3 = PlayerPrefs.GetInt("Achievement_3", 0); 
        Achievement_4 = PlayerPrefs.GetInt("Achievement_4", 0); 
        Achievement_5 = PlayerPrefs.GetInt("Achievement_5", 0); 
        Achievement_6 = PlayerPrefs.GetInt("Achievement_6", 0); 
        Achievement_7 = PlayerPrefs.GetInt("Achievement_7", 0); 
        Achievement_8 = PlayerPrefs.GetInt("Achievement_8", 0); 
        Achievement_9 = PlayerPrefs.GetInt("Achievement_9", 0); 
        Achievement_10 = PlayerPrefs.GetInt("Achievement_10", 0);
        m_iKill_Normal_Cnt = PlayerPrefs.GetInt("m_iKill_Normal_Cnt", 0);  
        m_iKill_Boss_Cnt = PlayerPrefs.GetInt("m_iKill_Boss_Cnt", 0);  
        
        // Both fields read the same key, so they are equal right after loading. If no timestamp is
        // saved, both take the current UTC time, so a first launch shows zero elapsed time and no
        // offline reward.
        m_sTimeGoldSave = PlayerPrefs.GetString("m_sTimeGoldSave", System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
        m_sTimeGoldSaveLoad = PlayerPrefs.GetString("m_sTimeGoldSave", System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
        m_iGoldSaveTimeState = PlayerPrefs.GetInt("m_iGoldSaveTimeState", 0);

        // Clears the claim flag from the previous launch, both in the field and in PlayerPrefs, so
        // CheckShowGoldSave can offer the reward again.
        if(m_iGoldSaveTimeState != 0)
        {
            m_iGoldSaveTimeState = 0;
            PlayerPrefs.SetInt("m_iGoldSaveTimeState", 0); 
        }
    }
    #region 사운드 루틴.
    /// <summary>
    /// Always starts BGM[0], so the BGM array needs at least one clip.
    /// </summary>
    public void PlayBGM()
    {
        asBGM.clip = BGM[0];
        asBGM.Play();
    }
    /// <summary>
    /// Stops and clears any current clip before switching. kind must be a valid index into BGM,
    /// such as BGM_0 or BGM_1.
    /// </summary>
    public void PlayBGM(int kind)
    {
        if( asBGM.clip != null)
        {
            asBGM.Stop();
            asBGM.clip = null;
        }
        asBGM.clip = BGM[kind];
        asBGM.Play();
    }
    /// <summary>
    /// PlayOneShot layers the clip over any sound already playing on asEFFECT, and the source's
    /// mute setting silences it too. kind is one of the FX_ constants.
    /// </summary>
    public void PlayEFFECT(int kind)
    {   
        asEFFECT.PlayOneShot(EFFECT[kind]);
    }
   
    /// <summary>
    /// Only changes the AudioSource. The persisted m_iSoundMuteBGM flag is separate and must be
    /// updated by the caller for the setting to survive a restart.
    /// </summary>
    public void SetMuteBGM(bool isMute)
    {
        asBGM.mute = isMute;   
    }
    public void SetMuteEffect(bool isMute)
    {        
        asEFFECT.mute = isMute;   
    }

    #endregion
    /// <summary>
    /// 효과음 리소스 
    /// </summary>
    public const int BGM_0 = 0;
    /// <summary>
    /// Indexes into the BGM array for PlayBGM(int).
    /// </summary>
    public const int BGM_1 = 1;

    /// <summary>
    /// Consecutive indexes into EFFECT, from FX_1 = 0 up to FX_28 = 27, so playing every one needs
    /// 28 clips in the array.
    /// </summary>
    public const int FX_1 = 0;
    public const int FX_2 = (FX_1+1);
    public const int FX_3 = (FX_2+1);
    public const int FX_4 = (FX_3+1);
    public const int FX_5 = (FX_4+1);
    public const int FX_6 = (FX_5+1);
    public const int FX_7 = (FX_6+1);
    public const int FX_8 = (FX_7+1);
    public const int FX_9 = (FX_8+1);
    public const int FX_10 = (FX_9+1);
    public const int FX_11 = (FX_10+1);
    public const int FX_12 = (FX_11+1);
    public const int FX_13 = (FX_12+1);
    public const int FX_14 = (FX_13+1);
    public const int FX_15 = (FX_14+1);
    public const int FX_16 = (FX_15+1);
    public const int FX_17 = (FX_16+1);
    public const int FX_18 = (FX_17+1);
    public const int FX_19 = (FX_18+1);
    public const int FX_20 = (FX_19+1);
    public const int FX_21 = (FX_20+1);
    public const int FX_22 = (FX_21+1);
    public const int FX_23 = (FX_22+1);
    public const int FX_24 = (FX_23+1);
    public const int FX_25 = (FX_24+1);
    public const int FX_26 = (FX_25+1);
    public const int FX_27 = (FX_26+1);
    public const int FX_28 = (FX_27+1);
    /// <summary>
    /// Multiplies iVal into itself powLv - 1 times. For example, IntPow(2, 3) starts at 2, then
    /// gives 4 and 8. A powLv of 0 returns 1, and a negative powLv skips the loop and returns iVal.
    /// The product is not checked for int overflow.
    /// </summary>
    public int IntPow(int iVal, int powLv)
    {
        int baseVal = iVal;
        for( int i = 1; i < powLv; i++)
        {
            baseVal *= iVal;
        }          
        if( powLv == 0) 
        {
            baseVal = 1;
        }

        return baseVal;
    }

    /// <summary>
    /// Same repeated multiplication in double, with powLv counted in whole steps. For example,
    /// DoublePow(1.5, 2) returns 2.25, and a powLv of 0 returns 1.
    /// </summary>
    public double DoublePow(double dVal, double powLv)
    {
        double baseVal = dVal;
        for (int i = 1; i < powLv; i++)
        {
            baseVal *= dVal;
        }
        if (powLv == 0.0) {
            baseVal = 1;
        }

        return baseVal;
    }

    /// <summary>
    /// Kills during a boss are ignored. With monsterAppearance at 15, the 15th kill calls
    /// player.ChangeState with the next stage and then saves. The counter is not reset here;
    /// SetRequiredMonster resets it.
    /// </summary>
    public void AddDieMonsterCnt()
    {        
        if(m_iBossOn_State == 0)
        {
            m_iDieMonsterCnt += 1;            
            if(m_iDieMonsterCnt >= monsterAppearance)
            {
                // 15 마리가 죽을때 다음 단계 이벤트. player 단계 올림. 
                player.ChangeState(this.m_iStage+1);
                                
                SaveData();
            }
        }
    }

    /// <summary>
    /// Reads the row for the current stage, so stage 3 uses row 2. It sets the kill threshold,
    /// spawn interval, monster kinds and per-spawn count, and resets the kill counter, all before
    /// StartInItShowMonster is called.
    /// </summary>
    public void SetRequiredMonster()
    {              
        monsterAppearance = xmlManager.GetStageInfo(this.m_iStage - 1, "monsterAppearance");
        m_fIntervalSec = xmlManager.GetStageInfo(this.m_iStage - 1, "monsterInterval");
        m_iMonsterKind = xmlManager.GetStageInfoMonsterKind(this.m_iStage - 1);

        m_iOnectCreateMonsterCountMax = xmlManager.GetStageInfo(this.m_iStage - 1, "monsterCount");
        m_iDieMonsterCnt = 0;

        player.monsterGrpManager.StartInItShowMonster();
    }
    /// <summary>
    /// Restores HP to m_iBaseHp, which is 3.
    /// </summary>
    public void SetInitHp()
    {
        this.m_iHp = this.m_iBaseHp;
    }

    /// <summary>
    /// GetMpMax reads FState_7 and FState_3_plus, so SetStates must have run for the current
    /// levels. The half uses integer division: a maximum of 75 gives 37.
    /// </summary>
    public void SetInitMp()
    {
        this.m_iMp = GetMpMax();
        m_iMpBase = m_iMp;
        m_iMpHalf = m_iMpBase / 2;
    }

    /// <summary>
    /// Records the current stage only while it is below 251. Higher stages leave the last recorded
    /// value in place, while SetLastBossState stores any value without a limit.
    /// </summary>
    public void SetLastBossStage()
    {
        if(m_iStage < 251)
        {
            this.m_iLastBossStage = this.m_iStage;
        }
    }

    public int GetLastBossStage()
    {
        return this.m_iLastBossStage;
    }

    public void SetLastBossState(int stage)
    {
    	this.m_iLastBossStage = stage;
    }


    /// <summary>
    /// Base upgrades use table ids 0 to 7, with id 5 going through the _Minus lookup. Plus upgrades
    /// use ids 50 to 61. The two axe maximums are derived from FState_3 and FState_6, so they must
    /// be assigned after those stats.
    /// </summary>
    public void SetStates()
    {        
        FState_1 = xmlManager.GetUpdradeInfoFStates( 0, m_iState_1_lv );
        FState_2 = xmlManager.GetUpdradeInfoFStates( 1, m_iState_2_lv );
        FState_3 = xmlManager.GetUpdradeInfoFStates( 2, m_iState_3_lv );
        FState_4 = xmlManager.GetUpdradeInfoFStates( 3, m_iState_4_lv );
        FState_5 = xmlManager.GetUpdradeInfoFStates( 4, m_iState_5_lv );
        FState_6 = xmlManager.GetUpdradeInfoFStates_Minus( 5, m_iState_6_lv );
        FState_7 = xmlManager.GetUpdradeInfoFStates( 6, m_iState_7_lv );
        FState_8 = xmlManager.GetUpdradeInfoFStates( 7, m_iState_8_lv );

        FState_1_plus = xmlManager.GetUpdradeInfoFStates( 50, m_iState_1_plus_lv );
        FState_2_plus = xmlManager.GetUpdradeInfoFStates( 51, m_iState_2_plus_lv );
        FState_3_plus = xmlManager.GetUpdradeInfoFStates( 52, m_iState_3_plus_lv );
        FState_4_plus = xmlManager.GetUpdradeInfoFStates( 53, m_iState_4_plus_lv );
        FState_5_plus = xmlManager.GetUpdradeInfoFStates( 54, m_iState_5_plus_lv );
        FState_6_plus = xmlManager.GetUpdradeInfoFStates( 55, m_iState_6_plus_lv );
        FState_7_plus = xmlManager.GetUpdradeInfoFStates( 56, m_iState_7_plus_lv );
        FState_8_plus = xmlManager.GetUpdradeInfoFStates( 57, m_iState_8_plus_lv );
        FState_9_plus = xmlManager.GetUpdradeInfoFStates( 58, m_iState_9_plus_lv );
        FState_10_plus = xmlManager.GetUpdradeInfoFStates( 59, m_iState_10_plus_lv );
        FState_11_plus = xmlManager.GetUpdradeInfoFStates( 60, m_iState_11_plus_lv );
        FState_12_plus = xmlManager.GetUpdradeInfoFStates( 61, m_iState_12_plus_lv );

        //스몰도끼 5개
		m_iAxe_cnt_max = GetSmAxeMaxCount();
        m_iGoldAxe_cnt_max = this.GetGoldAxeCntMax();

    }

  #region Axe Info 

    /// <summary>
    /// 도끼스피드
    /// </summary>
    /// <returns>The axe speed.</returns>
    public float GetAxeSpeed()
    {
        // Sum of the base speed stat and the speed bonus from the sixth plus upgrade.
        float mu = 0;
        // 업그레이드 하여 증가하는 속도 
		mu = FState_2 + FState_6_plus;

        return mu;
    }

    public float GetSmAxeSpeed()
    {
        float mu = 0;
        mu = FState_5_plus;
        return mu;
    }

    /// <summary>
    /// 기본 파워 데미지. 
    /// </summary>
    /// <returns>The axe plus dmg.</returns>
    public float GetAxePlusDmg()
    {
        float mu = 0;
        // FState_1_plus is a percentage of FState_1. For example, FState_1 = 40 and FState_1_plus
        // = 25 give 40 * 0.25 = 10.
        mu = FState_1 * (FState_1_plus / 100);
        
        return mu;
    }

    /// <summary>
    /// 최종 파워데미지 파워 - 몬스터용.
    /// </summary>
    /// <returns>The axe pow.</returns>
    public int GetAxePow()
    {
        int plusdmg = 0; 
        // Base plus bonus, truncated to int: 40 + 10 = 50. Random.Range(0, 100) returns an int
        // from 0 to 99, so a critical chance of 20 succeeds on 20 of 100 values, and a hit then
        // becomes (int)(50 * 1.5) = 75. A chance of 100 or more always crits, and 0 or less never
        // does.
        plusdmg = (int)(FState_1  + GetAxePlusDmg());

        if(UnityEngine.Random.Range(0, 100) < GetCriticalPer())
        {
            plusdmg = (int)(plusdmg * 1.5f);
        }

        return plusdmg;
    }


    /// <summary>
    /// 몬스터 데미지 주기
    /// 0 - 최초 / 1 - 크리티컬 발생
    /// </summary>
    /// <returns>The axe pow normal monster.</returns>
    public int[] GetAxePowNormalMonster()
    {
        // Same roll as GetAxePow, but it also reports the result. Element 0 is 1 when the hit was
        // critical and 0 otherwise, and element 1 is the damage, for example {1, 75} or {0, 50}.
        int[] axePowInfo = new int[2];

        axePowInfo[0] = 0;
        axePowInfo[1] = (int)(FState_1  + GetAxePlusDmg());

        if(UnityEngine.Random.Range(0, 100) < this.GetCriticalPer())
        {
            axePowInfo[0] = 1;
            axePowInfo[1] = (int)(axePowInfo[1] * 1.5f);
        }

        return axePowInfo;
    }

    /// <summary>
    ///  치명타 확률.
    /// </summary>
    /// <returns>The critical per.</returns>
    public float GetCriticalPer()
    {
        float mu = 0;
        // Read as a percent chance by the critical rolls above.
        mu =  FState_2_plus;

        return  mu;
    }

    /// <summary>
    ///  스몰도끼 숫자
    /// </summary>
    /// <returns>The add dmg value.</returns>
    public int GetSmAxeMaxCount()
    {
        int mu = 0;
        // The cast truncates, so a stat of 5.9 allows 5 small axes.
        mu = (int)FState_3;

        return mu;
    }

  #endregion

  #region Gold Upgrade

    /// <summary>
    ///  최종 파워골드
    /// </summary>
    /// <returns>The axe pow.</returns>
    public float GetAxePlusGold()
    {
        float mu = 0;
        // FState_7_plus is a percentage of FState_4. For example, 200 and 15 give 30, so
        // GetGoldPlus returns (int)(200 + 30) = 230.
        mu = FState_4 * (FState_7_plus / 100);

        return mu;
    }


    public int GetGoldPlus()
    {
        int goldPlus = 0;
        goldPlus = (int)(FState_4 + GetAxePlusGold());
        return goldPlus;
    }

    /// <summary>
    ///  최대 골드수 늘어남.
    /// </summary>
    /// <returns>The gold axe count max.</returns>
    public int GetGoldAxeMaxCount()
    {
        int mu = 0;
        // Base stat FState_5 plus the ninth plus bonus, truncated to int.
        mu = (int)(FState_5 + FState_9_plus);

        return mu;
    }

    /// <summary>
    /// 업그레이도 되었을때 총 시간 수정 
    /// </summary>
    /// <returns>The gold sm axe speed plus.</returns>
    public float GetGoldSmAxeSpeedPlus()
    {
        float mu = 0;
        mu = FState_8_plus;

        return mu;
    }

  #endregion
    /// <summary>
    /// 골드 도끼 던지기. - 설정 수치 반환. 
    /// </summary>
    /// <returns>The gold axe cnt max.</returns>
    public int GetGoldAxeCntMax()
    {
        int goldCl = 0;
        // FState_6 is the value SetStates filled through the _Minus lookup. SetStates copies this
        // result into m_iGoldAxe_cnt_max.
        goldCl =  (int)FState_6;
        return goldCl;
    }

  #region MP 영역
    /// <summary>
    ///  플레이어 MP 최대 수치 
    /// </summary>
    /// <returns>The mp max.</returns>
    public int GetMpMax()
	{
        int max = 0;

        // Base MP stat plus the third plus bonus, truncated. SetInitMp uses it as the full MP
        // value.
        max =  (int)(FState_7+ FState_3_plus);             

		return max;
	}

    /// <summary>
    /// 플레이어 MP 사용시 플러스 수치
    /// </summary>
    /// <returns>The mp gague plus.</returns>
    public int GetMpGuagePlus()
    {
        int max = 0;
        // The fourth plus stat, truncated to int.
        max = (int)FState_4_plus;

        return max;
    }

    /// <summary>
    ///  일반몬스터 잡았을때 추가 골드 
    /// </summary>
    /// <returns>The nomal monster die per.</returns>
    public float GetNomalMonsterDiePer()
    {
        float per = 0;
        // The eleventh plus stat, returned unchanged.
        per = FState_11_plus;

        return per;
    }

    /// <summary>
    /// 보스몬스터 잡았을때 추가 골드
    /// </summary>
    /// <returns>The boss monster die per.</returns>
    public float GetBossMonsterDiePer()
    {
        float per = 0;
        // The twelfth plus stat, returned unchanged.
        per = FState_12_plus;

        return per;
    }

  #endregion

  #region TextInfo

    /// <summary>
    /// Builds rich text of the form label, newline, then "current▶next" inside an orange color tag.
    /// The next value is the table value at level + 1, using the same lookup as SetStates, which
    /// means _Minus for idx 5. An idx outside 0 to 7 still returns the label with an empty colored
    /// span.
    /// </summary>
    public string getStateUpgradeInfoText(int idx)
    {
        sb.Length = 0;
        sb.Append( xmlManager.GetTextData(idx) );
        sb.Append("\n");
        sb.Append("<color=#EC9D38FF>");

        switch(idx)
        {
            case 0:
                // Append(float) formats with the current culture, so the decimal separator follows
                // the device settings.
                sb.Append(FState_1);
                sb.Append("▶");
                sb.Append(xmlManager.GetUpdradeInfoFStates(idx, m_iState_1_lv+1));
                break;
            case 1:
                sb.Append(FState_2);
                sb.Append("▶");
                sb.Append(xmlManager.GetUpdradeInfoFStates(idx, m_iState_2_lv+1));
                break;
            case 2:
                sb.Append(FState_3);
                sb.Append("▶");
                sb.Append(xmlManager.GetUpdradeInfoFStates(idx, m_iState_3_lv+1));
                break;
            case 3:
                sb.Append(FState_4);
                sb.Append("▶");
                sb.Append(xmlManager.GetUpdradeInfoFStates(idx, m_iState_4_lv+1));
                break;
            case 4:
                sb.Append(FState_5);
                sb.Append("▶");
                sb.Append(xmlManager.GetUpdradeInfoFStates(idx, m_iState_5_lv+1));
                break;
            case 5:
                sb.Append(FState_6);
                sb.Append("▶");
                sb.Append(xmlManager.GetUpdradeInfoFStates_Minus(idx, m_iState_6_lv+1));
                break;
            case 6:
                sb.Append(FState_7);
                sb.Append("▶");
                sb.Append(xmlManager.GetUpdradeInfoFStates(idx, m_iState_7_lv+1));
                break;
            case 7:
                sb.Append(FState_8);
                sb.Append("▶");
                sb.Append(xmlManager.GetUpdradeInfoFStates(idx, m_iState_8_lv+1));
                break;
        }

        sb.Append("</color>");

        return sb.ToString();
    }

  #endregion

    /// <summary>
    /// 상태 업그레이드 - 비용에 사용
    /// </summary>
    /// <returns>The upgrade axe buy cost.</returns>
    public float GetUpgradeStateBuyCost( int idx )
    {
        // Price of the next level (level + 1) for base upgrade idx. Mathf.Round rounds halves to
        // the even integer, so 12.5 becomes 12 and 13.5 becomes 14. An idx outside 0 to 7 returns
        // 0.
        float basecost = 0;

        switch(idx)
        {
            case 0:
                basecost = xmlManager.GetUpdradeInfoF_Base_BuyCost(idx, m_iState_1_lv+1);
                break;
            case 1:
                basecost = xmlManager.GetUpdradeInfoF_Base_BuyCost(idx, m_iState_2_lv+1);
                break;
            case 2:
                basecost = xmlManager.GetUpdradeInfoF_Base_BuyCost(idx, m_iState_3_lv+1);
                break;
            case 3:
                basecost = xmlManager.GetUpdradeInfoF_Base_BuyCost(idx, m_iState_4_lv+1);
                break;
            case 4:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx, m_iState_5_lv+1);
                break;
            case 5:
                basecost = xmlManager.GetUpdradeInfoF_Base_BuyCost(idx, m_iState_6_lv+1);
                break;
            case 6:
                basecost = xmlManager.GetUpdradeInfoF_Base_BuyCost(idx, m_iState_7_lv+1);
                break;
            case 7:
                basecost = xmlManager.GetUpdradeInfoF_Base_BuyCost(idx, m_iState_8_lv+1);
                break;
        }
        basecost = Mathf.Round(basecost);
        return basecost;
    }
    

    public string getStateUpgradeInfoCost(int idx)
    {
        sb.Length = 0;
        // "N0" adds group separators and no decimals in the current culture, for example 12345
        // becomes "12,345" under an English culture.
        sb.Append(GetUpgradeStateBuyCost(idx).ToString("N0"));

        return sb.ToString();
    }

    #region AXE UPGRADE
    /// <summary>
    /// Takes text id idx + 50 and replaces each literal "%d" token with the current plus value. idx
    /// 4 and 7 show one decimal, idx 5 shows two, and the rest show none. An idx outside 0 to 11
    /// returns an empty string.
    /// </summary>
    public string getAxeUpgradeInfoText(int idx)
    {
        int  Cl = 50;


        sb.Length = 0;
        switch(idx)
        {
            case 0:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                // StringBuilder.Replace returns the same builder, so reassigning sb keeps the
                // shared buffer.
                sb = sb.Replace("%d", FState_1_plus.ToString("N0"));
                break;
            case 1:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_2_plus.ToString("N0"));
                break;
            case 2:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_3_plus.ToString("N0"));
                break;
            case 3:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_4_plus.ToString("N0"));
                break;
            case 4:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_5_plus.ToString("N1"));
                break;
            case 5:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_6_plus.ToString("N2"));
                break;
            case 6:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_7_plus.ToString("N0"));
                break;
            case 7:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_8_plus.ToString("N1"));
                break;
            case 8:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_9_plus.ToString("N0"));
                break;
            case 9:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_10_plus.ToString("N0"));
                break;
            case 10:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_11_plus.ToString("N0"));
                break;
            case 11:
                sb.Append(xmlManager.GetTextData(idx + Cl));
                sb = sb.Replace("%d", FState_12_plus.ToString("N0"));
                break;
        }

        return sb.ToString();
    }

    /// <summary>
    /// 도끼 업그레이드 - 비용에 사용
    /// </summary>
    /// <returns>The upgrade axe buy cost.</returns>
    public float GetUpgradeAxeBuyCost(int idx)
    {
       // Offset 50 maps plus upgrade idx to table ids 50 to 61, the same ids SetStates uses.
       // Next-level price, rounded as in GetUpgradeStateBuyCost.
       int  Cl = 50;

        float basecost = 0;

        switch(idx)
        {
            case 0:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_1_plus_lv+1) ;
                break;
            case 1:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_2_plus_lv+1);
                break;
            case 2:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_3_plus_lv+1);
                break;
            case 3:
                basecost =   xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_4_plus_lv+1);
                break;
            case 4:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_5_plus_lv+1);
                break;
            case 5:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_6_plus_lv+1);
                break;
            case 6:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_7_plus_lv+1);

                break;
            case 7:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_8_plus_lv+1);
                break;
            case 8:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_9_plus_lv+1);
                break;
            case 9:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_10_plus_lv+1);
                break;
            case 10:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_11_plus_lv+1);
                break;
            case 11:
                basecost =  xmlManager.GetUpdradeInfoF_Base_BuyCost(idx + Cl, m_iState_12_plus_lv+1);
                break;
        }

     
        basecost = Mathf.Round(basecost);
 
        return basecost;
    }

    public string getAxeUpgradeInfoCost(int idx)
    {

        // Returns the formatted price as a new string, built in the shared buffer.
        sb.Length = 0;

        sb.Append(GetUpgradeAxeBuyCost(idx).ToString("N0"));
    
        return sb.ToString();
    }

     

    /// <summary>
    /// 각 항목의 사용 레벨 return.
    /// </summary>
    /// <returns>The axe up grade info rock lv.</returns>
    /// <param name="idx">Index.</param>
    public string GetAxeUpGradeInfoRockLv(int idx)
    {
        // Fills "%d" in text 134 with the "useLevel" entry of plus upgrade idx, also offset by 50.
        int  Cl = 50;

        sb.Length = 0;
        sb.Append(xmlManager.GetTextData(134));
        sb = sb.Replace("%d",  xmlManager.GetUpgadeInfo (idx + Cl , "useLevel").ToString("N0"));

        return sb.ToString();
    }
   
   #endregion
 
  #region INAPPINFO

    /// <summary>
    /// The price row is looked up with the current stage as the level, so the returned amount
    /// follows the stage according to the table.
    /// </summary>
    public float GetInAppGoldDia(int idx)
    {
        float basecost = 0;
       
        basecost = xmlManager.GetUpdradeInfoF_Base_BuyCostInApp(idx, this.m_iStage);

        basecost = Mathf.Round(basecost);
        return basecost;
    }


    public string getInAppInfoText(int idx)
    {
        
        // Text id is idx + 100. For idx 0 to 2, "%d" is filled from GetInAppGoldDia(idx + 100), so
        // the in-app table id also carries the 100 offset. Other idx values return the text
        // unchanged.
        int Cl = 100;

        sb.Length = 0;
        sb.Append(xmlManager.GetTextData(idx + Cl));
        switch(idx)
        {
            case 0:
            case 1:
            case 2:
                sb = sb.Replace("%d", GetInAppGoldDia(idx + Cl ).ToString("N0"));
                break;

        }


        return sb.ToString();
    }
  #endregion

 
  #region 재화 리소스 루트.
    /// <summary>
    /// 골드 변경시 
    /// </summary>
    /// <param name="gold">Gold.</param>
    public void ChangeGold(double gold)
    {
        // gold may be negative to spend. The result is clamped at 0: 50 plus -80 gives 0, not -30.
        // The player UI is then refreshed.
        this.m_dGold += gold;

        if(this.m_dGold < 0)
        {
            this.m_dGold = 0;
        }

        player.SetGold_UI();
    }

    /// <summary>
    /// 골드를 지불 할 수 있는 상태인지 확인.
    /// </summary>
    /// <param name="gold">Gold.</param>
    public bool CheckUseGold(double gold )
    {
        // Only checks the balance and never deducts, so the caller must follow a true result with
        // ChangeGold(-cost). A true result plays FX_11, and a false result shows the gold alarm
        // and plays FX_27.
        bool canBuy = false;

        if(this.m_dGold >= gold)
        {
            canBuy = true;

            PlayEFFECT(FX_11);

        }
        else
        {
            canBuy = false;
            alarmManager.ShowAlarm( (int)ALARM.CHECK_INFO_GOLD_A );
            PlayEFFECT(FX_27);
        }

        return canBuy;
    }

    /// <summary>
    /// 다이아 변경시.
    /// </summary>
    public void ChangeDia(double dia)
    {
        // Same rules as ChangeGold: a signed amount, clamped at 0, then the diamond UI is
        // refreshed.
        this.m_dDiamond += dia;

        if(this.m_dDiamond < 0)
        {
            this.m_dDiamond = 0;
        }

        player.SetDiamond_UI();
    }


    /// <summary>
    /// 다이아를 지불 할 수 있는 상태인지 확인.
    /// </summary>
    /// <param name="dia">Dia.</param>
    public bool CheckUseDia(double dia )
    {
        bool canBuy = false;

        // Check-only, like CheckUseGold. The caller deducts with ChangeDia(-cost) after a true
        // result.
        if(this.m_dDiamond >= dia)
        {
            canBuy = true;

            PlayEFFECT(FX_11);

        }
        else
        {
            canBuy = false;
            alarmManager.ShowAlarm( (int)ALARM.CHECK_INFO_DIA_A );
            PlayEFFECT(FX_27);
        }

        return canBuy;
    }

    #endregion

    #region 추가 업적 사항.

    public bool isAllAxeBuy()
    {
        bool binfo = false;

        // True only when plus upgrades 1 through 11 each have a level above 0.
        if( m_iState_1_plus_lv > 0 && m_iState_2_plus_lv > 0 && m_iState_3_plus_lv > 0 && m_iState_4_plus_lv > 0 &&
           m_iState_5_plus_lv > 0 && m_iState_6_plus_lv > 0 && m_iState_7_plus_lv > 0 && m_iState_8_plus_lv > 0 &&
           m_iState_9_plus_lv > 0 && m_iState_10_plus_lv > 0 && m_iState_11_plus_lv > 0 )
        {
            binfo = true;
        }

        return binfo;
    }

    #endregion

    #region 시간 계산 골드 지급안.

    /// <summary>
    /// True once at least one whole minute has passed since m_sTimeGoldSave: 59 seconds gives
    /// false, 61 seconds gives true. If the stored time lies in the future, every component is
    /// negative and the result is false.
    /// </summary>
    private bool isNextTime()
    {
        bool isupate = false;

        // The timestamp is written with DateTime.ToString and read with Convert.ToDateTime, both in
        // the invariant culture, so a save reads back whatever the device's culture.
        DateTime setTime = System.Convert.ToDateTime(m_sTimeGoldSave, CultureInfo.InvariantCulture);
        DateTime curTime = DateTime.UtcNow; 
        TimeSpan deltaTime = curTime - setTime;
        int Days = deltaTime.Days;
        int Hours = deltaTime.Hours;
        int Minutes = deltaTime.Minutes;

        if(Days > 0)
        {
            isupate = true;
        }

        if(Hours > 0)
        {
            isupate = true;
        }

        if(Minutes > 0)
        {
            isupate = true;
        }

        return isupate;
    }

    public void SetSave_GoldTime()
    {
        // Moves the running timestamp to now, at most once a minute and only while base upgrade 8
        // has a level. It changes only the field; SaveData writes it to PlayerPrefs.
        if( this.isNextTime() && m_iState_8_lv > 0)
        {
            m_sTimeGoldSave = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        }
    }

    public bool CheckGoldSave()
    {
        bool isShowGold = false;
        // Uses the launch-time timestamp, so the answer does not change when SetSave_GoldTime
        // advances the running one.
        if(this.CheckShowGoldSave(this.m_sTimeGoldSaveLoad) && m_iState_8_lv > 0)
        {
            isShowGold = true;
        }

        return isShowGold;
    }

    private bool CheckShowGoldSave(string useTime)
    {
        bool isShowGold = false;

        // Any whole day or hour counts, or 3 or more minutes: 2 min 59 s gives false, 1 h 0 min
        // gives true.
        DateTime setTime = System.Convert.ToDateTime(useTime, CultureInfo.InvariantCulture);
        DateTime curTime = DateTime.UtcNow; 
        TimeSpan deltaTime = curTime - setTime;

        int Days = deltaTime.Days;
        int Hours = deltaTime.Hours;
        int Minutes = deltaTime.Minutes;

        if(Days > 0)
        {
            isShowGold = true;
        }

        if(Hours > 0)
        {
            isShowGold = true;
        }

        if(Minutes >= 3)
        {
            isShowGold = true;
        }

        // Reads the claim flag from PlayerPrefs rather than the field. Once GetSave_Gold has
        // stored 1, this returns false until the next launch resets the flag.
        m_iGoldSaveTimeState = PlayerPrefs.GetInt("m_iGoldSaveTimeState", 0);
        if(m_iGoldSaveTimeState != 0)
        {
            isShowGold = false;
        }

        return isShowGold;
    }

    public void GetSave_Gold()
    {
        // The claim flag is set before the amount is computed, so the reward is marked as taken
        // even when it comes to 0 gold.
        m_iGoldSaveTimeState = 1;
        PlayerPrefs.SetInt("m_iGoldSaveTimeState", 1);
        double getGold = this.GetSave_Gold(this.m_sTimeGoldSaveLoad);
        if( getGold > 0)
        {
            // Adds the reward to m_dGold and passes the new total to player.ChangeGold.
            player.ChangeGold(m_dGold+=getGold);

            // The alarm text receives the reward amount formatted with group separators, for
            // example "1,234".
            alarmManager.ShowAlarm((int)ALARM.GET_BACK_FARM, (getGold).ToString("N0")  );
        }
    }

    /// <summary>
    /// 3 - 0.01 180 = 0.0001666666666666667
    /// </summary>
    /// <returns>The shaved gold.</returns>
    /// <param name="useTime">Time.</param>
    public double GetSave_Gold(string useTime)
    {
        // Elapsed whole minutes are days * 1440 + hours * 60 + minutes. Under 3 minutes the reward
        // stays 0.
        double getGold = 0;
        DateTime setTime = System.Convert.ToDateTime(useTime, CultureInfo.InvariantCulture);
        DateTime curTime = DateTime.UtcNow;
        TimeSpan deltaTime = curTime - setTime;
        int deltaTick = 0;

        int Days = deltaTime.Days;
        int Hours = deltaTime.Hours;
        int Minutes = deltaTime.Minutes;

        if(Days > 0)
        {
            deltaTick += 24 * 60 * Days;
        }

        if(Hours > 0)
        {
            deltaTick += 60*Hours;
        }
        
        deltaTick += Minutes;

        if(deltaTick >= 3)
		{
			// minutes * 60 / 180 * 0.01 reduces to minutes / 300. For example, 90 minutes gives
			// 0.3, and the cap makes 300 minutes or more give 1.
			double roundTime = (deltaTick * 60.0 / 180.0) * 0.01;
			if(roundTime > 1)
			{
				roundTime = 1; 
			}

			// Truncated share of FState_8. With FState_8 = 1000, 90 minutes yields 300 gold and
			// any absence of 300 minutes or more yields 1000.
			getGold = (int)(FState_8 * roundTime);
		}

        return getGold;
    }

  #endregion
}

/// <summary>
/// Alarm texts: each value is the index of its text in the text table.
/// </summary>
public enum ALARM
{
    /// <summary>
    /// Shown by CheckUseGold and CheckUseDia when the balance is too low.
    /// </summary>
    CHECK_INFO_GOLD_A = 117,    // 골드 부족
    CHECK_INFO_DIA_A = 118,     // 다이아 부족
    /// <summary>
    /// Shown by SetStop each time the 5-second stop starts.
    /// </summary>
    INAPP_2_CALL = 121,         // 몬스터 정지
    /// <summary>
    /// Shown by GetSave_Gold with the reward amount passed as a formatted string.
    /// </summary>
    GET_BACK_FARM = 122,        // 오프라인 골드 %d
}
