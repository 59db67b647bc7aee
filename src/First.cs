/*
 * Component holding one button and two input fields, with no behaviour.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GameFrameWork;

public class First : MonoBehaviour
{

    private Button button;      
    private InputField inoutMax;
    private InputField inputMin;
}
