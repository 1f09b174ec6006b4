/*
 * Plays and stops game sounds by enum value. Play does nothing while
 * PreferenceManager.getSoundStatus() is false. Short effects use PlayOneShot, continuous ones use
 * Play guarded by isPlaying, and Garage is played twice by a delayed coroutine. Any exception,
 * such as one from an unassigned source, is logged and swallowed in both Play and Stop, and the
 * click sound goes through PlayClickSound instead of the enum.
 */
using System;
using System.Collections;
using UnityEngine;

public class Tank3DSoundManager : MonoBehaviour {
    public enum Sound
    {
        TurretFire,
        TankFire,
        HitExplosion,
        Garage,
        TankMove,
        Purchase,
        GunFire,
		TextTyping
    }
    public AudioSource TurretFire;
    public AudioSource TankFire;
    public AudioSource HitExplosion;
    public AudioSource Garage;
    public AudioSource TankMove;
	public AudioSource Purchase;
    public AudioSource GunFire;
    public AudioSource Click;
	public AudioSource TextTyping;
    float MoveVolume=0.6f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Play(Sound sound)
    {
        if (!PreferenceManager.getSoundStatus())
        {
            return;
        }
        try
        {
            // The checks are independent ifs, but a call matches at most one because it passes a
            // single value.
            if (sound == Sound.TurretFire)
            {
                TurretFire.PlayOneShot(TurretFire.clip);
            }
            if (sound == Sound.TankFire)
            {
                TankFire.PlayOneShot(TankFire.clip);
            }
            if (sound == Sound.GunFire)
            {
                GunFire.PlayOneShot(GunFire.clip);
            }
            if (sound == Sound.HitExplosion)
            {
                HitExplosion.PlayOneShot(HitExplosion.clip);
            }
            if (sound == Sound.Garage)
            {
                // Plays 0.5 s after the call and again 3 s later, 3.5 s in; each call starts its
                // own coroutine, so quick calls overlap.
                StartCoroutine(DelayedPlay(Garage, 0.5f, 3f));
            }
            if (sound == Sound.TankMove)
            {
                // Keeps repeated calls from restarting the clip while it is still playing.
                if (!TankMove.isPlaying)
                {
                    TankMove.Play();
                }

            }
			if (sound == Sound.TextTyping) {
                
				if (TextTyping != null && !TextTyping.isPlaying) {
					TextTyping.Play ();
					// Looping is set after Play and lasts until Stop(TextTyping).
					TextTyping.loop = true;
				}
			}
			if (sound == Sound.Purchase)
            {
                Purchase.PlayOneShot(Purchase.clip);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

    }

    IEnumerator DelayedPlay(AudioSource source, float delay, float repeatDelay)
    {
        yield return new WaitForSeconds(delay);
        source.PlayOneShot(source.clip);
        yield return new WaitForSeconds(repeatDelay);
        source.PlayOneShot(source.clip);
    }

    public void Stop(Sound sound)
    {
        try
        {
            if (sound == Sound.TurretFire)
            {
                TurretFire.Stop();
            }
            if (sound == Sound.TankFire)
            {
                TankFire.Stop();
            }
            if (sound == Sound.HitExplosion)
            {
                HitExplosion.Stop();
            }
            if (sound == Sound.Garage)
            {
                Garage.Stop();
            }
            if (sound == Sound.TankMove)
            {
                TankMove.Stop();
            }
            if (sound == Sound.GunFire)
            {
                GunFire.Stop();
            }
			if (sound == Sound.TextTyping) {
				if (TextTyping != null) {
					TextTyping.Stop ();
				}
			}
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Plays whether or not the sound setting that Play checks is on.
    /// </summary>
    public void PlayClickSound()
    {
        if (Click != null)
        {
            Click.PlayOneShot(Click.clip);
        }
    }
}
