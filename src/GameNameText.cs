/*
 * Types a title into a Text letter by letter, one step every _writeSpeed seconds, with a trailing
 * underscore as a cursor. After the last letter it hands over to a second coroutine that blinks
 * the cursor forever, at a third of the typing rate, until the object is disabled or destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameNameText : MonoBehaviour
{
    [SerializeField] private float _writeSpeed;

    private Text _text;

    // Start is called before the first frame update
    private void Start()
    {
        try
        {
            _text = GetComponent<Text>();
        }
        catch
        {
            Debug.Log(gameObject.name + " doesn`t have some components!");
        }

        StartCoroutine(WriteCoroutine());
    }

    private IEnumerator WriteCoroutine()
    {
        _text.text = "_";
        yield return new WaitForSeconds(_writeSpeed);

        // Clearing the text between the two bare cursors gives one blink before typing starts.
        _text.text = null;
        yield return new WaitForSeconds(_writeSpeed);

        _text.text = "W_";
        yield return new WaitForSeconds(_writeSpeed);

        _text.text = "WH_";
        yield return new WaitForSeconds(_writeSpeed);

        _text.text = "WHY_";
        yield return new WaitForSeconds(_writeSpeed);

        _text.text = "WHY _";
        yield return new WaitForSeconds(_writeSpeed);

        _text.text = "WHY F_";
        yield return new WaitForSeconds(_writeSpeed);

        _text.text = "WHY FL_";
        yield return new WaitForSeconds(_writeSpeed);

        _text.text = "WHY FLY_";
        yield return new WaitForSeconds(_writeSpeed);

        StartCoroutine(ContinueWriteCoroutine());
    }

    private IEnumerator ContinueWriteCoroutine()
    {
        _text.text = "WHY FLY ";
        // Swapping the trailing space and underscore keeps the title the same width while the
        // cursor blinks.
        yield return new WaitForSeconds(_writeSpeed * 3);

        _text.text = "WHY FLY_";
        yield return new WaitForSeconds(_writeSpeed * 3);

        StartCoroutine(ContinueWriteCoroutine());
    }
}
