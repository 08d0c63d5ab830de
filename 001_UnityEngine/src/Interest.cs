using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Only logs when contact with another collider starts and ends; it changes no state.
/// </summary>
public class Interest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionExit(Collision collision)
    {
        Debug.Log("No longer in contact with " + collision.transform.name);
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collision with " + collision.transform.name);
    }
}
