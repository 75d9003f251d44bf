/*
 * Mediates rewarded video between AppLovin and Unity Ads. Awake sets AppLovin's key by the region
 * flag and preloads an ad. AdMediator polls both networks into _adState and _adReady, and ShowAd
 * stores the reward type in _rewID and picks a network. Rewards arrive later through
 * onAppLovinEventReceived or HandleShowResult; both call GiveReward, which reads _rewID to pay
 * gems or gold.
 */
using UnityEngine;
/*
 * 
 * 어드미디에이션 추가
 * 
 */
using System;
using UnityEngine.Advertisements;
public class AdMediation : MonoBehaviour
{
    public GM _GM;
    //-----------------------------------------------------AppLovin
    public string applovinSdkKeyMine;
    public string applovinSdkKeyJpn;
    public bool _adReady;
    /// <summary>
    /// GiveReward reads this later, so a second ShowAd call before the first reward arrives changes
    /// which reward is paid.
    /// </summary>
    private int _rewID;//reward type id

    //-----------------------------------------------------Unity
    private string zoneId = "rewardedVideo";
    /// <summary>
    /// Index 0 is AppLovin and index 1 is Unity Ads; only AdMediator refreshes them.
    /// </summary>
    public bool[] _adState = new bool[2];//true : ready to watch ad
    private void Awake()
    {
        if (_GM._jpnChk)
        {
            AppLovin.SetSdkKey(applovinSdkKeyJpn);
        }
        else
        {
            AppLovin.SetSdkKey(applovinSdkKeyMine);
        }
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener("AdMediation");
        AppLovin.LoadRewardedInterstitial();
    }
    public void AdMediator()
    {
        _adState[0] = AppLovin.IsIncentInterstitialReady(); //AppLovin 행동을 결정하는 행동의 상태
        _adState[1] = Advertisement.IsReady(zoneId);

        Debug.Log(Advertisement.gameId);

        //---------------------------------------------------------
        if (_adState[0] == false && _adState[1] == false)
        {
            _adReady = false;
        }
        else
        {
            _adReady = true;
        }
    }
    //-----------------------------------------------------------------
    //보상 받는지 확인 함수

    public void ShowAd(int _id)//id:보상 상태
    {
        _rewID = _id;

        ShowOptions options;
        // Region builds route by id without checking readiness: id 1 uses AppLovin, id 2 uses
        // Unity Ads, and any other id shows nothing.
        if (_GM._jpnChk)
        {
            if (_id == 1)//보석.(appLovin)
            {
                AppLovin.ShowRewardedInterstitial();
                Debug.Log("appLovin show");
            }
            else if (_id == 2)//골드.(unityAds)
            {

                options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(zoneId,options);//zoneId.애드시작하는 방식

                Debug.Log("unityAds show");
            }
        }
        else
        {
            // Other builds ignore the id for routing and prefer Unity Ads, falling back to
            // AppLovin, using the states from the last AdMediator call.
            if (_adState[1])
            {
                options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(zoneId, options);//zoneId.애드시작하는 방식 unityAds
                Debug.Log("unityAds show");
            }
            else if (_adState[0])
            {
                AppLovin.ShowRewardedInterstitial();//appLovin
                Debug.Log("appLovin show");
            }
            else
            {
                Debug.Log("video not ready");
            }
        }
    }
    public void onAppLovinEventReceived(String ev)
    {
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            // show reward dialogue here
            GiveReward();
            Debug.Log("give reward");
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
            // rewarded video has been loaded
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            // reward video ad did not load 
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // A shown ad is consumed, so the next one is loaded once this one is hidden.
            AppLovin.LoadRewardedInterstitial();// load next rewarded video ad
        }
    }
    //광고가 시청된 상태에 따라 메시지 출력
    private void HandleShowResult(ShowResult result)
    {
        // Only a finished view pays; skipped or failed views just log.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                GiveReward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    private void GiveReward()
    {
        // Id 1 adds rewList[0] as cash, truncated to int, shown in the notice's third slot; id 2
        // adds rewList[1] as gold, shown in its last slot.
        if (_rewID == 1)
        {
            Debug.Log("보석 지급");

            GameData.AddCash((int)_GM.rewList[0]);

            _GM._Item_notice.gameObject.SetActive(true);

            _GM._Item_notice.NoticeManage(0, 0, (int)_GM.rewList[0], 0, 0, 0, 0, 0);
        }
        else if (_rewID == 2)
        {
            Debug.Log("골드 지급");

            GameData.AddGold(_GM.rewList[1]);

            _GM._Item_notice.gameObject.SetActive(true);

            _GM._Item_notice.NoticeManage(0, 0, 0, 0, 0, 0, 0, _GM.rewList[1]);
        }
        // These two calls run for any id, even one that paid nothing.
        _GM.UIRefresh();
        _GM._ChestVideoScript.BtnManager();
    }
    //------------------> appLovin end <-------------------------
}
