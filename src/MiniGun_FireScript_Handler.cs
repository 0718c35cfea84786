/*
 * Drives a minigun. FireBullet sets the firing state and damages an Enemy hit by a line cast from
 * the gun to its first child, 3 points per call. LateUpdate then turns the barrel, tracer
 * emission, muzzle mesh and looping sound on or off every frame to match that state.
 */
using UnityEngine;

public class MiniGun_FireScript_Handler : MonoBehaviour
{
    RaycastHit hit;
    public GameObject miniGun_FrontSideRotator, bulletTracer;
    public float customFire_delay, barrelRotationSpeed;
    public bool firing, stopping;

    public AudioClip miniGunFiring;
    private ParticleSystem pst;
	public bool gunStartFiring;

    void Start()
    {
        pst = bulletTracer.GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        Debug.DrawLine(transform.position, transform.GetChild(0).position, Color.red);
		if (gunStartFiring)
        {
            fireBarrel_Rotation();
            firing = true;
            stopping = false;
            // The emission module is a handle to the particle system, so enabling it through this
            // local changes the tracer itself.
            ParticleSystem.EmissionModule em = pst.emission;
            em.enabled = true;
            playSounds(miniGunFiring);
            miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
        }
        else if (!gunStartFiring)
        {
            firing = false;
            stopping = true;
            // Stopping the sound and clearing the clip lets playSounds start it fresh the next
            // time firing begins.
            if (GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Stop();
            }
            miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            ParticleSystem.EmissionModule em = pst.emission;
            em.enabled = false;
            GetComponent<AudioSource>().clip = null;

        }
    }
	public void FireBullet(bool fire)
	{
        if (fire)
        {
            gunStartFiring = true;
        }
        else
        {
            gunStartFiring = false;
        }
        // startFiring deals damage only when stopping is false, so a call with false never hurts
        // the target.
        stopping = !fire;
      // Linecast reports the first collider on the segment, so anything in front of the enemy
      // blocks the hit.
      if  (Physics.Linecast(transform.position, transform.GetChild(0).position
                        ,
                        out hit) && hit.transform.CompareTag("Enemy"))
        {
            startFiring(hit.transform.gameObject);
        }
			
	}
    public void startFiring(GameObject enemyObject)
    {

        if (!stopping)
        {
            enemyObject.GetComponent<HealthScript>().Damage(3f);
        }

      
    }
    /// <summary>
    /// Assigns and plays only when nothing is playing, so a loop in progress isn't restarted each
    /// frame.
    /// </summary>
    private void playSounds(AudioClip clip)
    {
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().clip = clip;
            GetComponent<AudioSource>().Play();
        }
    }
    private void fireBarrel_Rotation()
    {
        // barrelRotationSpeed is in degrees per second around the local z axis.
        miniGun_FrontSideRotator.transform.Rotate(0f, 0f, Time.deltaTime * barrelRotationSpeed);
    }
}
