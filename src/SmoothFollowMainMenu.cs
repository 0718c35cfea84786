/*
 * Moves this object around a list of targets, switching to the next target every targetSwitchTime
 * seconds. Update advances the shared targetIndex. LateUpdate runs after all Update calls. It
 * places the object behind the current target with damped yaw and height, then turns it to look at
 * the target.
 */
using UnityEngine;
public class SmoothFollowMainMenu : MonoBehaviour
{
    public Transform[] target;
    public float localHeight;
    private int targetIndex;
    private float switchTime;
    public Transform extraTarget;
    public float distance = 20f;
    public float height = 12f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    private int lerpSpeed = 8;
    public int minFactor = 10;
    public float Speed = 5f;
    public float targetSwitchTime = 5f;

    private void Start()
    {
        this.localHeight = this.height;
    }


    private void Update()
    {
        switchTime += Time.deltaTime;
        if (switchTime >= targetSwitchTime)
        {
            switchTime = 0f;
            // Wraps back to 0 after the last target, e.g. with three targets index 2 becomes 0.
            targetIndex = ++targetIndex % target.Length;
        }
    }



    private void LateUpdate()
    {

        if (!target[targetIndex])
        {
            return;
        }
        float wantedRotationAngle = target[targetIndex].eulerAngles.y;
        float wantedHeight = target[targetIndex].position.y + this.height;
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;
        // Each frame closes rotationDamping*deltaTime of the gap, e.g. 3*0.02 = 6%, so turns ease
        // in rather than snap.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, this.heightDamping * Time.deltaTime);
        Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
        transform.position = target[targetIndex].position;
        transform.position -= currentRotation * Vector3.forward * this.distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target[targetIndex]);
    }

    public void switchTarget()
    {
        target[0] = extraTarget;
    }
}
