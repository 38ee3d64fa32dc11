/*
 * Handles timing, sound and locks while a unit takes stairs through a portal. Execute schedules a
 * StairsClimber on the default load balancer. The climber's updates run three steps in order.
 * First it starts, playing the unit's audio and disabling the stairs BoxCollider. Next it waits
 * for a time derived from the StairManager's dist. Finally it makes the rigidbody non-kinematic,
 * stops the audio, frees the swipeBox it marked at construction and re-enables the collider.
 */
using System;

using Apex.LoadBalancing;
using Apex.PathFinding.MoveCost;
using Apex.Steering;

using UnityEngine;
using UnityEngine.UI;

namespace Apex.WorldGeometry {
    /// <summary>
    /// A stairs portal action.
    /// </summary>
    [AddComponentMenu("Apex/Navigation/Portals/Action Climb")]
    public class PortalActionStairsComponent : MonoBehaviour, IPortalAction
    {
        
        public void Execute(Transform unit, PortalCell from, IPositioned to, Action callWhenComplete)
        {
            StairsClimber stairsClimber = new StairsClimber(this, unit, from, to, callWhenComplete);

            LoadBalancer.defaultBalancer.Add(stairsClimber, 0f);

            // Completion is reported at once, so the unit walks the stairs on its path while the
            // climber times the steps, the locks and the stairs collider.
            callWhenComplete.Invoke();
        }

        /// <summary>
        /// Stairs add no cost to a path that uses this portal.
        /// </summary>
        public int GetActionCost(IPositioned from, IPositioned to, IMoveCost costProvider)
        {
            return 0;
        }

        /// <summary>
        /// Its constructor records direction and references only; all side effects except the
        /// swipeBox lock happen in the updates.
        /// </summary>
        private class StairsClimber : ILoadBalanced
        {
            Transform myTransform;
            Animator anim;

            Transform stairsBlock;
            Transform ladderBlockParent;

            float stairLength;
            bool isClimbing;
            
            /// <summary>
            /// didStart and StairsFinished split the updates into the start, wait and finish steps.
            /// </summary>
            bool didStart;

            SteerableUnitComponent steer;
            
            bool isRotated;

            bool StairsFinished;

            GameObject[] floor;

            Transform czujkaTop;
            Transform czujkaBottom;
            AudioSource aud;
            float timer;
            Action _callBack;
            
            swipeBox SBxUp;
            swipeBox SBxDown;
            Collider stairsCollider;
            

            public StairsClimber(PortalActionStairsComponent issuer, Transform unit, PortalCell from, IPositioned to, Action callWhenComplete)
            {

                myTransform = unit;
                _callBack = callWhenComplete;
                // Reads the BoxCollider on the portal's own object; StartWalking and the finish
                // step use it without a null check.
                stairsCollider = issuer.gameObject.GetComponent<BoxCollider>();

                timer = 0f;
                didStart = false;

                floor = GameObject.FindGameObjectsWithTag("APEXfloor");
                
                isClimbing = false;
                StairsFinished = false;

                anim = unit.GetComponent<Animator>();
                steer = unit.GetComponent<SteerableUnitComponent>();
                aud = unit.GetComponent<AudioSource>();
                

                stairsBlock = issuer.gameObject.GetComponent<Transform>();

                // All five values come from the StairManager on this object or a parent. dist sets
                // the length of the wait in ClimbStairs.
                stairLength = issuer.GetComponentInParent<StairManager>().dist;
                czujkaTop = issuer.GetComponentInParent<StairManager>().czujkaTop;
                czujkaBottom = issuer.GetComponentInParent<StairManager>().czujkaBottom;
                SBxUp = issuer.GetComponentInParent<StairManager>().SBxUp;

                SBxDown = issuer.GetComponentInParent<StairManager>().SBxDown;

                // Direction decides which swipeBox is marked unMovable. The finish step clears the
                // same one, chosen again from isClimbing.
                if(from.position.y < to.position.y) {
                    isClimbing = true;
                    SBxUp.unMovable = true;
                }
                else {
                    isClimbing = false;
                    SBxDown.unMovable = true;
                }

                repeat = true;
            }

            public bool repeat
            {
                get;
                private set;
            }

            public float? ExecuteUpdate(float deltaTime, float nextInterval) {
                // The first update only starts. Timing begins on the next update, and the finish
                // step runs one update after the wait ends, so every climb spans at least three
                // updates.
                if(didStart == false) {
                    Debug.Log("start");
                    StartWalking();
                }
                else if(StairsFinished == false) {
                    Debug.Log("climbing");
                    ClimbStairs(stairLength, deltaTime);
                    
                
                } else if(StairsFinished == true ) {
                    Debug.Log("finish");
                    if (isClimbing) {
                        SBxUp.unMovable = false;
                    }
                    else {
                        SBxDown.unMovable = false;
                    }
                    stairsCollider.enabled = true;

                    repeat = false;
                }

                return 0f;
            }

            void StartWalking() {
                timer = 0f;
                didStart = true;

                aud.Play();
                stairsCollider.enabled = false;



            }


            /// <summary>
            /// Adds up the balancer's deltaTime. For example, a dist of 5 gives a wait of 4 s.
            /// </summary>
            void ClimbStairs(float distance, float deltaTime) {

                timer += deltaTime;
                if(timer < distance*0.8f) {
                    return;
                }
                else {
                        // This class never makes the body kinematic itself; it only turns
                        // isKinematic off here.
                        myTransform.GetComponent<Rigidbody>().isKinematic = false;
                        timer = 0f;
                        aud.Stop();
                        StairsFinished = true;
                }

                
            }

        }

    }
}
