/*
 * Animates the material's "_piedra" float along the velocity curve. On enable, RockMustGoOn starts
 * delayTime seconds later and repeats every 0.01 s, sampling the curve at an advancing time until
 * it reaches maxTime. Disabling sets the float back to the curve's value at time zero.
 */
using UnityEngine;

public class DiscordRockConversion : MonoBehaviour
{
    public AnimationCurve velocity;
    public Material materialMine;
    private float actualTime; 
    public float delayTime = 3;
    private float timeToRepeat = 0.01f;
    public float maxTime = 1.0f;
    private void OnEnable()
    { 
        InvokeRepeating("RockMustGoOn", delayTime, timeToRepeat);
        // Resetting after scheduling still works because the first call only comes delayTime
        // seconds later.
        actualTime = 0;
    }

    public void RockMustGoOn()
    {
        float evaluate = velocity.Evaluate(actualTime);
        materialMine.SetFloat("_piedra", evaluate);
        // The last sample is taken at or just past maxTime; with maxTime 1 and a 0.01 step, this
        // stops after about 101 calls.
        if(actualTime >= maxTime)
        {
            CancelInvoke();
        }
        else
        {
            actualTime += timeToRepeat;
        }
    } 

    public void OnDisable()
    {
        float evaluate =  velocity.Evaluate(0);
        materialMine.SetFloat("_piedra", evaluate);
    }
}
