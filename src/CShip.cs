/*
 * Aims a turret at the object named "Weapon" and fires shells from up to two cannons on a
 * repeating timer. Update is empty, so both TurnCannon and FireCannon must be called from
 * elsewhere. FireCannon must be called every frame for fireTimer, counted down by Time.deltaTime,
 * to reach zero. The first instance to run Start becomes CShip.instance, and later ones leave it
 * unchanged.
 */
using UnityEngine;

public class CShip : MonoBehaviour
    {
        public static CShip instance;
        [SerializeField] Transform cannonShip;
        [SerializeField] Transform cannon01, cannon02;
        [SerializeField] GameObject tail;

        bool fireReady;
     
        /// <summary>
        /// Seconds between volleys. fireTimer starts at 0, so the first FireCannon call fires at
        /// once.
        /// </summary>
        float fireTimerNum = 3.0f;
        float fireTimer;
        int targetNumX;
        int targetNumY;
        GameObject target;




        void Start()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        void Update()
        {
            
        }

        public void TurnCannon()
        {
            // The lookup by name runs on every call, and GameObject.Find returns null when no
            // active object is named Weapon.
            target = GameObject.Find("Weapon");

            cannonShip.transform.LookAt(target.transform.position);
        }

        public void FireCannon()
        {
            // fireReady stays false while counting down and is true only after the call that
            // fired.
            fireReady = false;
            fireTimer -=  Time.deltaTime;
            if (fireTimer <= 0)
            {
                targetNumX = Random.Range(0, 0);
                targetNumY = Random.Range(0, 0);
                if (cannon01)
                {
                    // The shell spawns 2 units along the cannon's facing. AddForce uses the
                    // default ForceMode.Force, so 5000 is applied as a force, not a speed. An
                    // unassigned cannon is skipped.
                    Vector3 tailPosi01 = cannon01.transform.rotation * new Vector3(0, 0, 2.0f);
                    GameObject tailObj01 = Instantiate(tail, cannon01.transform.position + tailPosi01, Quaternion.identity);
                    Rigidbody tailRigidbody01 = tailObj01.GetComponent<Rigidbody>();
                    tailRigidbody01.AddForce(cannon01.forward * 5000);
                }

                if (cannon02)
                {
                    targetNumX = Random.Range(0, 0);
                    targetNumY = Random.Range(0, 0);
                    Vector3 tailPosi02 = cannon02.transform.rotation * new Vector3(0, 0, 2.0f);
                    GameObject tailObj02 = Instantiate(tail, cannon02.transform.position + tailPosi02, Quaternion.identity);
                    Rigidbody tailRigidbody02 = tailObj02.GetComponent<Rigidbody>();
                    tailRigidbody02.AddForce(cannon02.forward * 5000);
                }

                fireTimer = fireTimerNum;


                fireReady = true;
            }
        }



}
