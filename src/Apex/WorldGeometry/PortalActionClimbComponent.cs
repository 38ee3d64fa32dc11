/*
 * Moves a unit up or down a ladder as a portal action. It drives the unit with Transform.Translate
 * and Animator bools instead of physics. Execute hands a Climber to the default load balancer.
 * Each ExecuteUpdate call then runs every active phase flag in a fixed order, and phases switch
 * each other on, so a flag set early in a call is acted on later in the same call. Going up runs
 * the approach, the ladder climb, the ClimbUpFinish step and a forward shuffle. Going down runs
 * the back move, the PrepareToClimbDown and ClimbDownStart steps, then the descent. The completion
 * callback fires only once the last phase sets AnimDone.
 */
using System;

using Apex.LoadBalancing;
using Apex.PathFinding.MoveCost;
using Apex.Steering;

using UnityEngine;

namespace Apex.WorldGeometry {
    /// <summary>
    /// A climb portal action.
    /// </summary>
    [AddComponentMenu("Apex/Navigation/Portals/Action Climb")]
    public class PortalActionClimbComponent : MonoBehaviour, IPortalAction
    {
        
        /// <summary>
        /// Schedules the climb rather than performing it, and passes the callback on to be invoked
        /// when the climb ends. The Climber's constructor already sets the unit's rotation and
        /// physics state before the first update.
        /// </summary>
        public void Execute(Transform unit, PortalCell from, IPositioned to, Action callWhenComplete)
        {

            Debug.Log("!");

            Climber climber = new Climber(this, unit, from, to, callWhenComplete);

            LoadBalancer.defaultBalancer.Add(climber, 0f);
        }

        /// <summary>
        /// Climbing adds no cost to a path that uses this portal.
        /// </summary>
        public int GetActionCost(IPositioned from, IPositioned to, IMoveCost costProvider)
        {
            return 0;
        }

        /// <summary>
        /// Works as a state machine of phase flags and counters. The counters count update calls,
        /// not time, so the distance a phase covers varies with frame rate through Time.deltaTime.
        /// </summary>
        private class Climber : ILoadBalanced
        {

            Transform myTransform;
            Animator anim;

            float ladderHeight;
            bool isClimbing;
            bool isClimbingDown;
            Transform ladderBlock;
            Transform ladderBlockParent;

            RaycastHit hit;
            Vector3 higherOrigin;
            float rayDist;
            bool isRotated;

            Transform czujkaTop;
            Transform czujkaBottom;

            public LockerCube LockerCube;
            LadderControllerScript ladderController;
            Action _callBack;

            bool AnimDone;
            bool goIdle;
            bool moveForrward;
            bool approachLeadder;
            bool moveBack;
            bool zacznijSchodzic;
            bool prepareToClimbDown;

            /// <summary>
            /// Each of these ends its phase at a fixed count of updates rather than at a distance.
            /// </summary>
            int approachLeadderINT;
            int moveForrwardINT;
            int moveBackINT;

            float goIdleStart;
            float startClimbingOne;
            float startClimbingTwo;

            PortalActionClimbComponent owner;
            Transform currentUnit;
            Vector3 toPosition;

            /// <summary>
            /// Makes the downward snap in the zacznijSchodzic phase happen once, even though the
            /// animator can stay in PrepareToClimbDown for many updates.
            /// </summary>
            bool alreadyTranslated;
            int count;

            int isInUseTableSlot;


