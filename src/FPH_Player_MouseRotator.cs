/*
 * Turns screen drags into camera pitch and yaw, and adds random recoil kicks on top. Update
 * converts each frame's pointer movement into degrees, and Houzuo adds a kick. Both add into the
 * shared m_camRot, clamp it and write it to the camera transform exposed by GameScript, not to
 * this object. resetCamera must run before Houzuo because it loads the kick strength and yaw range
 * for the equipped gun. Until then those values are zero and Houzuo adds no rotation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class FPH_Player_MouseRotator : MonoBehaviour
{
    public FPH_Player_MouseRotator.RotationAxes axes;
    private Transform transComp;
    private Vector3 m_camRot;
    private float zuoyouyi ;
    private float shangxai ;

    private float HOuzuoli;
    // Use this for initialization
    void Awake()
    {
        Horizontal = new int[] { -1, 1 };
        if (gameObject.GetComponent<Transform>())
        {
            transComp = gameObject.GetComponent<Transform>();
        }
        if (gameObject.GetComponent<Rigidbody>())
        {
            gameObject.GetComponent<Rigidbody>().freezeRotation = true;
        }
        // Screen size is read once here and used as the divisor that turns pixel movement into
        // degrees.
        ProportionRV = Screen.height;
        ProportionRH = Screen.width;
    }
	public void resetCamera(){
		// Loads columns 21, 24 and 25 of the equipped gun's data as the kick strength and the yaw
		// range. The zeroed rotation only reaches the camera on the next Update or Houzuo.
		HOuzuoli=float.Parse(DateManager.GetInstance.SomeGunsSomeDate(GameFrameWork.UserFileData.GetInstance().GetIntForKey("useingGun"), (int)DateManager.TagOgGunDate.Recoilforce));
		 MinHorizontal=int.Parse(DateManager.GetInstance.SomeGunsSomeDate(GameFrameWork.UserFileData.GetInstance().GetIntForKey("useingGun"), (int)DateManager.TagOgGunDate.MinHorizontal));
		 MaxHorizontal=int.Parse(DateManager.GetInstance.SomeGunsSomeDate(GameFrameWork.UserFileData.GetInstance().GetIntForKey("useingGun"), (int)DateManager.TagOgGunDate.MaxHorizontal));
        m_camRot = Vector3.zero;

	}
    //是左还是右
    private float rh;
    private float rv;
    //屏幕比例
    private float ProportionRH;
    private float ProportionRV;
    public float sensitivity = 3f;
    private Vector2 horizontal = new Vector2(-30, 70);//水平
    private Vector2 vertical = new Vector2(-40, 40);//垂直


    void Update()
    {
        if (PlayerMag.canBeControlled)
        {
            // On press, the previous position is synced and the frame returns, so the pointer's
            // jump since the last drag is not applied as rotation.
            if (Input.GetMouseButtonDown(0))
            {
                preMousePos = Input.mousePosition;
                currentMousePos = preMousePos;
                return;
            }
            currentMousePos = Input.mousePosition;
            Vector2 deltaP = currentMousePos - preMousePos;
            preMousePos = currentMousePos;
            rh = deltaP.x;
            rv = deltaP.y;
            // A drag across the full screen height turns 65 degrees of pitch, and across the full
            // width 90 degrees of yaw. For example, 540 px up on a 1080 px screen lowers x by
            // 32.5, which tilts the view up.
            m_camRot.x -= rv / ProportionRV * 65;
            m_camRot.y += rh / ProportionRH * 90;
            // Pitch is held to -30..70 using the horizontal field, and yaw to -40..40 using the
            // vertical field.
            m_camRot.x = ClampAngle(m_camRot.x, horizontal.x, horizontal.y);
            m_camRot.y = ClampAngle(m_camRot.y, vertical.x, vertical.y);
            m_camTransform.localEulerAngles = m_camRot;
        }
        else
        {
            // Keeping the previous position current while control is off stops a jump when control
            // returns.
            preMousePos = Input.mousePosition;
            currentMousePos = preMousePos;
        }
    }
    /// <summary>
    /// Wraps by 360 only when the angle is beyond ±360, then clamps. For example, 380 with range
    /// -30..70 becomes 20, which lies inside the range.
    /// </summary>
    float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        if (angle < min)
            angle = min;
        if (angle > max)
            angle = max;
        return angle;
    }
    public void Houzuo()
    {
        //随机左右
        int randoms = UnityEngine.Random.Range(0,Horizontal.Length);
        int hengfu = Horizontal[randoms];
        // Example: with HOuzuoli 10 and shangxai 0.3, pitch drops by 1.2 degrees. With
        // MinHorizontal 5 and MaxHorizontal 15, yaw moves 0.5 to 1.5 degrees to a random side.
        shangxai = UnityEngine.Random.Range(0.2f, 0.4f);
        zuoyouyi = hengfu*UnityEngine.Random.Range(0.1f * MinHorizontal, 0.1f*MaxHorizontal);
        m_camRot.x -= shangxai*0.4f * HOuzuoli;
        m_camRot.y += zuoyouyi;
        m_camRot.x = ClampAngle(m_camRot.x, horizontal.x, horizontal.y);
        m_camRot.y = ClampAngle(m_camRot.y, vertical.x, vertical.y);
        m_camTransform.localEulerAngles = m_camRot;
    }
    private int MinHorizontal;
     private int MaxHorizontal;
    private int[] Horizontal;
    private Vector2 preMousePos;
    private Vector2 currentMousePos;
    //外部扩展一个camera的Transform方便相机延展
    private Transform m_camTransform
    {
        get { return GameScript.Instance.mTran; }
    }
    public enum RotationAxes
    {
        MouseX = 0,
        MouseY = 1,
    }
}
