/*
 * Turns press and release on this UI element into a per-frame firing signal. A press sets
 * ClickDown, and each frame the FrontSightTween image shrinks toward scale 1. Once it gets there,
 * isShoot is set and "ShootEventPoint" is broadcast every frame for PlayerMag.OnShootPoint. A
 * release grows the sight back to 2 and clears isShoot when it reaches that size.
 */
using UnityEngine;
using DG.Tweening;
using GameFrameWork;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShootEvent : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    enum states
    {
        ClickDown,
        ClickUp,
        ShootStart,
        ShootEnd
    }

    private bool isPointThis;
    private Image FrontSightTween; // 动画的框

    private bool isShoot;

    private states ThisGameStates;

    

    public void OnPointerDown(PointerEventData eventData)
    {
        ThisGameStates = states.ClickDown;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ThisGameStates = states.ClickUp;

    }

    private void ZoomFrontSigh()
    {
        // Magnitudes are compared, so a uniform scale s counts as s times √3. Shrinking at 2 per
        // second from 2 takes about half a second before firing starts.
        if (FrontSightTween.transform.localScale.magnitude>Vector3.one.magnitude)
        {
            FrontSightTween.transform.localScale -= Time.deltaTime * new Vector3(2 , 2 , 2);
        }
        else
        {
            if (!isShoot)
            {
                isShoot = true;
            }
            
        }
    }
    
    private void ZoomOutFrontSigh()
    {
        if (FrontSightTween.transform.localScale.magnitude < new Vector3(2, 2, 2).magnitude)
        {
            FrontSightTween.transform.localScale += Time.deltaTime * new Vector3(2, 2, 2);
        }
        else
        {
            if (isShoot)
            {
                isShoot = false;
            }
        }
    }

    private void ShootStart()
    {
        if (FrontSightTween.transform.localScale.magnitude < new Vector3(1.3f, 1.3f, 1.3f).magnitude)
        {
            FrontSightTween.transform.localScale += Time.deltaTime * new Vector3(10, 10, 10);
        }
    }

    private void ShootEnd()
    {
        if (FrontSightTween.transform.localScale.magnitude> new Vector3(1, 1, 1).magnitude)
        {
            FrontSightTween.transform.localScale -= Time.deltaTime * new Vector3(10, 10, 10);
        }
        
        
    }

    // Use this for initialization
    void Start ()
    {
        FrontSightTween = GameTool.GetTheChildComponent<Image>(transform.parent.gameObject, "FrontSightTween");
        // Starting in ClickUp makes the sight open out to 2 before the first press.
        ThisGameStates = states.ClickUp;
    }
	
	
	// Update is called once per frame
	void Update ()
    {
        switch (ThisGameStates)
        {
            case states.ClickDown:
                ZoomFrontSigh();
                // isShoot is only cleared once the sight has grown back to 2, so a press soon
                // after a release fires on the first frame.
                if (isShoot)
                {
                    GameFrameWork.Messenger.Broadcast("ShootEventPoint");
                }
                break;
            case states.ClickUp:
                ZoomOutFrontSigh();
               break;
            case states.ShootStart:
                ShootStart();
                if (isShoot)
                {
                    GameFrameWork.Messenger.Broadcast("ShootEventPoint");
                }
                break;
            case states.ShootEnd:
                ShootEnd();
                break;
            default:
                break;
        }


    }
}
