/*
 * Drives an enemy ship that moves along its local x axis until the "Weapon" object is within a
 * randomly chosen stop distance. It then stops its wake particles and aims its turret at Weapon.
 * Depending on a random choice, it either swings round before firing or fires at once. FireCannon
 * launches shells from C01 and C02 on an interval read from LSController.instance.mShipFireTime. A
 * PTail or PMine trigger sinks the ship: the PlayerPrefs "Result" score rises by one, the ship
 * drops at one unit per second, and DestroyShip removes it and its fire effect after 15 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveSM : MonoBehaviour

{
    [SerializeField] AudioClip destroySound;
    AudioSource audio;

    [SerializeField] Transform CShip01, C01, C02;
    [SerializeField] GameObject tail;
    GameObject target;

    float tailSpeed = 5000, shipSpeed = 10, cannonSpeed = 5, cannonRot;
    int fireCannonNumber, fireCannonNumberTemp;
    [SerializeField] ParticleSystem waterShip;

    float distance;
    int stopDistanceIndex;
    float shipRot;
    bool fireStatus;
    bool moveShipStop;
    bool turnShipStatus;
    float stopDistance;
    bool shipDestroyStatus;
    int turnStatusNumber;
    List<float> stopDistances = new List<float>() { 80, 100, 120, 140 };
    [SerializeField] GameObject _fireCExp;
    int shipHealt = 1;
    [SerializeField] GameObject ShipFire;
    GameObject ShipFire01;
    int resultShip;
    float fireTimer, fireTimerTime;


    // Start is called before the first frame update
    void Start()
    {

        // fireTimer starts at the full interval, so the first volley comes one interval after
        // firing begins. fireTimerTime keeps the reset value.
        fireTimer = LSController.instance.mShipFireTime;
        fireTimerTime = LSController.instance.mShipFireTime;
        audio = GetComponent<AudioSource>();
        audio.clip = destroySound;



        // The int overload of Random.Range excludes its maximum, so this yields 1 (turn first,
        // then fire) or 2 (fire without turning).
        turnStatusNumber = Random.Range(1, 3);
        if (turnStatusNumber == 3) { turnStatusNumber = 1; }

        distance = 0;
        stopDistanceIndex = Random.Range(0, 4);
        fireStatus = false;



        // stopDistanceIndex is 0..3, always a valid index into stopDistances.
        stopDistance = stopDistances[stopDistanceIndex];

    }

    void FixedUpdate()
    {
        target = GameObject.Find("Weapon");
        distance = Vector3.Distance(transform.position, target.transform.position);


        if (!shipDestroyStatus)
        {
            // Once in range, stopDistance is raised to 500 so the check keeps passing and the ship
            // keeps turning and firing instead of sailing on.
            if (stopDistance > distance)
            {

                stopDistance = 500;
                if (turnStatusNumber == 1)
                {
                    TurnShipPosition();

                }
                else if (turnStatusNumber == 2)
                {
                    fireStatus = true;
                }




                // TurnCannon runs on every step once in range, including during the turn. Shells
                // fire only after fireStatus is set.
                TurnCannon();
                if (fireStatus)
                    FireCannon();

                moveShipStop = true;


                waterShip.Stop();
            }
            else
                transform.Translate(new Vector3(shipSpeed * Time.deltaTime, 0, 0));

        }

        else
        {
            if (shipDestroyStatus)
            {
                // A sinking ship no longer moves forward, aims or fires, and it drops one unit per
                // second.
                Vector3 posi = transform.position;

                posi.y -= 1f * Time.deltaTime;

                transform.position = posi;
            }
        }

        if (ShipFire01)
        {
            // The fire effect is instantiated without a parent, so its position is copied every
            // step to follow the ship's local point (1, 1, 0).
            ShipFire01.transform.position = transform.position + transform.rotation * new Vector3(1, 1, 0);

        }


    }

    void TurnShipPosition()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the ship turns 20
        // degrees per second and needs about 4.6 seconds to pass 92. The yaw is set absolutely
        // from 90, whatever the earlier heading was.
        shipRot += Time.deltaTime * 20;
        if (shipRot < 92)
        {
            transform.rotation = Quaternion.Euler(0, 90 + shipRot, 0);
        }
        else
        {
            turnShipStatus = true;
            fireStatus = true;
        }
    }


    public void TurnCannon()
    {

        target = GameObject.Find("Weapon");
        if (CShip01)
        {
            CShip01.LookAt(target.transform.position);


        }

    }

    public void FireCannon()
    {
        

        // Each call counts down by one step. At zero or below, both C01 and C02 launch a shell 2
        // units ahead with a flash 4 units ahead, and then the timer resets. No shells are
        // launched unless CShip01 is assigned.
        fireTimer -= Time.deltaTime;
        if (fireTimer <= 0)
        {
            if (CShip01)
            {
                Vector3 tailPosi = C01.rotation * new Vector3(0, 0, 2.0f);
                GameObject tailObj = Instantiate(tail, C01.position + tailPosi, Quaternion.identity);
                Rigidbody tailRigidbody = tailObj.GetComponent<Rigidbody>();
                tailRigidbody.AddForce(C01.forward * tailSpeed);
                Instantiate(_fireCExp, C01.position + C01.rotation * new Vector3(0, 0, 4f), Quaternion.identity);

                Vector3 tailPosi02 = C02.rotation * new Vector3(0, 0, 2.0f);
                GameObject tailObj02 = Instantiate(tail, C02.position + tailPosi02, Quaternion.identity);
                Rigidbody tailRigidbody02 = tailObj02.GetComponent<Rigidbody>();
                tailRigidbody02.AddForce(C02.forward * tailSpeed);
                Instantiate(_fireCExp, C02.position + C02.rotation * new Vector3(0, 0, 4f), Quaternion.identity);
            }

            fireTimer = fireTimerTime;
        }

    }



    private void OnTriggerEnter(Collider other)
    {
        // The sound plays on any trigger contact, whatever its tag.
        audio.Play();
        if (other.gameObject.tag == "PTail")
            shipHealt -= 1;

        if (other.gameObject.tag == "PMine")
            shipHealt = 0;


        // shipHealt starts at 1, so one shell sinks it; a sinking ship skips this block, so the
        // score is added only once.
        if (shipHealt == 0 && shipDestroyStatus == false)
        {
            // PlayerPrefs.GetInt returns 0 when Result has never been set, so the first kill
            // stores 1.
            resultShip = 1 + PlayerPrefs.GetInt("Result");
            PlayerPrefs.SetInt("Result", resultShip);

            shipDestroyStatus = true;
            StartCoroutine(DestroyShip());

        }
    }

    IEnumerator DestroyShip()
    {
        // The check keeps a second fire effect from being created if one already exists.
        if (!ShipFire01)
        {

            ShipFire01 = Instantiate(ShipFire, transform.position + transform.rotation * new Vector3(1, 1, 0), Quaternion.identity);
        }

        // After 15 seconds of sinking at one unit per second, the ship has dropped about 15 units
        // before it and its fire are destroyed.
        yield return new WaitForSeconds(15);
        Destroy(gameObject);
        Destroy(ShipFire01);
    }
}
