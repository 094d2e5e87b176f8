/*
 * Holds an animal's Animator and its plain stats, and maps action names onto Animator parameters.
 * PlayAnimation first clears every one-shot trigger. It then either sets the Walk and Sneak blend
 * floats for locomotion states or fires the one trigger that matches the name. The stats are
 * private fields reached only through paired get and set methods, and the health-pack count is
 * capped at three.
 */
using UnityEngine;


public class Animal : MonoBehaviour {


    public Animator CharactorAnimator;
    public bool AnimationIsPlaying;
    float health;
    int healthPack;
    int Speed;
    public bool isFemale;
    float damageAmount;


    /// <summary>
    /// The value must match a case exactly, including the space in "Attack Left". Any other string
    /// still resets all triggers but sets nothing, which leaves the current Walk and Sneak values
    /// in place.
    /// </summary>
    public void PlayAnimation(string value)
    {
        // Resetting first drops any trigger that was set earlier but not yet consumed by a
        // transition, so calling Walk right after Attack can cancel the queued attack.
        CharactorAnimator.ResetTrigger("Attack");
        CharactorAnimator.ResetTrigger("Attack Left");
        CharactorAnimator.ResetTrigger("AttackLeftStill");
        CharactorAnimator.ResetTrigger("AttackRightStill");
        CharactorAnimator.ResetTrigger("JumpAttack");
        CharactorAnimator.ResetTrigger("PounceAttack");
        CharactorAnimator.ResetTrigger("Roar");
        CharactorAnimator.ResetTrigger("Sleep");
        CharactorAnimator.ResetTrigger("Wakeup");
        CharactorAnimator.ResetTrigger("Pee");
        CharactorAnimator.ResetTrigger("Mate");
        CharactorAnimator.ResetTrigger("Rest");
        CharactorAnimator.ResetTrigger("Eat");
        CharactorAnimator.ResetTrigger("Hit");
        CharactorAnimator.ResetTrigger("Death");
        switch (value)
        {
            // Locomotion is encoded as Walk/Sneak float pairs: Idle 0/0, Walk 0.3/0, Run 1/0,
            // Sneak 1/0.5, Swim 1/1.
            case "Idle":
                CharactorAnimator.SetFloat("Walk", 0f);
                CharactorAnimator.SetFloat("Sneak", 0f);
                break;
            case "Walk":
                CharactorAnimator.SetFloat("Walk", 0.3f);
                CharactorAnimator.SetFloat("Sneak", 0f);
                break;
            case "Run":
                CharactorAnimator.SetFloat("Walk", 1);
                CharactorAnimator.SetFloat("Sneak", 0f);
                break;
            case "Sneak":
                CharactorAnimator.SetFloat("Walk", 1);
                CharactorAnimator.SetFloat("Sneak", .5f);
                break;
            case "Swim":
                CharactorAnimator.SetFloat("Walk", 1);
                CharactorAnimator.SetFloat("Sneak", 1f);
                break;
            case "Death":
                CharactorAnimator.SetTrigger("Death");
                break;
            case "Eat":
                CharactorAnimator.SetTrigger("Eat");
                break;
            case "Attack":
                CharactorAnimator.SetTrigger("Attack");
                break;
            case "Attack Left":
                CharactorAnimator.SetTrigger("Attack Left");
                break;
            case "AttackLeftStill":
                CharactorAnimator.SetTrigger("AttackLeftStill");
                break;
            case "AttackRightStill":
                CharactorAnimator.SetTrigger("AttackRightStill");
                break;
            case "JumpAttack":
                CharactorAnimator.SetTrigger("JumpAttack");
                break;
            case "PounceAttack":
                CharactorAnimator.SetTrigger("PounceAttack");
                break;
            case "Roar":
                CharactorAnimator.SetTrigger("Roar");
                break;
            case "Sleep":
                CharactorAnimator.SetTrigger("Sleep");
                break;
            case "Wakeup":
                CharactorAnimator.SetTrigger("Wakeup");
                break;
            case "Pee":
                CharactorAnimator.SetTrigger("Pee");
                break;
            case "Mate":
                CharactorAnimator.SetTrigger("Mate");
                break;
            case "Rest":
                CharactorAnimator.SetTrigger("Rest");
                break;
            case "Hit":
                CharactorAnimator.SetTrigger("Hit");
                break;        
        }
        
    }
    /// <summary>
    /// Health is stored as given, with no range check.
    /// </summary>
    public void setHealth(float Value) { health = Value; }
    public float getHealth() { return health; }

    /// <summary>
    /// Caps the count at 3: setHealthPack(5) stores 3, while values at or below 3, negatives
    /// included, are stored unchanged.
    /// </summary>
    public void setHealthPack(int Value) {
        if(Value > 3)
        {
            Value = 3;
        }
        healthPack = Value;        
    }
    public int getHealthPack() { return healthPack; }

    public void setSpeed(int Value) { Speed = Value; }
    public int getSpeed() { return Speed; }
    public void setDamageAmount(float Value) { damageAmount = Value; }
    public float getDamageAmount() { return damageAmount; }
}
