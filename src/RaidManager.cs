/*
 * Swaps between the normal play scene and the raid view by hiding or showing the main UI, bottom
 * UI and play objects together.
 */
using UnityEngine;

public class RaidManager : MonoBehaviour {
	
	public GameObject uiObj;
	public GameObject uiBotObj;
	public GameObject playObj;

	private void PlaySceneOff () {
		uiObj.SetActive(false);
		uiBotObj.SetActive(false);
		playObj.SetActive(false);
	}
	
	private void PlaySceneOn () {
		uiObj.SetActive(true);
		uiBotObj.SetActive(true);
		playObj.SetActive(true);
	}

	private void RefreshUI () {
	}

	public void EnterBtnActive () {
		PlaySceneOff();
	}
	
	public void EnterPreBtnActive () {
		PlaySceneOn();
	}
}
