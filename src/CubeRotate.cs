/*
 * Turns this object about its local Y axis to one of three fixed angles: 180, 0 or 250 degrees,
 * each set outright rather than added to the current rotation.
 */
using UnityEngine;

public class CubeRotate : MonoBehaviour {

    public void SetcameraFlag()
    {
        transform.localRotation = Quaternion.Euler(0, 180, 0);
    }

    public void SetCameraFlagfront()
    {
        transform.localRotation = Quaternion.Euler(0, 0, 0);

    }

    public void SetCameraSlightRight()
    {
        transform.localRotation = Quaternion.Euler(0, 250, 0);
       
    }
	
}
