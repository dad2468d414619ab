/*
 * The level items the player can tap (hooks, blocks, levers); UI_Manager hands a tap that began and
 * ended on the item to clicked.
 */
using UnityEngine;

public interface IClick
{
    void clicked(Vector2 position);
}
