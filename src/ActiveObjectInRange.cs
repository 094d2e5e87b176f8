/*
 * Wakes enemies as they come into this trigger volume and puts them to sleep as they leave. Each
 * Enemy or EnemyBoss object has its NavMeshAgent, BehaviorTree and Animator switched on or off
 * together, so out-of-range enemies stay idle.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class ActiveObjectInRange : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        // Entry acts only on enemies whose BehaviorTree is currently off; that tree's enabled flag
        // stands as the awake or asleep state for all three components.
        if (other.gameObject.tag == "Enemy" && !other.gameObject.GetComponent<BehaviorTree>().enabled)
        {
            other.gameObject.GetComponent<NavMeshAgent>().enabled = true;
            other.gameObject.GetComponent<BehaviorTree>().enabled = true;
            other.gameObject.GetComponent<Animator>().enabled = true;
        }

        if (other.gameObject.tag == "EnemyBoss" && !other.gameObject.GetComponent<BehaviorTree>().enabled)
        {
            other.gameObject.GetComponent<NavMeshAgent>().enabled = true;
            other.gameObject.GetComponent<BehaviorTree>().enabled = true;
            other.gameObject.GetComponent<Animator>().enabled = true;
           
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Exit has no state check: leaving always turns all three off.
        if (other.gameObject.tag == "Enemy" )
        {           
            other.gameObject.GetComponent<BehaviorTree>().enabled = false;
            other.gameObject.GetComponent<NavMeshAgent>().enabled = false;
            other.gameObject.GetComponent<Animator>().enabled = false;
        }

        if (other.gameObject.tag == "EnemyBoss")
        {
            other.gameObject.GetComponent<BehaviorTree>().enabled = false;
            other.gameObject.GetComponent<NavMeshAgent>().enabled = false;
            other.gameObject.GetComponent<Animator>().enabled = false;
        }
    }


}
