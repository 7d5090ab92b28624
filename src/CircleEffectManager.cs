/*
 * Listens to Buff's circle-effect event and spawns a one-shot circle sprite with the given color
 * at the given position.
 */
using UnityEngine;

public class CircleEffectManager : MonoBehaviour
{
    [SerializeField] private GameObject _circleEffectPrefab;

    private void OnEnable()
    {
        Buff.OnCircleEffectInstantiate += InstantiateCircleEffect;
    }
    private void OnDisable()
    {
        Buff.OnCircleEffectInstantiate -= InstantiateCircleEffect;
    }

    private void InstantiateCircleEffect(Color color, Vector3 position)
    {
        // Color and position are written onto the prefab before Instantiate, so the new copy
        // starts with them.
        _circleEffectPrefab.GetComponent<SpriteRenderer>().color = color;
        _circleEffectPrefab.transform.position = position;
        Instantiate(_circleEffectPrefab);
    }
}
