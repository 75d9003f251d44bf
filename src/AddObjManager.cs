/*
 * Drives the storage-building visuals from menu levels. StorSpr picks one of five storage and door
 * sprites by comparing menuLevList[3] with the _storLev thresholds, and SubStorSpr shows the
 * sub-storage by menuLevList[8]. Two coroutines play a short effect after scrolling the top/bottom
 * view up. The door toggles flip visibility with a sound, and the quest door also switches the UI
 * to window 8.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddObjManager:MonoBehaviour
{
    public GM _GM;
    public Menu_Char _Menu_Char;
    public UISprite _stor;
    public UISprite _storDoor;
    public TopBotBtn _TopBotBtn;
    public GameObject _storEffObj;

    public UISprite _subStor;
    public GameObject _SubStorEffObj;

    public UISprite _questDoor;

    /// <summary>
    /// Level thresholds for the storage stages; StorSpr checks them in order, so they must ascend.
    /// </summary>
    public int[] _storLev=new int[4];
    
    public void StorSpr()
    {
        int _lev = _Menu_Char.menuLevList[3];
        Debug.Log(_lev);
        // Example: with thresholds {5,10,20,30}, level 12 fails the first two checks and picks
        // Storage_03, while level 30 or more gives Storage_05.
        if (_lev < _storLev[0])
        {
            _stor.spriteName = "Storage_01";
            _storDoor.spriteName = "StorageDoor_01";
        }
        else if (_lev < _storLev[1])
        {
            _stor.spriteName = "Storage_02";
            _storDoor.spriteName = "StorageDoor_02";
        }
        else if (_lev < _storLev[2])
        {
            _stor.spriteName = "Storage_03";
            _storDoor.spriteName = "StorageDoor_03";
        }
        else if (_lev < _storLev[3])
        {
            _stor.spriteName = "Storage_04";
            _storDoor.spriteName = "StorageDoor_04";
        }
        else
        {
            _stor.spriteName = "Storage_05";
            _storDoor.spriteName = "StorageDoor_05";
        }
    }
    public void SubStorSpr()
    {
        if (_Menu_Char.menuLevList[8] == 0)
            _subStor.gameObject.SetActive(false);
        else
        {
            _subStor.gameObject.SetActive(true);
            // Level 0 hides it; otherwise the level is appended after "SubStorage_0", so level 3
            // gives SubStorage_03.
            _subStor.spriteName = "SubStorage_0"+ _Menu_Char.menuLevList[8].ToString();
        }

    }
    IEnumerator StorEffAct()
    {
        for (int i = 0; i < _storLev.Length; i++)
        {
            // The effect plays only when the level equals a threshold exactly, which happens when
            // a new stage is reached.
            if (_Menu_Char.menuLevList[3] == _storLev[i])
            {

                if (_TopBotBtn.gameObject.activeInHierarchy)
                    _TopBotBtn.MoveTop();
                yield return new WaitForSeconds(0.1f);
                _storEffObj.SetActive(true);
                yield return new WaitForSeconds(1.0f);
                _storEffObj.SetActive(false);
            }

        }
        yield return 0;
    }
    IEnumerator SubStorEffAct()
    {
        if(_TopBotBtn.gameObject.activeInHierarchy)
            _TopBotBtn.MoveTop();
        yield return new WaitForSeconds(0.1f);
        _SubStorEffObj.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        _SubStorEffObj.SetActive(false);
        yield return 0;
    }
    public void StorDoor()
    {
        if (_storDoor.gameObject.activeInHierarchy)
        {
            _GM.SfxPlay(7);//문닫기
            _storDoor.gameObject.SetActive(false);
        }
        else
        {
            _GM.SfxPlay(8);//문열기
            _storDoor.gameObject.SetActive(true);
        }
    }
    public void QuestDoorToggle()
    {
        if (_questDoor.gameObject.activeInHierarchy)
        {
            _GM.SfxPlay(7);//문닫기
            _questDoor.gameObject.SetActive(false);
        }
        else
        {
            _GM.SfxPlay(8);//문열기
            _questDoor.gameObject.SetActive(true);
        }
        
        // Hides windows 1 through windowCnt inclusive before showing window 8, so window 8 ends up
        // shown even if the loop also hid it.
        for (int i = 1; i <=_GM.windowCnt; i++)
        {
            UIWindow.GetWindow(i).HideAlternative();
        }
        UIWindow.GetWindow(8).ShowAlternative();
    }
}
