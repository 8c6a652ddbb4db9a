using System;
using UnityEngine;

//구글 광고 라이브러리
using GoogleMobileAds.Api;

/// <summary>
/// Shows the ads: a banner under the shop, a banner under the popups, an interstitial between
/// scenes and a rewarded video for the store, the result popup and the revival.
/// </summary>
public class ADMananger : MonoBehaviour
{
    // Placeholders for the ids given by the AdMob console.
    public const string AD_APP_ID = "AD_APP_ID";
    public const string AD_UNIT_ID_BANNER = "AD_UNIT_ID_BANNER";
    public const string AD_UNIT_ID_BANNER2 = "AD_UNIT_ID_BANNER2";
    public const string AD_UNIT_ID_INTERSTITIAL = "AD_UNIT_ID_INTERSTITIAL";
    public const string AD_UNIT_ID_REWARDED = "AD_UNIT_ID_REWARDED";

    // Seconds a store video stays locked after it paid.
    public const float VIDEO_AD_COOLDOWN = 300f;

    //상점 배너
    private BannerView m_bannerShop;
    //팝업 배너
    private BannerView m_bannerPopup;
    //전면 광고
    private InterstitialAd m_interstitial;
    //보상형 동영상
    private RewardedAd m_rewardedAd;

    // Which caller the playing video pays: 0, 1 store videos, 2 result popup, 3 revival.
    private int m_iAdKind;

    //싱글톤 선언
    public static ADMananger instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        MobileAds.Initialize(AD_APP_ID);

        // Both banners are loaded hidden; the shop and the popups show them.
        m_bannerShop = new BannerView(AD_UNIT_ID_BANNER, AdPosition.Bottom);
        m_bannerShop.LoadAd(new AdRequest.Builder().Build());

        m_bannerPopup = new BannerView(AD_UNIT_ID_BANNER2, AdPosition.Top);
        m_bannerPopup.LoadAd(new AdRequest.Builder().Build());

        m_interstitial = new InterstitialAd(AD_UNIT_ID_INTERSTITIAL);
        m_interstitial.OnAdClosed += HandleInterstitialClosed;
        RequestInterstitial();

        m_rewardedAd = new RewardedAd(AD_UNIT_ID_REWARDED);
        m_rewardedAd.OnAdRewarded += HandleRewarded;
        m_rewardedAd.OnAdClosed += HandleRewardedClosed;
        RequestRewardedVideo();
    }

    private void RequestInterstitial()
    {
        m_interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void RequestRewardedVideo()
    {
        m_rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    //상점 배너
    public void ShowBanner(bool isShow)
    {
        if (isShow)
            m_bannerShop.Show();
        else
            m_bannerShop.Hide();
    }

    //팝업 배너
    public void ShowBanner2(bool isShow)
    {
        if (isShow)
            m_bannerPopup.Show();
        else
            m_bannerPopup.Hide();
    }

    //전면 광고
    public void ShowInterstitial()
    {
        if (m_interstitial.IsLoaded())
        {
            m_interstitial.Show();
        }
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        RequestInterstitial();
    }

    //결과 팝업에서 동영상 버튼을 보여줄지
    public bool CheckGetAdVideo2()
    {
        return m_rewardedAd.IsLoaded();
    }

    //보상형 동영상
    public void ShowAd(int kind)
    {
        if (m_rewardedAd.IsLoaded())
        {
            m_iAdKind = kind;
            m_rewardedAd.Show();
        }
        else if (kind == 3)
        {
            // No video: the ad revival button is blocked, the diamond one stays.
            GlobalManager.instance.player.SetDisableRevivalBtn(1);
        }
        else
        {
            GlobalManager.instance.alarmManager.ShowAlarm(106);
        }
    }

    private void HandleRewarded(object sender, EventArgs args)
    {
        switch (m_iAdKind)
        {
            //상점 동영상 1: 골드
            case 0:
                GlobalManager.instance.ChangeGold(GlobalManager.instance.GetInAppGoldDia(100));
                GlobalManager.instance.m_fVideoAd1Time = VIDEO_AD_COOLDOWN;
                GlobalManager.instance.player.shopManamger.SetTab2AdBtnText();
                break;
            //상점 동영상 2: 다이아
            case 1:
                GlobalManager.instance.ChangeDia(GlobalManager.instance.GetInAppGoldDia(101));
                GlobalManager.instance.m_fVideoAd2Time = VIDEO_AD_COOLDOWN;
                GlobalManager.instance.player.shopManamger.SetTab2AdBtnText();
                break;
            //결과 팝업 동영상: 다이아 (text 141)
            case 2:
                GlobalManager.instance.ChangeDia(GlobalManager.instance.GetInAppGoldDia(101));
                GlobalManager.instance.player.isShowResultAd = true;
                GlobalManager.instance.player.gob_VideoAd.SetActive(false);
                break;
            //부활
            case 3:
                GlobalManager.instance.player.SetRevivalEnd();
                break;
        }
    }

    private void HandleRewardedClosed(object sender, EventArgs args)
    {
        RequestRewardedVideo();
    }
}
