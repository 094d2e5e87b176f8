using UnityEngine;

public class FoodContainer {

	/// <summary>
	/// Jar capacity is 0 to 5.
	/// </summary>
	public int CurrentJarCapasity; //gets updated with clan food, max- 5 //only need to make changes when adding food into jar
	public bool IsUnlocked; //only for first jar -> false, rest- true or false
	public bool IsFull; //when CurrentjarCapacity = 5, IsFull = true;
	public float JarPrice = 10f;
}
