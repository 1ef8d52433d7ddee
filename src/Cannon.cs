/*
 * Reads the Horizontal and Vertical axes each frame to aim a cannon within limits. It turns a
 * camera by a third of the cannon's yaw and fires a shell with a muzzle effect when V is pressed.
 * turnH and turnV accumulate degrees at cannonSpeed per second and are clamped before the rotation
 * is written.
 */
using UnityEngine;

public class Cannon : MonoBehaviour
{

   [SerializeField] Animator _fireObjAnim;
   [SerializeField] Transform _camera, _cannon;
    [SerializeField] GameObject tail;
    [SerializeField] GameObject Exp05;
    private float turnH, turnV,cannonSpeed = 10, maxTurnRotH = 40 ;
    public float maxTurnRotVD = 5, maxTurnRotVU = 5;
    public float tailVelocity = 5000;

    void Start()
    {
        
    }

    void Update()
    {

        if (Input.GetAxis("Horizontal") > 0)
        {

            turnH += cannonSpeed * Time.deltaTime;

        }
        else if (Input.GetAxis("Horizontal") < 0)
        {
            turnH -= cannonSpeed * Time.deltaTime;
        }

        // Up input lowers turnV. In Unity a negative X Euler angle pitches upward, so maxTurnRotVD
        // limits the downward tilt and maxTurnRotVU the upward one.
        if (Input.GetAxis("Vertical") > 0)
        {
            turnV -= cannonSpeed * Time.deltaTime;
        }else if (Input.GetAxis("Vertical") < 0)
        {
            turnV += cannonSpeed * Time.deltaTime;
        }

        // The rotations set inside these clamp blocks are replaced later in the same frame. Only
        // the clamped turnH and turnV values carry forward.
        if (turnH > maxTurnRotH)
        {
            _cannon.transform.rotation = Quaternion.Euler(0, maxTurnRotH, 0);
            turnH = maxTurnRotH;
        }

        if (turnH < -maxTurnRotH)
        {
            _cannon.transform.rotation = Quaternion.Euler(0, -maxTurnRotH, 0);
            turnH = -maxTurnRotH;
        }

        if (turnV > maxTurnRotVD)
        {
            _cannon.transform.rotation = Quaternion.Euler(0, maxTurnRotVD, 0);
            turnV = maxTurnRotVD;
        }

        if (turnV < -maxTurnRotVU)
        {
            _cannon.transform.rotation = Quaternion.Euler(0, -maxTurnRotVU, 0);
            turnV = -maxTurnRotVU;
        }




        // For example, a turnH of 30 turns the camera 10 degrees.
        _camera.rotation = Quaternion.Euler(0, turnH / 3, 0);
        _cannon.transform.rotation = Quaternion.Euler(turnV, turnH, 0);


        if (Input.GetKeyDown(KeyCode.V))
        {
            _fireObjAnim.Play("Fire");
            Instantiate(Exp05, _cannon.transform.position + _cannon.transform.rotation * new Vector3(0, 2.2f, 8.0f), Quaternion.identity);
            // The offset is in the cannon's local frame, slightly left, 2 up and 10 forward, so
            // the shell starts ahead of the barrel. The default ForceMode.Force applies
            // tailVelocity as a force for one physics step.
            Vector3 tailPosi = _cannon.transform.rotation * new Vector3(-0.2f, 2f, 10.0f);
            GameObject tailObj = Instantiate(tail, _cannon.transform.position + tailPosi, Quaternion.identity);
            Rigidbody tailRigidbody = tailObj.GetComponent<Rigidbody>();
            tailRigidbody.AddForce(_cannon.forward * tailVelocity);

        }
    }
}
