/*
 * Slides a panel one canvas reference width sideways per page change, with input blocked during
 * the slide. Start reads that width from the CanvasScaler two levels up. Each ChangePage reverses
 * the direction and runs a coroutine that steps Move every frame until it snaps to the target,
 * then re-enables events and fires the optional finished callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Libs;

namespace ElnoDex {

public class StageIconPanel : MonoBehaviour  {

    const float moveDelta = 150;
    const float minDelta = 10;

    private RectTransform _rectTransform;
    private Vector2 _direction = Vector2.right;
    private float _distance;
    private Vector2 _targetPos;
    
    private Option<Action> _finishedEvent = Option.empty<Action>();

    public void Start() {
        _distance = transform.parent.parent.GetComponent<CanvasScaler>().referenceResolution.x;
        _rectTransform = GetComponent<RectTransform>();
    }

    public void ChangePage() {
        // Direction alternates, so the first call moves left and the next moves back right.
        _direction = new Vector2(_direction.x * -1, _direction.y * -1);
        StartCoroutine(RunEffect());
    }

    IEnumerator RunEffect() {
        PrepareEffect();
        while (!Move()) {
            yield return null;
        }
        EffectFinished();
    }

    void PrepareEffect() {
        //ボタンのブロック
        EventSystemManager.GetInstance().isEventSystemEnabled = false;

        _targetPos = new Vector2(
            _rectTransform.localPosition.x + _direction.x * _distance,
            _rectTransform.localPosition.y + _direction.y * _distance);
    }
    
    void EffectFinished() {
        EventSystemManager.GetInstance().isEventSystemEnabled = true;
        _finishedEvent.forEach(e => e());
    }

    bool Move() {
        Vector2 vec = _targetPos - new Vector2(_rectTransform.localPosition.x, _rectTransform.localPosition.y);
            
        float dist = vec.magnitude;
        // Snaps to the target when almost there, or when the remaining vector no longer points
        // exactly along _direction, as after passing it.
        if (dist < minDelta * Time.deltaTime || _direction != vec.normalized) {
            _rectTransform.localPosition = _targetPos;
            return true;
        }

        // Speed is 15% of the remaining distance, clamped to 10 to 150 units per second; e.g. 800
        // remaining gives 120 and 2000 gives 150.
        float delta = Mathf.Min(moveDelta, Mathf.Max(dist * 0.15f, minDelta)) * Time.deltaTime;
        Vector2 pos = _direction * delta;
        _rectTransform.Translate(new Vector3(pos.x, pos.y, 0));

        return false;
    }

    public void SetEffectFinishedEvent(Action action) {
        _finishedEvent = Option.some(action); 
    }

}

}
