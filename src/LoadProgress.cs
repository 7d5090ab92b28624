/*
 * Hides a loading indicator on start and shows it one second after ShowLoadProgress is called.
 */
using System.Collections;
using UnityEngine;

public class LoadProgress : MonoBehaviour
{
    [SerializeField] private GameObject _loadProgress;

    private void Start()
    {
        _loadProgress.SetActive(false);
    }

    public void ShowLoadProgress()
    {
        // Each call starts its own delay; repeat calls only set the object active again.
        StartCoroutine(ShowLoadProgressCoroutine());
    }

    private IEnumerator ShowLoadProgressCoroutine()
    {
        yield return new WaitForSeconds(1.0f);

        _loadProgress.SetActive(true);
    }
}
