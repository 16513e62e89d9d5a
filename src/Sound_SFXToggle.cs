/*
 * Switches sound effects on or off from a UI toggle: Toggle shows the matching part, saves the
 * choice under SOUND_ON, has SoundManager reapply the listener volume and plays a click.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class Sound_SFXToggle : MonoBehaviour
{
    public GameObject activePart;
    public GameObject inactivePart;

    private Toggle _toggle;

    void Start()
    {
        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(Toggle);
    }

    public void UpdateView(bool isOn)
    {
        if (isOn)
        {
            activePart.SetActive(true);
            inactivePart.SetActive(false);
        }
        else
        {
            activePart.SetActive(false);
            inactivePart.SetActive(true);
        }

        // SoundManager.Awake reaches UpdateView through UpdateSoundStats, possibly before Start,
        // so the Toggle is fetched here.
        if (_toggle == null)
            _toggle = GetComponent<Toggle>();

        _toggle.isOn = isOn;
    }

    void Toggle(bool isOn)
    {
        UpdateView(isOn);

        PlayerPrefsX.SetBool("SOUND_ON", isOn);

        SoundManager.Instance.UpdateSoundStats();

        SoundManager.Instance.PlayMenuClickSound();
    }
}
