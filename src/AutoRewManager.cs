/*
 * Computes the offline reward when enabled. After half a second it takes the current time (device
 * time for region builds, PlayFab server time otherwise), compares it with the last saved time and
 * stores the new time. If time has passed, it shows the reward button and fills the public
 * autoGold, _mnrCnt and autoMnr fields, which AutoReward reads and pays out. Non-region builds
 * that are not logged in to PlayFab skip this and disable the button and this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class AutoRewManager:MonoBehaviour
{
    public GM _GM;
    public Minerals _Minerals;

    public BigNumber autoGold;
    public int _mnrCnt;
    private float _mnrLimit;
    public float autoGoldX = 0.005f;
    public float autoMnrX=0.0025f;
    public float[] autoMnr=new float[13];

    public GameObject _Btn;
    private void OnEnable()
    {
        if(_GM._jpnChk)
        {
            StartCoroutine(AutoRewCal());
        }
        else if (PlayFabClientAPI.IsClientLoggedIn())
        {
            StartCoroutine(AutoRewCal());
        }
        else
        {
            BtnDisable();
        }
    }
    public void BtnDisable()
    {
        _Btn.SetActive(false);
        this.gameObject.SetActive(false);
    }
    IEnumerator AutoRewCal()
    {
        yield return new WaitForSeconds(0.5f);
        Debug.Log(autoMnrX);
        Debug.Log(autoGoldX);
        //===============================================
        BigNumber sAtkSum = 0;
        DateTime _currentTime = DateTime.UtcNow;

        if (_GM._jpnChk)
        {
            _currentTime = DateTime.Now;//UTC Time to current time
        }
        else
        {
            bool _waitChk=true;
            
            var _request = new GetTimeRequest();
            // The callback runs later, so the coroutine polls the flag once per second; on error,
            // _currentTime keeps its UtcNow value.
            PlayFabClientAPI.GetTime(_request, result =>
            {
                _currentTime = result.Time;
                _waitChk = false;
            },
            error =>
            {
                _waitChk = false;
                Debug.Log(error.ErrorMessage);
            });
            while (_waitChk)
            {
                Debug.Log("waiting");
                yield return new WaitForSeconds(1.0f);
            }
        }
        //-----------------------------------------------

        DateTime _lastTime;
        // Without a saved date the elapsed time is zero, so the first run grants nothing.
        if (PlayerPrefs.HasKey("lastDate_data"))
            _lastTime = DateTime.ParseExact(PlayerPrefs.GetString("lastDate_data"), "yyyyMMddHHmmss", null);
        else
            _lastTime = _currentTime;

        Debug.Log("lastTime : " + _lastTime.ToString() + "\nnow : " + _currentTime.ToString());
        double _sec = dateCalcul(_lastTime, _currentTime);
        
        //date save
        PlayerPrefs.SetString("lastDate_data", _currentTime.ToString("yyyyMMddHHmmss"));//date save
        
        if (_sec > 0)
        {
            _Btn.SetActive(true);
            for (int i = 0; i < _GM.soldierLevList.Length; i++)
            {
                if (_GM.soldierLevList[i] > 0)
                {
                    sAtkSum += _GM.sATK[i];
                }

            }
            // Gold scales with the summed attack of unlocked soldiers over enemy HP, times the
            // seconds and autoGoldX; for example, 3600 s at 0.005 multiplies _enemyGold × atk/HP
            // by 18.
            autoGold =_GM._enemyGold * (double)(sAtkSum / _GM._enemyHp) * _sec * autoGoldX;
            
            float _mnrTotal = 0;
            
            int _mineCnt = GameData.floorCnt - _GM.leftDgFloor;
            if (_mineCnt < 0)
                _mineCnt = 0;
            _mnrCnt = 0;
            float _leftStorage = (float)_GM.userStorage - _GM.sumStorage;
            if (_leftStorage < 0)
                _leftStorage = 0;
            // One slot of autoMnr per mineral; a mineral counts once the mined floors go past its
            // FloorMin.
            for (int i = 0; i < autoMnr.Length; i++)
            {
                if (_mineCnt > _Minerals.MineralList[i].FloorMin)//floor mining start num
                    _mnrCnt++;

            }
            // The total ore is capped by free storage, split evenly among the first _mnrCnt
            // minerals and scaled by Pcnt in thousandths: a total of 1000 over 4 minerals gives
            // 250 each, and a Pcnt of 400 leaves 100.
            _mnrTotal = _mineCnt * _GM.userMiner * _GM.pickAxStatList[_GM.pickAxEquipNum] * (float)_sec * autoMnrX;
            if (_mnrTotal > _leftStorage)
                _mnrTotal = _leftStorage;
            _mnrLimit =( _leftStorage / _mnrCnt);
            // Filling indices 0 to _mnrCnt-1 relies on MineralList being ordered by FloorMin.
            for (int i = 0; i < _mnrCnt; i++)
            {
                autoMnr[i] = ((_mnrTotal/_mnrCnt) * (_Minerals.MineralList[i].Pcnt*0.001f));
            }
            for (int i = 0; i < _mnrCnt; i++)
            {
                // Each share is also capped at an even share of free storage and floored at zero.
                if (autoMnr[i] > _mnrLimit)
                    autoMnr[i] = _mnrLimit;
            }
            for (int i = 0; i < _mnrCnt; i++)
            {
                if (autoMnr[i] < 0)
                    autoMnr[i] = 0;
            }
        }
        yield return 0;
    }
    public void AutoRewardPopUp()
    {
        _GM.CloseUIWindows();
        _GM.windows[10].ShowAlternative();
    }
    public double dateCalcul(DateTime _last, DateTime _now)
    {
        TimeSpan timeSpan = _now - _last;
        double sec = timeSpan.TotalSeconds;
        double day = 86400.0f;
        // Elapsed time is capped at one day, so 30 hours returns 86400. A clock set back gives a
        // negative value, which the caller treats as no reward.
        if (sec >= day)
        {
            sec = day;
        }
        Debug.Log(sec.ToString());
        return sec;
    }
}
