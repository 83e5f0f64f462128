/*
 * Plays all game audio from one persistent object: music through a single looping theme source,
 * and effects either as one-shot clips at the world origin or through per-character sources, where
 * a new sound cuts off the one before it. Awake keeps only the first instance alive across scenes.
 * Start creates the sources and begins the main menu theme, so play calls must come after that
 * Start. Every clip is loaded from Resources by path on each call. musicVolume drives the theme
 * source's volume, while soundsVolume at zero makes each effect method return early.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour { 

    /// <summary>
    /// Either 100 or 0; turnOffMusic sets it, and every theme copies it onto themeSource.
    /// </summary>
    private float musicVolume = 100f;
    /// <summary>
    /// Either 100 or 0; it is never applied to a source, only tested against zero so effect methods
    /// return before loading anything.
    /// </summary>
    private float soundsVolume = 100f;

    /// <summary>
    /// One looping source shared by every theme, so starting any theme replaces whichever one is
    /// playing.
    /// </summary>
    private AudioSource themeSource;
    private AudioSource plusOneSource;
    /// <summary>
    /// Each character source is shared by that character's scream and grumpy clips, e.g.
    /// playDirtyStrawberry on strawberrySource stops a scream still playing there.
    /// </summary>
    private AudioSource strawberrySource;
    private AudioSource carrotSource;
    private AudioSource waterSource;
    private AudioSource	beeSource;
    private AudioSource	lotusSource;
    private AudioSource bubbleSource;
    private AudioSource effectSource;

    private AudioClip themeClip;
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so this keeps pointing at the
    /// surviving object.
    /// </summary>
    private static AudioManager _instance;


    private void Awake() {
        // A second AudioManager that arrives with a newly loaded scene finds _instance set and
        // removes its whole GameObject, sources included.
        if (_instance != null && _instance != this) {
            Destroy(this.gameObject);
        } else {
            _instance = this;
            // The object and its sources persist across scene loads, so the current theme keeps
            // playing through a scene change.
            DontDestroyOnLoad(this.gameObject);
        }    
    }

    /// <summary>
    /// Null until the first Awake has run.
    /// </summary>
    public static AudioManager instance {
        get { return _instance; }
    }

    void Start () {
        // All sources are added here rather than in Awake, so a play call made before Start runs
        // finds them null.
        themeSource = gameObject.AddComponent<AudioSource>();
        plusOneSource = gameObject.AddComponent<AudioSource>();
        strawberrySource = gameObject.AddComponent<AudioSource>();
        carrotSource = gameObject.AddComponent<AudioSource>();
        waterSource = gameObject.AddComponent<AudioSource>();
        beeSource = gameObject.AddComponent<AudioSource>();
        lotusSource = gameObject.AddComponent<AudioSource>();
        bubbleSource = gameObject.AddComponent<AudioSource>();
        effectSource = gameObject.AddComponent<AudioSource>();

        playMainMenuTheme();
    }

    public void turnOffMusic(bool off) {
        if (off) {
            musicVolume = 0;
        } else {
            musicVolume = 100;
        }

        // Applies at once to the theme now playing; effects are unaffected.
        themeSource.volume = musicVolume;
    }

    /// <summary>
    /// Only changes the flag, so effects already playing finish; later effect calls return early
    /// while it is zero.
    /// </summary>
    public void turnSounsOff(bool off) {
        if (off) {
            soundsVolume = 0;
        } else {
            soundsVolume = 100;
        }        
    }

    public void playMainMenuTheme() {
        // The asset must sit at this path under a Resources folder, since it is loaded by name on
        // every call.
        themeClip = (AudioClip)Resources.Load("Audio/music/mainMenuTheme");
        themeSource.clip = themeClip;
        themeSource.loop = true;
        themeSource.volume = musicVolume;
        themeSource.Play();
    }

    public void playGameplayTheme() {
        themeClip = (AudioClip)Resources.Load("Audio/music/gameplayTheme");
        themeSource.volume = musicVolume;
        themeSource.clip = themeClip;
        themeSource.loop = true;
        themeSource.Play();
    }
	
	public void playHeroTitle() {
		if (soundsVolume == 0) {
			return;
		}

		// Silences the theme while the title clip plays; playHeromodeTheme sets the volume again
		// one second later.
		themeSource.volume = 0;
        AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/heromodeTitle");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));

        // Invoke looks the method up by its name string, so renaming playHeromodeTheme would
        // silently stop the follow-up.
        Invoke("playHeromodeTheme", 1f);
    }

	public void playHeromodeTheme() {
		themeClip = (AudioClip)Resources.Load("Audio/music/heromodeTheme");
		themeSource.volume = musicVolume;
		themeSource.clip = themeClip;
		themeSource.loop = true;
		themeSource.Play();
	}

	public void playLevelCompletedTitle() {
		if (soundsVolume == 0) {
			return;
		}

		themeSource.volume = 0;
        AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/heromodeTitle");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));

        // Same name-string lookup as above, for playLevelCompletedTheme.
        Invoke("playLevelCompletedTheme", 1f);
    }

	public void playLevelCompletedTheme() {
		// Unlike the menu and gameplay themes, this theme is also gated by the effects switch.
		if (soundsVolume == 0) {
			return;
		}

		themeClip = (AudioClip)Resources.Load("Audio/music/levelCompletedTheme");
		themeSource.volume = musicVolume;
		themeSource.clip = themeClip;
		themeSource.loop = true;
		themeSource.Play();
	}

	public void playLevelFailedTheme() {
		if (soundsVolume == 0) {
			return;
		}
		
		themeClip = (AudioClip)Resources.Load("Audio/music/levelFailedTheme");
		themeSource.volume = musicVolume;
		themeSource.clip = themeClip;
		themeSource.loop = true;
		themeSource.Play();
	}

	public void playCrownEffect() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/crownEffect");
		// PlayClipAtPoint makes a temporary object at the world origin that is destroyed when the
		// clip ends, so overlapping calls play side by side.
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playTransform() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/transform");
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playStarsEffect() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/starsEffect");
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playLaserEffect() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/laserEffect");
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playIceBreak() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/iceBreak");
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playNutCracked() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/nutCracked");
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playStoneRemoved() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/stoneRemoved");
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playShovel() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/shovel");
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playShowWindow() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/showWindow");
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}
	
	public void playSwipe(int type) {
		if (soundsVolume == 0) {
			return;
		}
		
		// The number picks the variant by asset name, e.g. type 2 loads Audio/sfx/swipe_2.
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/swipe_" + type);
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playFireworkFly(int number) {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/fireworkFly_" + number);
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playFirework(int number) {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/firework_" + number);
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}
	
	public void playMatch(int count) {
		if (soundsVolume == 0) {
			return;
		}
		
		// e.g. count 3 loads Audio/sfx/match_3.
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/match_" + count);
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

	public void playPlusOne() {
		if (soundsVolume == 0) {
			return;
		}

		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/plusOne");
        // A dedicated source instead of PlayClipAtPoint, so a new plus-one restarts the previous
        // one rather than stacking.
        plusOneSource.clip = clip;
		plusOneSource.Play();
	}

	public void playBubble() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/bubble");
        bubbleSource.clip = clip;
		bubbleSource.Play();
	}

	public void playEffect() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/effect_1");
        effectSource.clip = clip;
		effectSource.Play();
	}

	public void playStrawberry() {
		if (soundsVolume == 0) {
			return;
		}
		
		// Strawberry, carrot, water, bee and lotus map to scream_1 to scream_5; the dirty variants
		// use grumpy clips with the same numbers on the same sources.
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/scream_1");
        strawberrySource.clip = clip;
		strawberrySource.Play();
	}

	public void playCarrot() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/scream_2");
        carrotSource.clip = clip;
		carrotSource.Play();
	}

	public void playWater() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/scream_3");
        waterSource.clip = clip;
		waterSource.Play();
	}

	public void playBee() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/scream_4");
        beeSource.clip = clip;
		beeSource.Play();
	}

	public void playLotus() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/scream_5");
        lotusSource.clip = clip;
		lotusSource.Play();
	}

	public void playDirtyStrawberry() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/grumpy_1");
        strawberrySource.clip = clip;
		strawberrySource.Play();
	}
	
	public void playDirtyCarrot() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/grumpy_2");
        carrotSource.clip = clip;
		carrotSource.Play();
	}
	
	public void playDirtyWater() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/grumpy_3");
        waterSource.clip = clip;
		waterSource.Play();
	}
	
	public void playDirtyBee() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/grumpy_4");
        beeSource.clip = clip;
		beeSource.Play();
	}
	
	public void playDirtyLotus() {
		if (soundsVolume == 0) {
			return;
		}
		
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/grumpy_5");
        lotusSource.clip = clip;
		lotusSource.Play();
	}
	
	public void playChain(int count) {
		if (soundsVolume == 0) {
			return;
		}
		
		// e.g. count 4 loads Audio/sfx/chain_4.
		AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/chain_" + count);
		AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
	}

    public void playStarAchivied()
    {
        if (soundsVolume == 0)
        {
            return;
        }

        AudioClip clip = (AudioClip)Resources.Load("Audio/sfx/starAchivied");
        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, 0));
    }

    // Update is called once per frame
    void Update () {
        
    }
}
