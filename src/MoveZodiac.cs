/*
 * Drives a fast boat that runs along its local x axis past the object named Weapon. When it is
 * between 100 and 50 units away it aims and fires on a timer. Between 70 and 35 units it veers, in
 * a direction chosen in Start from its spawn x. A PTail hit or a PMine contact raises the stored
 * score and starts it sinking while it keeps moving. It is destroyed 3 seconds after that, or as
 * soon as it leaves the x range -50 to 50 while still afloat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveZodiac : MonoBehaviour
{
    [SerializeField]
    private AudioClip destroySound;
    private AudioSource audio;
    [SerializeField]
    private Transform WFire;
    [SerializeField]
    private GameObject tail;
    public float zSpeed = 40f;
    private float distance;
    private float turnAngle;
    private float tailSpeed = 6000;
    /// <summary>
    /// A single PTail hit brings this to zero.
    /// </summary>
    private int zHealt = 1;
    private int turnDirection;
    private GameObject target;
    private bool zDestroyStatus;
    private float posY;

    private int resultZodiac;

    [SerializeField]
    private GameObject _fireCExp;

    private float fireTimer;
    private float fireTimerTime;


    private void Start()
    {
        fireTimer = LSController.instance.zodiacFireTime;
        fireTimerTime = LSController.instance.zodiacFireTime;


        // The exact spawn x picks the veer direction. An x of 30 or 10 gives turnDirection 1, so
        // the yaw decreases. An x of 0, -10 or -30, or any other value, leaves it at 0, so the
        // yaw increases.
        if (this.transform.position.x == 30 || this.transform.position.x == 10)
        {
            turnDirection = 1;
        }
        else
            if (this.transform.position.x == 0 || this.transform.position.x == -10 || this.transform.position.x == -30)
        {
            turnDirection = 0;
        }
        audio = GetComponent<AudioSource>();
        audio.clip = destroySound;
    }

    private void FixedUpdate()
    {
        target = GameObject.Find("Weapon");
        distance = Vector3.Distance(target.transform.position, transform.position);
        if (zDestroyStatus == false)
        {
            // The firing band and the veering band overlap between 70 and 50 units, where the boat
            // does both.
            if (distance < 100 && distance > 50)
            {
                ZodiacFire();
            }

            if (distance < 70 && distance > 35)
            {

                if (turnDirection == 0)
                {
                    // turnAngle changes by 10 degrees per second inside the band and keeps its
                    // value after the band, so the boat holds its new heading.
                    turnAngle += 10 * Time.deltaTime;
                }
                else if (turnDirection == 1)
                {
                    turnAngle -= 10 * Time.deltaTime;
                }
            }

            if (transform.position.x < -50 || transform.position.x > 50)
            {
                Destroy(this.gameObject);
            }

            transform.rotation = Quaternion.Euler(0, 90 + turnAngle, 0);
            transform.Translate(new Vector3(zSpeed * Time.deltaTime, 0, 0));
        }
        else
        {
            // posY grows more negative by 0.025 per second and is used directly as the vertical
            // move on each step, so the boat sinks faster and faster.
            posY -= 0.1f * Time.deltaTime / 4;
            transform.rotation = Quaternion.Euler(0, 90 + turnAngle, 0);
            transform.Translate(new Vector3(zSpeed * Time.deltaTime, posY, 0));
        }


    }

    /// <summary>
    /// Aims WFire at Weapon on every step in range but fires only when the countdown runs out. The
    /// flash appears 2 units ahead, and the shell spawns 1.5 units ahead and is pushed with
    /// tailSpeed.
    /// </summary>
    private void ZodiacFire()
    {

        WFire.LookAt(target.transform.position);
        fireTimer -= Time.deltaTime;
        if (fireTimer <= 0)
        {
            Instantiate(_fireCExp, WFire.position + WFire.rotation * new Vector3(0.2f, 0, 2f), Quaternion.identity);

            Vector3 posWFire = WFire.rotation * new Vector3(0, 0, 1.5f);
            GameObject bullet01 = Instantiate(tail, WFire.position + posWFire, Quaternion.identity);
            Rigidbody rb = bullet01.GetComponent<Rigidbody>();
            rb.AddForce(WFire.forward * tailSpeed);

            fireTimer = fireTimerTime;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // The hit sound plays on every trigger contact, whatever the tag.
        audio.Play();
        if (other.gameObject.tag == "PTail")
        {
            zHealt--;
        }
        if (other.gameObject.tag == "PMine")
        {
            zHealt = 0;
        }
        if (zHealt == 0 && zDestroyStatus == false)
        {
            // Adds 1 to the Result integer in PlayerPrefs and starts the 3-second removal.
            resultZodiac = 1 + PlayerPrefs.GetInt("Result");
            PlayerPrefs.SetInt("Result", resultZodiac);
            StartCoroutine(DestroyZ());
            zDestroyStatus = true;
        }
    }
    IEnumerator DestroyZ()
    {
        yield return new WaitForSeconds(3f);
        Destroy(this.gameObject);

    }
}
