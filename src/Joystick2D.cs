/*
 * Runs an on-screen joystick from EventTriggerListener callbacks on its own object. Drag deltas
 * move the knob, the RectTransform of mTrans. Each Update clamps the knob to MoveMaxDistance from
 * its starting local position and publishes the offset as MovePosiNorm. A press shows the child at
 * the mouse and calls the static moveStart of PlayerMoveMgr2 and MoveCtrl, while release or
 * drag-out recenters the knob and hides the child. Start must run before Update, since rTrans and
 * Origin are set there.
 */
using UnityEngine;
public class Joystick2D : MonoBehaviour
{
    protected float MoveMaxDistance = 40;
    protected float ActiveMoveDistance = 1;
    protected bool isDyna = true;
    protected Vector3 Origin;
    public Transform mTrans;
    protected Vector3 _deltaPos = new Vector3();
    protected bool _drag;
    protected Vector3 deltaPosition;
    protected float dis;
    [HideInInspector]
    protected Vector3 FiexdMovePosiNorm;
    [HideInInspector]
    public Vector3 MovePosiNorm;
    protected RectTransform rTrans;
    protected GameObject child;
    public static Joystick2D instance;


    public virtual void Awake()
    {

        EventTriggerListener.Get(this.gameObject).onDrag = OnDrag;
        EventTriggerListener.Get(this.gameObject).onDragOut = OnDragOut;
        EventTriggerListener.Get(this.gameObject).onDown = OnMoveStart;
        EventTriggerListener.Get(this.gameObject).onUp = OnUpLister;
        instance = this;
    }
    protected Vector3 pos;

    public virtual void Start()
    {
        pos = mTrans.localPosition;
        child = transform.GetChild(0).gameObject;
        rTrans = mTrans.GetComponent<RectTransform>();
        Origin = rTrans.localPosition;
    }




    public virtual void Update()
    {

        dis = Vector3.Distance(rTrans.localPosition, Origin);
        if (dis >= MoveMaxDistance)
        {
            // Scales the offset back onto the circle: Origin (0,0,0), knob (60,80,0), dis 100 and
            // max 40 give (24,32,0).
            Vector3 v = Origin + (rTrans.localPosition - Origin) * MoveMaxDistance / dis;
            rTrans.localPosition = v;
        }


        // Offsets of ActiveMoveDistance or less act as a dead zone and report zero.
        if (Vector3.Distance(rTrans.localPosition, Origin) > ActiveMoveDistance)
        {

            MovePosiNorm = (rTrans.localPosition - Origin);
            // The 2D y goes into z for ground movement; the value is the raw offset, up to
            // MoveMaxDistance long, not unit length.
            MovePosiNorm = new Vector3(MovePosiNorm.x, 0, MovePosiNorm.y);

        }
        else
        {
            MovePosiNorm = Vector3.zero;
        }
    }




    public virtual void MiouseDown()
    {
        // Recenters the knob unless the first touch has just begun.
        if (!(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            rTrans.localPosition = Origin;

        }
    }




    protected Vector3 result;
    public virtual Vector3 _checkPosition(Vector3 movePos,Vector3 _offsetPos)
    {
        result = movePos + _offsetPos;
        return result;
    }
    public virtual void OnDrag(GameObject go, Vector2 delta)
    {


        if (!_drag)
        {

            _drag = true;


        }

        _deltaPos = delta;
        // The delta is added unclamped; the limit applies at the next Update, so the knob can pass
        // the radius for one frame.
        rTrans.localPosition += new Vector3(_deltaPos.x, _deltaPos.y, 0);
    }

    public virtual void OnDragOut(GameObject go)
    {

        _drag = false;
        rTrans.localPosition = Origin;


      child.SetActive(false);
    }

    protected Vector3 screenPosition;
    public virtual void OnMoveStart(GameObject go)
    {

        

        if (Input.GetMouseButtonDown(0))
        {
           

            screenPosition = Input.mousePosition;
            child.SetActive(true);


            child.GetComponent<RectTransform>().position = screenPosition;
            // Checks the instance, but the call goes through the static delegate that
            // PlayerMoveMgr2 assigns in its Awake.
            if (PlayerMoveMgr2.instance != null)
            {
                PlayerMoveMgr2.moveStart();
            }
            if (MoveCtrl.instance != null)
            {
                MoveCtrl.moveStart();

            }

        }
    }


    public virtual void OnUpLister(GameObject go)
    {
        _drag = false;
        rTrans.localPosition = Origin;
        // Here the delegate itself is tested for null rather than the instance.
        if (PlayerMoveMgr2.moveEnd != null)
        {
            PlayerMoveMgr2.moveEnd();

        }

        if (MoveCtrl.instance != null)
        {
            MoveCtrl.moveEnd();
        }
        child.SetActive(false);
    }



}
