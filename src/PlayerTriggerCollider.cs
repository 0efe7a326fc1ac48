/*
 * Stores the tag and object of the last tagged trigger the player entered, in coltag and colobj,
 * for PlayerController to read. Untagged colliders are ignored on enter and exit, and touching a
 * "car" object sets player health to 0.
 */
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour
{
    public string coltag;
    public GameObject colobj;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Untagged")
        {
            return;
        }
        if (col.gameObject != null)
        {
            colobj = col.gameObject;
            coltag = col.gameObject.tag;
            if (coltag == "car")
            {
                GameObject.Find("GameManager").GetComponent<PlayerController>().healthCurrent = 0;
                return;
            }
        }
        else
        {
            coltag = "null";
        }
    }

    void OnTriggerExit(Collider col)
    {

        if (col.tag == "Untagged")
        {
            return;
        }
        // Leaving any tagged trigger clears the contact, even if it is not the object recorded.
        colobj = null;
        coltag = "null";
    }
}
