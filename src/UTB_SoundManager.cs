/*
 * Plays and stops the game's sound effects using a fixed set of AudioSource fields on the
 * component. Callers choose a sound through the Sound enum and call Play or Stop. They can also
 * fetch a source by numeric meta id with GetTankSound or GetTowerSound and play it themselves, for
 * example through PlaySound with a clip of their choice. Play and PlaySound read the player's
 * sound setting from PreferenceManager on every call and do nothing when it is off; Stop,
 * PlayMissionBGSound and StopMissionBGSOund ignore that setting. The component keeps its
 * GameObject alive across scene loads, so one instance can serve later scenes.
 */
using UnityEngine;
using System.Collections;

public class UTB_SoundManager : MonoBehaviour
{
    /// <summary>
    /// Members carry explicit numbers, so each keeps its integer value even if members are
    /// reordered. Play and Stop compare against the enum, and a member with no branch in one of
    /// them is simply ignored by that method.
    /// </summary>
    public enum Sound
    {
        TurretFire = 0,
        TankFire = 1,
        HitExplosion = 2,
        Garage = 3,
        TankMove = 4,
        TankMove2 =5,
        TankMove3=6,
        TankMove4=7,
        Purchase = 8,
        GunFire = 9,
        Shield = 10,
        Nos = 11,
        EMP = 12,
        Heal = 13,
        ButtonPressed = 14,
        BackButton = 15,
        EnergyConsume = 16,
        CannonFire = 17,
        rocketFire = 18,
        artilleryFire = 19,
        StunGunFire = 20,
        TeslaTower = 21,
        MiniRocket = 22,
        LAserTower = 23,
        JaguarTank = 24,
        WolfTank = 25,
        EagleTank = 26,
        SilverTank = 27,
        PlatinumTank = 28,
        GoldenTank = 29,
        ColossusTank = 30,
        GaurdianTank = 31,
        SentinelTank = 32,
        HerculesTank = 33,
        TitanTank = 34,
        ZeusTank = 35,
        MissionBG = 36,
        TowerConstrucionStart = 37,
        TowerUpgradtionStart = 38,
        TowerConstrucionEnd = 39,
        TowerUpgradtionEnd = 40,
        tankBuyStart = 41,
        tankBuyEnd = 42,
        TankUpgradeStart = 43,
        TankUpgradeEnd = 44,
        TankRepairEnd = 45,
        TextType = 46,
        WallBreak = 47,
        LevelUp = 48,
        CollectCash = 49,
        MissionWin = 50,
        MissionFail = 51,
        BattleWin = 52,
        BattleFail = 53


    }

    /// <summary>
    /// Nothing in the class assigns these fields, so each must be set in the Inspector. Play and
    /// Stop touch only the field that matches the requested Sound, so an unassigned field fails
    /// only for its own sound, and that failure is caught and logged.
    /// </summary>
    public AudioSource TurretFire;
    public AudioSource TankFire;
    public AudioSource HitExplosion;
    public AudioSource Garage;
    public AudioSource TankMove;
    public AudioSource TankMove2;
    public AudioSource TankMove3;
    public AudioSource TankMove4;
    public AudioSource Purchase;
    public AudioSource GunFire;
    public AudioSource Shield;
    public AudioSource Nos;
    public AudioSource EMP;
    public AudioSource Heal;
    private float MoveVolume = 0.6f;
    public AudioSource buttonPressed;
    public AudioSource BackButtonPressed;
    public AudioSource EnergyConsume;
    public AudioSource MissionBG;
    public AudioSource CannonFire;
    public AudioSource rocketFire;
    public AudioSource artilleryFire;
    public AudioSource StunGunFire;
    public AudioSource TeslaTower;
    public AudioSource MiniRocket;
    public AudioSource LAserTower;
    public AudioSource JaguarTank;
    public AudioSource WolfTank;
    public AudioSource EagleTank;
    public AudioSource ZeusTank;
    public AudioSource SilverTank;
    public AudioSource PlatinumTank;
    public AudioSource GoldenTank;
    public AudioSource TitanTank;
    public AudioSource ColossusTank;
    public AudioSource GaurdianTank;
    public AudioSource SentinelTank;
    public AudioSource HerculesTank;
    public AudioSource TowerConstrucionStart;
    public AudioSource TowerUpgradtionStart;
    public AudioSource TowerConstrucionEnd;
    public AudioSource TowerUpgradtionEnd;
    public AudioSource tankBuyStart;
    public AudioSource tankBuyEnd;
    public AudioSource TankUpgradeStart;
    public AudioSource TankUpgradeEnd;
    public AudioSource TankRepairEnd;
    public AudioSource TextType;
    public AudioSource WallBreak;
    /// <summary>
    /// BuildingHit, TankHit, BuldingDestroy and TankDestroy have no Sound member, so Play cannot
    /// reach them. They can only be played by passing the field itself, for example to PlaySound.
    /// </summary>
    public AudioSource BuildingHit;
    public AudioSource TankHit;
    public AudioSource BuldingDestroy;
    public AudioSource TankDestroy;
    public AudioSource LevelUp;
    public AudioSource CollectCash;
    public AudioSource MissionWin;
    public AudioSource MissionFail;
    public AudioSource BattleWin;
    public AudioSource BattleFail;
    void Start()
    {

        // DontDestroyOnLoad keeps this object when a new scene loads. Without it, the object and
        // all its Inspector assignments would be destroyed at the next scene change.
        DontDestroyOnLoad(gameObject);
    }
    void Update()
    {

    }

