/*
 * Registers the two scenes and builds the main menu scene in code. Register builds every prefab
 * first, then maps scene 0 to MainMenuScene and scene 1 to GameScene.Build. MainMenuScene creates
 * the camera, the managers, the sound setup and a canvas holding the menu summary and a hidden
 * loading screen, which it hands to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Clip arrays follow these name lists in order, so an index into SoundManager's arrays
    /// corresponds to the name at the same position here.
    /// </summary>
    static readonly string[] EffectSounds = { "Click", "PowerUp", "FightEffect" };
    static readonly string[] AnimalSounds =
    {
        "Roar", "Attack", "Attack2", "Drink", "Eat1", "Pee", "Stag", "Rhino", "Lioness", "Elephant", "Zebra", "Fox", "Leopard",
        "Hyena", "Rabbit", "Buffalo"
    };
    static readonly string[] LoopSounds = { "Run", "Water" };
    static readonly string[] Links = { "MoreGames", "facebook", "twitter" };

    public static void Register()
    {
        // Prefabs are registered before any scene, so prefab paths are already known when scene 0
        // loads.
        Prefabs.Register();
        Engine.RegisterScene(0, MainMenuScene);
        Engine.RegisterScene(1, GameScene.Build);
    }

    public static void MainMenuScene()
    {
        Build.Obj("Main Camera", null, Tags.MainCamera).AddComponent<Camera>();
        GameManager gameManager = Build.Obj("GameManager", null, Tags.GameManager).AddComponent<GameManager>();
        Build.Obj("AdsManager").AddComponent<AdsManager>();
        Sound();
        Config config = Build.Obj("Config").AddComponent<Config>();

        GameObject canvas = Build.Panel("Canvas", null);
        MainMenu menu = Build.Ui<MainMenu>("MainMenu", canvas);
        GameObject summary = Build.Panel("Summary", menu.gameObject);
        // The three stars start at fill 0, while the stamina, hunger and energy bars start full.
        menu.Stars = new Image[3];
        for (int i = 0; i < menu.Stars.Length; i++)
        {
            menu.Stars[i] = Prefabs.Bar("Star" + (i + 1), summary, 0f);
        }
        menu.playerStamina = Prefabs.Bar("Stamina", summary, 1f);
        menu.StaminaPercentage = Build.Ui<Text>("StaminaPercentage", summary);
        menu.playerHunger = Prefabs.Bar("Hunger", summary, 1f);
        menu.HungerPercentage = Build.Ui<Text>("HungerPercentage", summary);
        menu.playerEnergy = Prefabs.Bar("Energy", summary, 1f);
        menu.EnergyPercentage = Build.Ui<Text>("EnergyPercentage", summary);
        menu.clanSize = Build.Ui<Text>("ClanSize", summary);
        menu.playerLevel = Build.Ui<Text>("Level", summary);
        menu.GemCount = Build.Ui<Text>("Gems", summary);
        menu.CurrentLevelText = Build.Ui<Text>("CurrentLevel", summary);
        Build.Button("Play", menu.gameObject, menu, "MainMenuButtonPress", "Play");
        // Each link button passes its own name as the argument to MainMenuButtonPress, just as
        // Play passes "Play".
        foreach (string link in Links)
        {
            Build.Button(link, menu.gameObject, menu, "MainMenuButtonPress", link);
        }
        // The Leaderboard button calls signin on Config rather than on the menu.
        Build.Button("Leaderboard", menu.gameObject, config, "signin");

        // The loading screen is a second MainMenu component with isLoadingScreen set. It starts
        // hidden, and GameManager gets a reference to it.
        MainMenu loading = Build.Ui<MainMenu>("LoadingScreen", canvas);
        loading.gameObject.tag = Tags.Loading;
        loading.isLoadingScreen = true;
        Prefabs.Bar("Background", loading.gameObject, 1f);
        loading.LoadingScreenText = Build.Ui<Text>("Tip", loading.gameObject);
        loading.gameObject.SetActive(false);
        gameManager.LoadingScreen = loading.gameObject;
    }

    static void Sound()
    {
        // Four AudioSources share one object. Only the background and loop sources repeat, and
        // only the background source gets a clip up front.
        GameObject obj = Build.Obj("SoundManager", null, Tags.SoundManager);
        SoundManager sound = obj.AddComponent<SoundManager>();
        sound.BackgroundSoundSource = obj.AddComponent<AudioSource>();
        sound.BackgroundSoundSource.clip = Clip("Music");
        sound.BackgroundSoundSource.loop = true;
        sound.EffectSoundSource = obj.AddComponent<AudioSource>();
        sound.AnimalSoundSource = obj.AddComponent<AudioSource>();
        sound.LoopSoundSource = obj.AddComponent<AudioSource>();
        sound.LoopSoundSource.loop = true;
        sound.EffectSounds = Clips(EffectSounds);
        sound.AnimalSounds = Clips(AnimalSounds);
        sound.LoopSounds = Clips(LoopSounds);
    }

    static AudioClip[] Clips(string[] names)
    {
        AudioClip[] clips = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            clips[i] = Clip(names[i]);
        }
        return clips;
    }

    static AudioClip Clip(string name)
    {
        // Creates a clip that carries only a name and no audio data.
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }
}
