/*
 * Refreshes the archive labels each time the panel is enabled, first copying the best and total
 * floor into GM's archiveData.
 */
using UnityEngine;

public class ArchiveInfo:MonoBehaviour
{
    public GM _GM;
    public UILabel[] _infoText;
    /// <summary>
    /// 012 최고층수  적치총수   
    /// </summary>
    private void OnEnable()
    {
        InfoUpdate();
    }

    public void InfoUpdate()
    {
        _GM.archiveData[0] = GameData.bestFloor;
        _GM.archiveData[1] = GameData.totalFloor;
        
        for (int i = 0; i < _infoText.Length; i++)
        {
            // Stacks the labels 40 units apart from y 360: 360, 320, 280.
            _infoText[i].transform.localPosition = new Vector3(127, 360 - 40 * i,0);
            _infoText[i].text = _GM.archiveName[i] + " : " + _GM.archiveData[i];
        }
    }
}
