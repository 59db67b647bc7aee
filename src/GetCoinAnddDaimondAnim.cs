/*
 * Holds two GameObject lists and a public IfShowNumAnim flag, with no methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameFrameWork;

public class GetCoinAnddDaimondAnim : MonoBehaviour
{
    List<GameObject> daimondList = new List<GameObject>();
    List<GameObject> coinList = new List<GameObject>();
    public bool IfShowNumAnim = false;



}
