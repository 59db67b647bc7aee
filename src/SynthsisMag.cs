/*
 * On Start, fills a nine-element array with the EachSynthesis found under each of the first nine
 * children and logs a message; fewer than nine children makes GetChild throw.
 */
using UnityEngine;

public class SynthsisMag : MonoBehaviour
{
    private EachSynthesis[] ParentSLis;
    void Start()//初始化
    {
        ParentSLis = new EachSynthesis[9];
        for (int i = 0; i < ParentSLis.Length; i++)
        {
            ParentSLis[i] = transform.GetChild(i).GetComponentInChildren<EachSynthesis>();
        }
        Debug.Log("EachSynthesis");
    }
}