            public Climber(PortalActionClimbComponent issuer, Transform unit, PortalCell from, IPositioned to, Action callWhenComplete) {

                toPosition = to.position;
                currentUnit = unit;
                // This is cleared only in the AnimDone step, so it stays set for the whole climb.
                PublicStatics.someoneIsPortalling = true;

                unit.GetComponent<AudioSource>().Stop();

                owner = issuer;
                _callBack = callWhenComplete;
                rayDist = 1.2f;
                isClimbing = false;
                goIdle = false;
                moveForrward = false;
                approachLeadder = false;
                moveBack = false;
                zacznijSchodzic = false;
                prepareToClimbDown = false;

                approachLeadderINT = 0;
                moveForrwardINT = 0;
                moveBackINT = 0;

                goIdleStart = 0f;
                startClimbingOne = 0f;
                startClimbingTwo = 0f;

                anim = unit.GetComponent<Animator>();
                myTransform = unit;
                // With gravity off and the body kinematic, Translate alone positions the unit; the
                // AnimDone step turns isKinematic back off.
                myTransform.GetComponent<Rigidbody>().useGravity = false;
                myTransform.GetComponent<Rigidbody>().isKinematic = true;
                // detect if climbing on ladder or down from it

                if (from.position.y < to.position.y) {
                    isClimbing = true;
                    isClimbingDown = false;
                    // Going up, occupiedBlock becomes whatever the ray first hits when cast upward
                    // from one unit below czujkaBottom. If nothing is hit, it keeps its previous
                    // value.
                    ladderBlock = issuer.transform.FindChild("czujkaBottom");

                    RaycastHit blockHit;
                    if (Physics.Raycast(new Ray(ladderBlock.position+new Vector3(0f,-1f,0f), Vector3.up), out blockHit, Mathf.Infinity)) {
                        unit.gameObject.GetComponent<PlayerControllerScript>().occupiedBlock = blockHit.transform.GetInstanceID();
                    }

                } else {
                    isClimbing = false;
                    ladderBlock = issuer.transform.FindChild("czujkaTop");
                    // Going down, occupiedBlock becomes czujkaTop's parent.
                    unit.gameObject.GetComponent<PlayerControllerScript>().occupiedBlock = ladderBlock.parent.transform.GetInstanceID();
                }

                ladderBlockParent = issuer.transform;
                ladderController = issuer.GetComponent<LadderControllerScript>();
                // Sets the top of the climb. For example, a builder Height of 5 gives 3.8, and
                // ClimbLadder then stops at a world y of 3.0.
                ladderHeight = ladderController.LadderBuilder.Height-1.2f;

                if(isClimbing == true ) {

                    AnimDone = false;
                    isClimbing = true;
                    if(LockerCube != null) {
                        LockerCube.Lock();
                    }
                        

                        // isClimbing is already true, so the approach moves and the upward climb
                        // run in the same updates.
                        approachLeadder = true;
                        approachLeadderINT = 0;
                        myTransform.rotation = Quaternion.LookRotation(ladderBlock.right, Vector3.up);
                        
                } else {

                    if(LockerCube != null) {
                        LockerCube.Lock();
                    }

                    // Going down also locks the LockerCube on the portal's own object, whose
                    // result is used without a null check, so that object must carry the
                    // component.
                    ladderBlockParent.gameObject.GetComponent<LockerCube>().Lock();

                    moveBack = true;
                    moveBackINT = 0;
                        
                    myTransform.rotation = Quaternion.LookRotation(ladderBlockParent.right, Vector3.up);
                    
                }
                
                // repeat stays true until the AnimDone step, so the balancer keeps calling
                // ExecuteUpdate.
                repeat = true;
            }

            public bool repeat
            {
                get;
                private set;
            }

            public float? ExecuteUpdate(float deltaTime, float nextInterval) {




                //przesun postac na drabine/z powrotem na barierke
                if(approachLeadder == true) {
                    approachLeadderINT++;
                    // The approach makes 13 moves at 1.1 × Time.deltaTime; at 60 fps that is about
                    // 0.24 units, along -right, or along -forward when isRotated.
                    if ( approachLeadderINT <= 13) {
                        if(isRotated == false) {
                            myTransform.Translate((-myTransform.right)*1.1f*Time.deltaTime);
                        }
                        else {
                            myTransform.Translate((-myTransform.forward)*1.1f*Time.deltaTime);
                        }

                    } else {
                        approachLeadder = false;
                    }
                }

                //przesun postac na ladder/z ladder
                if(moveForrward == true) {
                    moveForrwardINT++;
                    // The forward shuffle makes 60 moves at 0.5 × Time.deltaTime (0.4 when
                    // isRotated), about 0.5 units at 60 fps. ClimbLadder starts it when the top is
                    // reached.
                    if(moveForrwardINT <= 60) {

                        if(isRotated == false) {
                            myTransform.Translate((-myTransform.right)*0.5f*Time.deltaTime);
                        }
                        else {
                            myTransform.Translate((-myTransform.forward)*0.4f*Time.deltaTime);
                        }

                    } else {
                        moveForrward = false;
                    }
                }

                //przesun postac za barierke/w dol drabiny
                if(moveBack == true) {

                    // This is re-set on every back-move update, so the block below raises the
                    // animator bool again each time until the back move ends.
                    prepareToClimbDown = true;

                    moveBackINT++;
                    // The back move makes 19 moves (counts 1 to 19). At count 13 it starts the
                    // zacznijSchodzic phase while it keeps moving, and count 20 ends it.
                    if ( moveBackINT < 20) {
                        if (isRotated == false) {
                            myTransform.Translate(myTransform.right*2f*Time.deltaTime);
                        } else {
                            myTransform.Translate(myTransform.forward*3f*Time.deltaTime);
                        }

                        if( moveBackINT == 13) {
                            zacznijSchodzic = true;
                        }

                    } else {
                        moveBack = false;
                    }
                }

                //aktywuj idle po zakonczeniu wejscia na barierke
                if(goIdle == true) {
                        // Waits until the state is past half its length minus 0.1. For a state of
                        // length 2 s, that means a normalizedTime of 0.9.
                        if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= (anim.GetCurrentAnimatorStateInfo(0).length/2)-0.1f) {

                            if(anim.GetCurrentAnimatorStateInfo(0).IsName("ClimbUpFinish")) {
                                anim.SetBool("EndClimbing", false);
                                anim.SetBool("isClimbing", false);
                                // (0, 165, 75) × 0.01 × 1.2 gives a local-space snap of (0, 1.98,
                                // 0.9).
                                myTransform.Translate((new Vector3(0f, 165f, 75f))*0.01f * 1.2f);
                                // AnimDone finishes the action further down in this same call.
                                AnimDone = true;
                                goIdle = false;
                                goIdleStart = 0f;
                            }
                        }
                }
                
