/*
 * On the next fixed step after move is set, rotates this object away from originalRotation by a
 * random angle of up to one degree. It then clears move so each trigger acts once.
 */
using System;
using UnityEngine;

public class Recoil : MonoBehaviour
{
    public float damp = 20;
    public float frequence = 15;
    public float gun_end_force = 0.53f;
    bool move = false;
    Vector3 TargetPos;
    Vector3 s_pre_euler = Vector3.zero;
    Quaternion x_angle_mat;  
    Quaternion originalRotation;
    void FixedUpdate()
    {
        if(move){
         //计算绕y轴旋转的偏移量
       Quaternion ymat = Quaternion.AngleAxis(UnityEngine.Random.Range(0,1f), Vector3.up);
        //计算绕x轴旋转的偏移量
        Quaternion xmat = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 1f), Vector3.left);


        transform.localRotation = originalRotation * xmat;
        transform.localRotation *= ymat;

        move=false;

        }
     
    }

}
