/*
 * Keeps a UI marker over a world target, `monsterTran`, by projecting the target through the scene
 * camera into the UI camera's world space. When the target leaves the scene camera's viewport, the
 * marker swaps its normal icon for a rotated pointer and moves to the edge of a rectangle around
 * the UI view's center. LateUpdate does the positioning and also shrinks the marker as the target
 * gets farther from the scene camera. ShowSlider shows a fill bar, and Update hides that bar again
 * 0.8 s after the last call. `monsterTran` must be assigned before the first LateUpdate runs.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
using UnityEngine.UI;
using GameFrameWork;

public class SliderItem : MonoBehaviour
{
    /// <summary>
    /// Which edge an off-screen target exits through: OutWidth means the left or right side, and
    /// OutHigth means the top or bottom. viewPos chooses the value and SetTargetPos uses it.
    /// </summary>
    enum OutScreenType
    {
        NotOut,
        OutWidth,
        OutHigth
    }

    bool isStartFollow;
    Camera MoelCamera;
    Camera UICamera;




    Image SliderValueIMg;
    GameObject SliderGam;

    Image PosTargetImg;
    Image SkullIcon;
    Image NormalIma;


    GameObject PosIma;
    GameObject normalIcon;

    Tween TweenSlider;
    Image SkullIconIma;
    /// <summary>
    /// Distance from the target to the scene camera, not to the player. viewPos writes it on each
    /// positioning pass and LateUpdate turns it into the marker's scale.
    /// </summary>
    float displayWithPlayer;
    Transform mTran;
    private void Awake()
    {
        mTran = transform;
        MoelCamera = GameScript.Instance.ScenesCamera;
        UICamera = GameObject.FindGameObjectWithTag("_TagUICamera").GetComponent<Camera>();
        SliderValueIMg = GameTool.GetTheChildComponent<Image>(this.gameObject, "SliderValue");
        // The bar's root is the fill image's parent, so toggling SliderGam shows or hides the
        // whole bar.
        SliderGam = SliderValueIMg.transform.parent.gameObject;
        PosTargetImg = GameTool.GetTheChildComponent<Image>(this.gameObject, "PosIma");
        // SkullIcon is looked up under the pointer image, so it turns with the pointer unless
        // SetTargetPos resets its world rotation.
        SkullIcon = GameTool.GetTheChildComponent<Image>(PosTargetImg.gameObject, "SkullIcon");
        NormalIma = GameTool.GetTheChildComponent<Image>(this.gameObject, "Normal");

        PosIma = this.transform.Find("PosIma").gameObject;
        // The bar and the pointer both start hidden; the normal icon is the default look until
        // LateUpdate finds the target off-screen.
        SliderGam.SetActive(false);
        PosIma.SetActive(false);


        normalIcon = transform.Find("Normal").gameObject;
        SkullIconIma = GameTool.GetTheChildComponent<Image>(normalIcon, "SkullIconIma");
        normalIcon.SetActive(true);
        // maxW and maxH are half the UI camera's visible width and height in world units, measured
        // from the view's center. They are computed only once here. outScreenAngle is the angle of
        // the view's corner; for example, maxW 8 and maxH 4.5 give atan2(4.5, 8), about 0.51 rad.
        maxW = UICamera.ViewportToWorldPoint(new Vector3(1f, 0, 0)).x - UICamera.ViewportToWorldPoint(new Vector3(0.5f, 0, 0)).x;
        maxH = UICamera.ViewportToWorldPoint(new Vector3(0, 1f, 0)).y - UICamera.ViewportToWorldPoint(new Vector3(0, 0.5f, 0)).y;
        outScreenAngle = Mathf.Atan2(maxH, maxW);
    }

    /// <summary>
    /// Chooses the sprites for a monster ID. Each listed ID gets its own center icon, and both the
    /// pointer and the normal marker get the "guangbiao" frame. Several IDs share an icon. Any
    /// other ID gets the skull icon with the "AngleIcon" frame. The sprites are loaded again on
    /// every call.
    /// </summary>
    public void SetImgOfMonsterType(string IDMonster)
    {
        switch (IDMonster)
        {
            case "20003":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/juji");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/juji");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20014":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/feiji");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/feiji");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20005":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/niao");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/niao");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20006":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/she");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/she");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20013":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/tanke");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/tanke");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20015":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/baozha");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/baozha");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20016":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/baozha");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/baozha");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20017":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/baozha");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/baozha");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20007":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/niao");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/niao");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20008":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/SkullIcon");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/SkullIcon");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            case "20012":
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/SkullIcon");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/SkullIcon");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/guangbiao");
                break;
            default:
                SkullIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/SkullIcon");
                SkullIconIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/SkullIcon");
                PosTargetImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/AngleIcon");
                NormalIma.sprite = FactoryManager.assetFactory.LoadTaskSprite("IconMonster/AngleIcon");
                break;
        }

    }
    float JishiTimel;


    void Update()
    {
        // JishiTimel counts the time since the last ShowSlider call. Once 0.8 s pass with no new
        // call, the bar is hidden on every frame until ShowSlider resets the timer.
        JishiTimel += Time.deltaTime;
        // gametime gates LateUpdate. Because it starts at 1, it already exceeds 1 after the first
        // Update adds a positive deltaTime, so positioning begins on the first frame.
        gametime += Time.deltaTime;
        if (JishiTimel >= 0.8f)
        {
            SliderGam.SetActive(false);
        }
    }
    float gametime = 1f;
    /// <summary>
    /// This runs after the frame's Update calls. It projects the target, picks the normal or
    /// pointer look, clamps the marker to an edge if needed, and then rescales it.
    /// </summary>
    void LateUpdate()
    {
        if (gametime > 1f)
        {
            OutScreenType outScreenType = OutScreenType.NotOut;
            float dis = 0f;
            // The projected position is written first because SetTargetPos reads
            // this.transform.position to find the direction from the origin.
            base.transform.position = viewPos(ref outScreenType, ref dis);
            if (outScreenType != OutScreenType.NotOut)
            {
                normalIcon.SetActive(false);
                PosIma.SetActive(true);

                SetTargetPos(outScreenType);
            }
            else
            {
                normalIcon.SetActive(true);
                PosIma.SetActive(false);
            }

            // Scale falls linearly from 1.5 at distance 0 to 0 at distance 100 or more. For
            // example, a distance of 40 gives 0.4, and the scale becomes 1.5 − 0.6 = 0.9.
            float ScalAgain = displayWithPlayer / 100f;
            ScalAgain = ScalAgain > 1f ? 1f : ScalAgain;

            Vector3 ScalVec = Vector3.one * (1.5f - ScalAgain * 1.5f);
            base.transform.localScale = ScalVec;
        }
    }
    float maxW;
    float maxH;
    float outScreenAngle;
    /// <summary>
    /// Moves the marker onto the edge of the maxW × maxH rectangle along the line from the world
    /// origin to its projected position, and turns the pointer to face that edge. It is called only
    /// with an off-screen type, so one of the two branches always sets result.
    /// </summary>
    private void SetTargetPos(OutScreenType outScreenType)
    {
        Vector3 result = Vector3.zero;
        if (outScreenType == OutScreenType.OutWidth)
        {
            // On a side edge, x is fixed at ±maxW and y follows the slope. For example, a marker
            // at (16, 4) with maxW 8 has tan = 4/16 = 0.25, which gives (8, 2).
            float angle = Mathf.Atan2(Mathf.Abs(this.transform.position.y), Mathf.Abs(this.transform.position.x));
            float heightWithTan = maxW * Mathf.Tan(angle);
            float x = maxW;
            float y = heightWithTan;
            // The pointer is turned 90° for the right edge and −90° for the left. SkullIcon gets a
            // world rotation of 0 so it stays upright inside the rotated pointer.
            PosTargetImg.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
            SkullIcon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            if (this.transform.position.x < 0)
            {
                x *= -1;
                PosTargetImg.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                SkullIcon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

            }
            if (this.transform.position.y < 0)
            {
                y *= -1;

            }
            result = new Vector3(x, y, 0);
        }
        else if (outScreenType == OutScreenType.OutHigth)
        {
            float angle = Mathf.Atan2(Mathf.Abs(this.transform.position.y), Mathf.Abs(this.transform.position.x));
            // On a top or bottom edge, y is fixed at ±maxH and x = maxH / tan. For example, a
            // marker at (3, 9) with maxH 4.5 has tan = 3, which gives (1.5, 4.5).
            float weidthWithTan = maxH / Mathf.Tan(angle);
            float x = weidthWithTan;
            float y = maxH;
            // The pointer is turned 180° for the top edge and 0° for the bottom, with SkullIcon
            // again kept upright.
            PosTargetImg.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
            SkullIcon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

            if (this.transform.position.x < 0)
            {
                x *= -1;

            }
            if (this.transform.position.y < 0)
            {
                y *= -1;
                PosTargetImg.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                SkullIcon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            result = new Vector3(x, y, 0);
        }
        this.transform.position = result;
    }

    /// <summary>
    /// Sets the bar's fill, which Unity clamps to 0–1, shows the bar, and restarts the 0.8 s hide
    /// timer in Update. Nothing happens if the fill image is missing.
    /// </summary>
    public void ShowSlider(float SliderValue)
    {
        if (SliderValueIMg)
        {
            SliderValueIMg.fillAmount = SliderValue;
            SliderGam.SetActive(true);
            JishiTimel = 0f;
        }

    }

    /// <summary>
    /// The followed target. viewPos reads it on every positioning pass, so it must be set before
    /// then.
    /// </summary>
    public Transform monsterTran;
    public void DontFollow()
    {
        // Destroys the whole marker object, which ends all following.
        Destroy(gameObject);
    }

    /// <summary>
    /// Projects the target into the scene camera's viewport and records the distance fields. It
    /// sets outScreenType and returns the same viewport point in the UI camera's world space.
    /// </summary>
    Vector2 viewPos(ref OutScreenType outScreenType, ref float dis)
    {
        Vector3 targetpos = monsterTran.position;
        dis = (targetpos - PlayerMag.Instance.mTran.position).sqrMagnitude;
        displayWithPlayer = Vector3.Distance(monsterTran.transform.position, MoelCamera.transform.position);
        // Storing the result in a Vector2 drops the depth, so the UI conversion at the end uses a
        // depth of 0.
        Vector2 pos = MoelCamera.WorldToViewportPoint(targetpos);
        //这个世界坐标是否是渲染相机看到的区域
        if (pos.x > 0 && pos.x < 1 && pos.y < 1 && pos.y > 0)
        {
            // The bounds are strict, so a target exactly on a viewport edge counts as off-screen.
            outScreenType = OutScreenType.NotOut;
        }
        else
        {
            // The angle comes from the marker's current position, which still holds the previous
            // pass's result, measured from the origin. An angle below the corner angle means the
            // marker exits through a side.
            float angle = Mathf.Atan2(Mathf.Abs(this.transform.position.y), Mathf.Abs(this.transform.position.x));

            if (angle < outScreenAngle)
            {
                outScreenType = OutScreenType.OutWidth;
            }
            else
            {
                outScreenType = OutScreenType.OutHigth;
            }


        }
        // Both on-screen and off-screen targets get the raw projection here; clamping to the edge
        // happens afterwards in SetTargetPos.
        return UICamera.ViewportToWorldPoint(pos);
    }
}
