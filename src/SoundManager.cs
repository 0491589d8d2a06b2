/*
 * Plays the game's sound effects and background music from one persistent object. The first
 * SoundManager becomes the static instance and survives scene loads, and any later copy is
 * destroyed at once. Each Play method sends its clip as a one-shot on audioSource at the current
 * effect volume. Background music runs on a separate source.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioClip buttonClick;
    public AudioClip step;
    public AudioClip eatCoin;
    public AudioClip fallGround;
    public AudioClip fallWater;
    public AudioClip fallDown;
    public AudioSource audioSource;
    public AudioSource backGroundSound;
    public AudioClip gameOver;
    public AudioClip victory;
    public AudioClip unlock;
    public AudioClip hitTrap;
    public AudioClip capture;

    public float volMusic;
    public float volSFX;

    public List<AudioClip> AmbientMusics;
    private bool _isLoadedAmbientMusics;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }

        // Whether ambient music is available is decided once here, so clips added to the list
        // later are not picked up.
        if (AmbientMusics == null || AmbientMusics.Count == 0)
        {
            _isLoadedAmbientMusics = false;
        }
        else
        {
            _isLoadedAmbientMusics = true;
        }
    }

    void OnEnable()
    {
        // Applies the inspector volumes each time the object is enabled.
        SetMusicVolume(volMusic);
        SetEffectVolume(volSFX);
    }

    public void PlayButtonClick()
    {
        _PlayAudioClip(buttonClick, volSFX);
    }

    public void PlayStep()
    {
        _PlayAudioClip(step, volSFX);
    }

    public void PlayEatCoin()
    {
        _PlayAudioClip(eatCoin, volSFX);
    }

    public void PlayFallGround()
    {
        _PlayAudioClip(fallGround, volSFX);
    }

    public void PlayFallWater()
    {
        _PlayAudioClip(fallWater, volSFX);
    }

    public void PlayFallDown()
    {
        _PlayAudioClip(fallDown, volSFX);
    }

    public void PlayGameOver()
    {
        _PlayAudioClip(gameOver, volSFX);
    }

    public void PlayVictory()
    {
        _PlayAudioClip(victory, volSFX);
    }
    public void SetSoundBackGround()
    {
        if (backGroundSound.isPlaying)
        {
            return;
        }

        if (_isLoadedAmbientMusics)
        {
            // Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
            // chosen. A track that is already playing is left alone.
            backGroundSound.clip = AmbientMusics[UnityEngine.Random.Range(0, AmbientMusics.Count)];
            backGroundSound.Play();
        }
    }
    public void PlayUnlock()
    {
        _PlayAudioClip(unlock, volSFX);
    }

    public void NotEnoughCoin()
    {
        _PlayAudioClip(hitTrap, volSFX);
    }

    public void PlayCapture()
    {
        _PlayAudioClip(capture, volSFX);
    }

    void _PlayAudioClip(AudioClip audio, float vol)
    {
        // Volume is passed on each call, so a change to volSFX affects later sounds, not one
        // already playing.
        audioSource.PlayOneShot(audio, vol);
    }

    public void SetEffectVolume(float value)
    {
        // Only stores the value, which each play then reads.
        volSFX = value;
    }

    public void SetMusicVolume(float value)
    {
        // Sets the music source directly; volMusic is not updated.
        backGroundSound.volume = value;
    }

}
