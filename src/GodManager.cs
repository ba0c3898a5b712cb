/*
 * Hands the God role between human players. SetGod moves a human's joystick to the single
 * GodInput, disables that human and tints the arrow with the human's material colour. StopGod
 * gives control back to whichever human holds the same joystick.
 */
using UnityEngine;

public class GodManager : MonoBehaviour
{
    HumanInput[] _Humans;
    GodInput _God;
    MeshRenderer ShittyArrow;

    MaterialHolder MatHold;

    /// <summary>
    /// Looked up lazily so God works even before Start has run or after the cached one was
    /// destroyed.
    /// </summary>
    GodInput God
    {
        get
        {
            if (_God == null)
            {
                _God = FindObjectOfType<GodInput>();
            }

            return _God;
        }
    }

    // Use this for initialization
    void Start ()
    {
        MatHold = FindObjectOfType<MaterialHolder>();

        ShittyArrow = GameObject.Find("ShittyArrow").GetComponent<MeshRenderer>();
        ForceRefresh();
	}

    public void ForceRefresh()
    {
        // Call this after humans are spawned or removed, since StopGod only searches this cached
        // array.
        _Humans = FindObjectsOfType<HumanInput>();
        _God = FindObjectOfType<GodInput>();
    }

    public void StopGod()
    {
        if (God.FocusedJoystick != null)
        {
            foreach (HumanInput human in _Humans)
            {
                if (human.FocusedJoystick == God.FocusedJoystick)
                {
                    God.enabled = false;
                    God.FocusedJoystick = null;
                    human.enabled = true;
                    return;
                }
            }
            Debug.LogWarning("There isnt a player who is controlling God.  Investigate this!");
        }
    }

    public void SetGod(HumanInput human)
    {
        StopGod();

        //Needs Immideate assignment
        God.enabled = false;
        God.FocusedJoystick = human.FocusedJoystick;
        human.enabled = false;
        // Turning enabled off and back on makes Unity run GodInput's OnDisable and OnEnable, if
        // defined, with the new joystick already in place.
        God.enabled = true;

        // human.Index must be a valid index into MatHold.m_Mats.
        ShittyArrow.material.color = MatHold.m_Mats[human.Index].color;
    }
}
