/*
 * Trigger zone that slows balls: a ball entering gets speedArea through OnSlowAreaIn, and a ball
 * leaving calls OnSlowAreaOut, while the attached AudioSource is played and stopped on request.
 */
using UnityEngine;

public class FreezeArea : MonoBehaviour
{
    public float speedArea = 15f;
    private float oldSpeedBall;
    private AudioSource audioSource;

    [HideInInspector]
    public BoxCollider collider;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // Filled from this object's own BoxCollider and kept in a public field that is hidden from
        // the Inspector.
        collider = GetComponent<BoxCollider>();
    }

    public void StartSound()
    {
        audioSource.Play();
    }

    public void StopSound()
    { 
        audioSource.Stop();
    }

    // Переселение с шаром
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ball"))
        {
            other.GetComponent<Ball>().OnSlowAreaIn(speedArea);
        }
    }

    // Переселение с шаром
    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Ball"))
        {
            other.GetComponent<Ball>().OnSlowAreaOut();
        }
    }
}
