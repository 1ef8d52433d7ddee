using UnityEngine;

/// <summary>
/// Controller of the on-screen arrow set: Move02 holds a direction while its arrow is pressed,
/// and each frame the cannon turns as Cannon turns it from the axes.
/// </summary>
public class CMobil02 : MonoBehaviour
{
    public static CMobil02 instance;

    [SerializeField] AudioClip gunTurn;
    AudioSource audio;
    [SerializeField] Transform _camera, _cannon;

    private bool moveLeft, moveRight, moveUp, moveDown;
    private float turnH, turnV, cannonSpeed = 10, maxTurnRotH = 40;
    public float maxTurnRotVD = 5, maxTurnRotVU = 5;

    void Awake()
    {
        // The first controller to wake is the one the arrows reach.
        if (instance == null)
        {
            instance = this;
        }
        audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (moveRight)
        {
            turnH += cannonSpeed * Time.deltaTime;
        }
        else if (moveLeft)
        {
            turnH -= cannonSpeed * Time.deltaTime;
        }

        // As with Cannon's Vertical axis, Up lowers turnV, so a negative pitch raises the barrel.
        if (moveUp)
        {
            turnV -= cannonSpeed * Time.deltaTime;
        }
        else if (moveDown)
        {
            turnV += cannonSpeed * Time.deltaTime;
        }

        if (turnH > maxTurnRotH) { turnH = maxTurnRotH; }
        if (turnH < -maxTurnRotH) { turnH = -maxTurnRotH; }
        if (turnV > maxTurnRotVD) { turnV = maxTurnRotVD; }
        if (turnV < -maxTurnRotVU) { turnV = -maxTurnRotVU; }

        _camera.rotation = Quaternion.Euler(0, turnH / 3, 0);
        _cannon.transform.rotation = Quaternion.Euler(turnV, turnH, 0);
    }

    public void TurnGunPlay()
    {
        audio.clip = gunTurn;
        audio.Play();
    }

    public void TurnGunStop()
    {
        audio.Stop();
    }

    public void SetMoveLeft(bool status)
    {
        moveLeft = status;
    }

    public void SetMoveRight(bool status)
    {
        moveRight = status;
    }

    public void SetMoveUp(bool status)
    {
        moveUp = status;
    }

    public void SetMoveDown(bool status)
    {
        moveDown = status;
    }
}
