/*
 * On tap, pushes the assigned Rigidbody2D with a force that grows with the gesture's elapsed time,
 * then plays an optional sound.
 */
using UnityEngine;

public class ScrollMoveForceMLPMapInteractableElementGeneric : MLPMapInteractableElementGeneric
{
    public Vector2 maxForce = Vector2.one * 200;
    public Vector2 minForce = Vector2.one * 100;
    public Rigidbody2D rigidbody2DThrow;
    public AudioClip ActionSound;

    public override void ExecuteAction( TapGesture gesture)
    {
        // Without a target body nothing happens, and the sound is not played either.
        if (rigidbody2DThrow != null)
        {
            
            // Each axis is minForce times the elapsed time, clamped between minForce and maxForce.
            // With the defaults, 0.5 s gives 50, raised to 100; 1.5 s gives 150; and 3 s gives
            // 300, cut to 200.
            float x = minForce[0] * gesture.ElapsedTime;
            x = Mathf.Clamp(x, minForce[0], maxForce[0]);

            float y = minForce[1] * gesture.ElapsedTime;
            y = Mathf.Clamp(y, minForce[1], maxForce[1]);
            rigidbody2DThrow.AddForce(new Vector2(x, y));
            Debug.Log("After: " + x + ", " + y);

            if (ActionSound != null)
            {
                Singleton<SoundManager>.Instance.Play(ActionSound);
            }
        }
    }
}
