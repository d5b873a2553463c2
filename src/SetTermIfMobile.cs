/*
 * On start, always switches the attached Localize component to newTerm.
 */
using UnityEngine;
using I2.Loc;

public class SetTermIfMobile : MonoBehaviour
{
    public string newTerm;
    void Start()
    {
            transform.GetComponent<Localize>().SetTerm(newTerm);
    }
}
