/*
 * Positions the object so that a rectangle of the given width and height, centred on it, sits
 * against a chosen side or the middle of the main camera view on each axis. An axis set to NONE is
 * left where it is. The move happens at Start when setCorner is set, on every enable when
 * activateOnEnable is set, or on call, where MoveToCorner eases there with iTween.
 */
using UnityEngine;

public class RectCamera : MonoBehaviour
{
    public bool useCurrentTransform;
    public Rect rectangle = new Rect();

    public bool setCorner = false;

    [System.Serializable]
    public enum SIDE_MAGNET_HORIZONTAL
    {
        LEFT,
        MIDDLE,
        RIGHT,
        NONE
    }

    public SIDE_MAGNET_HORIZONTAL horizontal = SIDE_MAGNET_HORIZONTAL.LEFT;

    [System.Serializable]
    public enum SIDE_MAGNET_VERTICAL
    {
        TOP,
        MIDDLE,
        BOTTOM,
        NONE
    }

    public SIDE_MAGNET_VERTICAL vertical = SIDE_MAGNET_VERTICAL.TOP;

    public bool activateOnEnable = false;

    public void Start()
    {
        if(setCorner)
            SetCorner();
    }

    public void OnEnable()
    {
        if (activateOnEnable)
            SetCorner();
    }
    
    public Vector3 getCorner()
    {
        Vector3 result = new Vector3();
        Vector3 center = transform.position;
        float z = center.z;
        float distance = Camera.main.transform.position.z - transform.position.z;
        Vector3 centerInViewport = Camera.main.WorldToViewportPoint(center);
        // Half the rectangle's size in viewport units is the viewport difference between the
        // centre and the centre offset by half the width and height. Only rectangle.width and
        // height are read, not its position.
        Vector3 cornerInViewport = Camera.main.WorldToViewportPoint(center + new Vector3(rectangle.width / 2, rectangle.height / 2));
        Vector2 halfSizeInViewport = cornerInViewport - centerInViewport;

        // These starting values remain for a NONE axis, and that axis is then replaced by the
        // centre after conversion.
        result = new Vector3(1 - halfSizeInViewport.x, halfSizeInViewport.y, distance);

        switch (vertical)
        {
            case SIDE_MAGNET_VERTICAL.BOTTOM:
            {
                result.y = 1 - halfSizeInViewport.y;                
            }
                break;
            case SIDE_MAGNET_VERTICAL.MIDDLE:
                result.y = 0.5f;
                break;
            case SIDE_MAGNET_VERTICAL.TOP:
                {
                    result.y = 0 + halfSizeInViewport.y;
                }
                break;
        }

        // Example with a half width of 0.1 viewport units: LEFT gives x = 0.9, RIGHT gives 0.1 and
        // MIDDLE gives 0.5, so one edge of the rectangle lands on a viewport border.
        switch(horizontal)
        {
            case SIDE_MAGNET_HORIZONTAL.LEFT:
                {
                    result.x = 1 - halfSizeInViewport.x;  
                }
                break;
            case SIDE_MAGNET_HORIZONTAL.MIDDLE:
                result.x = 0.5f;
                break;
            case SIDE_MAGNET_HORIZONTAL.RIGHT:
                {
                    result.x = 0 + halfSizeInViewport.x;  
                }
                break;
        }

        result = Camera.main.ViewportToWorldPoint(result);
        if (horizontal.Equals(SIDE_MAGNET_HORIZONTAL.NONE))
            result.x = center.x;

        if (vertical.Equals(SIDE_MAGNET_VERTICAL.NONE))
            result.y = center.y;

        // The depth was needed only for the conversion, so the object's original z is restored.
        result.z = z;
        return result;
    }

    public void SetCorner()
    {
        transform.position = getCorner();
    }

    public void MoveToCorner(float time = 1)
    {
        iTween.MoveTo(gameObject, iTween.Hash("time",time,"position", getCorner(), "easetype", iTween.EaseType.easeInOutCubic));
    }
}
