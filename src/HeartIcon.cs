/*
 * Shows the player's health as a number, refreshed every frame, and plays a colour-change
 * animation when Player raises OnChangeHeartIconColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartIcon : MonoBehaviour
{
    [SerializeField] private Player _player;

    private Animator _heartIconAnimator;

    private Text _livesText;

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _heartIconAnimator = GetComponent<Animator>();
            _livesText = GetComponentInChildren<Text>();
        }
        catch
        {
            Debug.Log(gameObject.name + " doesn`t have some components!");
        }
    }

    // Update is called once per frame
    private void Update()
    {
        LivesToText();
    }

    private void OnEnable()
    {
        Player.OnChangeHeartIconColor += ChangeHeartIconColor;
    }

    private void OnDisable()
    {
        Player.OnChangeHeartIconColor -= ChangeHeartIconColor;
    }

    private void LivesToText()
    {
        if (_player.Health > 0)
        {
            // Negative health is shown as 0 rather than below zero.
            _livesText.text = _player.Health.ToString();
        }
        else
        {
            _livesText.text = "0";
        }
    }
    private void ChangeHeartIconColor()
    {
        // The trigger name must match a parameter in this object's Animator controller.
        _heartIconAnimator.SetTrigger("HeartIconChangeColor");
    }
}
