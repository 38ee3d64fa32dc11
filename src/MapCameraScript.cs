/*
 * Scrolls a map camera by scrubbing one animation clip, with vertical drags setting a speed that
 * LateUpdate eases the clip's playback speed toward. Start positions the player marker and jumps
 * the clip to the time set for the level group holding the next level. A coroutine samples the
 * pointer about 30 times a second to turn drags into speed. LateUpdate handles press and release,
 * decays speed when idle, clamps clip time and reverses speed at either end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapCameraScript : MonoBehaviour
{
    [System.Serializable]
    class CameraPoints
    {
        [Range(0, 20)]
        public float animationPointTime;

        [Range(0, 32)]
        public int fromLevel, toLevel;
    }

    [SerializeField] [Tooltip("Animacja musi miec Wrap Mode ustawiony na Clamp Forever")]
    private Animation _animation;

    [SerializeField]
    CameraPoints[] camPositionBetweenLevelGroups;

    [SerializeField][Tooltip("Dostosowanie predkosci podczas maziania palcem.")]
    private float _slideMultiplier = 0.5f;
    [SerializeField]
    private float _slowMultiplier = 2f;
    [SerializeField]
    private float _slideMinDistance = 5f;

    [SerializeField][Range(0f, -1f)]
    private float _pingPongForceMultiplier = -0.5f;
    
    [SerializeField]
    private string _animationName = "map_camera_animation2";
    [SerializeField]
    private float _maxSpeed = 10f;

    [SerializeField]
    MapMenuController mapMenu;

    private bool _isSliding = false;

    private float _currentSpeed = 0f;
    private float _touchY = 0f;
    private float _lastTouchY = 0f;

    private float _lastTime = 0f;

    private bool _clicked = false;

    private void Start()
    {
        _animation[_animationName].speed = 0.1f;

        if (PublicStatics.lastPlayedLvl == 0) PublicStatics.lastPlayedLvl = PlayerPrefs.GetInt("LastPlayLevel");

        mapMenu.PositionPlayer(PublicStatics.lastPlayedLvl);
        for (int i = 0; i < camPositionBetweenLevelGroups.Length; i++)
        {
            // The next level is lastPlayedLvl + 1, and the last matching group wins; last played 4
            // with a group from 5 to 8 takes that group's animationPointTime.
            if (PublicStatics.lastPlayedLvl + 1 >= camPositionBetweenLevelGroups[i].fromLevel
            && PublicStatics.lastPlayedLvl + 1 <= camPositionBetweenLevelGroups[i].toLevel)
                _animation[_animationName].time = camPositionBetweenLevelGroups[i].animationPointTime;
        }

        StartCoroutine(InputCoroutine());
    }

    IEnumerator InputCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.033333335f);

            if (_clicked && Input.GetMouseButton(0))
            {
                _lastTouchY = Input.mousePosition.y;

                // A drag begins only after the pointer moves more than _slideMinDistance from the
                // press point; from then on every sample updates speed.
                if (_isSliding || Mathf.Abs(_touchY - _lastTouchY) > _slideMinDistance)
                {
                    _isSliding = true;
                    // Moving the pointer down 30 pixels with multiplier 0.5 gives 15, clamped to
                    // 10 by the default _maxSpeed.
                    _currentSpeed = Mathf.Clamp((_touchY - _lastTouchY) * _slideMultiplier, -_maxSpeed, _maxSpeed);

                    if (_touchY - _lastTouchY != 0 || _currentSpeed > _maxSpeed * 0.5f)
                        _touchY = _lastTouchY;
                }
            }
        }
    }

    private void LateUpdate()
    {
        // A press on UI starts no drag; a release anywhere ends one.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            _lastTouchY = _touchY = Input.mousePosition.y;
            _clicked = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _clicked = false;
            _isSliding = false;
        }

        if (!_isSliding)
        {
            if (_currentSpeed > 0f)
            {
                // When idle, speed moves toward zero by the square root of _slowMultiplier per
                // second without crossing it; 2 gives about 1.41.
                _currentSpeed = Mathf.Clamp(_currentSpeed - Time.deltaTime * Mathf.Sqrt(_slowMultiplier), 0, _maxSpeed);
            }
            else
            {
                _currentSpeed = Mathf.Clamp(_currentSpeed + Time.deltaTime * Mathf.Sqrt(_slowMultiplier), -_maxSpeed, 0);
            }
        }

        _animation[_animationName].time = Mathf.Clamp(_animation[_animationName].time, 0, _animation[_animationName].length);
        // At either clamped end, the negative multiplier sends the clip back at reduced speed, so
        // 4 becomes -2 with the default.
        if (!_isSliding && (_animation[_animationName].time == 0 || _animation[_animationName].time == _animation[_animationName].length))
            _currentSpeed *= _pingPongForceMultiplier;

        // Easing by 20 times deltaTime per frame smooths sudden jumps in drag speed.
        _animation[_animationName].speed = Mathf.Clamp(Mathf.Lerp(_animation[_animationName].speed, _currentSpeed, Time.deltaTime * 20f), -_maxSpeed, _maxSpeed);
    }
}
