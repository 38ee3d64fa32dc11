/*
 * Handles a vertical portal by waiting in coroutines for the player to rise or fall to the target
 * height, then switching which floor objects are active. Awake caches the Player-tagged rigidbody
 * and the APEXfloor-tagged objects present at that moment. Execute reports completion at once and
 * starts GoUp or GoDown. Neither coroutine moves the unit; each polls its height every frame, then
 * turns gravity on, refreshes the floors and stops steering.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Apex.LoadBalancing;
using Apex.PathFinding.MoveCost;
using Apex.Steering;

using UnityEngine;

namespace Apex.WorldGeometry {
    /// <summary>
    /// A gravity switch portal action.
    /// </summary>
    [AddComponentMenu("Apex/Navigation/Portals/Action Gravity Switch")]
    public class PortalGravitySwitch : MonoBehaviour, IPortalAction
    {
        Rigidbody playerBody;
        Transform myTransform;
        GameObject[] floor;
        SteerableUnitComponent steer;

        private void Awake() {
            // A Player-tagged object with a Rigidbody must exist when this component wakes.
            playerBody = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();
            floor = GameObject.FindGameObjectsWithTag("APEXfloor");
            myTransform = playerBody.gameObject.transform;
            steer = myTransform.gameObject.GetComponent<SteerableUnitComponent>();    
        }

        
        public void Execute(Transform unit, PortalCell from, IPositioned to, Action callWhenComplete) {

            
            Debug.Log("from = " + from.position.y + ", to = " + to.position.y);

            if (from.position.y < to.position.y) {

                // Up versus down is decided from the portal cells' y, not from the unit's own
                // position.
                StartCoroutine(GoUp(unit, to));
            }
            else {
                StartCoroutine(GoDown(unit, to));
            }

            callWhenComplete.Invoke();
        }
        
        /// <summary>
        /// Uses the cached player transform, not the unit given to Execute. With the player at y
        /// 3.0, a floor at 3.5 stays active and one at 4.0 is deactivated. Floors already in the
        /// right state are left alone. Floors whose name starts with "I" get their obstacle scripts
        /// enabled after activation and disabled before deactivation.
        /// </summary>
        private void ActivateCurrentApexGrid() {
            foreach (var floorObject in floor) {
                // Only floors within one unit of the player's height stay active, compared against
                // each floor's world y.
                if (Mathf.Abs(floorObject.transform.position.y - myTransform.position.y) < 1) {
                    if(floorObject.activeSelf == false) {
                        floorObject.SetActive(true);
                        if(floorObject.name.Substring(0,1) == "I") {
                            floorObject.GetComponent<EnableChildObstacles>().EnableScripts();
                        }
                    }
                }
                else {
                    if(floorObject.activeSelf == true) {
                        if(floorObject.name.Substring(0,1) == "I") {
                            floorObject.GetComponent<EnableChildObstacles>().DisableScripts();
                        }
                        floorObject.SetActive(false);
                    }
                }
            }
        }

        private IEnumerator Go(Transform unit, IPositioned to) {
            yield return new WaitForSeconds(0);
            ActivateCurrentApexGrid();
            
            steer.Stop();
        }

        private IEnumerator GoUp(Transform unit, IPositioned to) {
            // Only the way up turns gravity off first.
            playerBody.useGravity = false;
            int i = 0;
            // The wait is capped at 300 frames; the last one finishes the rise even if the height
            // is never reached, so gravity comes back on and the grid is switched.
            while (i < 300) {

                yield return 0;
                // Rising finishes once the unit's y is more than 0.8 above the target.
                if (unit.position.y > to.position.y + 0.8f || i == 299) {
                    ActivateCurrentApexGrid();
                    playerBody.useGravity = true;
                    Debug.Log("finished up");
                    steer.Stop();
                    break;
                }
                else {
                    Debug.Log("in loop up");
                    i++;
                }
            }
        }

        /// <summary>
        /// Leaves gravity as it is until the unit falls below the target y + 0.8; a target of 2
        /// gives 2.8. If that does not happen within 300 frames, the loop ends with no floor
        /// switch, no gravity change and no stop.
        /// </summary>
        private IEnumerator GoDown(Transform unit, IPositioned to) {
            int i = 0;
            while (i < 300) {

                yield return 0;
                if (unit.position.y < to.position.y + 0.8f) {
                    ActivateCurrentApexGrid();
                    playerBody.useGravity = true;
                    Debug.Log("finished down");
                    steer.Stop();
                    break;
                }
                else {
                    Debug.Log("in loop down");
                    i++;
                }
            }

        }

        /// <summary>
        /// A gravity switch adds no cost to a path that uses this portal.
        /// </summary>
        public int GetActionCost(IPositioned from, IPositioned to, IMoveCost costProvider) {
            return 0;
        }

    }
}
