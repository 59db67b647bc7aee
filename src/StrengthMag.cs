/*
 * Tracks stamina stored under "PhysicalStrength" through a lazily created singleton; its Init
 * reads the cap and the seconds per recovered point from config. EduceStrength spends points.
 * AddStrength(long) applies time-based recovery from the "PhysicalTime" stamp, and
 * AddStrength(int) grants points outright. Changes are announced with the "ChangePhyscial"
 * message.
 */
using UnityEngine;
using GameFrameWork;
public class StrengthMag  {
    protected static StrengthMag M_Instance;
    public static StrengthMag GetInstance()
    {
        if (M_Instance == null)
        {
            M_Instance = new StrengthMag();
            M_Instance.Init();
        }
        return M_Instance;
    }

    int StrengthNumNow;

    int AllStrengthNum;
    int RecoveryTime;
    private void Init()
    {
        AllStrengthNum =int.Parse (ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.TotalPhysicalStrength));
        RecoveryTime = int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.PointPhysicalRecoveryTime));
    }
    /// <summary>
    /// Returns false and changes nothing when the stored stamina is below the cost.
    /// </summary>
    public bool EduceStrength(int StrengthNum)
    {
        bool isTrue = false;
        StrengthNumNow = UserFileData.GetInstance().GetIntForKey("PhysicalStrength");
        if(StrengthNumNow>= StrengthNum)
        {
            isTrue = true;
            // The recovery clock starts only when spending from a full (or overfull) bar. While
            // below full, it keeps its earlier start.
            if(StrengthNumNow>= AllStrengthNum)
            {
                //设置体力回复的时间
                UserFileData.GetInstance().SetStringForKey("PhysicalTime", TimeMag.GetInstance.getUtcNow() + "");
            }
            //扣除体力
            UserFileData.GetInstance().SetIntForKey("PhysicalStrength",
                UserFileData.GetInstance().GetIntForKey("PhysicalStrength") - StrengthNum);

            Messenger.Broadcast("ChangePhyscial");
        }
        return isTrue;
    }
    /// <summary>
    /// At or above the cap, it only broadcasts "CloseChangePhyscialTime" and leaves the stamp
    /// alone. Otherwise, each whole RecoveryTime period since the stamp adds one point: with
    /// RecoveryTime 300 and 950 seconds elapsed, 3 points are added and the stamp moves to the
    /// current time. A missing stamp counts as 0, and the result is cut to the cap.
    /// </summary>
    public void AddStrength(long UtcNow)
    {
        if (UserFileData.GetInstance().GetIntForKey("PhysicalStrength") >= AllStrengthNum)
        {
            Messenger.Broadcast("CloseChangePhyscialTime");
            return;
        }
        else
        {
            Messenger.Broadcast("OpenChangePhyScial");

        }
        string time=UserFileData.GetInstance().GetStringForKey("PhysicalTime");
        if (string.IsNullOrEmpty(time)) time = 0 + "";
        long lastTime = long.Parse(time);
        //用时间戳计算一共增多了多少体力
        int newStrength= (int)((UtcNow - lastTime) / RecoveryTime);
        
        if (newStrength >= 1)
        {
            //更新体力计算时间戳
            UserFileData.GetInstance().SetStringForKey("PhysicalTime", TimeMag.GetInstance.getUtcNow() + "");
        }
        else
        {
            return;
        }
        //增加玩家体力
        UserFileData.GetInstance().SetIntForKey("PhysicalStrength", UserFileData.GetInstance().GetIntForKey("PhysicalStrength") + newStrength);
        
        if (UserFileData.GetInstance().GetIntForKey("PhysicalStrength") > AllStrengthNum)
        {
            UserFileData.GetInstance().SetIntForKey("PhysicalStrength", AllStrengthNum);
            Messenger.Broadcast("ChangePhyscial");
        }
        else
        {
            Messenger.Broadcast("ChangePhyscial");
        }
    }

    /// <summary>
    /// Adds without a cap check, so stamina can pass AllStrengthNum; EduceStrength then treats the
    /// bar as full.
    /// </summary>
    public void AddStrength(int Num)
    {
        UserFileData.GetInstance().SetIntForKey("PhysicalStrength", UserFileData.GetInstance().GetIntForKey("PhysicalStrength") + Num);
        Messenger.Broadcast("ChangePhyscial");
    }
}
