/*
 * Clears every pending local notification at start, then schedules each invite reminder whose flag
 * is set. Each reminder uses localized text 41 with text 42, 43 or 44, and the test one fires 20
 * seconds out.
 */
using UnityEngine;
using System;

public class NotificationScr : MonoBehaviour {

    public GM _GM;

    public bool _nextDayPush;
    public bool _threeDaysPush;
    public bool _oneWeekPush;
    public bool _testPush;

	// Use this for initialization
	void Start () {

        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.CancelAllLocalNotifications();

        if(_nextDayPush)
        {
            NextDayInvitePush();
        }

        if(_threeDaysPush)
        {
            ThreeDaysInvitePush();
        }

        if (_oneWeekPush)
        {
            OneWeekInvitePush();
        }

        if (_testPush)
            TestPush();

    }

    void NextDayInvitePush()
    {

        int _nowTime = DateTime.Now.Hour * 3600;

        // Only whole hours are counted, so the reminder lands in the 18:00 hour a day later with
        // the current minutes. At 14:35, hour 14 gives 86400 - 50400 + 64800 = 100800 s, which is
        // 28 hours, so it fires at 18:35 the next day.
        int _pushTime = 24 * 3600 - _nowTime + 18 * 3600;

        string _Lng = _GM._LngScr.LocalTextDataList(41);
        string _title = _GM._LngScr.LocalTextDataList(42);

        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(_Lng, _title, _pushTime);



    }

    void ThreeDaysInvitePush()
    {
        int _nowTime = DateTime.Now.Hour * 3600;

        // Same rule with 72 hours, so the reminder lands in the 18:00 hour three days later.
        int _pushTime = 72 * 3600 - _nowTime + 18 * 3600;

        string _Lng = _GM._LngScr.LocalTextDataList(41);

        string _title = _GM._LngScr.LocalTextDataList(43);



        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(_Lng, _title, _pushTime);

    }


    void OneWeekInvitePush()
    {
        int _nowTime = DateTime.Now.Hour * 3600;

        // Same rule with 168 hours, so the reminder lands in the 18:00 hour a week later.
        int _pushTime = 168 * 3600 - _nowTime + 18 * 3600;

        string _Lng = _GM._LngScr.LocalTextDataList(41);
        string _title = _GM._LngScr.LocalTextDataList(44);

        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(_Lng, _title, _pushTime);
    }

    void TestPush()
    {
        string _Lng = _GM._LngScr.LocalTextDataList(41);
        string _title = _GM._LngScr.LocalTextDataList(42);

        SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(_Lng, _title, 20);
    }
}
