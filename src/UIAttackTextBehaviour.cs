/*
 * Shows a text that grows from zero to full size while fading out over one second with DOTween,
 * then hides itself. OnDisable restores full opacity instantly so the next Show starts visible.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIAttackTextBehaviour : MonoBehaviour
{
    private void OnEnable()
    {
        transform.localScale = Vector3.zero;
        GetComponent<Text>().DOFade(0, 1f);
        transform.DOScale(1f, 1f).OnComplete(() => { gameObject.SetActive(false); });
    }

    private void OnDisable()
    {
        GetComponent<Text>().DOFade(1, 0f);
    }

    public void Show(string text)
    {
        GetComponent<Text>().text = text;
        // Activating the object triggers OnEnable and its animation; if the object is already
        // active, only the text changes.
        gameObject.SetActive(true);
    }
}
