/*
 * Offers two public methods that tween the object with DOTween to the fixed _position over
 * _duration seconds, for a Transform or, if flagged, a RectTransform.
 */
using DG.Tweening;
using UnityEngine;

public class DoMove : MonoBehaviour
{
    [SerializeField] private Vector3 _position;
    [SerializeField] private float _duration;
    [SerializeField] private bool _isRectTransform;

    private RectTransform _rectTransform;

    private void Start()
    {
        if (_isRectTransform)
        {
            // Left null when the flag is off, which makes RectTransformDoMove do nothing.
            _rectTransform = GetComponent<RectTransform>();
        }
    }

    public void TransformDoMove()
    {
        transform.DOMove(_position, _duration);
    }

    public void RectTransformDoMove()
    {
        if (_rectTransform != null)
        {
            // DOMove targets world position, so _position is in world units here too.
            _rectTransform.DOMove(_position, _duration);
        }
    }
}
