/*
 * At start, passes the inspector values speed, Health and damge to the Animal base setters and
 * caches the Animator.
 */
using UnityEngine;

public class Player1 : Animal
{

    public int speed;
    public int damge;
    public int Health;
    public bool IsDeath;
    public bool isActive;
    public bool isAIActive;

    // Use this for initialization
    void Start()
    {
        setSpeed(speed);
        setHealth(Health);
        setDamageAmount(damge);
        CharactorAnimator = GetComponent<Animator>();
    }

}