    /// <summary>
    /// Checks ids 1 to 12 in order and returns the matching tank source. This numbering differs
    /// from the Sound enum, where JaguarTank is 24, so passing an enum value cast to int would land
    /// on the fallback.
    /// </summary>
    public AudioSource GetTankSound(int metaId)
    {
      

        if (metaId == 1)
        {
           
            return JaguarTank;
        }
        if (metaId== 2)
        {           
            return WolfTank;
        }
        
        if(metaId==3)
        {         
            return EagleTank;
        }

        if (metaId ==4)
        {           
            return SilverTank;
        }
        if (metaId == 5)
        {            
            return PlatinumTank;
        }
        if (metaId ==6)
        {           
            return GoldenTank;
        }
        if (metaId ==7 )
        {           
            return ColossusTank;
        }
        if (metaId == 8)
        {
           
            return GaurdianTank;
        }
        if (metaId ==9)
        {            
            return SentinelTank;
        }
        if (metaId == 10)
        {           
            return HerculesTank;
        }
        if(metaId==11)
        {           
            return TitanTank;
        }


        if (metaId ==12)
        {           
            return ZeusTank;
        }

        // Any id outside 1 to 12, including 0 and negatives, falls back to JaguarTank, so an
        // unknown id still yields a source rather than null; for example metaId 13 returns
        // JaguarTank.
        return JaguarTank;
    } 


    /// <summary>
    /// Same pattern for towers with ids 1 to 7: cannon, rocket, artillery, stun gun, Tesla, mini
    /// rocket and laser, in that order.
    /// </summary>
    public AudioSource GetTowerSound(int metaId)
    {

        if (metaId ==1)
        {           
            return CannonFire;
        } 
        if (metaId ==2)
        {           
            return rocketFire;
        }
        if(metaId ==3)
        {          
            return artilleryFire;
        }
        if (metaId ==4)
        {
           
            return StunGunFire;
        }
        if (metaId ==5)
        {
           
            return TeslaTower;
        }
        if (metaId ==6)
        {           
            return MiniRocket;
        }
        if (metaId ==7)
        {
           
            return LAserTower;
        }

        // Ids outside 1 to 7 fall back to CannonFire; for example metaId 0 and metaId 8 both
        // return it.
        return CannonFire;
    }

    /// <summary>
    /// Starts MissionBG without checking the sound setting, unlike Play, and ignores any Sound
    /// other than MissionBG. Play has no MissionBG branch, so within this class this is the only
    /// method that starts the background track.
    /// </summary>
    public void PlayMissionBGSound(Sound sound)
    {      

        if (sound == Sound.MissionBG)
        {
            MissionBG.Play();
        }

    }

    /// <summary>
    /// Stops only MissionBG; Stop(Sound.MissionBG) has the same effect.
    /// </summary>
    public void StopMissionBGSOund(Sound sound)
    {
      
        if (sound == Sound.MissionBG)
        {
            MissionBG.Stop();
        }
    }

