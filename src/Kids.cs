/*
 * Fills the kids menu on enable: for each of UserPrefs.Kids it loads a NewKid card from Resources,
 * suffixes its name with the index, parents it under container and sets kidIndex; with no kids it
 * shows deadBg. Disabling destroys the container's children after the first, hides deadBg and
 * saves.
 */
using UnityEngine;

public class Kids : MonoBehaviour {

    public GameObject container;
    public GameObject deadBg;
	// Use this for initialization
	void Start () {
      
	}

    void OnEnable()
    {
        if (UserPrefs.Kids > 0)
        {
            for (int i = 0; i < UserPrefs.Kids; i++)
            {
                GameObject Child = (GameObject)Instantiate(Resources.Load("UI/NewKid"));
                Child.name = Child.name.Replace("(Clone)", string.Empty) + i;
                Child.transform.parent = container.transform;
                Child.transform.localScale = Vector3.one;
                Child.GetComponent<Kid>().kidIndex = i;
                // Called again because any automatic OnEnable during Instantiate ran before
                // kidIndex was set.
                Child.GetComponent<Kid>().OnEnable();
            }
        }
        else
        {
            deadBg.SetActive(true);
        }
    }

    void OnDisable()
    {
        // Starts at 1, so the container's first child is kept.
        for (int i=1; i < container.transform.childCount; i++)
        {
            Destroy(container.transform.GetChild(i).gameObject);
        }
        deadBg.SetActive(false);
        UserPrefs.Save();
    }

    public void FreeGem()
    {
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("Kids:FreeGems");
        UnityAdsHelper.ShowAd("rewardedVideo");
    }
}
