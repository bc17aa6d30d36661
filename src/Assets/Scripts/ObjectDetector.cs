/*
 * Forwards trigger enter, stay and exit events as the other collider's game object to public
 * delegate fields. Because these are fields, callers can replace or null them with = to cut off
 * every other subscriber.
 */
using UnityEngine;

public class ObjectDetector : MonoBehaviour
{
    public SendGameObject onObjectEnter;
    public SendGameObject onObjectStay;
    public SendGameObject onObjectExit;

    public SendGameObject onObjectTriggerEnter;
    public SendGameObject onObjectTriggerStay;
    public SendGameObject onObjectTriggerExit;

    void OnTriggerEnter(Collider other) {

        if(onObjectTriggerEnter!=null)
            onObjectTriggerEnter(other.gameObject);
    }

      void OnTriggerStay(Collider other) {

        if(onObjectTriggerStay!=null)
            onObjectTriggerStay(other.gameObject);
    }

    void OnTriggerExit(Collider other) {

        if(onObjectTriggerExit!=null)
            onObjectTriggerExit(other.gameObject);
    }
}
