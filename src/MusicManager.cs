/*
 * Plays music and sound effects by mapping integer clip IDs to AudioClips assigned in the Unity
 * inspector and passing them to SoundTool. Start registers this component as the shared instance
 * and starts the main-menu track, so GetInstance returns null until then. PlaySE picks one of
 * three SoundTool effect channels from its source argument, and each channel accepts only its own
 * set of IDs. Both play methods check SettingManager first. The static volume setters snap any
 * positive level to the same fixed values the play methods use.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public const int BGM_CLIP_BG = 1;
    public const int BGM_CLIP_MAINMENU = 2;
    
    /// <summary>
    /// Effect IDs share one numbering across all three channels, but an ID plays only on a channel
    /// whose switch in PlaySE lists it; for example, SE_CLIP_SAND plays only on source 3.
    /// </summary>
    public const int SE_CLIP_DESTROYING = 1;
    public const int SE_CLIP_FALL_GROUND = 2;
    public const int SE_CLIP_DESTROY = 3;

    public const int SE_CLIP_MAGIC_LIGHT = 4;
    public const int SE_CLIP_MAGIC_FIRE = 5;
    public const int SE_CLIP_MAGIC_YELLOW = 6;
    public const int SE_CLIP_MAGIC_CLOCK = 7;
    public const int SE_CLIP_COMBO_2 = 8;
    public const int SE_CLIP_COMBO_3 = 9;
    public const int SE_CLIP_COMBO_4 = 10;
    public const int SE_CLIP_COMBO_5 = 11;
    public const int SE_CLIP_COMBO_6 = 12;
    public const int SE_CLIP_COMBO_7 = 13;
    public const int SE_CLIP_MGIC_ORIG = 14;
    public const int SE_CLIP_STAGE_COMPLETE = 15;
    public const int SE_CLIP_CHAIN_OUT = 16;
    public const int SE_CLIP_WARNING = 17;
    public const int SE_CLIP_CORNS = 18;
    public const int SE_CLIP_USE_CORNS = 19;
    public const int SE_CLIP_SAND = 20;
    public const int SE_CLIP_ROCK = 21 ;
    public const int SE_CLIP_COMPLETE = 22 ;


    public AudioClip bgmClipbg;
    public AudioClip bgmClipmainmenu;
    public AudioClip seClipDestroying;
    public AudioClip seClipFallGround;
    public AudioClip seClipDestroy;
    public AudioClip seMagicLight;
    public AudioClip seMagicFire;
    public AudioClip seMagicYellow;
    public AudioClip seMagicClock;
    public AudioClip seCombo2;
    public AudioClip seCombo3;
    public AudioClip seCombo4;
    public AudioClip seCombo5;
    public AudioClip seCombo6;
    public AudioClip seCombo7;
    public AudioClip seMagicOrig;
    public AudioClip seStageComplete;
    public AudioClip seChainOut;
    public AudioClip seWarning;
    public AudioClip seCorns;
    public AudioClip seUseCorns;
    public AudioClip seSand;
    public AudioClip seRock;
    public AudioClip seComplete;
    public AudioClip buttonClick;


    private static MusicManager _instance;
   

    public static MusicManager GetInstance()
    {
       
        return _instance;
    }
	
    // Use this for initialization
    void Start()
    {
       
        _instance = this;
        Debug.Log("MusicManager start background music");
        GetInstance().PlayBGM(MusicManager.BGM_CLIP_MAINMENU, 100);
    }
	
    // Update is called once per frame
    void Update()
    {
    }        

    /// <summary>
    /// The volume argument is always replaced: 0 when music is off in settings, otherwise 100. When
    /// music is off the track still starts, at volume 0, instead of being skipped. Any ID other
    /// than the two BGM constants does nothing.
    /// </summary>
    public void PlayBGM(int id, int volume)
    {
        if (!SettingManager.GetInstance().IsBGMEnable())
        {
            volume = 0;
        } else {

            volume = 100;
        };
        Debug.Log("Play bgm.");
        switch (id)
        {
            case BGM_CLIP_BG:
                SoundTool.PlaySoundBGM(bgmClipbg, volume, 1.0f, true);
                break;
            case BGM_CLIP_MAINMENU:
                SoundTool.PlaySoundBGM(bgmClipmainmenu, volume, 1.0f, true);
                break;
            default:
                break;
        }        
    }

    /// <summary>
    /// StopBGM calls SoundTool.StopSound, and StopSound calls SoundTool.StopSE, so pick the method
    /// by the SoundTool call you need rather than by its name.
    /// </summary>
    public void StopBGM()
    {
         SoundTool.StopSound();
    }

    public void StopSound()
    {
        SoundTool.StopSE();
   }

    public void PlaySEPending(int id, int volume)
    {
    }

    /// <summary>
    /// Unlike PlayBGM, effects are skipped entirely when disabled. When enabled, the volume
    /// argument is replaced by 36, the same value SetSoundVolume sends for any positive level.
    /// </summary>
    public void PlaySE(int id, int volume, int source = 1)
    {


        if (!SettingManager.GetInstance().IsSEEnable())
        {
            return;
        }

        volume = 36;
        
        // The source picks the channel: 1 uses PlaySoundSE, 2 uses PlaySoundSE2 and 3 uses
        // PlaySoundSE3. Any other source value, or an ID missing from that channel's cases, plays
        // nothing and reports no error. The destroying, fall-ground and destroy IDs work on
        // channels 1 and 3, and SE_CLIP_MAGIC_LIGHT works on channels 2 and 3.
        switch(source){
        case 1:
            switch (id)
            {
            case SE_CLIP_DESTROYING:
                SoundTool.PlaySoundSE(seClipDestroying, volume, 1.0f, false);
                break;
            case SE_CLIP_FALL_GROUND:
                    SoundTool.PlaySoundSE(seClipFallGround, volume, 1.0f, false);
                break;
            case SE_CLIP_DESTROY:
                    SoundTool.PlaySoundSE(seClipDestroy, volume, 1.0f, false);
                break;
                default:
                    break;
            }
            break;
        case 2:
            Debug.Log("PlaySE enter 2222 id=" + id);
            switch (id)
            {
            case SE_CLIP_STAGE_COMPLETE:
                SoundTool.PlaySoundSE2(seStageComplete, volume, 1.0f, false);
                break;
            case SE_CLIP_CHAIN_OUT:
                SoundTool.PlaySoundSE2(seChainOut, volume, 1.0f, false);
                break;
            case SE_CLIP_WARNING:
                SoundTool.PlaySoundSE2(seWarning, volume, 1.0f, false);
                break;
            case SE_CLIP_CORNS:
                SoundTool.PlaySoundSE2(seCorns, volume, 1.0f, false);                   
                break;
            case SE_CLIP_USE_CORNS:
                SoundTool.PlaySoundSE2(seUseCorns, volume, 1.0f, false);  
                break;
            case SE_CLIP_ROCK:
                SoundTool.PlaySoundSE2(seRock, volume, 1.0f, false);
                break; 
            case SE_CLIP_COMPLETE:
                Debug.Log("PlaySE enter 2222 SE_CLIP_COMPLETE");
                SoundTool.PlaySoundSE2(seComplete, volume, 1.0f, false);
                break; 

             case SE_CLIP_MAGIC_LIGHT:
                SoundTool.PlaySoundSE2(seMagicLight, volume, 1.0f, false);                  
                break;
           
            default:
                break;
            }
            break;
        case 3:
            switch (id)
            {
            case SE_CLIP_DESTROYING:
                SoundTool.PlaySoundSE3(seClipDestroying, volume, 1.0f, false);
                break;
            case SE_CLIP_FALL_GROUND:
                SoundTool.PlaySoundSE3(seClipFallGround, volume, 1.0f, false);
                break;
            case SE_CLIP_DESTROY:
                SoundTool.PlaySoundSE3(seClipDestroy, volume, 1.0f, false);
                break;
            case SE_CLIP_MAGIC_LIGHT:
                SoundTool.PlaySoundSE3(seMagicLight, volume, 1.0f, false);
                break;
            case SE_CLIP_MAGIC_FIRE:
                SoundTool.PlaySoundSE3(seMagicFire, volume, 1.0f, false);
                break;
            case SE_CLIP_MAGIC_YELLOW:
                SoundTool.PlaySoundSE3(seMagicYellow, volume, 1.0f, false);
                break;
            case SE_CLIP_MAGIC_CLOCK:
                SoundTool.PlaySoundSE3(seMagicClock, volume, 1.0f, false);
                break;
            case SE_CLIP_COMBO_2:
                SoundTool.PlaySoundSE3(seCombo2, volume, 1.0f, false);
                break;
            case SE_CLIP_COMBO_3:
                SoundTool.PlaySoundSE3(seCombo3, volume, 1.0f, false);
                break;
            case SE_CLIP_COMBO_4:
                SoundTool.PlaySoundSE3(seCombo4, volume, 1.0f, false);
                break;
            case SE_CLIP_COMBO_5:
                SoundTool.PlaySoundSE3(seCombo5, volume, 1.0f, false);
                break;
            case SE_CLIP_COMBO_6:
                SoundTool.PlaySoundSE3(seCombo6, volume, 1.0f, false);
                break;
            case SE_CLIP_COMBO_7:
                SoundTool.PlaySoundSE3(seCombo7, volume, 1.0f, false);
                break;
            case SE_CLIP_MGIC_ORIG:
                SoundTool.PlaySoundSE3(seMagicOrig, volume, 1.0f, false);
                break;

            case SE_CLIP_SAND:
                SoundTool.PlaySoundSE3(seSand, volume, 1.0f, false);
                break;

            default:
                break;
            }
            break;
        }
   
    }

    /// <summary>
    /// Any positive level becomes 0.36 and is sent as 36, while 0 is sent as 0; for example, 0.8
    /// becomes 36.
    /// </summary>
    public static void SetSoundVolume(float volume)
    {
        Debug.Log("SetSoundVolume  volume=" + volume);
        if (volume > 0f)
        {
            volume = 0.36f;
        }
        SoundTool.setVolumeSE((int)(volume * 100));
    }

    /// <summary>
    /// Any positive level becomes 1 and is sent as 100, which matches PlayBGM's enabled volume; 0
    /// is sent as 0.
    /// </summary>
    public static void SetBGMVolume(float volume)
    {
        Debug.Log("SetBGMVolume  volume=" + volume);
        if (volume > 0f)
        {
            volume = 1f;
        }
        SoundTool.setVolumeBGM((int)(volume * 100));
    }
}
