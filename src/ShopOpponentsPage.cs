/*
 * Defines no fields or behaviour beyond an empty constructor.
 */
using UnityEngine;

public class ShopOpponentsPage : MonoBehaviour {

    public ShopOpponentsPage()
    {
    }
}
