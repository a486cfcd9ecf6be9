using UnityEngine;

/// <summary>
/// A tile that despawns after Fall gives it a lifetime.
/// </summary>
public class Tile : MonoBehaviour
{

    float lifetime; //how long we should live before collapsing, to not crash the game file

    public void Fall(float life)
    { //fall function determines the actual collapse->turn off kinematic and set our lifetime
        GetComponent<Rigidbody>().isKinematic = false; //turn off kinematic, activate gravity on our objects
        lifetime = life; //update our life through our seen variable
    }

    private void FixedUpdate()
    {
        // Before Fall, lifetime starts at zero, so the tile is destroyed on its first physics step
        // unless Fall has been called before then.
        lifetime -= Time.fixedDeltaTime; //decrease our lifetime
        if (lifetime <= 0f) { Destroy(gameObject); } //if our lifetime is 0, self destruct.
    }
}
