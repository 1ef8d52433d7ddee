/*
 * Drives one enemy ship from its approach to its sinking. Each physics step it measures the
 * distance to the object named Weapon. Until that distance drops below a randomly chosen stop
 * distance, the ship sails along its local x axis. After that it stays stopped, turns about 92
 * degrees, aims its turrets at Weapon and fires cannon pairs on a timer. Hits tagged PTail or
 * PMine lower its health and shrink the health bar; at zero health the stored score goes up, three
 * fires are spawned and kept on the hull, and the ship sinks and is destroyed after 15 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoveShip : MonoBehaviour
{
    public static MoveShip instance;
    [SerializeField]
    private AudioClip destroySound;
    private AudioSource audio;
    [SerializeField]
    private Transform CShip01;
    [SerializeField]
    private Transform C01;
    [SerializeField]
    private Transform C02;
    [SerializeField]
    private Transform CShip02;
    [SerializeField]
    private Transform C03;
    [SerializeField]
    private Transform C04;
    [SerializeField]
    private Transform CShip03;
    [SerializeField]
    private Transform C05;
    [SerializeField]
    private Transform C06;
    [SerializeField]
    private Transform CShip04;
    [SerializeField]
    private Transform C07;
    [SerializeField]
    private Transform C08;
    [SerializeField]
    private GameObject tail;
    private GameObject target;
    /// <summary>
    /// Force applied to each fired shell's Rigidbody along the firing cannon's forward direction.
    /// </summary>
    private float tailSpeed = 5000;

    /// <summary>
    /// Pair number rolled for this volley; fireCannonNumberTemp keeps the previous roll so the same
    /// pair is never chosen twice in a row.
    /// </summary>
    private int fireCannonNumber;
    private int fireCannonNumberTemp;

    [SerializeField]
    private ParticleSystem waterShip;

    /// <summary>
    /// Approach speed in units per second along the ship's local x axis.
    /// </summary>
    private float shipSpeed = 8f;
    private float cannonRot;
    private float distance;
    private int stopDistanceIndex;
    private float shipRot;
    private bool fireStatus;
    private bool moveShipStop;
    private bool turnShipStatus;
    /// <summary>
    /// Active stop distance. It holds one of the values in stopDistances while approaching, then
    /// 500 once reached, so the stop test in FixedUpdate stays true from then on.
    /// </summary>
    private float stopDistance;
    private bool shipDestroyStatus;
    private int turnStatusNumber;
    /// <summary>
    /// Candidate stop distances; Start picks one with a random index from 0 to 3.
    /// </summary>
    private List<float> stopDistances = new List<float>
    {
        160f,
        180f,
        200f,
        220f,
    };
    [SerializeField]
    private GameObject _fireCExp;
    [SerializeField]
    private GameObject ShipFire;
    /// <summary>
    /// Burning effects created by DestroyShip; they stay null until health runs out.
    /// </summary>
    private GameObject ShipFire01;
    private GameObject ShipFire02;
    private GameObject ShipFire03;

    [SerializeField]
    private GameObject sHealtBar;
    [SerializeField]
    private GameObject sHealtBarCanvas;

    private int resultShip;
    private float calcResultShip;

    /// <summary>
    /// fireTimer counts down by frame time, and fireTimerTime is the interval it is reset to.
    /// </summary>
    private float fireTimer;
    private float fireTimerTime;
    private int shipHealt;

    /// <summary>
    /// Reads the fire interval and health from LSController.instance, so that object must already
    /// exist. For example, a roll of 2 gives stopDistance 200, so the ship sails until it is within
    /// 200 units of Weapon. The health bar stays hidden until the turn finishes.
    /// </summary>
    private void Start()
    {
        fireTimer = LSController.instance.shipFireTime;
        fireTimerTime = LSController.instance.shipFireTime;

        shipHealt = LSController.instance.shipHealt;
        audio = GetComponent<AudioSource>();
        audio.clip = destroySound;
        distance = 0f;
        stopDistanceIndex = Random.Range(0, 4);
        fireStatus = false;
        stopDistance = stopDistances[stopDistanceIndex];
        sHealtBarCanvas.SetActive(false);

    }
    private void FixedUpdate()
    {
        // Looked up by name every step, so an object named Weapon must exist in the scene.
        target = GameObject.Find("Weapon");
        distance = Vector3.Distance(transform.position, target.transform.position);
        if (shipDestroyStatus == false)
        {
            // Once the ship is inside the stop distance, stopDistance becomes 500, which keeps it
            // in this branch on every later step even if the distance changes.
            if (stopDistance > distance)
            {
                stopDistance = 500f;
                // Order matters: the ship turns first, and FireCannon runs only after
                // TurnShipPosition has set fireStatus at the end of the turn.
                TurnShipPosition();
                TurnCannon();
                if (fireStatus == true)
                {
                    FireCannon();
                }
                moveShipStop = true;
                // The true argument also stops the wake's child particle systems.
                waterShip.Stop(true);
            }
            else
            {
                // Translate works in local space here, so the ship moves along its own x axis,
                // whatever its current rotation.
                transform.Translate(new Vector3(shipSpeed * Time.deltaTime, 0, 0));
            }
        }
        else 
        {
            if (shipDestroyStatus == true)
            {
                // Sinks at 1 unit per second; the ship neither moves forward nor fires any more.
                Vector3 pos = transform.position;
                pos.y -= 1 * Time.deltaTime;
                transform.position = pos;
            }
        }
        // The fires are moved only once all three exist. They follow the hull at local x offsets
        // 5, -2 and -9, 1 unit up, rotated with the ship, so they sink along with it.
        if (ShipFire01 != null && ShipFire02 != null && ShipFire03 != null)
        {
            ShipFire01.transform.position = transform.position + transform.rotation * new Vector3(5f, 1, 0);
            ShipFire02.transform.position = transform.position + transform.rotation * new Vector3(-2f, 1, 0);
            ShipFire03.transform.position = transform.position + transform.rotation * new Vector3(-9f, 1, 0);
        }
    }
    /// <summary>
    /// Adds 30 degrees per second and sets the yaw to 90 plus that. After about 3.1 seconds shipRot
    /// passes 92 and the rotation is left just below 182 degrees. From then on each call only sets
    /// the flags that show the bar and allow firing.
    /// </summary>
    private void TurnShipPosition()
    {
        shipRot += Time.deltaTime * 30;
        if (shipRot < 92)
        {
            transform.rotation = Quaternion.Euler(0, 90 + shipRot, 0);
        }
        else
        {
            sHealtBarCanvas.SetActive(true);
            turnShipStatus = true;
            fireStatus = true;
        }
    }
    /// <summary>
    /// Points every turret that is still assigned and not destroyed at Weapon on each step while
    /// the ship is stopped.
    /// </summary>
    public void TurnCannon()
    {
        target = GameObject.Find("Weapon");

        if (CShip01 != null) { CShip01.LookAt(target.transform.position); }
        if (CShip02 != null) { CShip02.LookAt(target.transform.position); }
        if (CShip03 != null) { CShip03.LookAt(target.transform.position); }
        if (CShip04 != null) { CShip04.LookAt(target.transform.position); }
    }
    /// <summary>
    /// Counts fireTimer down. When it runs out, Random.Range(1, 5) rolls 1 to 4 and the matching
    /// pair fires. A roll equal to the last one returns before the timer is reset, so the ship
    /// rolls again on the next physics step.
    /// </summary>
    public void FireCannon()
    {
        fireTimer -= Time.deltaTime;
        if (fireTimer <= 0)
        {
            fireCannonNumber = Random.Range(1, 5);
            if (fireCannonNumber == fireCannonNumberTemp)
            {
                return;
            }
            else
            {
                fireCannonNumberTemp = fireCannonNumber;

                if (CShip01 != null)
                {
                    if (fireCannonNumber == 1)
                    {
                        // The shell spawns 2 units ahead of the muzzle along the cannon's forward
                        // axis and is pushed with tailSpeed; the flash spawns 4 units ahead. The
                        // other pairs repeat this for their two muzzles.
                        Vector3 tailPos = C01.rotation * new Vector3(0, 0, 2f);
                        GameObject bulletTail = Instantiate(tail, C01.position + tailPos, Quaternion.identity);
                        Rigidbody rbTail = bulletTail.GetComponent<Rigidbody>();
                        rbTail.AddForce(C01.forward * tailSpeed);
                        Instantiate(_fireCExp, C01.position + C01.rotation * new Vector3(0, 0, 4), Quaternion.identity);


                        Vector3 tailPos2 = C02.rotation * new Vector3(0, 0, 2f);
                        GameObject bulletTail2 = Instantiate(tail, C02.position + tailPos2, Quaternion.identity);
                        Rigidbody rbTail2 = bulletTail2.GetComponent<Rigidbody>();
                        rbTail2.AddForce(C02.forward * tailSpeed);
                        Instantiate(_fireCExp, C02.position + C02.rotation * new Vector3(0, 0, 4), Quaternion.identity);
                    }
                }

                if (CShip02 != null)
                {
                    if (fireCannonNumber == 2)
                    {
                        Vector3 tailPos3 = C03.rotation * new Vector3(0, 0, 2f);
                        GameObject bulletTail3 = Instantiate(tail, C03.position + tailPos3, Quaternion.identity);
                        Rigidbody rbTail3 = bulletTail3.GetComponent<Rigidbody>();
                        rbTail3.AddForce(C03.forward * tailSpeed);
                        Instantiate(_fireCExp, C03.position + C03.rotation * new Vector3(0, 0, 4), Quaternion.identity);

                        Vector3 tailPos4 = C04.rotation * new Vector3(0, 0, 2f);
                        GameObject bulletTail4 = Instantiate(tail, C04.position + tailPos4, Quaternion.identity);
                        Rigidbody rbTail4 = bulletTail4.GetComponent<Rigidbody>();
                        rbTail4.AddForce(C04.forward * tailSpeed);
                        Instantiate(_fireCExp, C04.position + C04.rotation * new Vector3(0, 0, 4), Quaternion.identity);

                    }
                }
                if (CShip03 != null)
                {
                    // Pairs 3 and 4 also require turnShipStatus, which is set when the turn
                    // completes.
                    if (turnShipStatus == true && fireCannonNumber == 3)
                    {
                        Vector3 tailPos3 = C05.rotation * new Vector3(0, 0, 2f);
                        GameObject bulletTail3 = Instantiate(tail, C05.position + tailPos3, Quaternion.identity);
                        Rigidbody rbTail3 = bulletTail3.GetComponent<Rigidbody>();
                        rbTail3.AddForce(C05.forward * tailSpeed);
                        Instantiate(_fireCExp, C05.position + C05.rotation * new Vector3(0, 0, 4), Quaternion.identity);

                        Vector3 tailPos4 = C06.rotation * new Vector3(0, 0, 2f);
                        GameObject bulletTail4 = Instantiate(tail, C06.position + tailPos4, Quaternion.identity);
                        Rigidbody rbTail4 = bulletTail4.GetComponent<Rigidbody>();
                        rbTail4.AddForce(C06.forward * tailSpeed);
                        Instantiate(_fireCExp, C06.position + C06.rotation * new Vector3(0, 0, 4), Quaternion.identity);
                    }
                }
                if (CShip04 != null)
                {
                    if (turnShipStatus == true && fireCannonNumber == 4)
                    {
                        Vector3 tailPos5 = C07.rotation * new Vector3(0, 0, 2f);
                        GameObject bulletTail5 = Instantiate(tail, C07.position + tailPos5, Quaternion.identity);
                        Rigidbody rbTail5 = bulletTail5.GetComponent<Rigidbody>();
                        rbTail5.AddForce(C07.forward * tailSpeed);
                        Instantiate(_fireCExp, C07.position + C07.rotation * new Vector3(0, 0, 4), Quaternion.identity);

                        Vector3 tailPos6 = C08.rotation * new Vector3(0, 0, 2f);
                        GameObject bulletTail6 = Instantiate(tail, C08.position + tailPos6, Quaternion.identity);
                        Rigidbody rbTail6 = bulletTail6.GetComponent<Rigidbody>();
                        rbTail6.AddForce(C08.forward * tailSpeed);
                        Instantiate(_fireCExp, C08.position + C08.rotation * new Vector3(0, 0, 4), Quaternion.identity);
                    }
                }
            }

            // Restarts the interval after a volley, and also after a roll whose turret is missing.
            fireTimer = fireTimerTime;
        }
    }
    /// <summary>
    /// A PTail hit subtracts Base.instance.gameCannonDmg, and the bar's x scale becomes health
    /// divided by 4. For example, health 4 with damage 1 leaves 3 and a scale of 0.75. A PMine
    /// contact sets health straight to 0.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "PTail")
        {
            shipHealt = shipHealt - Base.instance.gameCannonDmg;
            calcResultShip = shipHealt / 4f;
            sHealtBar.transform.localScale = new Vector3(calcResultShip, sHealtBar.transform.localScale.y, sHealtBar.transform.localScale.z);
            audio.Play();
        }
        if (other.gameObject.tag == "PMine")
        {
            shipHealt = 0;
            audio.Play();
        }
        // Checked after every trigger contact until the ship sinks. The kill adds 1 to the Result
        // integer stored in PlayerPrefs.
        if (shipHealt <= 0 && shipDestroyStatus == false)
        {
            sHealtBarCanvas.SetActive(false);

            resultShip = 1 + PlayerPrefs.GetInt("Result");
            PlayerPrefs.SetInt("Result", resultShip);

            // Switches FixedUpdate from sailing and firing to sinking.
            shipDestroyStatus = true;
            StartCoroutine(DestroyShip());
        }
    }
    /// <summary>
    /// Spawns fires at local x offsets 7, 0 and -7, which FixedUpdate then keeps on the hull. After
    /// 15 seconds it destroys the ship and the three fires. A slot is filled only when it is empty,
    /// so a second run adds no extra fires.
    /// </summary>
    IEnumerator DestroyShip()
    {
        if (ShipFire01 == null)
        {
            ShipFire01 = Instantiate(ShipFire, transform.position + transform.rotation * new Vector3(7f, 1, 0), Quaternion.identity);
        }
        if (ShipFire02 == null)
        {
            ShipFire02 = Instantiate(ShipFire, transform.position + transform.rotation * new Vector3(0, 1, 0), Quaternion.identity);
        }
        if (ShipFire03 == null)
        {
            ShipFire03 = Instantiate(ShipFire, transform.position + transform.rotation * new Vector3(-7f, 1, 0), Quaternion.identity);
        }

        yield return new WaitForSeconds(15f);
        Destroy(this.gameObject);
        Destroy(ShipFire01);
        Destroy(ShipFire02);
        Destroy(ShipFire03);
    }
}
