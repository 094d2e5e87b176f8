/*
 * Drives the player customisation screen: it tints the Player's LeopardMesh material, charges gems
 * on Apply and switches gender. Every call looks the Player up again by tag. Apply and Gender both
 * persist through the Controller's SaveData.
 */
using UnityEngine;
using UnityEngine.UI;


public class ColorPicker : MonoBehaviour {

    public UnityEngine.UI.Image ColorImage;

    public UnityEngine.UI.Image SetColor;

    private Color finalColor;

    public void Start()
    {
        // Syncs the gender buttons to the saved Controller.isFemale, highlighting one sprite and
        // setting the other to its up state.
        if (GameObject.FindWithTag("Player").GetComponent<Controller>().isFemale )
        {
            SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Female","female-selected");
            SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Male","male-up");
        }
        if (!GameObject.FindWithTag("Player").GetComponent<Controller>().isFemale )
        {
            SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Male","male-selected");
            SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Female","female-up");
        }    
    }

    public void ResetColor()
    {
        GameObject.FindWithTag("Player").transform.FindChild("LeopardMesh").GetComponent<SkinnedMeshRenderer>().material.color = Color.white; 
        SetColor.color = Color.white;
    }

    /// <summary>
    /// The getter reads the live mesh color. The setter records the value in finalColor for Apply,
    /// tints the SetColor preview and recolours the mesh at once.
    /// </summary>
    public Color color
    {
        get
        {
            return GameObject.FindWithTag("Player").transform.FindChild("LeopardMesh").GetComponent<SkinnedMeshRenderer>().material.color;
        }

        set
        {
            finalColor = value;            
            SetColor.color = value;
            GameObject.FindWithTag("Player").transform.FindChild("LeopardMesh").GetComponent<SkinnedMeshRenderer>().material.color = finalColor;
            
        }
    }

    public void Apply()
    {
        SingletonForScripts<SoundManager>.Instance.playGameEffectSound("Click");
        // Costs 5 gems: with 7 gems the purchase goes through and leaves 2; with 4 nothing is
        // deducted and the OutOfGems prefab is spawned instead.
        if (UserPrefs.Gems >= 5) { 
            GameObject.FindWithTag("Player").transform.FindChild("LeopardMesh").GetComponent<SkinnedMeshRenderer>().material.color = finalColor;
            UserPrefs.Gems -= 5;
            UserPrefs.Save();
            GameObject.FindWithTag("Player").GetComponent<Controller>().SaveData();
            Instantiate(Resources.Load("UI/Purchase Successfully"));
        }else
        {
            Instantiate(Resources.Load("UI/OutOfGems"));
        }
        // The ColorCamera child, when present, is hidden whether or not the purchase succeeded.
        if (GameObject.FindWithTag("Player").transform.FindChild("ColorCamera"))
        {
            GameObject.FindWithTag("Player").transform.FindChild("ColorCamera").gameObject.SetActive(false);
        }
    }

    public void Gender(bool male)
    {
        if (male)
        {
            GameObject.FindWithTag("Player").GetComponent<Controller>().isFemale = false;
            // Male players are scaled to 1.2 on every axis and female ones back to 1; SaveData
            // below runs for either choice.
            GameObject.FindWithTag("Player").transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Male", "male-selected");
            SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Female", "female-up");
        } else
        {
            GameObject.FindWithTag("Player").GetComponent<Controller>().isFemale = true;
            GameObject.FindWithTag("Player").transform.localScale = Vector3.one;
            SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Female", "female-selected");
            SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Male", "male-up");
        }      
        GameObject.FindWithTag("Player").GetComponent<Controller>().SaveData();
    }
}
