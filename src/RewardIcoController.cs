/*
 * Shows progress toward the next timed reward and opens the reward panel once earned rewards
 * outnumber claimed ones; it hides itself when no reward count is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardIcoController : MonoBehaviour
{
	public Image fillImage;

	public RewardPanelController rewardPanel;

	private int countToUpdate;

	private int countToUpdate0 = 60;

	public static float timeToOneReward = 3600f;

	private void Start()
	{
		if (!PrefManager.HasPref(PrefManager.NumRewards))
		{
			gameObject.SetActive(false);
			return;
		}
		countToUpdate = countToUpdate0;
		// Fraction of the current period, at least 0.032; e.g. 5400 seconds gives 0.5.
		fillImage.fillAmount = Mathf.Clamp(PrefManager.GetFloatPref(PrefManager.TimeRewards) % timeToOneReward / timeToOneReward, 0.032f, 2f);
		// A reward is due when whole periods exceed those claimed, e.g. 7300 seconds makes 2
		// against 1.
		if ((int)(PrefManager.GetFloatPref(PrefManager.TimeRewards) / timeToOneReward) > PrefManager.GetIntPref(PrefManager.NumRewards))
		{
			rewardPanel.Set();
		}
	}

	private void Update()
	{
		if (countToUpdate > countToUpdate0)
		{
			countToUpdate = 0;
		}
		// Refreshes on the first frame, then every 61 frames.
		if (countToUpdate == countToUpdate0)
		{
			fillImage.fillAmount = Mathf.Clamp(PrefManager.GetFloatPref(PrefManager.TimeRewards) % timeToOneReward / timeToOneReward, 0.032f, 2f);
			if (!rewardPanel.isActive && (int)(PrefManager.GetFloatPref(PrefManager.TimeRewards) / timeToOneReward) > PrefManager.GetIntPref(PrefManager.NumRewards))
			{
				rewardPanel.Set();
			}
		}
		countToUpdate++;
	}
}
