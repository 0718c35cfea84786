using UnityEngine;

public class SimpleRotate : MonoBehaviour
{
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, it turns 20 degrees per second around Y whatever the frame rate.
        transform.Rotate(0, Time.deltaTime * 20, 0);
    }
}
