/*
 * Logs this object's rotation each frame and snaps its yaw to maxTurnRot degrees once the
 * quaternion's y component exceeds 0.25.
 */
using UnityEngine;

public class Camera : MonoBehaviour
{
    [SerializeField]
 Transform _camera;   
    
   float turnSpeed;

    float maxTurnRot = 30;
    float minTurnRot = -30;

    private void Update()
    {
        Debug.Log(this.transform.rotation.y);
       
            if (this.transform.rotation.y > 0.25f)
                transform.rotation = Quaternion.Euler(0, maxTurnRot, 0);

      
    }
}
