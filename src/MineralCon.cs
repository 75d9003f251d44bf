/*
 * Drives one miner's visuals. MnrGetEff places a pooled effect at this miner showing mineral
 * sprite ID + 1, and PickInfo syncs the animation speed, pickaxe sprite and glow effect with GM.
 */
using UnityEngine;

public class MineralCon : MonoBehaviour {

    public GM _GM;
    public Animator _minerAnim;
    public UISprite _pickAxSpr;
    public GameObject _fx;

	// Use this for initialization
	void Start () {

        _GM = GameObject.Find("GM").GetComponent<GM>();

	}

    void MnrGetEff(int _ID)
    {
        GameObject _go = _GM._mnrEffPooler.GetPooledObject();
        _go.transform.parent = _GM.goldPool.transform;
        _go.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
        _go.transform.position = transform.position;
        _go.SetActive(true);
        _go.GetComponent<MnrEffScript>()._sprite.spriteName = (_ID + 1).ToString();
    }

    public void PickInfo()
    {
         if(_GM != null)
        {
            // The pickaxe sprite (400 + equip number, so equip 3 gives "403") only changes when
            // the speed differs, not when the equip number changes on its own.
            if(_GM.pickAxSpeed != _minerAnim.speed)
            {
                _minerAnim.speed = _GM.pickAxSpeed;
                _pickAxSpr.spriteName = (400 + _GM.pickAxEquipNum).ToString();
            }

            if(_GM.redMinerChk == 1)
            {
                _fx.SetActive(true);
            }
            else
            {
                _fx.SetActive(false);
            }

        }
    }
}
