/*
 * Plays the animator while a touch circles the target in the configured direction, and hides this
 * object once the animation has finished. The target's screen position is taken once in Awake as
 * the circle's centre; OnMouseDown starts a gesture and OnMouseExit ends it. While the pointer is
 * over the object, movement steps longer than a quarter of fGestureRadius are collected, and the
 * turning direction across the last three steps decides whether the animator runs this frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rotate : MonoBehaviour
{
    public bool bIsClockWise;
    public Camera camGestureTest;
    public GameObject objRotateTarget;

    private Vector3 _v3AroundCenterPoint;
    private bool _bGesturing;
    private Vector3 _v3LastStarPoint;
    private float _fSampleDisThreshold;
    private float _fTotalRotate;
    public Animator animator;
    private AnimatorStateInfo animatorInfo;//动画管理器

    public float fGestureRadius = 200.0f;
    public float fGestureRadiusFix = 10f;
    public float fRotateFactor = 500.0f;
    List<Vector3> _inputGesturePhases = new List<Vector3>();
    void Awake()
    {
        // With the default radius of 200, a step must exceed 50 px to be sampled.
        _fSampleDisThreshold = fGestureRadius / 4.0f;

        _v3AroundCenterPoint = camGestureTest.WorldToScreenPoint(objRotateTarget.transform.position);
        _fTotalRotate = 0.0f;
        animator.speed = 0;
    }
    public void Init()
    {
        gameObject.SetActive(true);
        animator.speed = 0;
    }
    //退出时关掉旋转  结束时也关掉
    public void Close()
    {
        gameObject.SetActive(false);
    }
    void Update()
    {
    }

    public void OnMouseDown()
    {
        _bGesturing = true;
        _v3LastStarPoint = Input.GetTouch(0).position ;
    }

    public void OnMouseExit()
    {
        _bGesturing = false;
    }

    public void OnMouseOver()
    {
        animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
        // normalizedTime reaches 1 at the end of one play of the current state, so the object
        // hides itself once the animation is done.
        if (animatorInfo.normalizedTime >= 1)
        {
            gameObject.SetActive(false);
        }
        animator.speed = 0;
        if (_bGesturing )
        {
            // Touches outside the ring from fGestureRadiusFix to fGestureRadius +
            // fGestureRadiusFix (10 to 210 px by default) discard the collected steps.
            if(Vector3.Distance(_v3AroundCenterPoint, Input.GetTouch(0).position) >= fGestureRadius + fGestureRadiusFix)
            {
                _inputGesturePhases.Clear();
                    
            }
            else
            {
                if (Vector3.Distance(_v3AroundCenterPoint, Input.GetTouch(0).position) <= fGestureRadiusFix)
                {
                    _inputGesturePhases.Clear();
                }
                else
                {
                    print("里面");
                    Vector3 v3SingleMove = Input.mousePosition - _v3LastStarPoint;
                    if (v3SingleMove.sqrMagnitude > _fSampleDisThreshold * _fSampleDisThreshold)
                    {
                        _inputGesturePhases.Add(v3SingleMove);
                        _v3LastStarPoint = Input.mousePosition;

                        if (_inputGesturePhases.Count > 2)
                        {
                            int iLength = _inputGesturePhases.Count;
                            // The z of a cross product gives the turn between steps in screen
                            // space: after (50,0) then (0,50), Cross(last, previous).z is −2500, a
                            // counter-clockwise turn. The steps are discarded when both turns are
                            // straight or both run against bIsClockWise; any other combination
                            // plays the animator.
                            float fCosValue = Vector3.Dot(_inputGesturePhases[iLength - 1], _inputGesturePhases[iLength - 2]);
                            Vector3 v3CrossResult_1 = Vector3.Cross(_inputGesturePhases[iLength - 1], _inputGesturePhases[iLength - 2]);
                            Vector3 v3CrossResult_2 = Vector3.Cross(_inputGesturePhases[iLength - 2], _inputGesturePhases[iLength - 3]);
                            if (v3CrossResult_1.z == 0.0f && v3CrossResult_2.z == 0.0f || (v3CrossResult_1.z > 0.0f && v3CrossResult_2.z > 0.0f && !bIsClockWise)
                                || (v3CrossResult_1.z < 0.0f && v3CrossResult_2.z < 0.0f && bIsClockWise))
                            {
                                _inputGesturePhases.Clear();
                            }
                            else
                            {
                                animator.speed = 1;
                            }
                        }

                    }
                }
            }
        }
    }



}
