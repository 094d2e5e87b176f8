/*
 * Runs the settings panel. SetState mirrors the saved UserPrefs music, sound, shadow and blood
 * flags into paired on/off objects and shows the selected camera and quality sprites.
 * OnButtonPress forwards each press to the main camera's SmoothFollow, the LevelManager's
 * QualitySetting or the SoundManager, and saves shadow and blood choices to UserPrefs at once.
 * OnVolumeButton pushes the volume controller's current fraction to the SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SettingUI : MonoBehaviour {
	
	public GameObject VolumeController;
    public GameObject SoundOn;
    public GameObject SoundOff;
    public GameObject MusicOn;
    public GameObject MusicOff;
    public GameObject BloodOn;
    public GameObject BloodOff;
    public GameObject ShadowOn;
    public GameObject ShadowOff;
    public Image Free;
    public Image locked;
    public Image high;
    public Image medium;
    public Image low;
    public Sprite FreeSelected;
    public Sprite FreeUnSelected;
    public Sprite LockSelected;
    public Sprite LockUnSelected;
    public Sprite HighSelected;
    public Sprite HighUnSelected;
    public Sprite MediumSelected;
    public Sprite MediumUnSelected;
    public Sprite LowSelected;
    public Sprite LowUnSelected;
    /// <summary>
    /// Last camera mode chosen in this panel; SetState reapplies its sprites. It is not written to
    /// UserPrefs, so each new instance starts at Locked.
    /// </summary>
    string CurrentCamera = "Locked";
    /// <summary>
    /// Last quality chosen, handled the same way as CurrentCamera and starting at Low.
    /// </summary>
    string CurrentQuality = "Low";

    void OnEnable()
    {
        // Copied each time the panel opens, so the volume control starts from the saved count.
        VolumeController.GetComponent<VolumeSetting>().CurrentVolume = UserPrefs.GameVolume;
        SetState();
    }
    public void SetState()
    {
        // While music is on, MusicOff is shown and MusicOn hidden, so the visible object is the
        // one named for the opposite state; the sound pair below works the same way.
        if (UserPrefs.isMusic)
        {
            MusicOn.SetActive(false);
            MusicOff.SetActive(true);
        }
        if (UserPrefs.isMusic == false)
        {
            MusicOn.SetActive(true);
            MusicOff.SetActive(false);
        }

        if (UserPrefs.isSound)
        {
            SoundOn.SetActive(false);
            SoundOff.SetActive(true);
        }
        if (UserPrefs.isSound == false)
        {
            SoundOn.SetActive(true);
            SoundOff.SetActive(false);
        }

        // Shadow and blood differ: the object named for the current state is shown, and the saved
        // value is also applied to QualitySetting each time SetState runs.
        if (UserPrefs.isShadow== false)
        {
            GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().DisableShadow();
            ShadowOn.SetActive(false);
            ShadowOff.SetActive(true);
        }
        if (UserPrefs.isShadow == true)
        {
            GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().EnableShadow();
            ShadowOn.SetActive(true);
            ShadowOff.SetActive(false);
        }
        if (UserPrefs.isBlood == false)
        {
            GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().DisableBlood();
            BloodOn.SetActive(false);
            BloodOff.SetActive(true);
        }
        if (UserPrefs.isBlood == true)
        {
            GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().EnableBlood();
            BloodOn.SetActive(true);
            BloodOff.SetActive(false);
        }
        // Both calls go through SetCameraState, whose switch covers camera and quality IDs; each
        // call touches only its own group of images.
        SetCameraState(CurrentCamera);
        SetCameraState(CurrentQuality);
    }

    public void OnButtonPress(string ID)
    {
        // The click plays for every ID, including ones that no case matches.
        SingletonForScripts<SoundManager>.Instance.playGameEffectSound("Click");
        switch(ID)
        {
            case "Locked":
                Camera.main.GetComponent<SmoothFollow>().Free = false;
                SetCameraState(ID);
                CurrentCamera = ID;
                break;
            case "Free":
                Camera.main.GetComponent<SmoothFollow>().Free = true;
                SetCameraState(ID);
                CurrentCamera = ID;
                break;
            case "High":
                SetCameraState(ID);
                CurrentQuality = ID;
                // GameQuality is set first because setQuality is what applies it; the quality
                // level is not saved to UserPrefs here.
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().GameQuality = QualitySetting.Quality.High;
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().setQuality();
                break;
            case "Low":
                SetCameraState(ID);
                CurrentQuality = ID;
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().GameQuality = QualitySetting.Quality.Low;
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().setQuality();
                break;
            case "Medium":
                SetCameraState(ID);
                CurrentQuality = ID;
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().GameQuality = QualitySetting.Quality.Medium;
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().setQuality();
                break;
            case "ShadowOn":
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().EnableShadow();
                UserPrefs.isShadow = true;
                UserPrefs.Save();
                break;
            case "ShadowOff":
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().DisableShadow();
                UserPrefs.isShadow = false;
                UserPrefs.Save();
                break;
            case "BloodOn":
                // Blood presses set QualitySetting.Blood directly, while SetState goes through
                // EnableBlood and DisableBlood.
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().Blood = true;
                UserPrefs.isBlood = true;
                UserPrefs.Save();
                break;
            case "BloodOff":
                GameObject.FindWithTag("LevelManager").GetComponent<QualitySetting>().Blood = false;
                UserPrefs.isBlood = false;
                UserPrefs.Save();
                break;
            // Sound and music presses only call SoundManager; nothing here writes isSound or
            // isMusic or refreshes the on/off objects.
            case "SoundOn":
                SingletonForScripts<SoundManager>.Instance.UnMuteSound();
                break;
            case "SoundOff":
                SingletonForScripts<SoundManager>.Instance.MuteSound();
                break;
            case "MusicOn":
                SingletonForScripts<SoundManager>.Instance.UnMuteMusic();
                break;  
            case "MusicOff":
                SingletonForScripts<SoundManager>.Instance.MuteMusic();
                break;
        }
    }

    /// <summary>
    /// Both directions run the same code: each reads VolumeSetting.finalVolume as it stands when
    /// the button fires and applies it to the background source and through setAllVolume.
    /// </summary>
    public void OnVolumeButton(string ID)
    {
        switch(ID)
        {
            case "add":
                SingletonForScripts<SoundManager>.Instance.BackgroundSoundSource.volume = VolumeController.GetComponent<VolumeSetting>().finalVolume;
                SingletonForScripts<SoundManager>.Instance.setAllVolume(VolumeController.GetComponent<VolumeSetting>().finalVolume);
                break;
            case "less":
                SingletonForScripts<SoundManager>.Instance.BackgroundSoundSource.volume = VolumeController.GetComponent<VolumeSetting>().finalVolume;
                SingletonForScripts<SoundManager>.Instance.setAllVolume(VolumeController.GetComponent<VolumeSetting>().finalVolume);
                break;
        }
    }
    /// <summary>
    /// Unknown IDs change nothing. Camera IDs set the Free and locked images; each quality ID marks
    /// its own image selected and the other two unselected.
    /// </summary>
    private void SetCameraState(string ID)
    {
        switch(ID)
        {
            case "Locked":
                Free.sprite = FreeUnSelected;
                locked.sprite = LockSelected;
                break;
            case "Free":
                Free.sprite = FreeSelected;
                locked.sprite = LockUnSelected;
                break;
            case "High":
                high.sprite = HighSelected;
                medium.sprite = MediumUnSelected;
                low.sprite = LowUnSelected;
                break;
            case "Medium":
                medium.sprite = MediumSelected;
                high.sprite = HighUnSelected;
                low.sprite = LowUnSelected;
                break;
            case "Low":
                low.sprite = LowSelected;
                medium.sprite = MediumUnSelected;
                high.sprite = HighUnSelected;
                break;
        }
    }
}
