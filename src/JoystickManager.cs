/*
 * Turns on-screen touch input into named axes shared through JoystickManager's static KeyInput
 * table. DragArea reports swipe direction, and JoystickArea reports a floating thumbstick. Both
 * write their state each frame with SetAxis. Game code reads it back with GetAxis and the GetPress
 * family, which fall back to Unity's Input manager when the table entry carries nothing. Entries
 * are matched by axis name, first match wins, and unknown names are ignored on write.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class DragArea : MonoBehaviour
{
    public string axis;
    public Vector2 direction = Vector2.zero;
    /// <summary>
    /// Last pointer position seen; each Drag measures movement from here, not from the first touch.
    /// </summary>
    Vector2 startGrag = Vector2.zero;

    void Start()
    {
        // Listeners are added in code so the required EventTrigger needs no setup in the
        // inspector.
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerDown
        };
        entry.callback.AddListener((data) => { Down((PointerEventData)data); });
        trigger.triggers.Add(entry);
        EventTrigger.Entry entryDrag = new EventTrigger.Entry
        {
            eventID = EventTriggerType.Drag
        };
        entryDrag.callback.AddListener((data) => { Drag((PointerEventData)data); });
        trigger.triggers.Add(entryDrag);
        EventTrigger.Entry entryUp = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerUp
        };
        entryUp.callback.AddListener(e => Up());
        trigger.triggers.Add(entryUp);
        EventTrigger.Entry entryEndDrag = new EventTrigger.Entry
        {
            eventID = EventTriggerType.EndDrag
        };
        entryEndDrag.callback.AddListener((data) => { EndDrag((PointerEventData)data); });
        trigger.triggers.Add(entryEndDrag);
    }

    void Update()
    {
        // Press is reported only while there is a nonzero direction, so SetAxis flags a release as
        // soon as movement stops.
        JoystickManager.SetAxis(axis, direction, direction != Vector2.zero);
    }

    public void Down(PointerEventData data)
    {
        JoystickManager.SetAxis(axis, direction, true);
        startGrag = data.position;
    }

    public void Drag(PointerEventData data)
    {
        // Movement since the previous drag event. (3,4) has length 5, under the threshold of 10,
        // so it gives zero; (30,40) gives (0.6,0.8).
        Vector2 delta = data.position - startGrag;
        startGrag = data.position;
        direction = delta.magnitude < 10 ? Vector2.zero : delta.normalized;
    }

    public void EndDrag(PointerEventData data)
    {
        startGrag = data.position;
        // Only the local direction is cleared; the next Update pushes zero and not-pressed to the
        // manager.
        direction = Vector2.zero;
    }

    public void Up()
    {
        startGrag = Vector2.zero;
        direction = Vector2.zero;
        JoystickManager.SetAxis(axis, direction, false);
    }
}

[RequireComponent(typeof(EventTrigger))]
public class JoystickArea : MonoBehaviour
{
    public string axis;
    public float factor = 100;
    public Transform Pad;
    public Transform JoystickClick;
    /// <summary>
    /// Resting screen position of the pad, restored when the stick is released.
    /// </summary>
    private Vector2 start_posirion;
    private Vector2 direction = Vector2.zero;

    void Start()
    {
        start_posirion = Pad.transform.position;

        // Converts the radius to screen pixels under canvas scaling: factor 100 at scale 0.5
        // becomes 50.
        factor *= GetComponent<RectTransform>().lossyScale.x;

        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry_PointerDown = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerDown
        };
        entry_PointerDown.callback.AddListener((data) => { Down((PointerEventData)data); });
        trigger.triggers.Add(entry_PointerDown);
        EventTrigger.Entry entry_PointerDrag = new EventTrigger.Entry
        {
            eventID = EventTriggerType.Drag
        };
        entry_PointerDrag.callback.AddListener((data) => { Drag((PointerEventData)data); });
        trigger.triggers.Add(entry_PointerDrag);
    }

    void Update()
    {
        JoystickManager.SetAxis(axis, direction, direction != Vector2.zero);
    }

    public void Down(PointerEventData data)
    {
        JoystickManager.SetAxis(axis, direction, true);
        // Recentres the pad on the touch point, so directions are measured from where the finger
        // landed.
        Pad.position = data.position;
    }

    public void Drag(PointerEventData data)
    {
        // Only the direction is used, not the distance, so any deflection gives full-strength
        // input.
        direction = (data.position - (Vector2)Pad.position).normalized;

        var dir = direction.normalized * factor;

        // Clamps the knob to the radius: with factor 50 and the finger 80 px away, the knob sits
        // 50 px out along the direction.
        if ((data.position - (Vector2)Pad.position).magnitude > factor)
            JoystickClick.position = (Vector2)Pad.position + dir;
        else JoystickClick.position = data.position;
    }

    public void Up()
    {
        setJoysticActiv();
        // Local zero puts the knob back at the centre of its parent.
        JoystickClick.localPosition = Vector2.zero;
        direction = Vector2.zero;
        JoystickManager.SetAxis(axis, direction, false);
    }

    void setJoysticActiv()
    {
        Pad.transform.position = start_posirion;
    }
}

public class JoystickManager : MonoBehaviour
{
    /// <summary>
    /// Shared named input state; callers must use these exact names. Only "Move" may fall back to
    /// Input manager axes.
    /// </summary>
    public static KeyInput[] keyInput = new KeyInput[] {
        new KeyInput("Move", KeyCode.None, true),
        new KeyInput("Attack", KeyCode.None, false),
        new KeyInput("Rolling", KeyCode.None, false),
        new KeyInput("Use", KeyCode.None, false),
        new KeyInput("Inventory", KeyCode.None, false),
        new KeyInput("Cancel", KeyCode.None, false),
        new KeyInput("SwitchWeapon", KeyCode.None, false),
        new KeyInput("RotateCam", KeyCode.None, false),
        new KeyInput("CameraMove", KeyCode.None, false),
        new KeyInput("QuickSlot", KeyCode.None, false),
        new KeyInput("Map", KeyCode.None, false),
    };

    /// <summary>
    /// Returns the touch direction for the named entry. If that direction is zero and the entry
    /// allows fallback, it reads the Input axes named axis+"Horizontal" and axis+"Vertical". An
    /// unknown name gives zero.
    /// </summary>
    public static Vector2 GetAxis(string axis)
    {
        Vector2 inputAxis = default(Vector2);
        bool equivalentInputManager = false;
        foreach (KeyInput input in keyInput)
        {
            if (input.axis == axis)
            {
                inputAxis = input.direction;
                equivalentInputManager = input.equivalentInputManager;
                break;
            }
        }

        if (inputAxis == Vector2.zero)
        {
            if (equivalentInputManager)
                inputAxis = new Vector2(Input.GetAxis(axis + "Horizontal"), Input.GetAxis(axis + "Vertical"));
        }
        return inputAxis;
    }

    public static void SetAxis(string axis, Vector2 direction, bool press)
    {
        foreach (KeyInput input in keyInput)
        {
            if (input.axis == axis)
            {
                input.direction = direction;
                // Release is latched when held goes from true to false, and stays set until
                // GetPressUp or ResetAxis clears it.
                input.release |= input.held && !press;
                input.held = press;
                input.press = press;
                return;
            }
        }
    }

    /// <summary>
    /// Same as the overload above, but for button-style callers that carry no direction.
    /// </summary>
    public static void SetAxis(string axis, bool press)
    {
        foreach (KeyInput input in keyInput)
        {
            if (input.axis == axis)
            {
                input.direction = Vector2.zero;
                input.release |= input.held && !press;
                input.held = press;
                input.press = press;
                return;
            }
        }
    }

    /// <summary>
    /// The touch state wins when pressed; otherwise the Input button of the same name is checked.
    /// </summary>
    public static bool GetPress(string axis)
    {
        bool press = false;
        foreach (KeyInput input in keyInput)
        {
            if (input.axis == axis)
            {
                press = input.press;
                break;
            }
        }

        if (press == false)
            press = Input.GetButton(axis);
        return press;
    }

    public static bool GetPressDown(string axis)
    {
        bool press = false;
        foreach (KeyInput input in keyInput)
        {
            if (input.axis == axis)
            {
                press = input.press;
                // Consumes the flag, so repeated calls return true only once until SetAxis sets
                // press again.
                input.press = false;
                break;
            }
        }

        if (press == false)
            press = Input.GetButtonDown(axis);
        return press;
    }


    public static bool GetPressUp(string axis)
    {
        bool press = false;
        foreach (KeyInput input in keyInput)
        {
            if (input.axis == axis)
            {
                // Consumes the latched release set in SetAxis.
                press = input.release;
                input.release = false;
                break;
            }
        }

        if (press == false)
            press = Input.GetButtonUp(axis);
        return press;
    }

    /// <summary>
    /// Clears every entry, including pending press and release flags.
    /// </summary>
    public static void ResetAxis()
    {
        foreach (KeyInput input in keyInput)
        {
            input.direction = default(Vector2);
            input.press = false;
            input.held = false;
            input.release = false;
        }
    }
}

/// <summary>
/// Per-axis touch state, written by SetAxis and read by JoystickManager's getters.
/// </summary>
public class KeyInput
{
    public string axis;
    public KeyCode key;
    public bool press;
    public bool held;
    public bool release;
    public Vector2 direction = default(Vector2);
    public bool equivalentInputManager;

    public KeyInput(string axis, KeyCode key, bool equivalentInputManager)
    {
        this.axis = axis;
        this.key = key;
        this.equivalentInputManager = equivalentInputManager;
    }

    public float Horizontal()
    {
        return direction.x;
    }

    public float Vertical()
    {
        return direction.y;
    }
}
