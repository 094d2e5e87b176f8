/*
 * Clan and kids panel: each time it is enabled it hides the HUD and calls SetData, whose body is
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pride : MonoBehaviour
{
    //side panel to be used
    public GameObject Clan;
    /// <summary>
    /// The side panels and their selected and deselected button sprites are held for the clan and
    /// kids tabs.
    /// </summary>
    public GameObject Kids;

    //Button Images
    public Sprite ClanSelected;
    public Sprite ClanDeselected;
    public Sprite KidsSelected;
    public Sprite KidsDeselected;

    public GameObject ClanButton;
    public GameObject KidsButton;

    public PlyerSaveData LoadPrideData;

    void OnEnable()
    {
        SingletonForScripts<UIReferenceManager>.Instance.HideHud();

        SetData();
    }
    
    void SetData()
    {
    }
}
