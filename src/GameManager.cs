/*
 * Holds the current game state on the shared GameManager and loads scenes by build index. It sets
 * the two special-attack buttons locked or unlocked from UserPrefs, and asks every den-tagged
 * object to run its start setup.
 */
using UnityEngine;

public class GameManager : SingletonForScripts<GameManager>
{
    public enum GameState
    {
        MAINMENU,
        GamePlay
    }

    public GameObject LoadingScreen;

    GameState currentState = GameState.MAINMENU;

    public GameState GetCurrentGameState()
    {
        return currentState;
    }

    public void SetGameState(GameState state)
    {
        currentState = state;
    }

    public void LoadLevel(int level)
    {
        // Index 0 counts as the main menu; every other index counts as gameplay.
        SetGameState(level == 0 ? GameState.MAINMENU : GameState.GamePlay);
        if (LoadingScreen != null)
        {
            LoadingScreen.SetActive(true);
        }
        // Resets the time scale so that a scene left while paused (scale 0) does not load frozen.
        Time.timeScale = 1;
        Application.LoadLevel(level);
    }

    public void SpecialAttackButtons()
    {
        SetAttackButton("PowerAttack", UserPrefs.PowerAttack > 0);
        SetAttackButton("ElectricAttack", UserPrefs.ElectricAttack > 0);
    }

    void SetAttackButton(string buttonName, bool unlocked)
    {
        if (unlocked)
        {
            SingletonForScripts<UIReferenceManager>.Instance.UnLockButton(buttonName);
        }
        else
        {
            SingletonForScripts<UIReferenceManager>.Instance.LockButton(buttonName);
        }
    }

    public void LoadDataAfterUserPrefLoad()
    {
        // Every den-tagged object must carry a DenScript, or GetComponent returns null and the
        // call throws.
        foreach (GameObject den in GameObject.FindGameObjectsWithTag(Tags.DenArea))
        {
            den.GetComponent<DenScript>().Call_At_Start();
        }
    }
}
