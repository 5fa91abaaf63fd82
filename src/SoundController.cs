/*
 * Plays sound effects through a pool of AudioSources on this object and runs one fade-in and one
 * fade-out at a time. It also cycles ambient clips on a reserved source and drives a beat from
 * three clip lists. Awake builds the pool, and audioClips records, index for index, the clip last
 * given to each source so later calls can find it. Update advances the fades and the beat every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour {

    public static SoundController sc;

    // HIT AUDIO
    public AudioClip ac_shoot;
    public AudioClip ac_shoot_hihat;
    public AudioClip ac_bubble;

    // ENEMY AUDIO
    public AudioClip ac_enemyDestroyInstantKill;
    public AudioClip ac_enemyDestroyFlyThrough;
    public AudioClip ac_enemyProjectileDestroy;

    // POWERUPS
    public AudioClip ac_powerupShield;
    public AudioClip ac_powerupFourWayShot;
    public AudioClip ac_powerupTimeWarp;
    public AudioClip ac_powerupTurret;
    public AudioClip ac_powerupFasterShoot;
    public AudioClip ac_powerupTrap;

    private AudioSource default_AudioSource;
    private AudioSource[] audioSources;
    private AudioClip[] audioClips;
    private int audioPlayingCount;
    private bool activateFadeIn;
    private bool activateFadeOut;
    private AudioSource fadeOutAS;
    private float fadeInVolume;
    private AudioSource fadeInAS;

    private float fadeInSpeed = 1f;
    private float fadeOutSpeed;

    public AudioSource reserved_audio_source;
    public int numberOfAudioSources = 10;
    private int rndmClip;

    private float timer_song_kick;

    public List<AudioClip> ambienceList = new List<AudioClip> ();
    public List<AudioClip> kickList = new List<AudioClip> ();
    public List<AudioClip> hatList = new List<AudioClip> ();
    public List<AudioClip> effectList = new List<AudioClip> ();

    private float timer_song_hat = 0.25f;
    private float timer_song_effect = 0.5f;
    private float soundDelay = 0.5f;

    void Awake () {
        if (sc != null)
            Destroy (sc);
        else
            sc = this;

        CreateAudioSources ();
        // GetComponents also collects any AudioSource already on the object, so the pool can
        // exceed numberOfAudioSources; audioClips is sized to match.
        audioSources = GetComponents<AudioSource> ();
        audioClips = new AudioClip[audioSources.Length];
    }
	void Start() {        
        // Clearing pending invokes first means the ambient cycle is scheduled once: after 1 s,
        // then every 20 s.
        CancelInvoke ();
        InvokeRepeating ("PlayAmbientSound", 1f, 20f);
    }   
    void Update() { // move the fades and play the queued song every frame
        FadeHandler ();
        PlaySong ();
    }
    void CreateAudioSources() { // CREATE NUMBER OF AUDIOSOURCES REQUIRED
        for (int i = 0; i < numberOfAudioSources; i++) {
            AudioSource a = gameObject.AddComponent<AudioSource> ();
            a.playOnAwake = false;
        }
    }
	private void FadeHandler() {
		if (activateFadeIn) {
				// Volume rises by fadeInSpeed per second, so at speed 1 a fade to 0.5 takes half a
				// second, and any overshoot is clamped.
				if (fadeInAS.volume < fadeInVolume) {
						fadeInAS.volume += (Time.deltaTime * fadeInSpeed);
				}
				if (fadeInAS.volume >= fadeInVolume) {
						fadeInAS.volume = fadeInVolume;
						activateFadeIn = false;
				}
		}
		if (activateFadeOut) {
			fadeOutAS.volume -= (Time.deltaTime * fadeOutSpeed);
			if (fadeOutAS.volume <= 0f) {
				fadeOutAS.Stop();
				activateFadeOut = false;
			}
		}
	}
    void PlayAmbientSound() {
		// The integer Random.Range excludes its upper bound, so every entry can be picked, and an
		// empty ambienceList makes the index throw.
		rndmClip = Random.Range (0, ambienceList.Count);
		reserved_audio_source.clip = ambienceList [rndmClip];
		reserved_audio_source.Play ();
	}    	
    public void StartAudioSource(AudioSource as_) {
        as_.Play ();
    }

    public void FadeInAudioSource(AudioSource as_, float volume_, float fadeInSpeed_) {
		// Only one fade-in is tracked, so a new call replaces the earlier source, which stays at
		// whatever volume it had reached. A source that is already playing is ignored.
		if (as_.gameObject.activeSelf) {
			if (!as_.isPlaying) {
				as_.volume = 0f;
				fadeInSpeed = fadeInSpeed_;
				fadeInAS = as_;
				fadeInVolume = volume_;
				as_.Play ();
				activateFadeIn = true;
			}
		}
    }
	public void FadeOutAudioSource(AudioSource as_, float fadeOutSpeed_) {
		// The same single-slot rule applies here, and only a source that is currently playing gets
		// faded.
		if (as_.gameObject.activeSelf) {
			if (as_.isPlaying) {
				fadeOutSpeed = fadeOutSpeed_;
				fadeOutAS = as_;
				activateFadeOut = true;
			}
		}
	}

    public void PlaySound (AudioClip audio_) { // SEARCH THROUGH AUDIOSOURCE LIST FOR UNUSED SOURCE AND PLAY SOUND
        // The first idle source wins, and when every source is busy the sound is dropped silently.
        for (int i = 0; i < audioSources.Length; i++) {
            if (!audioSources[i].isPlaying) {
                audioSources[i].clip = audio_;
                audioClips[i] = audio_;
                audioSources[i].timeSamples = 0;
                audioSources[i].pitch = 1;
                audioSources[i].Play();
                audioPlayingCount++;
                break;
            }
        }
    }

    public void ModifyVolume(AudioClip audio_, float volume_) {
        int sourceIndex = -1;
        // There is no break, so the last source that recorded this clip gets the volume, whether
        // or not it is playing.
        for (int i = 0; i < audioClips.Length; i++) {
            if (audioClips[i] == audio_) {
                sourceIndex = i;
            }
        }

        if (sourceIndex != -1) {
            audioSources[sourceIndex].volume = volume_;
        }
    }

    public void PlaySoundOnce(AudioClip audio_) { // PLAY ONLY IF IT IS NOT ALREADY BEING PLAYED
        bool alreadyPlaying = false;

        for (int i = 0; i < audioClips.Length; i++) {
            if (audioClips[i] == audio_ && audioSources[i].isPlaying) {
                alreadyPlaying = true;
            }
        }

        if(!alreadyPlaying) {
            PlaySound(audio_);
        }

    }

    public void StopAudio(AudioClip audio_) {        
        // Stops every source whose recorded clip matches, including sources that are already idle.
        for (int i = 0; i < audioClips.Length; i++) {
            if (audioClips[i] == audio_) {
                audioSources[i].Stop();
            }
        }
    }

    public void PlaySoundinReverse (AudioClip audio_) {
        for (int i = 0; i < audioSources.Length; i++) {
            if (!audioSources[i].isPlaying) {
                audioSources[i].clip = audio_;
                audioClips[i] = audio_;
                // Starting at the last sample with pitch -1 plays the clip backwards; unlike
                // PlaySound, this does not raise audioPlayingCount.
                audioSources[i].timeSamples = audioSources[i].clip.samples - 1; 
                audioSources[i].pitch = -1;
                audioSources[i].Play();
                break;
            }
        }
    }

	public void AddSoundToSong(List<AudioClip> clipList_, AudioClip audio_) {
		clipList_.Add (audio_);
	}
	private void PlaySong() {
		timer_song_kick -= Time.deltaTime;
		timer_song_hat -= Time.deltaTime;
		timer_song_effect -= Time.deltaTime;

		// The kick repeats kickList[0] every 0.5 s without removing it, while hats and effects are
		// queues popped once per 0.5 s. The hat's 0.25 s start offsets it half a beat from the
		// kick.
		if (timer_song_kick <= 0f) {
			if (kickList.Count > 0) {
				PlaySound (kickList [0]);			
			}
			timer_song_kick = soundDelay;
		}

		if (timer_song_hat <= 0f) {
			if (hatList.Count > 0) {
				PlaySound (hatList [0]);			
				hatList.RemoveAt (0);
			}
			timer_song_hat = soundDelay;
		}

		if (timer_song_effect <= 0f) {
			if (effectList.Count > 0) {
				PlaySound (effectList [0]);			
				effectList.RemoveAt (0);
			}
			timer_song_effect = soundDelay;
		}
	}
}
