using UnityEngine;
using UnityEngine.UI;

//구글 로그인 라이브러리 추가
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Links the saved achievement flags to Google Play Games. A flag set to 1 means unlocked but not
/// yet accepted by the service, and 2 means the service accepted it.
/// </summary>
public class SocialManager : MonoBehaviour
{
    //현재 달성한 업적 번호
    private int m_iNowAchievementNum;

    //싱글톤 선언
    public static SocialManager instance;

    void Awake()
    {
        // instance always points at the most recently awakened copy, and DontDestroyOnLoad keeps
        // it alive across scene changes.
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        //구글 아이디로 액티비티에 로그인 시키고 디버그 설정
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .RequestEmail() // 이메일 정보 조회를 요청합니다.
            .RequestServerAuthCode(false) // 서버에서 토큰 정보가 만료되면 갱신시키지 않도록 합니다.
            .RequestIdToken()
            .Build();

        // The configuration has to be installed before Activate, and Activate has to run before
        // SignIn uses PlayGamesPlatform.Instance.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        //소셜 실행
        SignIn();
    }

    void Update()
    {

    }
    
    //저장된 데이터에 따라 업적 보상 확인, 소셜 들어갈 때 실행
    void SetSocialData()
    {
        // Flags still at 1 were unlocked without a confirmed report, so they are sent again after
        // every successful sign-in. Flags at 2 are left alone.
        if(GlobalManager.instance.Achievement_1 == 1)
            UnlockAchievement(0);

        if (GlobalManager.instance.Achievement_2 == 1)
            UnlockAchievement(1);

        if (GlobalManager.instance.Achievement_3 == 1)
            UnlockAchievement(2);

        if (GlobalManager.instance.Achievement_4 == 1)
            UnlockAchievement(3);

        if (GlobalManager.instance.Achievement_5 == 1)
            UnlockAchievement(4);

        if (GlobalManager.instance.Achievement_6 == 1)
            UnlockAchievement(5);

        if (GlobalManager.instance.Achievement_7 == 1)
            UnlockAchievement(6);

        if (GlobalManager.instance.Achievement_8 == 1)
            UnlockAchievement(7);

        if (GlobalManager.instance.Achievement_9 == 1)
            UnlockAchievement(8);

        if (GlobalManager.instance.Achievement_10 == 1)
            UnlockAchievement(9);
    }