                //aktywowanie animacji zejscia z stanu Idle
                if(prepareToClimbDown == true) {
                    anim.SetBool("prepareToClimbDown", true);
                    prepareToClimbDown = false;
                }

                //zacznij schodzic + attach gracza do barierki
                if(zacznijSchodzic == true ) {

                    AnimatorStateInfo currentAnimationState;
                    int idleAnimationHash;
                    int climbDownStartAnimationHash;

                    idleAnimationHash = Animator.StringToHash("Base Layer.Idle");
                    climbDownStartAnimationHash = Animator.StringToHash("Base Layer.PrepareToClimbDown");
                    currentAnimationState = anim.GetCurrentAnimatorStateInfo(0);

                    // Once the animator reaches PrepareToClimbDown, the prepare bool is swapped
                    // for startClimbingDown.
                    if(currentAnimationState.nameHash == climbDownStartAnimationHash) {
                        anim.SetBool("prepareToClimbDown", false);
                        anim.SetBool("startClimbingDown", true);
                        prepareToClimbDown = false;
                    }

                        // This reverses the snap made after climbing up, (0, -1.98, -0.9). It is
                        // applied once, and only after the transition into the state has finished.
                        if(currentAnimationState.nameHash == climbDownStartAnimationHash && !anim.IsInTransition(0) && alreadyTranslated == false) {
                            myTransform.Translate((new Vector3(0f, -165f, -75f))*0.01f*1.2f);
                            alreadyTranslated = true;
                        }

                    // Unlike the climb-up check, this uses half the state length with no 0.1
                    // margin. It acts only in ClimbDownStart, where it hands over to the descent
                    // phase.
                    if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= (anim.GetCurrentAnimatorStateInfo(0).length/2)) {

                        if(anim.GetCurrentAnimatorStateInfo(0).IsName("ClimbDownStart")) {
                            anim.SetBool("prepareToClimbDown", false);
                            anim.SetBool("isClimbingDown", true);
                            prepareToClimbDown = false;
                            isClimbingDown = true;
                            startClimbingOne = 0f;
                            startClimbingTwo = 0f;
                            zacznijSchodzic = false;
                        }
                    }
                }

                //schodzenie/wchodzenie po ladderze
                if (isClimbing) {

                    anim.SetBool("isClimbing", true);
                    // The animator's isClimbing bool is set again on every update while climbing.
                    ClimbLadder(ladderHeight);
                } else if (isClimbingDown) {
                    // The descent ends 0.45 above the portal object's y.
                    ClimbLadderDown(ladderBlockParent.position.y);
                }

                //koniec i czyszczenie zmiennych
                if (AnimDone == true)
                {
                    // The order matters: the static flag is released and repeat is cleared before
                    // the callback runs, so the balancer stops scheduling this climber.
                    myTransform.GetComponent<Rigidbody>().isKinematic = false;
                    PublicStatics.someoneIsPortalling = false;
                    repeat = false;
                    _callBack.Invoke();
                }

                return 0f;
            }

            /// <summary>
            /// Moves the unit up at 1.5 units per second until its world y reaches height - 0.8.
            /// Then it starts the finish animation, the goIdle wait and the forward shuffle; the
            /// check keeps a shuffle that is already running from restarting its count.
            /// </summary>
            void ClimbLadder(float height) {

                if (myTransform.position.y < (height - 0.8f)) {
                    myTransform.Translate(Vector3.up * Time.deltaTime * 1.5f);
                } else {
                    isClimbing = false;
                    anim.SetBool("EndClimbing", true);
                    goIdle = true;

                    if (moveForrward == false) {
                        moveForrward = true;
                        moveForrwardINT = 0;
                    }
                }
            }

            /// <summary>
            /// Moves the unit down at 1.5 units per second until its y falls to height + 0.45; for
            /// example, a portal object at y 0 stops it at 0.45. It then clears the descent bools
            /// and sets AnimDone, which ends the action in the same update.
            /// </summary>
            void ClimbLadderDown(float height) {

                if (myTransform.position.y > (height+0.45f)) {
                    myTransform.Translate(-Vector3.up * Time.deltaTime * 1.5f);
                }else {
                    isClimbingDown = false;
                    anim.SetBool("startClimbingDown", false);
                    anim.SetBool("isClimbingDown", false);
                    AnimDone = true;
                }
            }
        }
    }
}
