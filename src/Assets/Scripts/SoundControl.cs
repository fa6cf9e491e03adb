/*
 * Plays looping background music and one-shot effects through three audio sources that Start adds
 * to this object, so the play methods need Start to have run first.
 */
using UnityEngine;

namespace Garmeria
{
	public class SoundControl : MonoBehaviour {

	    protected AudioSource FXsource;
	    protected AudioSource MusicSource;
		protected AudioSource lvlUpSource;

		public AudioClip BGMUSIC;
	    public AudioClip TICK;
	    public AudioClip LVLUP;
	    public AudioClip WIN;
	    public AudioClip FAIL;

		// Use this for initialization
		protected void Start () {
	        FXsource = gameObject.AddComponent<AudioSource>();
	        MusicSource = gameObject.AddComponent<AudioSource>();
			lvlUpSource = gameObject.AddComponent<AudioSource>();
			
			MusicSource.loop = true;
	        MusicSource.clip = BGMUSIC;
            MusicSource.volume = 0.6f;
	        MusicSource.Play();

			FXsource.loop = false;

			lvlUpSource.loop = false;
		}

	    public void playTickFX() {
	        // Tick, win and fail share this source, so each call replaces and cuts off whichever
	        // of them is playing.
	        FXsource.clip = TICK;
	        FXsource.Play();
	    }

	    public void playLvlupFX() {
			// Level-up has its own source, so it can sound over a tick.
			lvlUpSource.clip = LVLUP;
			lvlUpSource.Play();
	    }

	    public void playWinFX() {
	        FXsource.clip = WIN;
	        FXsource.Play();
	    }

	    public void playFailFX() {
	        FXsource.clip = FAIL;
	        FXsource.Play();
	    }
	}
}
