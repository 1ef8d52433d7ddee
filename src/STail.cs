/*
 * Enemy shell that spawns the Exp03 explosion half a unit above itself and then destroys itself
 * when it touches an object tagged Weapon.
 */
using UnityEngine;

public class STail : MonoBehaviour
{
    private Vector3 pos;
    [SerializeField]
    private GameObject Exp03;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Weapon")
        {
            Vector3 posExp = new Vector3(0, 0.5f, 0);
            Instantiate(Exp03, transform.position + posExp, Quaternion.identity);
            Destroy(this.gameObject);

        }
    }
}
