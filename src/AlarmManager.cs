using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a text of the text table on the alarm panel for about two seconds, and hands the game
/// over and clear calls on to the player. One sits in each of Title and Main.
/// </summary>
public class AlarmManager : MonoBehaviour
{
    //알람 패
    public GameObject panel_alarm;
    //알람 텍스트
    public Text textAlarm;

    float m_fTime = 0f;
    float m_fTimeMax = 2f;

    private void Update()
    {
        if (panel_alarm.activeSelf)
        {
            // Unscaled time, so the alarm still hides while a popup holds the time scale at 0.
            m_fTime += Time.unscaledDeltaTime;
            if (m_fTime >= m_fTimeMax)
            {
                panel_alarm.SetActive(false);
            }
        }
    }

    //텍스트 테이블의 idx 알람 표시
    public void ShowAlarm(int idx)
    {
        SetAlarmText(GlobalManager.instance.xmlManager.GetTextData(idx));
    }

    //%d를 str로 바꿔서 표시
    public void ShowAlarm(int idx, string str)
    {
        SetAlarmText(GlobalManager.instance.xmlManager.GetTextData(idx).Replace("%d", str));
    }

    void SetAlarmText(string text)
    {
        // A new alarm replaces the one showing and restarts its two seconds.
        textAlarm.text = text;
        m_fTime = 0f;
        panel_alarm.SetActive(true);
    }

    //게임오버
    public void SetGameOver()
    {
        GlobalManager.instance.player.SetGameOver();
    }

    //게임클리어
    public void SetGameClear()
    {
        GlobalManager.instance.player.SetGameClear();
    }
}
