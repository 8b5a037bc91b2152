/*
 * Acts as a shop tab button. Init decides from the stored experience level whether the tab's
 * magazine is locked and records the highest unlocked magazine id. OpenMagazine works only on an
 * unlocked tab: it highlights this tab and unhighlights its siblings, hides every tower magazine,
 * the donate magazine and the ability magazine, then shows this tab's own magazine and resets the
 * buy button. Update mirrors the new-item signs of the magazine's elements onto this tab's sign.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MagazineChooseButtonController : MonoBehaviour
{
    public GameObject onGameObject;
    public GameObject offGameObject;
    public GameObject deactiveGameObject;
    public GameObject imageGameObject;

    public List<SubMagazineController> towerMagazines;
    public SubMagazineAbilityBonuses abilityMagazine;

    public SubMagazineController magazineOffThisButton;
    public SubMagazineAbilityBonuses magazineAbilityOffThisButton;
    public BuyButtonController buyButton;
    public GameObject newSign;

    public bool isStartMagazine;

    public GameObject donateMagazine;

    void Update()
    {
        if(magazineOffThisButton != null)
        {
            // The sign turns on and the loop stops at the first element whose sign is active.
            // Inactive element signs met before that turn it off, so the result is on if any
            // element's sign is active. Example: [off, on] switches off, then on.
            for (int i = 0; i < magazineOffThisButton.magazineElement.Count; i++)
            {
                if (magazineOffThisButton.magazineElement[i].newSign != null)
                {
                    if (magazineOffThisButton.magazineElement[i].newSign.activeSelf)
                    {
                        if (newSign != null)
                        {
                            newSign.SetActive(true);
                            break;
                        }

                    }
                    else
                    {
                        if (newSign != null)
                            newSign.SetActive(false);
                    }
                }
            }
        }
    }

    public void Init()
    {
        if(magazineOffThisButton != null)
        {
            // The stored experience pref, not the static total, is compared with the first
            // element's requirement, so the magazine needs at least one element.
            if (PrefManager.GetIntPref(PrefManager.ExpirienceLevel) < magazineOffThisButton.magazineElement[0].GetExpirience())
            {
                deactiveGameObject.SetActive(true);
                imageGameObject.SetActive(false);
            }
            else
            {
                if (PrefManager.HasPref(PrefManager.UnlockTowerID))
                {
                    // The visuals are unlocked only when this id raises the stored maximum;
                    // otherwise they keep their scene state. Example: stored 3 with id 5 stores 5,
                    // while stored 5 with id 3 changes nothing.
                    if (PrefManager.GetIntPref(PrefManager.UnlockTowerID) < magazineOffThisButton.idMagazine)
                    {
                        PrefManager.SetPref(PrefManager.UnlockTowerID, magazineOffThisButton.idMagazine);
                        deactiveGameObject.SetActive(false);
                        imageGameObject.SetActive(true);
                        offGameObject.SetActive(true);
                    }
                }
                else
                {
                    PrefManager.SetPref(PrefManager.UnlockTowerID, magazineOffThisButton.idMagazine);
                    deactiveGameObject.SetActive(false);
                    imageGameObject.SetActive(true);
                    offGameObject.SetActive(true);
                }
            }
        }

        // The start tab opens itself after the unlock checks, so a locked start tab stays closed.
        if (isStartMagazine)
        {
            OpenMagazine();
        }
    }

    void OpenSubMagazineLight()
    {
        // All siblings are walked, this tab included, so it is unlit first and then relit below.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).GetComponent<MagazineChooseButtonController>() != null)
            {
                transform.parent.GetChild(i).GetComponent<MagazineChooseButtonController>().CloseSubMagazineLight();
            }
        }
        onGameObject.SetActive(true);
        offGameObject.SetActive(false);
    }

    public void CloseSubMagazineLight()
    {
        // Locked tabs, whose deactive object is visible, keep their look.
        if (deactiveGameObject != null)
        {
            if (!deactiveGameObject.activeSelf)
            {
                onGameObject.SetActive(false);
                offGameObject.SetActive(true);
            }
        } else
        {
            onGameObject.SetActive(false);
            offGameObject.SetActive(true);
        }
    }

    public void OpenMagazine()
    {
        Debug.Log("MagazineChooseButtonControllerOpenMagazine");
        // deactiveGameObject is read here without the null check used in CloseSubMagazineLight.
        if (!deactiveGameObject.activeSelf)
        {
            OpenSubMagazineLight();
            foreach (SubMagazineController magazine in towerMagazines)
            {
                magazine.gameObject.SetActive(false);
            }

            donateMagazine.SetActive(false);

            if (abilityMagazine != null)
                abilityMagazine.gameObject.SetActive(false);

            if (magazineOffThisButton != null)
            {
                if (abilityMagazine != null)
                    abilityMagazine.gameObject.SetActive(false);
                magazineOffThisButton.gameObject.SetActive(true);
            }

            if(magazineAbilityOffThisButton != null)
            {
                magazineAbilityOffThisButton.gameObject.SetActive(true);
            }
            

            // The buy button is reset so a price or enabled state from the previous magazine does
            // not carry over.
            buyButton.ResetState();
        }
    }
}
