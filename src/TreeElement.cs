/*
 * Represents one node of an upgrade tree in a shop panel, covering tower, plane, rocket and
 * skill-bonus trees. SetValues must run before Load: it stores bonus, price and experience, and
 * Load then restores the bought state from PrefManager keys built from idMagazine and idBonus.
 * Call reacts to a tap by updating the price text, the advice popup and the info panel, then
 * passes the node to the buy button. Buy spends money, writes the purchase keys and triggers
 * Activation, which unlocks next nodes whose experience requirement is met. Nodes in equal are
 * alternatives, and choosing one moves isChoose to it.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using Stores.Gps;

public class TreeElement : MonoBehaviour {

    /// <summary>
    /// Sibling nodes of the same level. Choosing this node clears isChoose on them, and buying it
    /// hides their new-sign markers.
    /// </summary>
    public List<TreeElement> equal;
    // следующие по списку (следующий уровень)
    public List<TreeElement> next;

    /// <summary>
    /// activeState.activeSelf serves as the node's "available" flag in Call, Buy and Load.
    /// deActiveState is its locked look, and chooseState marks the node the player last tapped.
    /// </summary>
    public GameObject activeState;
    public GameObject deActiveState;
    public GameObject chooseState;

    public bool isChoose;
    /// <summary>
    /// Set by Activation, and for Addition nodes once all allowed purchases are used. As a private
    /// field it is not serialized by Unity, so Load rebuilds it from preferences.
    /// </summary>
    bool isBuy;
    public TextMeshProUGUI priceText;
    public TextMeshProUGUI bonusCountText;
    public TextMeshProUGUI expirienceText;

    /// <summary>
    /// bonus is 0 for a base node and non-zero for an extra node. For Addition nodes it is the
    /// number of purchases allowed.
    /// </summary>
    int bonus;
    int price;
    int expirience;
    /// <summary>
    /// Assigned in Load. Together with type and ability, they form the preference keys for this
    /// node.
    /// </summary>
    int idMagazine;
    int idBonus;
    public tower_controller.Bonuses ability;
    TypeMagazine type;
    public SubMagazineController magazine;

    /// <summary>
    /// A first node is made available in Load without any purchase.
    /// </summary>
    public bool isFirst;
    public BuyButtonController buyButton;
    public List<LineConnectController> lines;
    // если true, то я буду куплен при загрузке
    public bool isBuyAtStartGame;
    public GameObject newSign;

    /// <summary>
    /// Marks the node bought and shows its active look, then opens each next node whose requirement
    /// MagazineController.expirience already meets. A next node needing 5 with the player at 4
    /// keeps its locked look. It does not recurse, so only one level is opened per call.
    /// </summary>
    public void Activation()
    {
        isBuy = true;
        deActiveState.SetActive(false);
        activeState.SetActive(true);
        // запустить активацию для следующих 
        for (int i = 0;i < next.Count;i++)
        {
            if(MagazineController.expirience >= next[i].GetExpirience())
            {
                next[i].deActiveState.SetActive(false);
                next[i].activeState.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Toggling adviceGameObject off and then on re-enables it even when it is already shown, which
    /// restarts anything driven by activation. Exactly one hint child is then left visible
    /// according to shop type and ability: Level, Damage or Speed for towers, and All, Damage or
    /// Speed for skill bonuses. Other combinations show no hint. Only the tower Level hint saves
    /// AdviceMagazineCallUpdate.
    /// </summary>
    void ShowAdvice()
    {
        if (magazine.type == TypeMagazine.Tower)
        {
            if (ability == tower_controller.Bonuses.Level)
            {
                PrefManager.SetPref(PrefManager.AdviceMagazineCallUpdate, 1);
                magazine.adviceGameObject.SetActive(false);
                magazine.adviceGameObject.SetActive(true);
                magazine.allDmg.SetActive(false);
                magazine.allSpd.SetActive(false);
                magazine.allStats.SetActive(false);
                magazine.towerDmg.SetActive(false);
                magazine.towerSpd.SetActive(false);
                magazine.towerLvl.SetActive(true);
                magazine.noMoney.SetActive(false);
                magazine.noXP.SetActive(false);
                fps_Controller.Activate(5f);
            }
            if(ability == tower_controller.Bonuses.Damage)
            {
                magazine.adviceGameObject.SetActive(false);
                magazine.adviceGameObject.SetActive(true);
                magazine.allDmg.SetActive(false);
                magazine.allSpd.SetActive(false);
                magazine.allStats.SetActive(false);
                magazine.towerDmg.SetActive(true);
                magazine.towerSpd.SetActive(false);
                magazine.towerLvl.SetActive(false);
                magazine.noMoney.SetActive(false);
                magazine.noXP.SetActive(false);
                fps_Controller.Activate(5f);
            }
            if(ability == tower_controller.Bonuses.Speed)
            {
                magazine.adviceGameObject.SetActive(false);
                magazine.adviceGameObject.SetActive(true);
                magazine.allDmg.SetActive(false);
                magazine.allSpd.SetActive(false);
                magazine.allStats.SetActive(false);
                magazine.towerDmg.SetActive(false);
                magazine.towerSpd.SetActive(true);
                magazine.towerLvl.SetActive(false);
                magazine.noMoney.SetActive(false);
                magazine.noXP.SetActive(false);
                fps_Controller.Activate(5f);
            }
        }
        if(magazine.type == TypeMagazine.SkillBonus)
        {
            if(ability == tower_controller.Bonuses.All)
            {
                magazine.adviceGameObject.SetActive(false);
                magazine.adviceGameObject.SetActive(true);
                magazine.allDmg.SetActive(false);
                magazine.allSpd.SetActive(false);
                magazine.allStats.SetActive(true);
                magazine.towerDmg.SetActive(false);
                magazine.towerSpd.SetActive(false);
                magazine.towerLvl.SetActive(false);
                magazine.noMoney.SetActive(false);
                magazine.noXP.SetActive(false);
                fps_Controller.Activate(5f);
            }
            if(ability == tower_controller.Bonuses.Damage)
            {
                magazine.adviceGameObject.SetActive(false);
                magazine.adviceGameObject.SetActive(true);
                magazine.allDmg.SetActive(true);
                magazine.allSpd.SetActive(false);
                magazine.allStats.SetActive(false);
                magazine.towerDmg.SetActive(false);
                magazine.towerSpd.SetActive(false);
                magazine.towerLvl.SetActive(false);
                magazine.noMoney.SetActive(false);
                magazine.noXP.SetActive(false);
                fps_Controller.Activate(5f);
            }
            if (ability == tower_controller.Bonuses.Speed)
            {
                magazine.adviceGameObject.SetActive(false);
                magazine.adviceGameObject.SetActive(true);
                magazine.allDmg.SetActive(false);
                magazine.allSpd.SetActive(true);
                magazine.allStats.SetActive(false);
                magazine.towerDmg.SetActive(false);
                magazine.towerSpd.SetActive(false);
                magazine.towerLvl.SetActive(false);
                magazine.noMoney.SetActive(false);
                magazine.noXP.SetActive(false);
                fps_Controller.Activate(5f);
            }
        }
    }

    /// <summary>
    /// Uses the same popup restart as ShowAdvice, with only the no-money hint visible.
    /// </summary>
    public void ShowNoMoney()
    {
        magazine.adviceGameObject.SetActive(false);
        magazine.adviceGameObject.SetActive(true);
        magazine.allDmg.SetActive(false);
        magazine.allSpd.SetActive(false);
        magazine.allStats.SetActive(false);
        magazine.towerDmg.SetActive(false);
        magazine.towerSpd.SetActive(false);
        magazine.towerLvl.SetActive(false);
        magazine.noMoney.SetActive(true);
        magazine.noXP.SetActive(false);
        fps_Controller.Activate(5f);
    }

    /// <summary>
    /// Uses the same popup restart as ShowAdvice, with only the no-experience hint visible.
    /// </summary>
    public void ShowNoXp()
    {
        magazine.adviceGameObject.SetActive(false);
        magazine.adviceGameObject.SetActive(true);
        magazine.allDmg.SetActive(false);
        magazine.allSpd.SetActive(false);
        magazine.allStats.SetActive(false);
        magazine.towerDmg.SetActive(false);
        magazine.towerSpd.SetActive(false);
        magazine.towerLvl.SetActive(false);
        magazine.noMoney.SetActive(false);
        magazine.noXP.SetActive(true);
        fps_Controller.Activate(5f);
    }

    /// <summary>
    /// Handles a tap on the node. The price label shows the price for an available unbought node,
    /// "0" for a bought node that has alternatives, and "-" otherwise. Only an available unbought
    /// node shows an advice hint.
    /// </summary>
    public void Call()
    {
        // если не куплено
        if (!isBuy)
        {
            // если активировано для покупки
            if (activeState.activeSelf)
            {
                priceText.text = price.ToString();
                ShowAdvice();
            }

            // если не активировано
            else
            {
                priceText.text = "-";
            }
        }

        // если куплено
        else
        {
            // если есть для выбора
            if (equal.Count != 0)
                priceText.text = "0";
            else priceText.text = "-";
        }

        // chooseState is set after magazine.CloseChoose, so whatever that call changes, this node
        // ends up highlighted.
        magazine.CloseChoose();
        chooseState.SetActive(true);

        // если я активен
        if (activeState.activeSelf)
        {
            //  стартовый вариант параметров
            magazine.magazine.panelInfo.SetTempParametrs(magazine.GetAdditionalBonus(this));
        }
        else
        {
            // Locked nodes get no temporary preview; the panel is recounted from the current state
            // instead.
            magazine.CountPanelInfoParametr();
        }
        
        buyButton.Call(this);
    }

    /// <summary>
    /// Acts only while the node is available. A new purchase needs enough experience and a true
    /// result from SetMoneyText(price); the keys then written depend on bonus and type. Afterwards
    /// a bought tower or skill-bonus node becomes the chosen one among its equal siblings and that
    /// choice is saved, so tapping an already bought node just reselects it. Shop bonuses and the
    /// info panel are recounted in every available case.
    /// </summary>
    public void Buy()
    {
        Debug.Log("TreeElementBuy");
        // если я активен
        if (activeState.activeSelf)
        {
            // если не куплено и достаточно опыта
            if (!isBuy && MagazineController.expirience >= expirience)
            {
                // если переходит money 
                if (MagazineController.SetMoneyText(price) == true)
                {

                    if(newSign != null)
                    {
                        newSign.SetActive(false);
                        for(int i = 0;i < equal.Count;i++)
                        {
                            equal[i].newSign.SetActive(false);
                        }
                    }
 
                    // если меняет прав состояния
                    if (bonus == 0)
                    {
                        // если башни
                        if (type == TypeMagazine.Tower)
                        {
                            PrefManager.SetPref(PrefManager.TowerBonus, idMagazine, idBonus, 1);
                            PrefManager.SetPref(PrefManager.AdviceMagazineBuy, 1);
                            GPSManager.TowerMagazine(idBonus);
                        } 
                        if (type == TypeMagazine.Plane)
                        {
                            // Plane and rocket base purchases store 0. Load checks only that the
                            // key exists for base nodes, so the value itself does not matter
                            // there.
                            PrefManager.SetPref(PrefManager.PlaneBonus, idMagazine, idBonus, 0);
                            isChoose = true;
                        }
                        if (type == TypeMagazine.Rocket)
                        {
                            PrefManager.SetPref(PrefManager.RocketBonus, idMagazine, idBonus, 0);
                            isChoose = true;
                        }
                        Activation();
                    }

                    // если меняет доп состояния
                    else
                    {
                        // если башни
                        if(type == TypeMagazine.Tower)
                        {
                            // k encodes the ability in the key: Speed is 0 and Damage is 1, and
                            // any other ability keeps -1.
                            int k = -1;
                            if (ability == tower_controller.Bonuses.Speed)
                            {
                                k = 0;
                            } 
                            if (ability == tower_controller.Bonuses.Damage)
                            {
                                k = 1;
                            }

                            PrefManager.SetPref(PrefManager.TowerSubBonus, idMagazine, idBonus, k, 1);
                            Activation();
                        }

                        if (type == TypeMagazine.Plane)
                        {
                            if(ability == tower_controller.Bonuses.Addition)
                            {
                                // The key counts purchases. With bonus 3 the stored count goes 1,
                                // 2, 3, and only on the third buy does 3 < 2 + 2 hold, so the node
                                // becomes bought after exactly bonus purchases while the label
                                // reads +1, +2, +3. Addition purchases never call Activation, so
                                // they open no next nodes.
                                int boughtCount = PrefManager.GetIntPref(PrefManager.PlaneBonus, idMagazine, idBonus);
                                PrefManager.SetPref(PrefManager.PlaneBonus, idMagazine, idBonus, boughtCount + 1);

                                if (bonus < boughtCount + 2)
                                {
                                    isBuy = true;
                                    isChoose = true;
                                }
                                bonusCountText.text = "+" + (boughtCount + 1).ToString();
                            }

                            if (ability == tower_controller.Bonuses.Damage)
                            {
                                PrefManager.SetPref(PrefManager.PlaneSubBonus, idMagazine, idBonus, 1);
                                Activation();
                                isChoose = true;
                            }
                        }

                        if (type == TypeMagazine.Rocket)
                        {
                            if (ability == tower_controller.Bonuses.Addition)
                            {
                                int boughtCount = PrefManager.GetIntPref(PrefManager.RocketBonus, idMagazine, idBonus);
                                PrefManager.SetPref(PrefManager.RocketBonus, idMagazine, idBonus, boughtCount + 1);

                                if (bonus < boughtCount + 2)
                                {
                                    isBuy = true;
                                    isChoose = true;
                                }

                                bonusCountText.text = "+" + (boughtCount + 1).ToString();
                            }

                            if (ability == tower_controller.Bonuses.Damage)
                            {
                                PrefManager.SetPref(PrefManager.RocketSubBonus, idMagazine, idBonus, 1);
                                Activation();
                                isChoose = true;
                            }
                        }

                        if (type == TypeMagazine.SkillBonus)
                        {
                            int k = -1;
                            if (ability == tower_controller.Bonuses.Speed)
                            {
                                k = 0;
                            }
                            if (ability == tower_controller.Bonuses.Damage)
                            {
                                k = 1;
                            }
                            // All has its own key without k. Speed and Damage share
                            // BonusSkillSubBonus, keyed by k.
                            if (ability == tower_controller.Bonuses.All)
                                PrefManager.SetPref(PrefManager.BonusSkillAll, idBonus, 1);
                            else PrefManager.SetPref(PrefManager.BonusSkillSubBonus, idBonus, k, 1);
                            Activation();
                        }
                    }
                }
            }

            // если куплено
            if (isBuy)
            {
                // если башня
                if(type == TypeMagazine.Tower)
                {
                    if (equal.Count != 0)
                    {
                        for (int i = 0; i < equal.Count; i++) equal[i].isChoose = false;
                        isChoose = true;
                    }

                    // Here k defaults to 0, so any ability other than Damage is saved as choice 0.
                    // Load decodes tower choices with the same default.
                    int k = 0;
                    if (ability == tower_controller.Bonuses.Speed)
                    {
                        k = 0;
                    }
                    if (ability == tower_controller.Bonuses.Damage)
                    {
                        k = 1;
                    }
                    PrefManager.SetPref(PrefManager.TowerSubChooseBonus, idMagazine, idBonus, k);
                }

                if (type == TypeMagazine.SkillBonus)
                {
                    if (equal.Count != 0)
                    {
                        for (int i = 0; i < equal.Count; i++) equal[i].isChoose = false;
                        isChoose = true;
                    }

                    int k = -1;
                    if (ability == tower_controller.Bonuses.Speed)
                    {
                        k = 0;
                    }
                    if (ability == tower_controller.Bonuses.Damage)
                    {
                        k = 1;
                    }
                    // Skill-bonus choices keep the -1 default for abilities other than Speed and
                    // Damage, and Load compares against the same encoding.
                    PrefManager.SetPref(PrefManager.BonusSkillSubChooseBonus, idBonus, k);
                }
            }
            // дополнительные бонусы
            magazine.CountAdditionalBonus();
            magazine.CountPanelInfoParametr();
        }
    }


    /// <summary>
    /// type is copied from magazine.type, so magazine must be assigned before this call.
    /// </summary>
    public void SetValues(int bonus, int price, int expirience)
    {
        this.bonus = bonus;
        this.price = price;
        this.expirience = expirience;
        type = magazine.type;
    }

    /// <summary>
    /// Rebuilds the node's state from preferences. isFirst nodes are made available first, and then
    /// a saved purchase calls Activation, which may also open next nodes. Load never hides
    /// activeState, so a next node opened by an earlier sibling's Activation stays open when it
    /// loads later.
    /// </summary>
    public void Load(int idMagazine, int idBonus)
    {
        this.idMagazine = idMagazine;
        this.idBonus = idBonus;
        if (isFirst) 
        {
            deActiveState.SetActive(false);
            activeState.SetActive(true);
        }

        // если обычный булус
        if (bonus == 0)
        {
            // если башни
            if(type == TypeMagazine.Tower)
            {
                if (PrefManager.HasPref(PrefManager.TowerBonus, idMagazine, idBonus))
                {
                    Activation();
                }
            }

            if(type == TypeMagazine.Plane)
            {
                // купленный базовый бонус
                if (PrefManager.HasPref(PrefManager.PlaneBonus, idMagazine, idBonus))
                {
                    Activation();
                    isChoose = true;
                }
            }

            if (type == TypeMagazine.Rocket)
            {
                // купленный базовый бонус
                if (PrefManager.HasPref(PrefManager.RocketBonus, idMagazine, idBonus))
                {
                    Activation();
                    isChoose = true;
                }
            }
        }

        // если доп бонус
        else
        {
            if(type == TypeMagazine.Tower)
            {
                int bonusNum = -1;
                if (ability == tower_controller.Bonuses.Speed)
                {
                    bonusNum = 0;
                }
                if (ability == tower_controller.Bonuses.Damage)
                {
                    bonusNum = 1;
                }
                if (PrefManager.HasPref(PrefManager.TowerSubBonus, idMagazine, idBonus, bonusNum))
                {
                    Activation();
                }
            }

            if(type == TypeMagazine.Plane)
            {
                // если у меня бонус позволяет купить доп бонусы
                if (ability == tower_controller.Bonuses.Addition && 
                    PrefManager.HasPref(PrefManager.PlaneBonus, idMagazine, idBonus))
                {
                    int boughtCount = PrefManager.GetIntPref(PrefManager.PlaneBonus, idMagazine, idBonus);
                    bonusCountText.text = "+" + boughtCount;

                    // Unlike Buy, the stored count is compared directly. With bonus 3, a stored 3
                    // gives 3 < 4 and marks the node bought, while a stored 2 keeps it buyable.
                    if (bonus < boughtCount + 1)
                    {
                        isBuy = true;
                        isChoose = true;
                    }
                }

                // если куплен мой бонус
                if (ability == tower_controller.Bonuses.Damage)
                {
                    if (PrefManager.HasPref(PrefManager.PlaneSubBonus, idMagazine, idBonus))
                    {
                        Activation();
                        isChoose = true;
                    }
                }
            }

            if (type == TypeMagazine.Rocket)
            {
                // если у меня бонус позволяет купить доп бонусы
                if (ability == tower_controller.Bonuses.Addition &&
                    PrefManager.HasPref(PrefManager.RocketBonus, idMagazine, idBonus))
                {
                    int boughtCount = PrefManager.GetIntPref(PrefManager.RocketBonus, idMagazine, idBonus);
                    bonusCountText.text = "+" + boughtCount;

                    if (bonus < boughtCount + 1)
                    {
                        isBuy = true;
                        isChoose = true;
                    }
                }

                // если куплен мой бонус
                if (ability == tower_controller.Bonuses.Damage)
                {
                    if (PrefManager.HasPref(PrefManager.RocketSubBonus, idMagazine, idBonus))
                    {
                        Activation();
                        isChoose = true;
                    }
                }
            }

            if (type == TypeMagazine.SkillBonus)
            {
                int bonusNum = -1;
                if (ability == tower_controller.Bonuses.Speed)
                {
                    bonusNum = 0;
                }
                if (ability == tower_controller.Bonuses.Damage)
                {
                    bonusNum = 1;
                }
                if (ability == tower_controller.Bonuses.All)
                {
                    if (PrefManager.HasPref(PrefManager.BonusSkillAll, idBonus))
                    {
                        Activation();
                    }
                }
                else if (PrefManager.HasPref(PrefManager.BonusSkillSubBonus, idBonus, bonusNum))
                {
                    Activation();
                }
            }
        }


        // For a bought node with alternatives, the saved choice is compared with this node's own
        // k. On a match, isChoose moves to this node from its siblings.
        if (isBuy)  {
            if(type == TypeMagazine.Tower)
            {
                if(equal.Count != 0 && PrefManager.HasPref(PrefManager.TowerSubChooseBonus, idMagazine, idBonus))
                {
                    int k = 0;
                    if (ability == tower_controller.Bonuses.Speed)
                    {
                        k = 0;
                    }
                    if (ability == tower_controller.Bonuses.Damage)
                    {
                        k = 1;
                    }

                    int p = PrefManager.GetIntPref(PrefManager.TowerSubChooseBonus, idMagazine, idBonus);
                    if (p == k)
                    {
                        for (int i = 0; i < equal.Count; i++) equal[i].isChoose = false;
                        isChoose = true;
                    }
                }
            }

            if (type == TypeMagazine.SkillBonus)
            {

                if (equal.Count != 0 && PrefManager.HasPref(PrefManager.BonusSkillSubChooseBonus, idBonus))
                {
                    int k = -1;
                    if (ability == tower_controller.Bonuses.Speed)
                    {
                        k = 0;
                    }
                    if (ability == tower_controller.Bonuses.Damage)
                    {
                        k = 1;
                    }

                    int p = PrefManager.GetIntPref(PrefManager.BonusSkillSubChooseBonus, idBonus);
                    if (p == k)
                    {
                        for (int i = 0; i < equal.Count; i++) equal[i].isChoose = false;
                        isChoose = true;
                    }
                }
            }
        }
        else
        {
            // Nodes flagged isBuyAtStartGame go through the normal Buy path, which still requires
            // the node to be available and enough experience and money.
            if (isBuyAtStartGame) Buy();
        }


        // скрывать опыт у купленных плашек
        if (deActiveState.activeSelf)
        {
            // A locked node shows its requirement only while the player lacks it. At or above it,
            // the text is blank.
            if (expirience > MagazineController.expirience) 
                expirienceText.text = expirience.ToString();

            else expirienceText.text = "";
        }

        // The new marker shows only on an unbought node whose requirement equals the player's
        // experience exactly, and it is hidden again if any sibling is already bought. A bought
        // node hides its own marker and every sibling's.
        if(newSign != null)
        {
            if(isBuy == false)
            {
                if(expirience == MagazineController.expirience)
                {
                    newSign.SetActive(true);

                    for (int i = 0; i < equal.Count; i++)
                        if (equal[i].isBuy)
                        {
                            newSign.SetActive(false);
                            break;
                        }
                }
                else newSign.SetActive(false);
            }

            else
            {
                newSign.SetActive(false);
                for (int i = 0; i < equal.Count; i++)
                    equal[i].newSign.SetActive(false);
            }
        }

    }

    /// <summary>
    /// These getters expose values stored by SetValues and Load. GetExpirience is what a previous
    /// node's Activation compares against the player's experience.
    /// </summary>
    public int GetExpirience()
    {
        return expirience;
    }

    public int GetBonus()
    {
        return bonus;
    }

    public int GetPrice()
    {
        return price;
    }

    public int GetIdBonus()
    {
        return idBonus;
    }

    public bool GetInfoBuy()
    {
        Debug.Log("TreeElementGetInfoBuy");
        return isBuy;
    }
}
