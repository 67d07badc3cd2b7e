/*
 * Plays named sound clips on a schedule driven by frame-time counters. Awake gives each Sound its
 * own AudioSource, and Play looks a clip up by name. While the Dolznosti flag aktive is set,
 * Update advances Timer and also reads the time7 and time8 counters of the Upravlen found by the
 * Pult tag. Each cue calls Play on every frame that falls inside the one-second window after its
 * mark, and Play starts a clip only when it is not already playing. While PlayScene is set, a
 * second timer runs the scene's numbered lines and shows the flagis object from 3 to 54 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound {
    public string name;
    public AudioClip clip;
    [Range(0f, 1f)]
    public float SpatialBlend;
    public AudioRolloffMode Rolloff;
    [HideInInspector]
    public AudioSource AudioSource;
}

public class AudioManage : MonoBehaviour {
    public Sound[] Sounds;
    public string MainTheme;

    private Dolznosti _dolznosti;
    private Upravlen _upravlen;

    public float Timer;
    public float Timer2;
    public bool Go; 

    public void Awake()
    {
        foreach(Sound S in Sounds)
        {
            // One AudioSource per entry is added to this object, so entries can play at the same
            // time.
            S.AudioSource = gameObject.AddComponent<AudioSource>();
            S.AudioSource.clip = S.clip;
            S.AudioSource.spatialBlend = S.SpatialBlend;
            S.AudioSource.rolloffMode = S.Rolloff;
        }
    }

    public void Play (string SoundName)
    {

        // This is a linear search by exact name; an unknown name makes Play do nothing.
        Sound sound = Array.Find(Sounds, s => s.name == SoundName);

        if (sound == null)
            return;

        if (!sound.AudioSource.isPlaying)
            sound.AudioSource.Play();
    }

    void Start()
    {
        _upravlen = GameObject.FindGameObjectWithTag("Pult").GetComponent<Upravlen>();
        _dolznosti = GameObject.FindGameObjectWithTag("Respawn").GetComponent<Dolznosti>();
    }

    void Update()
    {
        if(_dolznosti.aktive == true)
        {
            Timer = Timer + Time.deltaTime;

            // For example, Timer passes 30 at about frame 1800 at 60 fps, and Play is then called
            // on each frame until it reaches 31; only the first call starts the clip.
            if(Timer > 30 && Timer < 31)
            {
                Play("manevr");
            }
            if (Timer > 60 && Timer < 61)
            {
                Play("manevr");
            }
            if (Timer > 80 && Timer < 81)
            {
                Play("opasno");
            }
            if (Timer > 120 && Timer < 121)
            {
                Play("vesi");
            }
            if (Timer > 127 && Timer < 128)
            {
                Play("akt");
            }
            if (Timer > 400 && Timer < 401)
            {
                Play("provodnik");
            }
            if (Timer > 520 && Timer < 521)
            {
                Play("mesto");
            }
            if (Timer > 645 && Timer < 646)
            {
                Play("otptav_st_un");
            }
            // time7 stops just past 570, where time8 starts, so time8 bounds this window.
            if (_upravlen.time7 > 570 && _upravlen.time8 < 1)
            {
                Play("pribit_st_dv");
            }
            if (_upravlen.time8 > 30 && _upravlen.time8 < 31)
            {
                Play("opasno");
            }
            if (_upravlen.time8 > 60 && _upravlen.time8 < 61)
            {
                Play("vesi");
            }
            if (_upravlen.time8 > 67 && _upravlen.time8 < 68)
            {
                Play("akt");
            }
            if (_upravlen.time8 > 120 && _upravlen.time8 < 121)
            {
                Play("provodnik");
                // Go is set during the same window as the provodnik cue on the time8 counter.
                Go = true;
            }
            if (_upravlen.time8 > 240 && _upravlen.time8 < 241)
            {
                Play("mesto");
            }
            if (_dolznosti.PlayScene == true)
            {
                // Timer2 advances only while PlayScene is set, so the scene sequence starts from
                // entering pos1.
                Timer2 = Timer2 + Time.deltaTime;

                if (Timer2 > 1 && Timer2 < 2)
                {
                    Play("1");
                }
                if (Timer2 > 3 && Timer2 < 4)
                {
                    _dolznosti.flagis.SetActive(true);
                }
                if (Timer2 > 8 && Timer2 < 9)
                {
                    Play("2");
                }
                if (Timer2 > 14 && Timer2 < 15)
                {
                    Play("3");
                }
                if (Timer2 > 20 && Timer2 < 21)
                {
                    Play("4");
                }
                if (Timer2 > 35 && Timer2 < 36)
                {
                    Play("5");
                }
                if (Timer2 > 47 && Timer2 < 48)
                {
                    Play("6");
                }
                if (Timer2 > 54 && Timer2 < 55)
                {
                    Play("7");
                    _dolznosti.flagis.SetActive(false);
                }
            }
        }
      
    }
}
