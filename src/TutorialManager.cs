/*
 * Runs a tutorial of numbered steps 0 to 7. Start begins at step 0 only when the saved tutorial
 * flag is not 1. Each step shows one finger pointer, a text row from 300 upward and the dark focus
 * overlay. NextStep moves forward by one, while SetStep can jump to any step. TutorialSkip jumps
 * to step 7, which hides the overlay, stores the cleared flag, hides the second banner, resets the
 * time scale and loads Main. isTouchMagicAxe and isTouchMagent are public flags that are cleared
 * when the tutorial starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    //싱글톤 선언
    public static TutorialManager instance;

    //검정 패
    public GameObject panel_tutorial_focus;
    //손가락 배열
    public GameObject[] finger_focus;
    //알람 텍스트
    public Text textAlarmTutorial;
    //스킵 버튼
    public GameObject btnSkip;
    //다음으로 버튼
    public GameObject btnTutorialNext;

    //가리기 패
    public GameObject panel_garigi;

    //현재 진행중인 스텝
    private int m_iStep;

    //마법도끼터치했는지
    [HideInInspector]
    public bool isTouchMagicAxe;
    [HideInInspector]
    public bool isTouchMagent;

    public Animator anim;

    /// <summary>
    /// instance is set in Awake so other objects can reach it from their Start.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (IsTutorialClear() == false)
        {
            isTouchMagicAxe = false;
            isTouchMagent = false;

            btnSkip.SetActive(true);
            btnTutorialNext.SetActive(false);

            SetStep(0);
        }
    }

    //현재 스탭 리턴
    public int GetStep()
    {
        return m_iStep;
    }

    //다음 스텝으로 넘김
    public void NextStep()
    {
        // There is no upper bound: a NextStep after step 7 gives 8, which only resets the shared
        // UI and sets no text.
        m_iStep++;
        SetStep(m_iStep);
    }

    //손가락 켜짐 오프
    private void ChangeFingerFocus(int idx)
    {
        // Turns on only finger_focus[idx]; an idx past the end of the array hides every pointer.
        for (int i = 0; i < finger_focus.Length; i++)
        {
            if (i == idx)
            {
                finger_focus[i].SetActive(true);
            }
            else
            {
                finger_focus[i].SetActive(false);
            }
        }
    }

    //스텝에 해당하는 UI 설정
    public void SetStep(int step)
    {
        m_iStep = step;
        //알람 텍스트 패가 꺼져 있으면 켬
        if (!textAlarmTutorial.transform.parent.parent.gameObject.activeSelf)
        {
            textAlarmTutorial.transform.parent.parent.gameObject.SetActive(true);
        }
        panel_tutorial_focus.SetActive(true);

        // The cover panel is turned off at every step, and only steps 4 and 5 turn it back on.
        panel_garigi.SetActive(false);

        ChangeFingerFocus(m_iStep);
        // Rebinding the animator restarts its animation for each new step.
        anim.Rebind();

        switch (m_iStep)
        {
            //마법도끼 누르기
            case 0:
                textAlarmTutorial.text = GlobalManager.instance.xmlManager.GetTextData(300);
                break;
            //자석으로 가기
            case 1:
                textAlarmTutorial.text = GlobalManager.instance.xmlManager.GetTextData(301);
                break;
            //잡o
            case 2:
                textAlarmTutorial.text = GlobalManager.instance.xmlManager.GetTextData(302);
                break;
            //잡아서 펑 마법도끼
            case 3:
                textAlarmTutorial.text = GlobalManager.instance.xmlManager.GetTextData(303);
                // Step 3 also opens player popup 4 and hides the skip button; only Start shows it
                // again.
                GlobalManager.instance.player.ShowPopup(4);
                btnSkip.SetActive(false);
                break;
            //어뷰징을 대비해서 OFF ON 해줘야함
            case 4:
                textAlarmTutorial.text = GlobalManager.instance.xmlManager.GetTextData(304);
                // Step 4 shows the next button with the cover on; step 5 hides the button and
                // keeps the cover.
                btnTutorialNext.SetActive(true);
                panel_garigi.SetActive(true);
                break;
            case 5:
                btnTutorialNext.SetActive(false);
                panel_garigi.SetActive(true);
                textAlarmTutorial.text = GlobalManager.instance.xmlManager.GetTextData(305);

                break;
            case 6:
                textAlarmTutorial.text = GlobalManager.instance.xmlManager.GetTextData(306);
                break;
            //튜토리얼 클리어 메인화면으로
            case 7:
                // Hides the message box and focus overlay, then sets the flag to 1, which
                // IsTutorialClear reads.
                textAlarmTutorial.transform.parent.parent.gameObject.SetActive(false);
                panel_tutorial_focus.SetActive(false);
                GlobalManager.instance.m_iTutorial = 1;

                ADMananger.instance.ShowBanner2(false);

                // The time scale goes back to 1 before the scene changes.
                Time.timeScale = 1;
                GlobalManager.instance.ChangeScene("Main");
                break;
        }
    }

    //튜토리얼 클리어 했나?
    public bool IsTutorialClear()
    {
        // Only a stored value of exactly 1 counts as cleared; any other value starts the tutorial
        // again at step 0.
        bool isClear = false;
        if (GlobalManager.instance.m_iTutorial == 1)
        {
            isClear = true;
        }

        return isClear;
    }

    //튜토리얼 스킵
    public void TutorialSkip()
    {
        // Skipping plays the click sound and runs step 7 directly, the same path as finishing
        // normally.
        GlobalManager.instance.PlayEFFECT((int)SOUND_EFFECT.BTN_CLICK);
        SetStep(7);
    }
}
