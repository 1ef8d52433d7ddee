/*
 * Sends pointer presses on a UI button to CMobil02.instance. Every press calls TurnGunPlay and
 * every release calls TurnGunStop. The button's tag, Left, Right, Up or Down, picks which move
 * flag is set true on press and false on release. A button with any other tag only makes the
 * TurnGunPlay and TurnGunStop calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class Move02: MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    
    public void OnPointerDown(PointerEventData data)
    {
       

        CMobil02.instance.TurnGunPlay();
        if(gameObject.tag == "Left")
        {
            CMobil02.instance.SetMoveLeft(true);
            
        }
        if (gameObject.tag == "Right")

        {
               CMobil02.instance.SetMoveRight(true);
        }
        if (gameObject.tag == "Up")

        {
            CMobil02.instance.SetMoveUp(true);
        }
        if (gameObject.tag == "Down")

        {
            CMobil02.instance.SetMoveDown(true);
        }
    }
    /// <summary>
    /// Release passes false for the same tag that the press set true, undoing it.
    /// </summary>
    public void OnPointerUp(PointerEventData data)
    {
        CMobil02.instance.TurnGunStop();
        if (gameObject.tag == "Left")
        {
            CMobil02.instance.SetMoveLeft(false);
          
        }
        if (gameObject.tag == "Right")

        {
            CMobil02.instance.SetMoveRight(false);
        }
        if (gameObject.tag == "Up")

        {
          
            CMobil02.instance.SetMoveUp(false);
        }
        if (gameObject.tag == "Down")

        {
            
            CMobil02.instance.SetMoveDown(false);
        }


    }

}
