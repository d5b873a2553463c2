/*
 * Pickup that, on its first touch by either message, records a won chest piece in the player's
 * special events and destroys itself.
 */
using UnityEngine;

public class ChestInDoor : MonoBehaviour
{

    bool touchedAlready;

    public bool touchMe;

    void Touched()
    {

        if (touchedAlready)
        {
            return;
        }
        touchedAlready = true;
        GameMaster.playerStats.specialEvents.Add(SpecialEvent.WonChestPieceFromDoors);
        Destroy(gameObject);
    }

    void TouchedByChar()
    {
        Touched();
    }

}
