/*
 * Mirrors a Toggle with two images: ImageOn is shown while the toggle is off, and ImageOff while
 * it is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleChangeImage : MonoBehaviour
{
    public GameObject ImageOn;
    public GameObject ImageOff;

    private Toggle _toggle;
    private void Awake()
    {
        _toggle = GetComponent<Toggle>();
    }

    void OnEnable()
    {
        _toggle.onValueChanged.AddListener(OnToggleValueChanged);
        // Applies the current state right away, because enabling fires no change event.
        OnToggleValueChanged(_toggle.isOn);
    }

    void OnDisable()
    {
        _toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
    }

    private void OnToggleValueChanged(bool isOn)
    {
        ImageOn.SetActive(!isOn);
        ImageOff.SetActive(isOn);
    }
}
