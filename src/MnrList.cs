/*
 * Shows mineral counts. Update rewrites three labels every frame, five lines each, from
 * userMineral 0 to 12 plus the stored mana stone and cash values. Enabling refreshes those two
 * values from GameData, re-enables every board, repositions the grid and nudges the panel clip
 * offset. BoardUpdate refreshes each crafting board, then the characters.
 */
using UnityEngine;

public class MnrList : MonoBehaviour {

    public GM _GM;
    public Minerals _Minerals;
    public CharsManager _CharsManager;

    public UIGrid _grid;

    public UILabel[] _mnrLabel = new UILabel[3];
	/// <summary>
	/// Copies taken in MnrUpdate. Update shows these, so they go stale until MnrUpdate runs again.
	/// </summary>
	public int _mStone;
	public float _cash;

    public GameObject[] _boardSet;
    public Board_SCraft[] _board_Scraft;

    Vector2 _before;
    Vector2 _amount = new Vector2(0f, 4f);

    public UIPanel _panel;
	
	// Use this for initialization
	void OnEnable () {
        MnrUpdate();
        BoardOn();
		ShakeBoard();
	}

    public void ShakeBoard()
    {
        if(_panel != null)
        {
            _before = _panel.clipOffset;
            // The offset is set and then restored in the same call, so it ends where it started.
            _panel.clipOffset = _before + _amount;
            _panel.clipOffset = _before;
        }
    }
    void Update()
    {
        if(_mnrLabel.Length > 0)
        {
            _mnrLabel[0].text = ((BigNumber)_Minerals.userMineral[0]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[1]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[2]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[3]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[4]).ToString();
            _mnrLabel[1].text = ((BigNumber)_Minerals.userMineral[5]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[6]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[7]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[8]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[9]).ToString();
            _mnrLabel[2].text = ((BigNumber)_Minerals.userMineral[10]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[11]).ToString() + "\n" +
                ((BigNumber)_Minerals.userMineral[12]).ToString() + "\n" +
                ((BigNumber)_mStone).ToString() + "\n" +
                _cash.ToString();
        }
    }

    public void MnrUpdate()
    {
        _mStone = GameData.manaStoneCurrent;
        _cash = GameData.cashCurrent;
    }

    void BoardOn()
    {
        for (int i = 0; i < _boardSet.Length; i++)
        {

            // Turning each board off and on makes its disable and enable handlers run even if it
            // was already active.
            _boardSet[i].SetActive(false);
            _boardSet[i].SetActive(true);

        }
        _grid.Reposition();
    }

    public void BoardUpdate()
    {
        for(int i = 0; i < _board_Scraft.Length; i++)
        {
            _board_Scraft[i].BoardUpdate();
        }

        _CharsManager.CharsActive();
    }
}
