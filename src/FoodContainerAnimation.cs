/*
 * Drops a meat object into a food container: AddMeat, also reached through MoveInDec, places it
 * 200 units above LastPosition and tweens it down onto that point.
 */
using UnityEngine;

public class FoodContainerAnimation : MonoBehaviour {

    public GameObject Meat;

    public GameObject target;

    public RectTransform LastPosition;

    // Use this for initialization
    public void Start () {
        Meat.transform.localScale = new Vector3(1, 1,1 );
    }

    public void MeatLoofToHealthBar()
    {
    }

    public void AddMeat()
    {
        Meat.transform.position = new Vector3(LastPosition.position.x, LastPosition.position.y + 200, LastPosition.position.z);
        // iTween moves it to LastPosition over 0.2 seconds; Hash pairs each key with the value
        // after it.
        iTween.MoveTo(Meat, iTween.Hash("position", LastPosition.position, "time", 0.2));
        Meat.transform.localScale = new Vector3(1, 1, 1);
    }

    public void MoveInDec()
    {
        AddMeat();
    }
}
