/*
 * Switches music on or off from a UI toggle: Toggle shows the matching part, saves the choice
 * under MUSIC_ON, asks the music manager to refresh and plays a click.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class Music_SFXToggle : MonoBehaviour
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

        // UpdateView can run before Start, so the Toggle is fetched here while it is still unset.
        if (_toggle == null)
            _toggle = GetComponent<Toggle>();

        _toggle.isOn = isOn;
    }

    void Toggle(bool isOn)
    {
        UpdateView(isOn);

        PlayerPrefsX.SetBool("MUSIC_ON", isOn);

        MusicManager.Instance.UpdateMusicStatus();

        SoundManager.Instance.PlayMenuClickSound();
    }
}
