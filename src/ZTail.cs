/*
 * Enemy boat shell that destroys itself when it touches an object tagged Weapon.
 */
using UnityEngine;

public class ZTail : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Weapon")
        {
            Destroy(this.gameObject);

        }
    }
}
