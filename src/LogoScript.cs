/*
 * Shows one of two logo objects depending on the app's bundle identifier. At startup it connects
 * to the game service and waits for the connection before enabling the alpha tween. LoadScene
 * loads scene index 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class LogoScript : MonoBehaviour {

    public TweenAlpha _alpha;
    public GameObject _1200g, _jpn;

#region mono
	void Awake () {
       
	    StartCoroutine(LoginAct());
        }

    void Start()
    {
        if (Application.bundleIdentifier == "com.solviria.nagero")
        {
            _1200g.SetActive(false);
            _jpn.SetActive(true);
        }

        else
        {
            _jpn.SetActive(false);
            _1200g.SetActive(true);
        }
    }

    IEnumerator LoginAct()
    {
        float _time = 0.0f;

        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();

        // Polls every 0.1 s, and _time adds 0.1 per poll, so the wait gives up after about 80
        // polls (a little over 8 s) and the tween starts anyway.
        while (!SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            _time = _time + 0.1f;

            if (_time > 8.0f)
            {
                Debug.Log("6초초과");
                AlphaAct();
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        AlphaAct();
        yield return 0;
    }

        public void AlphaAct()
        {
           _alpha.enabled = true;
        }

        public void LoadScene()
        {
           Application.LoadLevel(1);
        }
#endregion
 }
