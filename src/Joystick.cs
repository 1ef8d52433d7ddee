/*
 * Turns pointer presses and drags on a UI image into a joystick input vector, moves the child knob
 * image to match, and plays a clip while held. OnDrag converts the screen point into the
 * background's local space and scales it by the image size. It then caps the length and stores x
 * and z. Horizontal and Vertical read that stored vector, and OnPointerUp resets it to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [SerializeField] AudioClip gunTurn;
    AudioSource audio;

    private Image bgImage;
    private Image joystickImg;
    private Vector3 inputVector;

    /// <summary>
    /// Needs an AudioSource and an Image on this object, and an Image on the child at index 0,
    /// which is moved as the knob.
    /// </summary>
    private void Awake()
    {
       audio= GetComponent<AudioSource>();
        bgImage = GetComponent<Image>();
        joystickImg = transform.GetChild(0).GetComponent<Image>();
    }

    public virtual void OnDrag(PointerEventData ped)
    {
        Vector2 pos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImage.rectTransform, ped.position, ped.pressEventCamera, out pos))
        {
            // The local point is relative to the rect's pivot. With a centred pivot, a pointer at
            // the right edge of a 200-wide image (x = 100) gives 0.5.
            pos.x = (pos.x / bgImage.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImage.rectTransform.sizeDelta.y);

            inputVector = new Vector3(pos.x, 0, pos.y);
            // Beyond a length of 0.65 (0.42249995 is 0.65 squared, compared with the squared
            // length), the vector is capped at 1/1.5, about 0.667, so the knob stays near the rim.
            inputVector = (inputVector.sqrMagnitude > 0.42249995f) ? inputVector.normalized/1.5f : inputVector;

            // The knob is placed at input times half the size, so the 0.5 example above moves it
            // 50 units.
            joystickImg.rectTransform.anchoredPosition = new Vector3(inputVector.x * (bgImage.rectTransform.sizeDelta.x / 2), inputVector.z * (bgImage.rectTransform.sizeDelta.y / 2));
        }
    }

    public virtual void OnPointerDown(PointerEventData ped)
    {
        audio.clip = gunTurn;
        audio.Play();
        // OnDrag is called here so a tap without any drag still sets the input.
        OnDrag(ped);
    }

    public virtual void OnPointerUp(PointerEventData ped)
    {   
        audio.clip = gunTurn;
        audio.Stop();
        inputVector = Vector3.zero;
        joystickImg.rectTransform.anchoredPosition = Vector3.zero;
    }

    public float Horizontal()

    {
        if (inputVector.x != 0)
            return inputVector.x;
        else
            return 0f;
    }

    public float Vertical()
    {
        if (inputVector.z != 0)
            return inputVector.z;
        else
            return 0f;
    }
}
