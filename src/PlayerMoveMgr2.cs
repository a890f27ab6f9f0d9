/*
 * Moves the player from the joystick or from the keyboard, and keeps the map camera on it. Awake
 * publishes static moveStart, moveEnd and moveStay delegates bound to this instance, which
 * Joystick2D calls on press and release. While isMove is set, Update turns the object toward the
 * stick, moves it in the x-y plane and sets the Speed and Run animator ints to 1; MoveEnd resets
 * them to 0. Otherwise WASD or arrow keys translate it at m_moveSpeed. Every frame the camera is
 * placed at the player's x and y with z at -mapBoxsize.
 */
using DG.Tweening;
using UnityEngine;
using System;
public class PlayerMoveMgr2 : MonoBehaviour
{
    public static System.Action moveEnd;
    public static System.Action moveStart;
    public static System.Action moveStay;
    public static PlayerMoveMgr2 instance;
    //mjoystack
    public Joystick2D _mjoystack;
  

    private bool isMove = false;
    private Animator ani;
    public float speed = 0.3f;
    public bool isStand = true;




    private void Awake()
    {
        instance = this;
        ani = GetComponent<Animator>();
        // A later Awake overwrites these statics, so the most recent instance receives the calls.
        moveEnd = MoveEnd;
        moveStart = MoveStart;
        moveStay = MoveStay;

        startZ = transform.position.z;
        targetPos = transform.position;
    }
    private void MoveStart()
    {
        isMove = true;
    }
    private void MoveEnd()
    {
        isMove = false;
        ani.SetInteger("Speed", 0);
        ani.SetInteger("Run", 0);
    }
    private void MoveStay()
    {

    }


    private Vector3 targetPos;
    private bool resetMove;

    float mapBoxsize = 6.6f; //大关卡地图保持一个数值，统一操作



    float startZ;
    Vector3 dir;
    float startvalue = 0.8f;
    float angle = 0;
    void Update()
    {

        if (isMove)
        {
            
            isStand = true;
            // Atan2(x,z) is the yaw from +z in degrees: a stick straight right gives 90, then 80
            // after the -10, plus the 45 added by Rotate below.
            angle = Mathf.Atan2(_mjoystack.MovePosiNorm.x, _mjoystack.MovePosiNorm.z) * Mathf.Rad2Deg - 10;
            transform.rotation = Quaternion.Euler(Vector3.up * angle);
            transform.Rotate(0, 45, 0);
            // The stick's z, its screen y, drives world y. Speed scales the raw offset, so a full
            // 40-unit stick at 0.3 moves 12 units per second.
            dir = new Vector3(_mjoystack.MovePosiNorm.x, _mjoystack.MovePosiNorm.z, 0);
            transform.position += dir * Time.deltaTime * speed;
        
            ani.SetInteger("Speed", 1);
            ani.SetInteger("Run", 1);
        }
        else
        {
             // else-if lets up win over down and left over right when both are held, while one
             // vertical and one horizontal key combine.
             if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                transform.Translate(Vector3.up * Time.deltaTime * m_moveSpeed, Space.World);
            }
            else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                transform.Translate(Vector3.down * Time.deltaTime * m_moveSpeed, Space.World);
            }

            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                transform.Translate(Vector3.left * Time.deltaTime * m_moveSpeed, Space.World);
            }
            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                transform.Translate(Vector3.right * Time.deltaTime * m_moveSpeed, Space.World);
            }




        }


        // The camera keeps a fixed depth of -6.6 on z and follows only x and y.
        Vector3 camerapos = new Vector3(transform.position.x, transform.position.y, -mapBoxsize);

        MapEditorMgr.Instance.mapCamera.transform.position = camerapos;
    }
    public float m_moveSpeed = 10;

    void Walk()
    {
       
    }





    /// <summary>
    /// Both sound hooks call PlayMoveAudio with id 7, which only logs the id.
    /// </summary>
    public void MoveSoundFromAni()
    {
        PlayMoveAudio(7);
    }
    public void MoveSoundFromAni2()
    {
        PlayMoveAudio(7);
    }

    public void PlayMoveAudio(int id)
    {
        Debug.LogFormat("播放声音._______{0}", id);
    }
}
