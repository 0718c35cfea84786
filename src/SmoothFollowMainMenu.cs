using UnityEngine;
/// <summary>
/// Cycles the menu camera through the target list, switching every targetSwitchTime seconds and
/// trailing the current target from behind and above.
/// </summary>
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
            // Wraps to 0 after the last target, so with 3 targets the index runs 0,1,2,0. An empty
            // array would throw on the modulo.
            targetIndex = ++targetIndex % target.Length;
        }
    }



    private void LateUpdate()
    {

        // A destroyed or unassigned slot stops camera movement for that interval instead of
        // throwing.
        if (!target[targetIndex])
        {
            return;
        }
        float y = target[targetIndex].eulerAngles.y;
        float y2 = target[targetIndex].position.y + this.height;
        float y3 = base.transform.eulerAngles.y;
        float y4 = base.transform.position.y;
        // Damping times deltaTime gives a frame-rate-scaled ease: at 3 and 60 fps each frame
        // covers 5% of the remaining angle.
        y3 = Mathf.LerpAngle(y3, y, this.rotationDamping * Time.deltaTime);
        y4 = Mathf.Lerp(y4, y2, this.heightDamping * Time.deltaTime);
        Quaternion quaternion = Quaternion.Euler(0f, y3, 0f);
        base.transform.position = target[targetIndex].position;
        // Offsets behind the target along the damped yaw only, so the camera never tilts with
        // target pitch or roll.
        base.transform.position -= quaternion * Vector3.forward * this.distance;
        base.transform.position = new Vector3(base.transform.position.x, y4, base.transform.position.z);
        base.transform.LookAt(target[targetIndex]);
    }

    /// <summary>
    /// Replaces only slot 0, so the new target shows the next time the cycle returns to index 0.
    /// </summary>
    public void switchTarget()
    {
        target[0] = extraTarget;
    }
}