    //구글 소셜 시작
    public void SignIn()
    {
        // A failed sign-in is ignored here. Pending flags stay at 1 and are retried on the next
        // successful sign-in.
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            //로그인에 성공했다면 업적 확인
            if (success)
            {
                SetSocialData();
            }
            //로그인 성공 실패 일단 상관 없음
            else
            {
            }
        });
    }

    //로컬 유저 로그아웃
    public void SingOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    //업적 로직 수행후 호출됨
    private void CheckUnlockAchievement(bool isSuccess)
    {
        //업적 제대로 보냈다면 저장된 업적에 달성했음을 체크
        if (isSuccess)
        {
            // UnlockAchievement's callback sets m_iNowAchievementNum to the kind it reported.
            switch (m_iNowAchievementNum)
            {
                case 0:
                    GlobalManager.instance.Achievement_1 = 2;
                    break;
                case 1:
                    GlobalManager.instance.Achievement_2 = 2;
                    break;
                case 2:
                    GlobalManager.instance.Achievement_3 = 2;
                    break;
                case 3:
                    GlobalManager.instance.Achievement_4 = 2;
                    break;
                case 4:
                    GlobalManager.instance.Achievement_5 = 2;
                    break;
                case 5:
                    GlobalManager.instance.Achievement_6 = 2;
                    break;
                case 6:
                    GlobalManager.instance.Achievement_7 = 2;
                    break;
                case 7:
                    GlobalManager.instance.Achievement_8 = 2;
                    break;
                case 8:
                    GlobalManager.instance.Achievement_9 = 2;
                    break;
                case 9:
                    GlobalManager.instance.Achievement_10 = 2;
                    break;
            }
        }
        //저장된 데이터에 값을 중복으로 넣을수도 있으니까
        GlobalManager.instance.SaveData();
    }

    //업적 해금
    public void UnlockAchievement(int kind)
    {
        //해금할 업적 변수 내용
        string strAchievmentID = string.Empty;
        // A standard achievement is unlocked by reporting 100 percent progress.
        float fAchievementProgress = 100;

        //어떤 업적인지 구별
        m_iNowAchievementNum = kind;

        //해당 업적을 했음으로 바꿈
        switch (m_iNowAchievementNum)
        {
            case 0:
                GlobalManager.instance.Achievement_1 = 1;
                break;
            case 1:
                GlobalManager.instance.Achievement_2 = 1;
                break;
            case 2:
                GlobalManager.instance.Achievement_3 = 1;
                break;
            case 3:
                GlobalManager.instance.Achievement_4 = 1;
                break;
            case 4:
                GlobalManager.instance.Achievement_5 = 1;
                break;
            case 5:
                GlobalManager.instance.Achievement_6 = 1;
                break;
            case 6:
                GlobalManager.instance.Achievement_7 = 1;
                break;
            case 7:
                GlobalManager.instance.Achievement_8 = 1;
                break;
            case 8:
                GlobalManager.instance.Achievement_9 = 1;
                break;
            case 9:
                GlobalManager.instance.Achievement_10 = 1;
                break;
        }
        // The flag is saved as 1 before the report, so the unlock survives a failed report and
        // SetSocialData sends it again.
        GlobalManager.instance.SaveData();

        //어떤 업적인지 구별후 구글에서 받은 해당 업적 코드 입력
        switch (kind)
        {
            // Kinds 0 to 9 map to GPGSIds constants. Any other kind leaves the id empty.
            case 0:
                strAchievmentID = GPGSIds.achievement__lv10;
                break;
            case 1:
                strAchievmentID = GPGSIds.achievement_____2;
                break;
            case 2:
                strAchievmentID = GPGSIds.achievement;
                break;
            case 3:
                strAchievmentID = GPGSIds.achievement_2;
                break;
            case 4:
                strAchievmentID = GPGSIds.achievement_3;
                break;
            case 5:
                strAchievmentID = GPGSIds.achievement_4;
                break;
            case 6:
                strAchievmentID = GPGSIds.achievement_5;
                break;
            case 7:
                strAchievmentID = GPGSIds.achievement_6;
                break;
            case 8:
                strAchievmentID = GPGSIds.achievement__100;
                break;
            case 9:
                strAchievmentID = GPGSIds.achievement__10000;
                break;
        }

        //구글 업적 로직에 보냄
        PlayGamesPlatform.Instance.ReportProgress(strAchievmentID, fAchievementProgress, (bool isSuccess) =>
        {
            // Each answer marks the kind it was sent for, though later reports moved the number on.
            m_iNowAchievementNum = kind;
            CheckUnlockAchievement(isSuccess);
        });
    }

    //리더보드 보냄
    public void ReportScore(long score)
    {
        //랭킹 변수 내용
        string strLeaderBoard = string.Empty;

        //구글에서 받은 해당 리더보드 코드
        strLeaderBoard = GPGSIds.leaderboard_world_rank;

        //구글 리더보드 로직에 보냄
        PlayGamesPlatform.Instance.ReportScore(score, strLeaderBoard, (bool success) =>
        {
            //기록되면 호출됨
            if (success)
            {
            }
        });
    }

    //리더보드 보여줌
    public void ShowLeaderboardUI()
    {
        //랭킹 변수 내용
        string strLeaderBoard = string.Empty;

        //구글에서 받은 해당 리더보드 코드
        strLeaderBoard = GPGSIds.leaderboard_world_rank;

        //로그인 실패면 먼저 로그인 시키고 보여줌
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // The board is shown from this callback only when sign-in succeeds.
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI();
                }
            });
        }
        //리더보드 보여줌
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }
}
