/*
 * Removes a shell once its z position drops below -10, or when it touches an object tagged Plane,
 * PlayerCannon or PlayerCannonPL.
 */
using UnityEngine;

public class ShipTail : MonoBehaviour
{
    private Vector3 pos;
    private void Update()
    {
        pos = transform.position;
        if (pos.z < -10)
        {
            Destroy(this.gameObject);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Plane" || 
            other.gameObject.tag == "PlayerCannon" ||
            other.gameObject.tag == "PlayerCannonPL")
        {
            Destroy(this.gameObject);
        }
    }
}
