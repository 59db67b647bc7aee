/*
 * Lazily created single instance that holds the name of the scene to open next; getNextname
 * returns it to the loading screen.
 */
using UnityEngine;
using LitJson;
public class DateOfLoading
{
    protected static DateOfLoading m_instance;
    /// <summary>
    /// 获取实例
    /// </summary>
    /// <returns></returns>
    public static DateOfLoading GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new DateOfLoading();
        }
        return m_instance;
    }
    private string NextScence;
    public string getNextname()
    {
        return NextScence;
    }

}
