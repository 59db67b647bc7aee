/*
 * Holds the id, multiple and rate read from one turntable row.
 */
using UnityEngine;

public class TurnRateDate
{
    public int id;
    public int multiple;
    public float rate;
}
