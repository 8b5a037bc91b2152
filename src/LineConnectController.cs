/*
 * Toggles a connector between its active and inactive visuals and reports its state from the
 * active object alone.
 */
using UnityEngine;

public class LineConnectController : MonoBehaviour
{
    public GameObject active;
    public GameObject deActive;
    public TreeElement toTreeElement;

    public void Activated()
    {
        active.SetActive(true);
        deActive.SetActive(false);
    }

    public void DeActivated()
    {
        active.SetActive(false);
        deActive.SetActive(true);
    }

    public bool isActivated()
    {
        if (active.activeSelf)
            return true;
        return false;
    }
}
