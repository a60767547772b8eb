/*
 * While the power-up lasts, the score multiplier goes up by Multiplier.
 */
using UnityEngine;
using System.Collections;

public class MultiplierPowerUp : PowerUpBase
{
    public int Multiplier = 2;

    private SSESprite _sprite;

    protected override void Start()
    {
        base.Start();

        _sprite = GetComponent<SSESprite>();
    }

    protected override IEnumerator WaitPowerUpDuration()
    {
        // hide that annoying atom in the center
        _sprite.IsVisible = false;

        SingletonMonobehaviour<ScoreManager>.Instance.AddMultiplier(Multiplier);

        yield return StartCoroutine(base.WaitPowerUpDuration());

        // This removes exactly the amount added, so adds and removes stay paired.
        SingletonMonobehaviour<ScoreManager>.Instance.RemoveMultiplier(Multiplier);
    }

}
