/*
 * Runs the title screen. On start it shows the Korean or the other-language title art and fills
 * the touch prompt, help and option labels from text table entries. Buttons call OnClickBtn with a
 * string name. The option and help panels sit over the title objects. On Android the back key
 * closes help first, then options, and otherwise quits the app. Each mute toggle flips
 * GlobalManager's 0/1 flag, redraws the option indicators and saves at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour
{
    //타이틀 알림 표시 관리
    public AlarmManager alarmManager;

    //onoff로 체크할 타이틀
    public GameObject[] title;

    //onoff로 체크할 타이틀 오브젝트들
    public GameObject[] gob_titles;

    //옵션 패 변수
    public GameObject panel_option;

    //에니매이션
    public Animator animator;

    //사운드랑 이펙트 설정 배열
    public GameObject[] gob_BGM;
    public GameObject[] gob_EFFECT;

    //터치
    public Text textTouchScreen;

    //도움말
    public GameObject btnHelp;
    public Text[] textHelp;
    
    //옵션
    public Text[] textOption;

    /// <summary>
    /// Hands this scene's alarm manager to GlobalManager and sets the time scale back to 1, so a
    /// scale left over from an earlier scene does not carry into the title.
    /// </summary>
    void Awake()
    {
        //타이틀 알림 관리 넣음
        GlobalManager.instance.alarmManager = alarmManager;

        //다시 시작한거면 타임스케일 다시 넣음
        Time.timeScale = 1;
    }

    // Use this for initialization
    private void Start()
    {

        //언어에 따라 나타나는 타이틀 다름
        if (GlobalManager.instance.lang.Equals("Korean"))
        {
            // Index 0 holds the Korean title and index 1 the other one, so exactly one of them is
            // visible.
            title[0].SetActive(true);
            title[1].SetActive(false);
        }
        else
        {
            title[0].SetActive(false);
            title[1].SetActive(true);
        }

        animator.Rebind();
        // Labels come from the loaded text table by row position; row 114 fills the touch prompt.
        textTouchScreen.text = GlobalManager.instance.xmlManager.GetTextData(114);

        for (int i = 0; i < textHelp.Length; i++)
        {
            // Help labels read consecutive rows starting at 321, so label i gets row 321+i; three
            // labels read rows 321 to 323.
            textHelp[i].text = GlobalManager.instance.xmlManager.GetTextData(321 + i);
        }

        for (int i = 0; i < textOption.Length; i++)
        {
            // Option labels start at row 108, and the array length decides how many rows are read
            // from there.
            textOption[i].text = GlobalManager.instance.xmlManager.GetTextData(108 + i);
        }
    }

    /// <summary>
    /// Only one layer closes per back press, so a press while help is open leaves the option panel
    /// as it is.
    /// </summary>
    void Update()
    {
        // 뒤로가기 하면 
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            //도움말 켜졌으면 끄고
            if(btnHelp.activeSelf == true)
            {
                closeHelp();
            }
            //옵션 화면이라면 옵션끄고 타이틀 보여줌
            else if (panel_option.activeSelf == true)
            {
                CloseOption();
            }
            else
            {
                Application.Quit();
            }
        }
    }

    //사운드 옵션값에 따라 뮤트 설정 보여줌
    private void SetOptionUI()
    {
        // Shows only the indicator whose index equals the stored BGM mute value (0 unmuted, 1
        // muted). With two entries, a value of 1 turns on gob_BGM[1] and turns off gob_BGM[0]. A
        // value outside the array hides them all.
        for (int i = 0; i < gob_BGM.Length; i++)
        {
            if (i == GlobalManager.instance.m_iSoundMuteBGM)
            {
                gob_BGM[i].SetActive(true);
            }
            else
            {
                gob_BGM[i].SetActive(false);
            }
        }

        // Uses the same selection for effect sounds, driven by m_iSoundMuteEFFECT.
        for (int i = 0; i < gob_EFFECT.Length; i++)
        {
            if (i == GlobalManager.instance.m_iSoundMuteEFFECT)
            {
                gob_EFFECT[i].SetActive(true);
            }
            else
            {
                gob_EFFECT[i].SetActive(false);
            }
        }
    }

    //옵션 패 끄기
    private void CloseOption()
    {
        // Hiding the panel and showing every title object again undoes the "option" case of
        // OnClickBtn.
        panel_option.SetActive(false);
        for (int i = 0; i < gob_titles.Length; i++)
        {
            gob_titles[i].SetActive(true);
        }
    }

    // 버튼 클릭시 시작
    public void OnClickBtn(string name)
    {
        // The click sound plays before the switch, so it plays for any name, including names with
        // no matching case.
        GlobalManager.instance.PlayEFFECT((int)SOUND_EFFECT.BTN_CLICK);
        switch (name)
        {
            //게임시작
            case "play":
                //튜토리얼을 끝냈으면 전면 광고
                if (GlobalManager.instance.m_iTutorial == 1)
                {
                    // The interstitial ad shows only when m_iTutorial equals 1; the change to the
                    // Main scene happens either way.
                    ADMananger.instance.ShowInterstitial();
                }
                GlobalManager.instance.ChangeScene("Main");
                break;
            //리더보드
            case "rank":
                // Score = normal kills × stage + boss kills × 100. For example, 50 normal kills on
                // stage 3 with 2 boss kills gives 150 + 200 = 350.
                long score = GlobalManager.instance.m_iKill_Normal_Cnt * GlobalManager.instance.m_iStage + GlobalManager.instance.m_iKill_Boss_Cnt * 100;
                // The score is sent before the leaderboard opens. ReportScore does not check
                // sign-in, but ShowLeaderboardUI signs in first when needed.
                SocialManager.instance.ReportScore(score);
                SocialManager.instance.ShowLeaderboardUI();
                break;
            //옵션
            case "option":
                // The title objects are hidden and the indicators refreshed before the panel
                // appears, so the panel opens showing the current mute state.
                for (int i = 0; i < gob_titles.Length; i++)
                {
                    gob_titles[i].SetActive(false);
                }
                SetOptionUI();
                panel_option.SetActive(true);

                break;
            //옵션에서의 버튼 처리
            //배경 음악 끄기
            case "muteBGM":
                //뮤트 상태가 아니라면
                if (GlobalManager.instance.m_iSoundMuteBGM == 0)
                {
                    // SetMuteBGM applies the change, then the stored flag is flipped; SetOptionUI
                    // reads that flag to pick the indicator.
                    GlobalManager.instance.SetMuteBGM(true);
                    GlobalManager.instance.m_iSoundMuteBGM = 1;
                }
                //뮤트 상태라면
                else
                {
                    GlobalManager.instance.SetMuteBGM(false);
                    GlobalManager.instance.m_iSoundMuteBGM = 0;
                }
                // Redraw, then save, so the choice is stored right after the toggle.
                SetOptionUI();
                //설정에 박아넣어
                GlobalManager.instance.SaveData();
                break;
            //효과음 끄기
            case "muteEFFECT":
                //뮤트 상태가 아니라면
                if (GlobalManager.instance.m_iSoundMuteEFFECT == 0)
                {
                    // Same toggle for effect sounds, using SetMuteEffect and m_iSoundMuteEFFECT.
                    GlobalManager.instance.SetMuteEffect(true);
                    GlobalManager.instance.m_iSoundMuteEFFECT = 1;
                }
                //뮤트 상태라면
                else
                {
                    GlobalManager.instance.SetMuteEffect(false);
                    GlobalManager.instance.m_iSoundMuteEFFECT = 0;
                }
                SetOptionUI();
                //설정에 박아넣어
                GlobalManager.instance.SaveData();
                break;
            //옵션닫아
            case "closeOption":
                CloseOption();
                break;
            //도움말
            case "help":
                // The help object opened here is closed by the "helpClose" button or the Android
                // back key.
                btnHelp.SetActive(true);
                break;
            case "helpClose":
                closeHelp();
                break;
            //앱 배너 링크
            case "link_0":
                ShowBanner(0);
                break;
            case "link_1":
                ShowBanner(1);
                break;
            case "link_2":
                ShowBanner(2);
                break;
        }
    }

    //플레이 버튼 보여줌
    public void SHowPlayBtn()
    {
        // Assumes gob_titles has at least three entries; only the entry at index 2 is switched on.
        gob_titles[2].SetActive(true);
    }

    public void closeHelp()
    {
        btnHelp.SetActive(false);
    }

    //앱 배너 링크
    private void ShowBanner(int kind)
    {
        // Opens a store page chosen by kind; a kind outside 0 to 2 does nothing.
        switch (kind)
        {
            case 0:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game1");
                break;
            case 1:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game2");
                break;
            case 2:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game3");
                break;
        }
    }
}

/// <summary>
/// Effect clip indices into GlobalManager.EFFECT.
/// </summary>
public enum SOUND_EFFECT
{
    /// <summary>
    /// The value is cast to int at each PlayEFFECT call.
    /// </summary>
    BTN_CLICK = 5,
}
