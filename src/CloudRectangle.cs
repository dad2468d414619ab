/*
 * Moves the object along x by speed each frame. Once it passes the inherited rectangle's right
 * edge, it is put back at the left edge, optionally with a new random speed and a random y inside
 * the rectangle. init reads myTransform, so it depends on Start having run first.
 */
using UnityEngine;

public class CloudRectangle : RectCamera
{
    [System.Serializable]
    public class RangeFloat
    {
        public float min = 0;

        public float max = 0;
    }

    public bool          randomY       = false;
    public bool          randomAtStart = false;
    public bool          randomSpeed = false;

    public RangeFloat rangeSpeed;
    public float         speed = 0;

    public Transform myTransform { get; set; }

    public void Start()
    {
        myTransform = transform;
        if (randomAtStart)
            init();
    }

    public void Update()
    {
        myTransform.position = myTransform.position + new Vector3(speed * Time.deltaTime, 0);
        // Only xMax is tested, so wrapping happens only while speed is positive.
        if (myTransform.position.x > rectangle.xMax)
            init();
    }

    public void init()
    {
        Vector3 position = myTransform.position;
        position.x = rectangle.xMin;

        if (randomSpeed)
            speed = Random.RandomRange(rangeSpeed.min, rangeSpeed.max);

        if (randomY)
            position.y = Random.RandomRange(rectangle.yMin, rectangle.yMax);

        myTransform.position = position;
    }
}
