using DG.Tweening;
using UnityEngine;

/// <summary>
/// The crane's jaw lifting the car it holds.
/// </summary>
public class Jaw : MonoBehaviour
{
    public float UpY;
    public float Duration;

    /// <summary>
    /// Runs on unscaled time, since the game is stopped when the mouse hits the car.
    /// </summary>
    public void MoveUp()
    {
        transform.DOLocalMoveY(UpY, Duration).SetUpdate(true);
    }
}
