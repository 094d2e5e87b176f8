/*
 * Shows and fills one meat jar whose saved state is UserPrefs.FoodContainers[ContainerIndex]. Each
 * change is saved and the jar is redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeatJar : MonoBehaviour
{
    const int JarCapacity = 5;

    public int ContainerIndex;
    public Image MeatFill;
    public GameObject Lock;

    void OnEnable()
    {
        ShowJar();
    }

    public void AddMeatloaf()
    {
        FoodContainer container = UserPrefs.FoodContainers[ContainerIndex];
        // The count stops at 5, but the add animation still plays when the jar is already full.
        if (container.CurrentJarCapasity < JarCapacity)
        {
            container.CurrentJarCapasity++;
        }
        container.IsFull = container.CurrentJarCapasity == JarCapacity;
        UserPrefs.Save();
        GetComponentInChildren<FoodContainerAnimation>().AddMeat();
        ShowJar();
    }

    public void UnlockJar()
    {
        UserPrefs.FoodContainers[ContainerIndex].IsUnlocked = true;
        UserPrefs.Save();
        ShowJar();
    }

    void ShowJar()
    {
        FoodContainer container = UserPrefs.FoodContainers[ContainerIndex];
        // Fill is the count over the capacity, so 3 of 5 gives 0.6. The float cast stops integer
        // division from giving 0.
        MeatFill.fillAmount = container.CurrentJarCapasity / (float)JarCapacity;
        Lock.SetActive(!container.IsUnlocked);
    }
}
