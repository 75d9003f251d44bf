/*
 * Shows and pays the offline reward each time it is enabled, using the amounts AutoRewManager
 * computed. The first _mnrCnt mineral slots are lit and labeled and the rest are hidden and
 * greyed. Then the gold and minerals are added and GM is told to save.
 */
using UnityEngine;

public class AutoReward:MonoBehaviour
{
    public GM _GM;
    public Minerals _Minerals;
    public AutoRewManager _AutoRewManager;


    public UILabel[] mnrLabel;
    public UILabel goldLabel;
    public UISprite[] bgBoard;
    public UISprite[] mnrIcon;
    private void OnEnable()
    {
        AutoRewBoard();
    }
    private void AutoRewBoard()
    {
        int _cnt = _AutoRewManager._mnrCnt;

        goldLabel.text = _AutoRewManager.autoGold.ToString();

        for (int i = 0; i < _AutoRewManager.autoMnr.Length; i++)
        {
            if (i < _cnt)
            {
                mnrLabel[i].gameObject.SetActive(true);
                mnrLabel[i].text = ((BigNumber)_AutoRewManager.autoMnr[i]).ToString();

                bgBoard[i].color = new Color(0.298f, 0.65f, 1f, 1);
                mnrIcon[i].color = new Color(1f, 1f, 1f, 1);

            }
            else
            {
                mnrLabel[i].gameObject.SetActive(false);

                bgBoard[i].color = new Color(0.313f, 0.313f, 0.313f, 1);
                mnrIcon[i].color = new Color(0.231f, 0.231f, 0.231f, 1);
            }
        }
        //=============Reward~``

        float _leftStorage = 0;
        GameData.AddGold(_AutoRewManager.autoGold);

        // Free storage is recomputed before each mineral. When an amount exceeds it, only the
        // remainder is added and later minerals get nothing. Amounts are truncated, so 12.9 adds
        // 12.
        for (int i = 0; i < _cnt; i++)
        {
            _leftStorage = _GM.userStorage - _GM.sumStorage;
            if (_AutoRewManager.autoMnr[i] <= _leftStorage)
            {
                _GM._Minerals.userMineral[i] += (int)_AutoRewManager.autoMnr[i];
            }
            else
            {
                _GM._Minerals.userMineral[i] += (int)_leftStorage;
                break;
            }
        }
        // Invokes a SaveData method on GM's object by message.
        _GM.SendMessage("SaveData");
        
    }
}
