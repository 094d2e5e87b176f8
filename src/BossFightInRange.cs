/*
 * Starts this object's AudioSource when a Player-tagged collider enters its trigger and stops it
 * when that collider leaves.
 */
using UnityEngine;

public class BossFightInRange : MonoBehaviour {


    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().Play();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().Stop();
        }
    }




}
