using UnityEngine;

/// <summary>
/// Drives the bus through its Rigidbody: the speed eases toward motorInput times the top speed and
/// the bus turns by steerInput while it moves.
/// </summary>
public class CarControllerV2 : MonoBehaviour
{
    public float steerInput;
    public float motorInput;
    public bool andHandBrake;

    public float topSpeed = 10;
    public float turnSpeed = 60;
    public AudioClip frontSound;
    public AudioClip reverseSound;

    float speed;

    /// <summary>
    /// Stops the bus and holds the brake until ReleaseBrake.
    /// </summary>
    public void Reset()
    {
        steerInput = 0;
        motorInput = 0;
        andHandBrake = true;
        speed = 0;
    }

    public void ReleaseBrake()
    {
        andHandBrake = false;
    }

    public void SetFrontSound()
    {
        audio.clip = frontSound;
        audio.Play();
    }

    public void SetReverseSound()
    {
        audio.clip = reverseSound;
        audio.Play();
    }

    void Update()
    {
        speed = andHandBrake ? 0 : Mathf.Lerp(speed, motorInput * topSpeed, Time.deltaTime * 2);
        transform.rotation = transform.rotation * Quaternion.Euler(0, steerInput * turnSpeed * Time.deltaTime * speed / topSpeed, 0);
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }
}
