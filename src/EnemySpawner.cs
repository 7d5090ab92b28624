/*
 * Runs endless spawn loops while active: regular enemies always, bosses and buffs when their flags
 * are set. Each loop is a coroutine that waits its delay, spawns one object and then starts itself
 * again. Enemy and boss picks avoid repeating the previous prefab, and enemy positions avoid
 * repeating the previous coordinate, using the stored last indices. Each boss spawn shortens the
 * enemy delay down to a floor and announces it through OnMoreEnemies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private bool _isHorizontal;
    [SerializeField] private bool _isVertical;
    [SerializeField] private bool _spawnBosses;
    [SerializeField] private bool _spawnBuffs;

    [SerializeField] private float _enemySpawnDelay;
    [SerializeField] private float _bossSpawnDelay;
    [SerializeField] private float _buffsSpawnDelay;

    [SerializeField] private List<GameObject> _enemyList;
    [SerializeField] private List<GameObject> _bossList;
    [SerializeField] private List<GameObject> _buffsList;

    [Header("Spawn coordinates")]
    [SerializeField] private List<float> _spawnCoordinatesXList;
    [SerializeField] private List<float> _spawnCoordinatesYList;

    /// <summary>
    /// Stored as floats but only ever hold list indices; compared with freshly drawn ints to block
    /// immediate repeats.
    /// </summary>
    private float _lastEnemyIndex;
    private float _lastBossIndex;
    private float _lastCoordinateXIndex;
    private float _lastCoordinateYIndex;

    public static event Action<string> OnMoreEnemies;

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(EnemySpawnCoroutine());

        if (_spawnBosses)
        {
            StartCoroutine(BossSpawnCoroutine());
        }
        if (_spawnBuffs)
        {
            StartCoroutine(BuffsSpawnCoroutine());
        }
    }

    private IEnumerator BuffsSpawnCoroutine()
    {

        yield return new WaitForSeconds(_buffsSpawnDelay);

        // Buffs draw only from the X list; the Y list plays no part here.
        int randomBuffIndex = UnityEngine.Random.Range(0, _buffsList.Count);
        float randomSpawnCoordinate = _spawnCoordinatesXList[UnityEngine.Random.Range(0, _spawnCoordinatesXList.Count)];

        GameObject buff = Instantiate(_buffsList[randomBuffIndex]);

        // The buff falls half a unit nearer the middle than the chosen spawn x coordinate; a
        // coordinate of 0 leaves the buff at its prefab position.
        if (randomSpawnCoordinate > 0)
        {
            // Spawned at y 8, above the visible area, so the buff falls into view.
            buff.transform.position = new Vector2(randomSpawnCoordinate - 0.5f, 8);
        }
        else if (randomSpawnCoordinate < 0)
        {
            buff.transform.position = new Vector2(randomSpawnCoordinate + 0.5f, 8);
        }

        StartCoroutine(BuffsSpawnCoroutine());
    }

    private IEnumerator BossSpawnCoroutine()
    {
        yield return new WaitForSeconds(_bossSpawnDelay);

        int index = UnityEngine.Random.Range(0, _bossList.Count);
        // A single-entry list skips the loop, since repeating is then the only option.
        while (_bossList.Count > 1 && _lastBossIndex == index)
        {
            index = UnityEngine.Random.Range(0, _bossList.Count);
        }

        GameObject boss = Instantiate(_bossList[index]);
        // Bosses always enter at the top centre.
        boss.transform.position = new Vector2(0, 8);
        _lastBossIndex = index;

        // Each boss trims 0.1 s from the enemy delay while it is above 2.5 s; from 3.0, about five
        // boss spawns bring it to the floor and the message switches to the maximum notice.
        if (_enemySpawnDelay > 2.5f)
        {
            _enemySpawnDelay -= 0.1f;
            OnMoreEnemies?.Invoke("//There will be more enemies after this moment...");
        }
        else
        {
            OnMoreEnemies?.Invoke("//Max count of enemies!");
        }

        StartCoroutine(BossSpawnCoroutine());
    }

    private IEnumerator EnemySpawnCoroutine()
    {
        yield return new WaitForSeconds(_enemySpawnDelay);

        int spawnXPositionIndex = 0, spawnYPositionIndex = 0;

        // Vertical mode takes x from the list and y from the first Y entry, so enemies fall from
        // the top along different columns.
        if (_isVertical)
        {
            spawnXPositionIndex = UnityEngine.Random.Range(0, _spawnCoordinatesXList.Count);
            spawnYPositionIndex = 0;
            while (_spawnCoordinatesXList.Count > 1 && _lastCoordinateXIndex == spawnXPositionIndex)
            {
                spawnXPositionIndex = UnityEngine.Random.Range(0, _spawnCoordinatesXList.Count);
            }
        }

        // Runs after the vertical block, so if both flags are set horizontal wins and x is reset
        // to the first X entry. With neither set both indices stay 0.
        if (_isHorizontal)
        {
            spawnYPositionIndex = UnityEngine.Random.Range(0, _spawnCoordinatesYList.Count);
            spawnXPositionIndex = 0;
            while (_spawnCoordinatesYList.Count > 1 && _lastCoordinateYIndex == spawnYPositionIndex)
            {
                spawnYPositionIndex = UnityEngine.Random.Range(0, _spawnCoordinatesYList.Count);
            }
        }

        int index = UnityEngine.Random.Range(0, _enemyList.Count);
        while (_enemyList.Count > 1 && _lastEnemyIndex == index)
        {
            index = UnityEngine.Random.Range(0, _enemyList.Count);
        }

        GameObject enemy = Instantiate(_enemyList[index]);
        // Both lists need at least one entry whatever mode is used, because both are indexed here.
        enemy.transform.position = new Vector2(_spawnCoordinatesXList[spawnXPositionIndex], _spawnCoordinatesYList[spawnYPositionIndex]);
        _lastEnemyIndex = index;
        _lastCoordinateXIndex = spawnXPositionIndex;
        _lastCoordinateYIndex = spawnYPositionIndex;

        StartCoroutine(EnemySpawnCoroutine());
    }
}
