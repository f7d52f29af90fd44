/*
 * Flies a short-lived particle effect toward a UI object after a delay. Public flags choose the
 * target: abelha or vagalumeRaro go to the object tagged EnergyTxt, and borboleta to CoinsTxt.
 */
using UnityEngine;

public class ParticleEffectController : MonoBehaviour
{
    [HideInInspector] public bool abelha;
    [HideInInspector] public bool vagalumeRaro;
    [HideInInspector] public bool borboleta;

    ParticleSystem thisParticle;

    float addVelocity, timeToMove;

    void Start()
    {
        thisParticle = GetComponent<ParticleSystem>();
        // The object is destroyed 1.5 seconds after Start, whether or not it reached its target.
        Destroy(gameObject, 1.5f);
    }

    void Update()
    {
        // The Slerp fraction grows by 0.1 per second, so after 1 second it is 0.11.
        addVelocity += Time.deltaTime / 10;

        if ((abelha && timeToMove >= 0.33f) || (vagalumeRaro == true && timeToMove >= 0.33f)) 
        {
            transform.position = Vector3.Slerp(transform.position, GameObject.FindWithTag("EnergyTxt").transform.position,
                0.01f + addVelocity);
        }
        else if (borboleta && timeToMove >= 0.33f)
        {
            transform.position = Vector3.Slerp(transform.position, GameObject.FindWithTag("CoinsTxt").transform.position,
                0.01f + addVelocity);
        }
    }

    private void FixedUpdate()
    {
        // Movement starts once this reaches 0.33 seconds.
        timeToMove += Time.deltaTime;
    }
}
