// Stand-in for tk2dUIItem and tk2dUIManager (2D Toolkit UI): a pressable item with its events, pressed
// and released by the host (SimulateDown/SimulateRelease/SimulateClick); on a click, after the events, the
// method named SendMessageOnClickMethodName is called on sendMessageTarget's components (with the item where
// it takes one). The manager holds the UI camera.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    [field: NonSerialized] public event Action OnDown;
    [field: NonSerialized] public event Action OnRelease;
    [field: NonSerialized] public event Action OnClick;
    [field: NonSerialized] public event Action<tk2dUIItem> OnClickUIItem;
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";

    [NonSerialized] private bool pressed;

    private bool Usable { get { return this != null && enabled && gameObject.activeInHierarchy; } }

    /// <summary>Host: a press on the item (OnDown). Nothing when the item is disabled or inactive.</summary>
    public void SimulateDown()
    {
        if (!Usable)
        {
            return;
        }
        pressed = true;
        if (OnDown != null) OnDown();
    }

    /// <summary>Host: lifting a press over the item: OnRelease, then OnClick and OnClickUIItem.</summary>
    public void SimulateRelease()
    {
        if (!Usable || !pressed)
        {
            return;
        }
        pressed = false;
        if (OnRelease != null) OnRelease();
        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
        {
            Messages.Send(sendMessageTarget, SendMessageOnClickMethodName, this);
        }
    }

    /// <summary>Host: down then release.</summary>
    public void SimulateClick()
    {
        SimulateDown();
        SimulateRelease();
    }

    void OnDisable()
    {
        pressed = false;
    }
}

public class tk2dUIManager : MonoBehaviour
{
    public Camera UICamera;
}
