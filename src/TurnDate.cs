/*
 * Loads the "turntable" CSV once through a lazily created singleton and turns its rows into
 * TurnRateDate objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurnDate
{
    private List<string[]> TurnsList;
    protected static TurnDate M_instance;
    public static TurnDate GetInstance()
    {
        if (M_instance == null)
        {
            M_instance = new TurnDate();
            M_instance.Init();
        }
        return M_instance;
    }

    private void Init()
    {
        TurnsList = CSVDemo.SaveRead.ReadCSV("turntable");
    }


    public List<TurnRateDate> GetAllDate()
    {
        List<TurnRateDate> ReList = new List<TurnRateDate>();

        // Reads rows 1 to 6 and skips row 0, so the file needs at least seven rows; id, multiple
        // and rate come from the first three cells.
        for (int i = 1; i <= 6; i++)
        {
            string[] valuString = TurnsList[i];
            ReList.Add(new TurnRateDate() { id = int.Parse(valuString[0]), multiple = int.Parse(valuString[1]), rate = float.Parse(valuString[2])});
        }
        return ReList;
    }


}
