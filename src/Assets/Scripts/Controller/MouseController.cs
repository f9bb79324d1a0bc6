/*
 * Swaps the system cursor image among four shapes, each in a white and a black sprite set, and
 * remembers the current shape so that changing CursorColor re-applies it in the new color. Awake
 * keeps the object alive across scene loads. Start publishes the static Instance and applies the
 * default shape, so Instance stays null until Start has run. Every shape uses the same 8x8 pixel
 * hotspot.
 */
using UnityEngine;

// Cursor type.
public enum CursorType
{
    Default,
    Pointer,
    Move,
    Rotate
}

// Mouse Controller class.
public class MouseController : MonoBehaviour
{
    // Singleton instance.
    public static MouseController Instance;

    // Cursor type.
    [ReadOnly]
    public CursorType CursorType;

    // Color type
    [SerializeField]
    private CursorColor cursorColor;
    public CursorColor CursorColor
    {
        get
        {
            return cursorColor;
        }
        set
        {
            cursorColor = value;
            // Re-applies the stored shape so a color change shows at once instead of waiting for
            // the next SetCursor call.
            SetCursor(CursorType);
        }
    }

    [Header("Default cursor")]
    public Sprite DefaultCursor;
    public Sprite PointerCursor;
    public Sprite MoveCursor;
    public Sprite RotateCursor;

    [Header("Black cursor")]
    public Sprite DefaultCursor_Black;
    public Sprite PointerCursor_Black;
    public Sprite MoveCursor_Black;
    public Sprite RotateCursor_Black;

    // Cursor offset.
    private Vector2 cursorOffset = new Vector2(8f, 8f);

    /// <summary>
    /// Stores the shape first and then picks its texture: White uses the plain sprite and any other
    /// color uses the _Black sprite.
    /// </summary>
    public void SetCursor(CursorType cursorType)
    {
        this.CursorType = cursorType;
        switch (this.CursorType)
        {
            case CursorType.Default:
                Cursor.SetCursor(CursorColor == CursorColor.White ? DefaultCursor.texture : DefaultCursor_Black.texture, cursorOffset, CursorMode.Auto);
                break;
            case CursorType.Pointer:
                Cursor.SetCursor(CursorColor == CursorColor.White ? PointerCursor.texture : PointerCursor_Black.texture, cursorOffset, CursorMode.Auto);
                break;
            case CursorType.Move:
                Cursor.SetCursor(CursorColor == CursorColor.White ? MoveCursor.texture : MoveCursor_Black.texture, cursorOffset, CursorMode.Auto);
                break;
            case CursorType.Rotate:
                Cursor.SetCursor(CursorColor == CursorColor.White ? RotateCursor.texture : RotateCursor_Black.texture, cursorOffset, CursorMode.Auto);
                break;
            default:
                // Values outside the four shapes leave the system cursor unchanged, but CursorType
                // has already been overwritten above.
                return;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Instance = this;
        SetCursor(CursorType.Default);
    }
}
