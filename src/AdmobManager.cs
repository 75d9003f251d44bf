/*
 * Sets up Google Mobile Ads for free builds without the ad-removal purchase. Start creates a
 * medium rectangle and a banner at the top plus an interstitial, and loads all three at once. The
 * banners hide as soon as they load and appear only through ShowAd01/02. The interstitial reloads
 * after every close, so ShowAd03 and the random quest-complete roll have one ready.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdmobManager : MonoBehaviour
{
    public GM _GM;
    public string rectId;
    public string bannerId;
    public string fullScrId;
    
    public BannerView _rectTop;
    public BannerView _banner01;
    public InterstitialAd _fullScreen;
    
    public UIAnchor _botAnchor;

    private void Start()
    {
        // Ads are created only when the build is free and removeAdChk is 0; otherwise the ad
        // fields stay unset.
        if(_GM._freeChk && EncryptedPlayerPrefs.GetInt("removeAdChk")==0)
            AdInit();
    }
    //구글 광고 초기화
    private void AdInit()
    {
        _rectTop = new BannerView(rectId, AdSize.MediumRectangle, AdPosition.Top);
        AdRequest requestTop = new AdRequest.Builder()
                                        .Build();
        _rectTop.LoadAd(requestTop);

        _banner01 = new BannerView(bannerId, AdSize.Banner, AdPosition.Top);
        AdRequest requestBanner = new AdRequest.Builder()
                                        .Build();
        _banner01.LoadAd(requestBanner);

        // An interstitial is shown once per load, so it is created once here and reloaded in
        // OnAdClosed.
        _fullScreen = new InterstitialAd(fullScrId);
        AdRequest requestFullScr = new AdRequest.Builder()
                                                 .Build();
        _fullScreen.LoadAd(requestFullScr);

        //---------------------------------------------------------------
        _rectTop.OnAdLoaded += delegate (object sender, EventArgs e)
        {
            // A banner becomes visible when it loads, so it is hidden at once until ShowAd01 asks
            // for it.
            _rectTop.Hide();
        };
        _banner01.OnAdLoaded += delegate (object sender, EventArgs e)
        {
            _banner01.Hide();
        };
        // Each close loads the next interstitial.
        _fullScreen.OnAdClosed += delegate (object sender, EventArgs e)
        {
            AdRequest requestFullScr = new AdRequest.Builder()
                                                     .Build();
            _fullScreen.LoadAd(requestFullScr);
        };
    }
    
    //------------------퀘스트 완료 광고 시청
    public void RandomShowAd()
    {
        // Rolls 0 to 7 show the interstitial; every other roll does nothing.
        int rand = (int)Well512.Next(0, 100);
        if(rand<8)
            ShowAd03();
    }
    public void ShowAd01()
    {
        // Each show and hide call repeats Start's gate, so nothing is shown once ads are removed.
        if (EncryptedPlayerPrefs.GetInt("removeAdChk") == 0 && _GM._freeChk == true)
            _rectTop.Show();
    }
    public void ShowAd02()
    {
        if (EncryptedPlayerPrefs.GetInt("removeAdChk") == 0 && _GM._freeChk == true)
            _banner01.Show();
    }
    public void ShowAd03()
    {
        if (EncryptedPlayerPrefs.GetInt("removeAdChk") == 0 && _GM._freeChk == true)
        {
            _fullScreen.Show();
        }
    }
    public void HideAd01()
    {
        if (EncryptedPlayerPrefs.GetInt("removeAdChk") == 0 && _GM._freeChk == true)
            _rectTop.Hide();
    }
    public void HideAd02()
    {
        if (EncryptedPlayerPrefs.GetInt("removeAdChk") == 0 && _GM._freeChk == true)
            _banner01.Hide();
    }
}
