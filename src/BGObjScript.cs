/*
 * Turns the background objects on when this renderer becomes visible, and off when it leaves view,
 * but only once floorCnt exceeds 4.
 */
using UnityEngine;

public class BGObjScript : MonoBehaviour
{
    public GameObject[] _bgObj=new GameObject[3];

    private void OnBecameVisible()
    {
        for (int i = 0; i < _bgObj.Length; i++)
        {
            _bgObj[i].SetActive(true);
        }
    }
    private void OnBecameInvisible()
    {
        if (GameData.floorCnt > 4)
        {
            for (int i = 0; i < _bgObj.Length; i++)
            {
                _bgObj[i].SetActive(false);
            }
        }
    }
}
