/*
 * Replaces the system cursor with a texture when the object wakes.
 */
using UnityEngine;

public class CursorChanger : MonoBehaviour
{
    [SerializeField] private Texture2D _cursorTexture;

    private void Awake()
    {
        // Hotspot (0,0) is the texture's top-left corner; software mode draws it through Unity's
        // renderer.
        Cursor.SetCursor(_cursorTexture, new Vector2(0, 0), CursorMode.ForceSoftware);
    }
}
