/*
 * Moves a CharacterController toward a target over a given time by splitting the displacement into
 * equal per-physics-step velocities. The static Begin reuses or adds the component and calls
 * BeginMove, which sets the velocity and step count that FixedUpdate then consumes through
 * SimpleMove.
 */
using UnityEngine;

public class CharaterTweenMove : MonoBehaviour
{
    private CharacterController mCharacterController;
    private Vector3 FrameMoveSpeed;
    private int FrameNum=0;
    public static void Begin(CharacterController controller, Vector3 targetPos, float time)
    {
        var target = controller.GetComponent<CharaterTweenMove>();

        if (target == null)
        {
            target = controller.gameObject.AddComponent<CharaterTweenMove>();
        }

        target.BeginMove(controller, targetPos, time);
    }

    public void BeginMove(CharacterController controller, Vector3 targetPos, float time)
    {
        mCharacterController = controller;
        // Example: time 0.5 and fixedDeltaTime 0.02 give 25 steps, so the velocity is displacement
        // * 50 / 25, which is twice the displacement per second.
        FrameNum = (int) (time / Time.fixedDeltaTime);
        FrameMoveSpeed =( targetPos - transform.position)*(1/ Time.fixedDeltaTime)/ FrameNum;
    }
    void FixedUpdate()
    {
        // A negative count means the move is over. The component stays attached and idle until the
        // next BeginMove.
        if (FrameNum < 0)
            return;
        
        // SimpleMove takes a speed in units per second, ignores its y part and applies gravity
        // itself.
        mCharacterController.SimpleMove(FrameMoveSpeed);

        FrameNum--;

    }
}
