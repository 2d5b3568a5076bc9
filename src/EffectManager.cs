using UnityEngine;

/// <summary>
/// Owns the one effect player the board and the hand share.
/// </summary>
public class EffectManager : MonoBehaviour
{
    [SerializeField]
    private EffectPlayer effectPlayer;

    private static EffectManager instance;

    public static EffectManager GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public EffectPlayer GetEffectPlayer()
    {
        return effectPlayer;
    }

    /// <summary>
    /// Brings the effect player back under this object and stops its effect, before the board
    /// is left or loaded again.
    /// </summary>
    public void Reset()
    {
        effectPlayer.transform.SetParent(transform, false);
        effectPlayer.Idle();
    }
}
