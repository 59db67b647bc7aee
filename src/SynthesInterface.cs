/*
 * Form with no behaviour beyond the base Display.
 */
using GameFrameWork;
using UnityEngine;

public class SynthesInterface : BaseUIForm
{



    public override void Display()
    {
        base.Display();
    }
}
