/*
 * When the player touches a coin, adds it to the coin count and to the session total, updates the
 * coin display, plays the pickup sound and recycles the coin object.
 */
using UnityEngine;

public class CoinBehaviour : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;

        SingletonNotPersistent<CoinsManager>.Instance.AddCoin();
        Singleton<SaveManager>.Instance.AddCoinsAmountInSession();
        SingletonNotPersistent<UIGameManager>.Instance.ChangeCoinValue(SingletonNotPersistent<CoinsManager>.Instance.Coins, true);
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.PickUpCoins);
        gameObject.Recycle();
    }
}
