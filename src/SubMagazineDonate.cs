/*
 * On enable, copies this tab's localized name and font into the shared shop header, hides the
 * no-ads button once the NoAD pref exists, and always hides the other button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMagazineDonate : MonoBehaviour
{
    public Text magazineName;
    public Text myName;
    public GameObject noAdButton;
    public GameObject unrealButton;

    private void OnEnable()
    {
        myName.GetComponent<Localization>().Init();
        magazineName.text = myName.text;
        magazineName.font = myName.font;
        if (PrefManager.HasPref(PrefManager.NoAD))
        {
            noAdButton.SetActive(false);
        }

        unrealButton.SetActive(false);
    }
}
