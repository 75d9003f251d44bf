using UnityEngine;
/// <summary>
/// 밸런스조정을 위한 데이터(GM의 데이터와 혼효를 막기위한 별도의 클래스)
/// </summary>
public class BalanceScript : MonoBehaviour
{
    /// <summary>
    /// Kept apart from the GM data so balance values are not mixed in with it.
    /// </summary>
    public int[] soldierTier;
    
}
