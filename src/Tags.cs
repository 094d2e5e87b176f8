/*
 * Holds string constants for tags and object names, so code elsewhere compares against one shared
 * spelling instead of repeating literals. The class has no fields beyond these constants and no
 * methods, and each value is read statically, for example Tags.Player.
 */
using UnityEngine;

public class Tags : MonoBehaviour
{
    public const string MainCamera="MainCamera";
    public const string Enemy="Enemy";
    public const string EnemyBoss="EnemyBoss";
    public const string Player="Player";
    public const string PlayerPartner="PlayerPartner";
    public const string PlayerPartnerUnJoined="PlayerPartnerUnJoined";
    public const string Dead="Dead";
    public const string Untagged="Untagged";
    public const string Water="Water";
    public const string Graveyard="Graveyard";
    public const string Ground="Ground";
    public const string Cub="Cub";
    /// <summary>
    /// Distinct from Dead above: "deadPlayer" and "Dead" are separate strings, and tag and string
    /// comparisons are case-sensitive.
    /// </summary>
    public const string deadPlayer = "deadPlayer";

    //Buttons
    public const string DrinkButton="DrinkButton";
    public const string EatButton="EatButton";
    public const string MateButton="MateButton";
    /// <summary>
    /// The value differs from the constant name: AnimalArea is the string "Area", so code must use
    /// the constant rather than the identifier spelled out.
    /// </summary>
    public const string AnimalArea ="Area";
    public const string DenArea="DenArea";
    public const string  SneakArea="SneakArea";
    public const string MateFemale="MateFemale";
    public const string UniStorm="UniStorm";
    public const string DenStats = "DenStats";
    public const string JoinClan = "JoinClan";
    // triggers
    public const string ElectricTarget= "Target";
    public const string ElectricAttack="ElectricAttack";
    public const string PowerAttack="PowerAttack";
    public const string JumpPosition="JumpPosition";
    public const string Hud="Hud";
    public const string InGameHud = "InGameHud";
    public const string TutorialManager="TutorialManager";
    public const string LevelManager="LevelManager";
    public const string QuestStat="QuestStat";
    public const string Loading="LoadingUi";
    public const string PopUp="PopUp";
    /// <summary>
    /// GameManager resolves to "Manager", and Loading above resolves to "LoadingUi"; names and tags
    /// must match these values, not the identifiers.
    /// </summary>
    public const string GameManager ="Manager";
    public const string SoundManager = "SoundManager";
    public const string Eatable = "Eatable";
    public const string GrownCub = "GrownCub";
}
