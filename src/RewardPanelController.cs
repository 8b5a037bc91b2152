/*
 * Set shows the next reward amount; GetReward then adds it to both money prefs, advances the
 * claimed count and hides the panel.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class RewardPanelController : MonoBehaviour
{
    public List<int> rewards;

    public TMPro.TextMeshProUGUI rewardText;

    public bool isActive;

    private int idReward = -1;

    public void Set()
    {
        idReward = PrefManager.GetIntPref(PrefManager.NumRewards);
        // Counts past the list end reuse the last amount, e.g. 7 claimed with 5 entries uses index
        // 4.
        if (idReward > rewards.Count - 1)
        {
            idReward = rewards.Count - 1;
        }
        rewardText.text = "+" + rewards[idReward];
        fps_Controller.Activate(1f);
        GetComponent<Animator>().SetBool("show", true);
        isActive = true;
    }

    public void GetReward()
    {
        // -1 means nothing is shown, so another call after claiming adds nothing.
        if (idReward > -1)
        {
            PrefManager.SetPref(PrefManager.MagazineMoney, PrefManager.GetIntPref(PrefManager.MagazineMoney) + rewards[idReward]);
            PrefManager.SetPref(PrefManager.TotalMoney, PrefManager.GetIntPref(PrefManager.TotalMoney) + rewards[idReward]);
            fps_Controller.Activate(1f);
            GetComponent<Animator>().SetBool("show", false);
            // Raising the claimed count moves RewardIcoController's due check on by one period.
            PrefManager.SetPref(PrefManager.NumRewards, PrefManager.GetIntPref(PrefManager.NumRewards) + 1);
            PrefManager.SetPref(PrefManager.AdviceChooseReward, 1);
            idReward = -1;
            isActive = false;
        }
    }
}
