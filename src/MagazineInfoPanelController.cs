/*
 * Initializes every Localization on direct children and grandchildren once, guarded by isInit.
 * Deeper descendants are not visited.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagazineInfoPanelController : MonoBehaviour
{
    private bool isInit;

    public void Init()
    {
        if (!isInit)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<Localization>() != null)
                {
                    transform.GetChild(i).GetComponent<Localization>().Init();
                }
                for (int j = 0; j < transform.GetChild(i).childCount; j++)
                {
                    if (transform.GetChild(i).GetChild(j).GetComponent<Localization>() != null)
                    {
                        transform.GetChild(i).GetChild(j).GetComponent<Localization>().Init();
                    }
                }
            }
            isInit = true;
        }
    }
}
