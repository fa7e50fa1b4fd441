/*
 * Turns NGUI press and drag events into a four-way touch joystick. A press records which touch
 * owns the stick. Only drags from that same touch move the target knob, kept within a circle
 * around OriginPosition, and raise direction flags and their delegate lists. Releasing that touch,
 * or a new press, snaps the knob back and clears every flag through CancelMovement.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIJoyStick : MonoBehaviour {
  public Transform target;
  public bool Holding_Up;
  public bool Holding_Down;
  public bool Holding_Left;
  public bool Holding_Right;
  public List<EventDelegate> On_Holding_Up = new List<EventDelegate>();
  public List<EventDelegate> On_Holding_Down = new List<EventDelegate>();
  public List<EventDelegate> On_Holding_Left = new List<EventDelegate>();
  public List<EventDelegate> On_Holding_Right = new List<EventDelegate>();
  public float DragSpeed = 5.0f;
  public Vector2 DragDirection = Vector2.zero;
  public Vector3 OriginPosition = Vector3.zero;
  public float JoystickRange = 30.0f;
  int mTouchID;
  bool mStarted;
  bool mPressed;
  
  void OnPress (bool pressed)
  {
    // In NGUI, touch IDs -2 and -3 are the right and middle mouse buttons, so only touches and the
    // left button drive the stick.
    if (UICamera.currentTouchID == -2 || UICamera.currentTouchID == -3) return;
    float val = Time.timeScale;

    // Presses are ignored while time is slowed close to zero but not fully stopped, for example at
    // timeScale 0.005.
    if (val < 0.01f && val != 0f) return;
    if (enabled && NGUITools.GetActive(gameObject) && target != null)
    {
      if (pressed)
      {
        if (!mPressed)
        {
          mTouchID = UICamera.currentTouchID;
          mPressed = true;
          mStarted = false;
          CancelMovement();
        }
      }
      else if (mPressed && mTouchID == UICamera.currentTouchID)
      {
        mPressed = false;
        CancelMovement();
      }
    }
  }
  
  void OnDrag (Vector2 delta)
  {
    if (mPressed && mTouchID == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject) && target != null)
    {
      UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
      // Only the drag's direction is kept, so each drag event moves the knob by a fixed DragSpeed
      // step whatever the finger speed.
      Vector2 move = delta.normalized;
      DragDirection = move * DragSpeed;
      Vector2 TargetLocalPosition = new Vector2(target.localPosition.x, target.localPosition.y);
      // A step that would end farther than JoystickRange from OriginPosition is skipped entirely,
      // so the knob stays inside the circle.
      if(Vector2.Distance((TargetLocalPosition + DragDirection), OriginPosition) <= JoystickRange) {
        target.localPosition += new Vector3(DragDirection.x, DragDirection.y, 0);  
      }

      // A unit vector lies within 0.35 of an axis only within about 20 degrees of it, so diagonal
      // drags set no flag, and at most one flag is true.
      Holding_Up = Vector2.Distance(move, Vector2.up) <= 0.35f;
      Holding_Down = Vector2.Distance(move, Vector2.down) <= 0.35f;
      Holding_Left = Vector2.Distance(move, Vector2.left) <= 0.35f;
      Holding_Right = Vector2.Distance(move, Vector2.right) <= 0.35f;
      

      if(Holding_Up) {
        for (int i = 0; i < On_Holding_Up.Count; ++i) {
          On_Holding_Up[i].Execute();
        }
      }
      
      if(Holding_Down) {
        for (int i = 0; i < On_Holding_Down.Count; ++i) {
          On_Holding_Down[i].Execute();
        }
      }

      if(Holding_Left) {
        for (int i = 0; i < On_Holding_Left.Count; ++i) {
          On_Holding_Left[i].Execute();
        }
      }
            
      if(Holding_Right) {
        for (int i = 0; i < On_Holding_Right.Count; ++i) {
          On_Holding_Right[i].Execute();
        }
      }
      
    }
  }
  
  public void CancelMovement () {
    if (target != null)
      target.localPosition = OriginPosition;
    DragDirection = Vector2.zero;
    Holding_Up = false;
    Holding_Down = false;
    Holding_Left = false;
    Holding_Right = false;
  }
}
