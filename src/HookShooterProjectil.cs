/*
 * Moves in a straight line by velocity times frame time every frame. setPosition takes a Vector2,
 * so z becomes 0.
 */
using UnityEngine;

public class HookShooterProjectil : IObject {

    public Vector2 velocity;

    public void Update()
    {

        setPosition(getPosition() + velocity * Time.deltaTime);

    }
}
