/*
 * Drives a buy button bound either to a tree element or to an ability bonus, switching its enabled
 * and disabled visuals by comparing the static MagazineController money and experience totals
 * against the target's price and experience requirement. Call(TreeElement) binds an element, while
 * Call(SubMagazineBonusButton) clears the element so that Buy and Update fall through to the bonus
 * path. Update polls the bound element every frame and drives the animator's "show" flag, calling
 * fps_Controller.Activate before each change. CallFromPurchaser re-runs the element check after an
 * outside purchase, and NotEnoughtMoney passes the missing amount to the top-up offer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BuyButtonController : MonoBehaviour
    {
        public TreeElement currentObject; 
        public SubMagazineBonusButton currentAbilityBonus;
        public GameObject activeState;
        public GameObject deActiveState;
        public TextMeshProUGUI priceText;
        public Animator animatorBuyButton;
        public MagazineRecomendButtonController buyEnoughMoney;

        public void Call(TreeElement element)
        {
            currentObject = element;
            // The button is enabled only when the element's active state is visible, money and
            // experience both meet its requirements, and it is not already chosen. In addition,
            // either its equal list is empty and it is not yet bought, or the list has entries, in
            // which case the bought flag is ignored. Example: price 300 with money 250 takes the
            // disabled branch.
            if(currentObject.activeState.activeSelf && MagazineController.money >= currentObject.GetPrice() && MagazineController.expirience >= currentObject.GetExpirience() && ((!currentObject.GetInfoBuy() && currentObject.equal.Count == 0) || (currentObject.equal.Count != 0)) && !currentObject.isChoose)
            {
                activeState.SetActive(true);
                deActiveState.SetActive(false);
                if (currentObject.GetInfoBuy() && currentObject.equal.Count != 0)
                {
                }
                
            }
            else
            {
                activeState.SetActive(false);
                deActiveState.SetActive(true);
                // The no-money hint needs enough experience, so when both are short only the
                // no-experience hint below is shown.
                if(MagazineController.expirience >= currentObject.GetExpirience() && currentObject.activeState.activeSelf && 
                    MagazineController.money < currentObject.GetPrice() && !currentObject.GetInfoBuy())
                {
                    currentObject.ShowNoMoney();
                }
                if (MagazineController.expirience < currentObject.GetExpirience() && !currentObject.GetInfoBuy())
                {
                    currentObject.ShowNoXp();
                }
                if (currentObject.GetInfoBuy() && currentObject.equal.Count != 0)
                {
                }
            }
        }

        void Update()
        {
            if (currentObject != null)
            {
                // The button shows when the element's deactive state is hidden and its choose
                // state is visible; the GetBool check keeps the animation from being retriggered
                // every frame.
                if (!currentObject.deActiveState.activeSelf && currentObject.chooseState.activeSelf)
                {
                    if (!animatorBuyButton.GetBool("show"))
                    {
                        fps_Controller.Activate(0.5f); 
                        animatorBuyButton.SetBool("show", true);
                    }
                } else
                {
                    // These two hide checks do not test the current flag, so they set "show" false
                    // and call Activate on every frame that either condition holds.
                    if (!currentObject.magazine.gameObject.activeSelf)
                    {
                        fps_Controller.Activate(0.5f);
                        animatorBuyButton.SetBool("show", false);
                    }
                    if (!currentObject.GetInfoBuy())
                    {
                        fps_Controller.Activate(0.5f);
                        animatorBuyButton.SetBool("show", false);
                    }
                }
            } else
            {
                // With no element bound, as after binding a bonus, the button hides once if it is
                // still shown.
                if (animatorBuyButton.GetBool("show"))
                {
                    fps_Controller.Activate(0.5f);
                    animatorBuyButton.SetBool("show", false);
                }
            }
            
        }

        public void CallFromPurchaser()
        {
            // The check is re-run only while the element's magazine and the object two levels
            // above it are both active.
            if(currentObject != null && currentObject.magazine.gameObject.activeSelf && currentObject.magazine.transform.parent.parent.gameObject.activeSelf)
                Call(currentObject);
        }

        public void Call(SubMagazineBonusButton abilityBonus)
        {
            // Clearing the element makes Update hide the button and makes Buy take the bonus
            // branch.
            currentObject = null;
            currentAbilityBonus = abilityBonus;
            if (MagazineController.money >= currentAbilityBonus.GetPrice())
            {
                activeState.SetActive(true);
                deActiveState.SetActive(false);
            }
            else
            {
                activeState.SetActive(false);
                deActiveState.SetActive(true);
            }
            
        }

        public void ResetState()
        {
            Debug.Log("BuyEnoughMoneyControllerResetState");
            activeState.SetActive(false);
            deActiveState.SetActive(true);
            // The "-" text marks the reset state; NotEnoughtMoney tests for it before offering a
            // top-up.
            priceText.text = "-";
        }

        public void NotEnoughtMoney()
        {
            // The offer needs an unlock level above 1, a bound element that is not reset, money
            // short of the price, enough experience, and the element not yet bought. Example:
            // price 1500 with money 400 passes 1100.
            if(PrefManager.HasPref(PrefManager.UnlockLevel) && PrefManager.GetIntPref(PrefManager.UnlockLevel) > 1 && currentObject != null && !priceText.text.Equals("-") && MagazineController.money < currentObject.GetPrice() && MagazineController.expirience >= currentObject.GetExpirience() && !currentObject.GetInfoBuy())
            {
                buyEnoughMoney.Call(currentObject.GetPrice() - MagazineController.money);
            }
        }

        public void Buy()
        {
            Debug.Log("BuyButtonControllerBuy");
            if (currentObject != null)
            {
                // An element is bought only if the last Call judged it affordable and enabled the
                // active visuals; the bonus branch has no such gate.
                if (activeState.activeSelf)
                {
                    currentObject.Buy();
                    // Unbinding after the purchase lets Update hide the button on the next frame.
                    currentObject = null;
                    activeState.SetActive(false);
                    deActiveState.SetActive(true);
                    ResetState();
                }
            }
            else if (currentAbilityBonus != null)
            {
                currentAbilityBonus.BuyAbilityBonus();
            } 
        }
    }
