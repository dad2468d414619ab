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
        Vector3 c = transform.position;
        float z = c.z;
        float distance = Camera.main.transform.position.z - transform.position.z;
        Vector3 d1 = Camera.main.WorldToViewportPoint(c);
        Vector3 d2 = Camera.main.WorldToViewportPoint(c + new Vector3(rectangle.width / 2, rectangle.height / 2));
        Vector2 c_d = d2 - d1;

        result = new Vector3(1 - c_d.x, c_d.y, distance);

        switch (vertical)
        {
            case SIDE_MAGNET_VERTICAL.BOTTOM:
            {
                result.y = 1 - c_d.y;                
            }
                break;
            case SIDE_MAGNET_VERTICAL.MIDDLE:
                result.y = 0.5f;
                break;
            case SIDE_MAGNET_VERTICAL.TOP:
                {
                    result.y = 0 + c_d.y;
                }
                break;
        }

        switch(horizontal)
        {
            case SIDE_MAGNET_HORIZONTAL.LEFT:
                {
                    result.x = 1 - c_d.x;  
                }
                break;
            case SIDE_MAGNET_HORIZONTAL.MIDDLE:
                result.x = 0.5f;
                break;
            case SIDE_MAGNET_HORIZONTAL.RIGHT:
                {
                    result.x = 0 + c_d.x;  
                }
                break;
        }

        result = Camera.main.ViewportToWorldPoint(result);
        if (horizontal.Equals(SIDE_MAGNET_HORIZONTAL.NONE))
            result.x = c.x;

        if (vertical.Equals(SIDE_MAGNET_VERTICAL.NONE))
            result.y = c.y;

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