    /// <summary>
    /// Plays an arbitrary clip on the given source as a one-shot, so it overlaps whatever the
    /// source is already playing. It honours the sound setting but has no try/catch, so the
    /// exception from a null source reaches the caller.
    /// </summary>
    public void PlaySound(AudioSource source, AudioClip sound)
    {
        bool isOn = PreferenceManager.getSoundStatus();
        if (!isOn)
        {
            return;



        }

        source.PlayOneShot(sound);

    }
    public void Play(Sound sound)
    { 

        // The setting is read on every call, so turning sound off takes effect at the next Play
        // with no cached state to reset.
        bool isOn = PreferenceManager.getSoundStatus();
        if(!isOn)
        {
            return;



        }
        // The branches are independent ifs rather than else-ifs, but an enum value equals only one
        // member, so at most one branch runs. A value with no branch, such as MissionBG or any
        // tank sound, does nothing.
        try
        {
            if (sound == Sound.TurretFire)
            {
                // PlayOneShot with the source's own clip lets rapid repeats overlap instead of
                // cutting each other off.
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
                // Garage does not play immediately. The coroutine plays it 0.5 seconds after the
                // call and again 3 seconds later, at 3.5 seconds.
                StartCoroutine(DelayedPlay(Garage,0.5f,3f));
               
            }
            if (sound == Sound.TankMove)
            {
                // The engine sound starts with Play rather than PlayOneShot and only when it is
                // not already playing, so calling Play(Sound.TankMove) every frame keeps one
                // continuous sound instead of restarting it. Whether it repeats depends on the
                // source's own loop setting.
                if (!TankMove.isPlaying)
                {
                    TankMove.Play();

                }



            }

            if (sound == Sound.TankMove2)
            {
                if (!TankMove2.isPlaying)
                {
                    TankMove2.Play();

                }

            }
            if (sound == Sound.TankMove3)
            {
                if (!TankMove3.isPlaying)
                {
                    TankMove3.Play();

                }

            }
            if (sound == Sound.TankMove4)
            {
                if (!TankMove4.isPlaying)
                {
                    TankMove4.Play();

                }

            }
            if (sound == Sound.Shield)
            {
      

                Shield.PlayOneShot(Shield.clip);
            }
            if (sound == Sound.EMP)
            {
                EMP.PlayOneShot(EMP.clip);
            }
            if (sound == Sound.Heal)
            {
                Heal.PlayOneShot(Heal.clip);
            }
            if (sound == Sound.Nos)
            {
                Nos.PlayOneShot(Nos.clip);
            }
            if (sound == Sound.Purchase)
            {
                Purchase.PlayOneShot(Purchase.clip);
            }
            if (sound == Sound.ButtonPressed)
            {
              

                buttonPressed.PlayOneShot(buttonPressed.clip);
            }
            if (sound == Sound.BackButton)
            {               

                BackButtonPressed.PlayOneShot(BackButtonPressed.clip);
            }
            if (sound == Sound.EnergyConsume)
            {              

                EnergyConsume.PlayOneShot(EnergyConsume.clip);
            }          
            if (sound == Sound.TowerConstrucionStart)
            {
            
                TowerConstrucionStart.PlayOneShot(TowerConstrucionStart.clip);
            }
            if (sound == Sound.TowerConstrucionEnd)
            {
               
                TowerConstrucionEnd.PlayOneShot(TowerConstrucionEnd.clip);
            } 
            if (sound == Sound.TowerUpgradtionStart)
            {
               
                TowerUpgradtionStart.PlayOneShot(TowerUpgradtionStart.clip);
            }
            if (sound == Sound.TowerUpgradtionEnd)
            {
               
                TowerUpgradtionEnd.PlayOneShot(TowerUpgradtionEnd.clip);
            }
            if (sound == Sound.tankBuyStart)
            {               

                tankBuyStart.PlayOneShot(tankBuyStart.clip);
            }
            if (sound == Sound.tankBuyEnd)
            {
             

                tankBuyEnd.PlayOneShot(tankBuyEnd.clip);
            }
            if (sound == Sound.TankUpgradeStart)
            {                

                TankUpgradeStart.PlayOneShot(TankUpgradeStart.clip);
            }
            if (sound == Sound.TankUpgradeEnd)
            {              

                TankUpgradeEnd.PlayOneShot(TankUpgradeEnd.clip);
            }                    
            if (sound == Sound.TankRepairEnd)
            {
                TankRepairEnd.PlayOneShot(TankRepairEnd.clip);
            }
            if (sound == Sound.TextType)
            {             

                // TextType is the only sound Play sets to loop, so it keeps playing until
                // Stop(Sound.TextType) is called. The loop flag is set after Play starts and stays
                // true on the source afterwards.
                TextType.Play();
                TextType.loop = true;

            }
            if (sound == Sound.WallBreak)
            {               

                WallBreak.PlayOneShot(WallBreak.clip);
            }           
            if (sound == Sound.LevelUp)
            {              

                LevelUp.PlayOneShot(LevelUp.clip);
            }
            if (sound == Sound.CollectCash)
            {

               
                CollectCash.PlayOneShot(CollectCash.clip);
            }                 
            if (sound == Sound.MissionWin)
            {
             

                MissionWin.PlayOneShot(MissionWin.clip);
            }
            if (sound == Sound.MissionFail)
            {
               
                MissionFail.PlayOneShot(MissionFail.clip);
            } 
            if (sound == Sound.BattleFail)
            {
              
                BattleFail.PlayOneShot(BattleFail.clip);
            }
            if (sound == Sound.BattleWin)
            {
           


                BattleWin.PlayOneShot(BattleWin.clip);
            }


            if (sound == Sound.artilleryFire)
            {
                artilleryFire.PlayOneShot(artilleryFire.clip);
            }

            if (sound == Sound.MiniRocket)
            {
                MiniRocket.PlayOneShot(MiniRocket.clip);
            }

            if (sound == Sound.LAserTower)
            {
                LAserTower.PlayOneShot(LAserTower.clip);
            }

            if (sound == Sound.StunGunFire)
            {
                StunGunFire.PlayOneShot(StunGunFire.clip);
            }
        }
        catch (System.Exception e)
        {
            // Only the exception message is logged and the call returns normally, so callers are
            // not told that a sound failed.
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// The source's own clip is played after time seconds, then again after time2 more seconds.
    /// </summary>
    IEnumerator DelayedPlay(AudioSource source,float time,float time2)
    {
        yield return new WaitForSeconds(time);
        // The sound setting was checked only when Play was called, so these delayed plays still
        // happen if sound is turned off during the wait. The coroutine runs on this component, so
        // it ends if the object is disabled or destroyed.
        source.PlayOneShot(source.clip);
		yield return new WaitForSeconds(time2);
		source.PlayOneShot(source.clip);

    }
    /// <summary>
    /// Stop ignores the sound setting and covers fewer members than Play. TankMove2 to TankMove4,
    /// Purchase, the tower and tank build, buy and upgrade sounds, WallBreak, LevelUp and
    /// CollectCash have no branch here, so stopping them needs the AudioSource itself.
    /// </summary>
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
                // Stopping Garage halts current playback, but a DelayedPlay coroutine that has
                // already started keeps running and still fires its remaining play.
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
            if (sound == Sound.Shield)
            {
                Shield.Stop();
            }
            if (sound == Sound.EMP)
            {
                EMP.Stop();
            }
            if (sound == Sound.Heal)
            {
                Heal.Stop();
            }
            if (sound == Sound.Nos)
            {
                Nos.Stop();
            }
                        
            if (sound == Sound.ButtonPressed)
            {
                buttonPressed.Stop();
            }
            if (sound == Sound.BackButton)
            {
                BackButtonPressed.Stop();
            }
            if (sound == Sound.EnergyConsume)
            {
                EnergyConsume.Stop();
            }                
            
            if (sound == Sound.TextType)
            {
              
                TextType.Stop();

            }
            if (sound == Sound.MissionWin)
            {
               
                MissionWin.Stop();
            }
            if (sound == Sound.MissionFail)
            {
               
                MissionFail.Stop();
            }
            if (sound == Sound.BattleWin)
            {
               
                BattleWin.Stop();
            }
            if (sound == Sound.BattleFail)
            {
             
                BattleFail.Stop();
            }
            if (sound == Sound.MissionBG)
            {
                // MissionBG is handled here as well as in StopMissionBGSOund, so either call stops
                // the background track.
                MissionBG.Stop();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
