/*
 * Turns the gun model under "ModelCmera" while the pointer drags. It stops ModelRotate's automatic
 * spin when the drag begins, rotates the "ParentGam/DragRotate" child about Y from smoothed
 * horizontal mouse movement, and restarts the spin when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GameFrameWork;
using UnityEngine.UI;

public class ModelDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private float sensitivity=3;
    private Vector2 startPos;
    public float dampingTime = 0.2f;
    private Vector2 NowPos;
    private float Lenth;
    private Vector3 smoothedAngle;
    private Vector3 smoothSpeed;
    private Transform Game_model;
    private Transform GunModel;
    ModelRotate modelRotate;

    private void Awake()
    {
        Game_model = GameObject.Find("ModelCmera").transform;
        modelRotate = Game_model.GetComponent<ModelRotate>();
        GunModel = Game_model.transform.Find("ParentGam/DragRotate");
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPos = Input.mousePosition;
        modelRotate.ToStopRotate();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Lenth += Input.GetAxis("Mouse Y") *sensitivity;//X表示竖直方向
        ClampAngle(Lenth);

        // SmoothDamp eases toward the current horizontal mouse delta times sensitivity 3 over
        // dampingTime. The negated result is applied as an extra rotation on each drag event.
        smoothedAngle = Vector3.SmoothDamp(smoothedAngle, new Vector3(0, Input.GetAxis("Mouse X") * sensitivity, 0), ref smoothSpeed, dampingTime);
        GunModel.Rotate(-smoothedAngle);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        modelRotate.ToPlayRotate();
    }

    private float ClampAngle(float angle)
    {
        if (angle<-360)
            angle += 360;
        if (angle>360)
            angle -= 360;
        return angle;
    }
}
