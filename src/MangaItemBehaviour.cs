/*
 * Only a collider tagged Player picks the item up: it adds one manga to the saved total and to
 * this run's count, refreshes the HUD, plays the pickup sound and recycles the item.
 */
using UnityEngine;

public class MangaItemBehaviour : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player")) return;

        SingletonNotPersistent<MangaItemManager>.Instance.AddMangas(1);
        Singleton<SaveManager>.Instance.AddMangasAmountInSession();
        SingletonNotPersistent<UIGameManager>.Instance.ChangeMangasValue(SingletonNotPersistent<MangaItemManager>.Instance.Mangas, true);
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.PickUpManga);
        gameObject.Recycle();
    }
}
