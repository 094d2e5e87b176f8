/*
 * Fills a behavior tree's WalkArea list with the objects under a named scene object, and removes
 * the cub once UserPrefs.CurrentLevel reaches 7. Entering an Area trigger whose name contains Cub
 * switches to that area by rerunning Start, which clears the list first.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class Cub : MonoBehaviour
{
    public string WalkAreaName;
    public SharedGameObjectList AreaList;
    // Use this for initialization
    void Start()
    {
        AreaList.Value.Clear();
        if (WalkAreaName != string.Empty)
        {
            // GetComponentsInChildren includes the root itself, so the area object is added along
            // with its children.
            foreach (Transform child in GameObject.Find(WalkAreaName).transform.GetComponentsInChildren<Transform>())
                AreaList.Value.Add(child.gameObject);
            (transform.GetComponent<BehaviorTree>()).SetVariable("WalkArea", AreaList);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (UserPrefs.CurrentLevel >= 7)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Area")
        {
            if (other.gameObject.name.Contains("Cub"))
            {
                WalkAreaName = other.gameObject.name;
                Start();
            }
        }
    }
}
