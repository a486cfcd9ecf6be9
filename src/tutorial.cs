using UnityEngine;

/// <summary>
/// A tutorial board that keeps the game frozen for as long as it exists.
/// </summary>
public class tutorial : MonoBehaviour
{
    public GameObject tutorial1; //our first board
    private void FixedUpdate()
    {
        // Re-applied every physics step while the board is up; Continue sets time back to 1 and
        // destroys the board, so the freeze ends.
        Time.timeScale = 0f; //freeze our game
        Cursor.visible = true; //show our cursor
    }

    public void next()
    { //next tutorial board
        Destroy(gameObject);
    }

    public void Continue()
    {  //second board
        Time.timeScale = 1f; //unfreeze game
        Cursor.visible = false; //hide cursor in game again
        Destroy(gameObject); //destroy instnctance 
    }

    /// <summary>
    /// Back spawns a new first board under the same canvas, but this board is not destroyed here.
    /// </summary>
    public void Back()
    { //back to the first board->makes sure we can go forth and back through the boards + remember they delete eachother by being set it as the tutorial object->board1.
        GameObject board1 = Instantiate(tutorial1); //set our game object
        board1.transform.SetParent(transform.parent); //set its parent to the canvas
    }
}
