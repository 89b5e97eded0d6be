/*
 * Translates on-screen button presses into CarControllerV2 inputs. Press and release handlers set
 * the throttle, handbrake and steering flags, and Update eases steerInput toward -1 or 1 while a
 * side is held. The forward and reverse buttons set the throttle direction and swap the button
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;


public class Inputmanager : MonoBehaviour {

    public CarControllerV2 car;

    bool isLeft;
    bool isRight;
    public GameObject Left;
    public GameObject Right;

    float smoothspeed;

    Vector3 temp;


    public Sprite[] sprites;

    public Image forwardrenderer;
    public Image reverserenderer;

    bool isReverse;

	// Use this for initialization
	void Start () {
	
        
	}

    // Update is called once per frame
    void Update()
    {

        if (isLeft)
        {
            // MoveTowards at 10 per second takes steerInput from 0 to -1 in 0.1 s. The right side
            // uses Lerp instead, which closes a share of the remaining gap each frame.
            car.steerInput = Mathf.MoveTowards(car.steerInput, -1, Time.deltaTime * 10);
        }
        if (isRight)
        {
           car.steerInput = Mathf.Lerp(car.steerInput, 1, Time.deltaTime * 10);
        }
    }

    /// <summary>
    /// isReverse, set by the forward and reverse buttons, decides the sign of the throttle: false drives
    /// forward and true reverses.
    /// </summary>
    public void RacePressed()
    {
        if (!isReverse)
        {
            car.motorInput = 1f;
        }
        else
        {
            car.motorInput = -1f;
        }

    }

    public void RaceUp()
    {
        car.motorInput = 0;
    }

    public void ForwardPressed()
    {
        // sprites needs at least four entries: 0 and 2 mark forward as selected, and 1 and 3 mark
        // reverse as selected.
        forwardrenderer.sprite = sprites[0];
        reverserenderer.sprite = sprites[2];
        transform.GetComponent<CarControllerV2>().SetFrontSound();
        isReverse = false;
    }

    public void ReversePressed()
    {
        forwardrenderer.sprite = sprites[1];
        reverserenderer.sprite = sprites[3];
        transform.GetComponent<CarControllerV2>().SetReverseSound();
        isReverse = true;
    }

    public void HandBrakePressed()
    {
        car.andHandBrake = true;
    }

    public void HandBrakeUp()
    {
        car.andHandBrake = false;
    }

    public void RightPressed()
    {
        isRight = true;
    }

    public void SteerReset()
    {
        isLeft = false;
        isRight = false;
      
        car.steerInput = 0f;
        
    }

    public void LeftPressed()
    {
        isLeft = true;
    }
}
