/*
 * Switches the main camera between three fixed poses by setting its position and Euler angles
 * directly, with no tween: the game pose recorded at startup, and the skin and pin poses filled in
 * from the Inspector.
 */
using UnityEngine;
using DG.Tweening;
using ClockStone;
/// <summary>
///  相机管理类，管理相机移动
/// </summary>
public class CameraManager : SingletonMonoBehaviour <CameraManager>{

    //游戏中角色的坐标
    Vector3 gamePos;
    //游戏中角色的旋转角度
    Vector3 gameRot;

    //皮肤
    public Vector3 skinPos;

    public Vector3 skinRot;

    //斧头界面
    public Vector3 pinPos;

    public Vector3 pinRot;

    void Start()
    {
        
        // Captured in Start, so SetGameView returns the camera to wherever the scene placed it,
        // whatever skin or pin view came between.
        gamePos = Camera.main.transform.position;
        gameRot = Camera.main.transform.eulerAngles;
    }

    
    /// <summary>
    /// 设置皮肤界面的相机位置跟角度
    /// </summary>
    public void SetSkinView()
    {
        Camera.main.transform.position = skinPos;
        Camera.main.transform.eulerAngles = skinRot;
    } 
    public void SetPinView()
    {
        Camera.main.transform.position = pinPos;
        Camera.main.transform.eulerAngles = pinRot;
    }

    /// <summary>
    /// 设置游戏界面的相机位置跟角度
    /// </summary>
    public void SetGameView()
    {
        Camera.main.transform.position = gamePos;
        Camera.main.transform.eulerAngles = gameRot;
    }
}
