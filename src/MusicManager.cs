/*
 * Plays background music from GameConstructor's musicMain clips through one AudioSource created in
 * Awake, starting at a random track. The MUSIC_ON preference chooses between maxMusicVolume and
 * silence and drives the toggle views. NextMusic fades out, advances to the next clip with
 * wraparound and fades in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyneVik.GameConstructor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MusicManager : SingletonPrefab<MusicManager>
{
    // Скорость начала эфекта затухания или наростания звука
    public float duratuinFaderEffect = 0.3f;

    // Объект музыки в игре
    private AudioSource m_audioSourceMain;
    public AudioSource currentAudoSourceMusic;

    // Назвависимый трек
    private int currentIndexTrack;

    // Лимит максимальной громкости
    public float maxMusicVolume = 0.6f;

    public Music_SFXToggle[] toggleSpriteses;

    private enum Fade
    {
        In,
        Out
    }
    protected override void Awake()
    {
        base.Awake();

        // Генерация индекса трека
        currentIndexTrack = Random.Range(0, GameConstructor.Instance.musicMain.Length);

        // Инциализации объект музыки, создание, плэйлистинг трека
        m_audioSourceMain = SoundManager.NewAudioSource(gameObject, "Music", 500, 500, maxMusicVolume,
            GameConstructor.Instance.musicMain[currentIndexTrack], true, true, true, false);
        m_audioSourceMain.enabled = true;

        // Установка объекта музыки
        SeMainMusic();
    }

    public void UpdateMusicStatus()
    {
        // With ignoreListenerVolume set, the global AudioListener volume no longer scales this
        // source, so only the volume set below controls music loudness.
        currentAudoSourceMusic.ignoreListenerVolume = true;
        currentAudoSourceMusic.volume = GetVolumeMusic();
        var isMusicOn = PlayerPrefsX.GetBool("MUSIC_ON", true);
        for (int i = 0; i < toggleSpriteses.Length; i++)
        {
            toggleSpriteses[i].UpdateView(isMusicOn);
        }
    }

    // Получить текущую громкость в зависимотсти от PlayerPrefsX
    private float GetVolumeMusic()
    {
        return PlayerPrefsX.GetBool("MUSIC_ON", true) ? maxMusicVolume : 0;
    }

    // Установить основную музыку в игре
    public void SeMainMusic()
    {
        currentAudoSourceMusic = m_audioSourceMain;
        currentAudoSourceMusic.enabled = true;
        UpdateMusicStatus();
    }

    public IEnumerator NextMusic()
    {
        // Выключение текущего трека
        if (currentAudoSourceMusic.volume >= 0.1)
        {
            yield return StartCoroutine(FadeAudio(duratuinFaderEffect, Fade.Out));
        }

        // Выбор следующего трека в последовательности
        currentIndexTrack++;

        // Если трек последний то переключиться на первы трек в последовательности
        if (currentIndexTrack >= GameConstructor.Instance.musicMain.Length)
        {
            // Wraparound: with three clips, index 2 advances to 3 and is reset here to 0.
            currentIndexTrack = 0;
        }

        // Воспруизводить трек
        currentAudoSourceMusic.clip = GameConstructor.Instance.musicMain[currentIndexTrack];
        currentAudoSourceMusic.Play();

        // Включение текущего трека
        StartCoroutine(FadeAudio(duratuinFaderEffect, Fade.In));
    }

    public IEnumerator FadeIn()
    {
        if (currentAudoSourceMusic.volume <= 0)
        {
            StartCoroutine(FadeAudio(duratuinFaderEffect, Fade.In));
        }

        yield return null;
    }
    public IEnumerator FadeOut()
    {
        // A fade-out starts only from full volume, and the method yields one frame without waiting
        // for the fade to finish.
        if (currentAudoSourceMusic.volume >= maxMusicVolume)
        {
            StartCoroutine(FadeAudio(duratuinFaderEffect, Fade.Out));
        }

        yield return null;
    }
    
    private IEnumerator FadeAudio(float time, Fade fadeType) // Volume animation 
    {
        // Both ends come from GetVolumeMusic, so with music turned off start and end are 0 and the
        // loop keeps the volume at 0.
        float start = fadeType == Fade.In ? 0.0f : GetVolumeMusic();
        float end = fadeType == Fade.In ? GetVolumeMusic() : 0.0f;
        float i = 0.0f;
        // i rises by step per second, so with time 0.3 step is about 3.33 and the fade lasts about
        // 0.3 seconds; Mathf.Lerp clamps i above 1, so the last frame lands exactly on end.
        float step = 1.0f / time;

        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            currentAudoSourceMusic.volume = Mathf.Lerp(start, end, i);
            yield return null;
        }
    }
}
