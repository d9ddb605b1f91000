/*
 * Drives a named axis in JoystickManager from pointer events on this object. Start reads
 * typeButton and adds the matching EventTrigger entries, each calling Down (axis true) or Up (axis
 * false). In onClick and pressUp modes, LateUpdate resets the axis to false every frame, so a
 * click reads as true only until that frame ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof (EventTrigger))]
public class ButtonArea : MonoBehaviour {
    public enum TypeButton {
        onClick     = 0,
        pressDown    = 1,
        pressUp    = 2,
        press = 3,
    };

	public TypeButton typeButton;
    public string axis;

    private EventTrigger trigger;

	// Use this for initialization
	void Start () {
        // trigger must be assigned before the Setting methods run, since each one adds entries to
        // trigger.triggers.
        trigger = GetComponent<EventTrigger>();
	    switch (typeButton)
	    {
	        case TypeButton.onClick:
                SettingOnClick();
	            break;
	        case TypeButton.pressDown:
	            SettingPressDown();
	            break;
			case TypeButton.pressUp:
				SettingPressUp();
				break;
			case TypeButton.press:
				SettingPress();
				break;
	    }
	}

    private void LateUpdate()
    {
        if (typeButton == TypeButton.onClick || typeButton == TypeButton.pressUp) JoystickManager.SetAxis(axis, false);
    }

    void SettingOnClick()
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((e) => Down());
        trigger.triggers.Add(entry);
    }

	void SettingPressUp()
	{
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerUp;
		entry.callback.AddListener((e) => Down());
		trigger.triggers.Add(entry);
	}

    void SettingPressDown()
	{
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener((e) => Down());
		trigger.triggers.Add(entry);
    }

	/// <summary>
	/// Only this mode adds an Up listener, so the axis stays true from PointerDown until PointerUp.
	/// </summary>
	void SettingPress()
	{
		EventTrigger.Entry entryDown = new EventTrigger.Entry();
		entryDown.eventID = EventTriggerType.PointerDown;
		entryDown.callback.AddListener((e) => Down());
		trigger.triggers.Add(entryDown);

		EventTrigger.Entry entryUp = new EventTrigger.Entry();
		entryUp.eventID = EventTriggerType.PointerUp;
		entryUp.callback.AddListener((e) => Up());
		trigger.triggers.Add(entryUp);
	}

    public void Down()
    {
        JoystickManager.SetAxis(axis, true);
    }

    public void Up()
    {
        JoystickManager.SetAxis(axis, false);
    }

	/// <summary>
	/// Clears the axis so a press still held when the object is disabled does not leave it true.
	/// </summary>
	public void OnDisable()
	{
		JoystickManager.SetAxis(axis, false);
	}
}
