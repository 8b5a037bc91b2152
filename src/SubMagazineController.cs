/*
 * Drives one upgrade tree of the shop, a list of TreeElement nodes whose bonus type ids, prices
 * and experience costs arrive through SetParametrs, as the XML loader supplies them. SetParametrs
 * pushes the per-node values into the nodes, then Load gives each node a group index and calls its
 * Load. Load then calls CountAdditionalBonus, which totals the bonuses in effect, writes them to
 * PrefManager under keys picked by type and idMagazine, and redraws the connecting lines.
 * CountPanelInfoParametr reads those stored values back to fill the shared info panel whenever the
 * object is enabled. GetAdditionalBonus computes a level, damage and speed preview for one node
 * without saving anything; for Plane and Rocket the panel code does nothing and the preview is all
 * zeros.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubMagazineController : MonoBehaviour
{
    /// <summary>
    /// Selects which branch of each switch runs; Tower, Plane, Rocket and SkillBonus are the cases
    /// handled here.
    /// </summary>
    public TypeMagazine type;
    /// <summary>
    /// Index mixed into the Tower, Plane and Rocket pref keys, so each tree of the same kind keeps
    /// its own totals; the SkillBonus keys leave it out. It is also passed to every
    /// TreeElement.Load call.
    /// </summary>
    public int idMagazine;
    /// <summary>
    /// Owner whose panelInfo is filled by CountPanelInfoParametr and animated in OnEnable.
    /// </summary>
    public MagazineController magazine;
    public GameObject adviceGameObject;
    public GameObject allStats;
    public GameObject allDmg;
    public GameObject allSpd;
    public GameObject towerLvl;
    public GameObject towerDmg;
    public GameObject towerSpd;
    public GameObject noMoney;
    public GameObject noXP;

    /// <summary>
    /// Tree nodes in the same order as the bonus, price and experience lists; position k in each
    /// list belongs to node k.
    /// </summary>
    public List<TreeElement> magazineElement;
    /// <summary>
    /// Bonus type id per node; Load treats an entry of 0 as the start of a new group.
    /// </summary>
    private List<int> bonus;
    /// <summary>
    /// Stored by SetParametrs next to bonus; the values reach the nodes through SetValues.
    /// </summary>
    private List<int> price;
    private List<int> expirience;

    /// <summary>
    /// Rebuilds the panel's starting level, damage and speed from saved prefs rather than from node
    /// state, so it shows what is stored, including the totals last written by
    /// CountAdditionalBonus. Plane and Rocket leave the panel untouched.
    /// </summary>
    public void CountPanelInfoParametr()
    {
        int towerLvl = 0;
        int towerDmg = 0;
        int towerSpd = 0;
        switch (type)
        {
            case TypeMagazine.Tower:
                // Level is the count of consecutive TowerBonus prefs starting at index 0, capped
                // at 10, and the first gap ends the count. Example: prefs for 0, 1 and 2 present
                // and 3 missing give towerLvl 3.
                for (int i = 0; i < 10; i++)
                {
                    if (PrefManager.HasPref(PrefManager.TowerBonus, idMagazine, i))
                    {
                        towerLvl = i + 1;
                    }
                    else
                        break;
                }

                // A missing damage or speed pref leaves that value at 0.
                if (PrefManager.HasPref(PrefManager.TowerDamageBonus, idMagazine))
                {
                    towerDmg = PrefManager.GetIntPref(PrefManager.TowerDamageBonus, idMagazine);
                }

                if (PrefManager.HasPref(PrefManager.TowerAttackSpeedBonus, idMagazine))
                {
                    towerSpd = PrefManager.GetIntPref(PrefManager.TowerAttackSpeedBonus, idMagazine);
                }

                // Adds 3 to the counted level, the same base that the Tower branch of
                // GetAdditionalBonus adds, so preview and panel agree; with the example above the
                // panel gets 6.
                magazine.panelInfo.SetStartParametrs(towerLvl + 3, towerDmg, towerSpd);
                break;
            case TypeMagazine.SkillBonus:
                // Same gap-terminated count over the BonusSkillAll prefs, which carry no tree
                // index.
                for (int i = 0; i < 10; i++)
                {
                    if (PrefManager.HasPref(PrefManager.BonusSkillAll, i))
                    {
                        towerLvl = i + 1;
                    }
                    else
                        break;
                }

                if (PrefManager.HasPref(PrefManager.BonusSkillDamage))
                {
                    towerDmg = PrefManager.GetIntPref(PrefManager.BonusSkillDamage);
                }

                if (PrefManager.HasPref(PrefManager.BonusSkillSpeed))
                {
                    towerSpd = PrefManager.GetIntPref(PrefManager.BonusSkillSpeed);
                }

                // No base is added for skill bonuses, matching the SkillBonus branch of
                // GetAdditionalBonus.
                magazine.panelInfo.SetStartParametrs(towerLvl, towerDmg, towerSpd);
                break;
        }
    }

    /// <summary>
    /// Fills the panel values before the Animator's show flag is set, so the panel appears with
    /// current numbers.
    /// </summary>
    private void OnEnable()
    {
        CountPanelInfoParametr();
        magazine.panelInfo.GetComponent<Animator>().SetBool("show", true);
    }

    /// <summary>
    /// Clears every node's choose highlight so no selection stays shown after the tree is hidden.
    /// </summary>
    private void OnDisable()
    {
        CloseChoose();
    }

    /// <summary>
    /// Gives every node a group index, calls its Load, then recomputes the totals. It needs bonus
    /// to hold at least one entry per node.
    /// </summary>
    private void Load()
    {
        int i = 0,
            j = 0;
        // Outside SkillBonus, a 0 entry opens a new group once a non-zero entry has been seen, and
        // the non-zero entries that follow share that group. Example: bonus [0, 2, 1, 0, 1, 2]
        // gives indices [0, 0, 0, 1, 1, 1]. Consecutive zeros such as [0, 0] stay in one group
        // because j is still 0.
        if (type != TypeMagazine.SkillBonus)
        {
            for (int k = 0; k < magazineElement.Count; k++)
            {
                if (bonus[k] == 0)
                {
                    if (j == 1)
                        i++;
                    j = 0;
                }
                else
                    j = 1;

                magazineElement[k].Load(idMagazine, i);
            }
        }
        else
        {
            // Skill nodes are grouped in fixed runs of three whatever their bonus ids: nodes 0 to
            // 2 get index 0, nodes 3 to 5 get index 1, and so on.
            for (int k = 0; k < magazineElement.Count; k++)
            {
                if (j == 3)
                {
                    j = 0;
                    i++;
                }

                magazineElement[k].Load(idMagazine, i);
                j++;
            }

            // Seeds both skill totals with 0 when the damage total has never been saved.
            if (!PrefManager.HasPref(PrefManager.BonusSkillDamage))
            {
                PrefManager.SetPref(PrefManager.BonusSkillDamage, 0);
                PrefManager.SetPref(PrefManager.BonusSkillSpeed, 0);
            }
        }

        // Runs after the loop, so the totals read isChoose and purchase state after every node's
        // Load call.
        CountAdditionalBonus();
    }

    /// <summary>
    /// Returns a three-entry preview, level, damage bonus and speed bonus, of the tree as if
    /// element were taken, without changing any node or pref. For Plane and Rocket it returns [0,
    /// 0, 0].
    /// </summary>
    public List<int> GetAdditionalBonus(TreeElement element)
    {
        List<int> list = new List<int>();
        int level = 0;
        int bonusDamageBonus = 0;
        int bonusSpeedBonus = 0;
        switch (type)
        {
            case TypeMagazine.Tower:
                for (int i = 0; i < magazineElement.Count; i++)
                {
                    // Nodes with an equal list form exclusive pairs: a chosen node counts, and so
                    // does the previewed element while it is not chosen yet.
                    if (magazineElement[i].equal.Count > 0)
                    {
                        if (magazineElement[i].isChoose || (magazineElement[i] == element && !element.isChoose))
                        {
                            if (magazineElement[i].ability == tower_controller.Bonuses.Damage)
                            {
                                bonusDamageBonus += magazineElement[i].GetBonus();
                            }

                            if (magazineElement[i].ability == tower_controller.Bonuses.Speed)
                            {
                                bonusSpeedBonus += magazineElement[i].GetBonus();
                            }
                        }

                        // When the previewed element's first equal node is the chosen one, that
                        // node's bonus is taken back out, so the preview replaces it with the
                        // element. A chosen counterpart worth 5 damage adds 5 above and loses it
                        // here, net 0.
                        if (element.equal.Count > 0 && element.equal[0] == magazineElement[i] &&
                            magazineElement[i].isChoose)
                        {
                            if (magazineElement[i].ability == tower_controller.Bonuses.Damage)
                            {
                                bonusDamageBonus -= magazineElement[i].GetBonus();
                            }

                            if (magazineElement[i].ability == tower_controller.Bonuses.Speed)
                            {
                                bonusSpeedBonus -= magazineElement[i].GetBonus();
                            }
                        }

                    }
                    else
                    {
                        // Unpaired Level nodes add one level if bought, or while both their
                        // chooseState and activeState objects are active.
                        if (magazineElement[i].ability == tower_controller.Bonuses.Level)
                        {
                            if (magazineElement[i].GetInfoBuy())
                            {
                                level += 1;
                            }
                            else if (magazineElement[i].chooseState.activeSelf && magazineElement[i].activeState.activeSelf)
                            {
                                level += 1;
                            }
                        }
                    }
                }

                // This base of 3 matches the offset in CountPanelInfoParametr.
                level += 3;
                break;
            case TypeMagazine.SkillBonus:
                for (int i = 0; i < magazineElement.Count; i++)
                {
                    // Nodes other than element contribute their current state: chosen paired nodes
                    // by ability, and bought All nodes to damage, speed and level at once.
                    if (magazineElement[i] != element)
                    {
                        if (magazineElement[i].equal.Count > 0)
                        {
                            if (magazineElement[i].isChoose)
                            {
                                if (magazineElement[i].ability == tower_controller.Bonuses.Damage)
                                    bonusDamageBonus += magazineElement[i].GetBonus();
                                if (magazineElement[i].ability == tower_controller.Bonuses.Speed)
                                    bonusSpeedBonus += magazineElement[i].GetBonus();
                            }
                        }
                        else
                        {
                            if (magazineElement[i].ability == tower_controller.Bonuses.All)
                            {
                                if (magazineElement[i].GetInfoBuy())
                                {
                                    bonusDamageBonus += magazineElement[i].GetBonus();
                                    bonusSpeedBonus += magazineElement[i].GetBonus();
                                    level += 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The previewed element counts here whether or not it is chosen or bought.
                        // If its first equal node is chosen, that node's bonus is subtracted
                        // first, cancelling the amount the other branch adds for a chosen paired
                        // node.
                        if (element.equal.Count > 0)
                        {
                            if (element.equal[0].isChoose)
                            {
                                if (element.equal[0].ability == tower_controller.Bonuses.Damage)
                                {
                                    bonusDamageBonus -= element.equal[0].GetBonus();
                                }
                                
                                if (element.equal[0].ability == tower_controller.Bonuses.Speed)
                                {
                                    bonusSpeedBonus -= element.equal[0].GetBonus();
                                }
                                
                                if (element.ability == tower_controller.Bonuses.Damage)
                                {
                                    bonusDamageBonus += element.GetBonus();
                                }
                                
                                if (element.ability == tower_controller.Bonuses.Speed)
                                {
                                    bonusSpeedBonus += element.GetBonus();
                                }
                            }
                            else
                            {
                                if (element.ability == tower_controller.Bonuses.Damage)
                                {
                                    bonusDamageBonus += element.GetBonus();
                                }
                                
                                if (element.ability == tower_controller.Bonuses.Speed)
                                {
                                    bonusSpeedBonus += element.GetBonus();
                                }
                            }
                        }
                        else
                        {
                            // An unpaired All element adds its bonus to both damage and speed and
                            // one level, as it would once bought.
                            if (element.ability == tower_controller.Bonuses.All)
                            {
                                bonusDamageBonus += element.GetBonus();
                                bonusSpeedBonus += element.GetBonus();
                                level += 1;
                            }
                        }
                    }
                }

                break;
        }

        // The list order is fixed: level, then damage, then speed.
        list.Add(level);
        list.Add(bonusDamageBonus);
        list.Add(bonusSpeedBonus);
        return list;
    }

    /// <summary>
    /// Sums the bonuses in effect and saves them, then redraws every node's lines. Unlike
    /// GetAdditionalBonus, it counts only chosen or bought nodes and no preview.
    /// </summary>
    public void CountAdditionalBonus()
    {
        int towerDmgBonus = 0,
            towerSpdBonus = 0;
        switch (type)
        {
            case TypeMagazine.Tower:
                for (int i = 0; i < magazineElement.Count; i++)
                {
                    // Tower totals count only chosen paired nodes; unpaired nodes add nothing
                    // here.
                    if (magazineElement[i].equal.Count > 0 && magazineElement[i].isChoose)
                    {
                        if (magazineElement[i].ability == tower_controller.Bonuses.Damage)
                        {
                            towerDmgBonus += magazineElement[i].GetBonus();
                        }

                        if (magazineElement[i].ability == tower_controller.Bonuses.Speed)
                        {
                            towerSpdBonus += magazineElement[i].GetBonus();
                        }
                    }
                }
                // Written even when 0, so later HasPref checks in CountPanelInfoParametr find the
                // pref.
                PrefManager.SetPref(PrefManager.TowerDamageBonus, idMagazine, towerDmgBonus);
                PrefManager.SetPref(PrefManager.TowerAttackSpeedBonus, idMagazine, towerSpdBonus);
                break;
            case TypeMagazine.Plane:
                for (int i = 0; i < magazineElement.Count; i++)
                {
                    // Plane and Rocket have no pairing: every bought Damage node adds its bonus,
                    // and no speed total is kept.
                    if (magazineElement[i].GetInfoBuy() && magazineElement[i].ability == tower_controller.Bonuses.Damage)
                    {
                        towerDmgBonus += magazineElement[i].GetBonus();
                    }
                }

                PrefManager.SetPref(PrefManager.PlaneDamageBonus, idMagazine, towerDmgBonus);
                break;
            case TypeMagazine.Rocket:
                for (int i = 0; i < magazineElement.Count; i++)
                {
                    if (magazineElement[i].GetInfoBuy() && magazineElement[i].ability == tower_controller.Bonuses.Damage)
                    {
                        towerDmgBonus += magazineElement[i].GetBonus();
                    }
                }

                PrefManager.SetPref(PrefManager.RocketDamageBonus, idMagazine, towerDmgBonus);
                break;
            case TypeMagazine.SkillBonus:
                for (int i = 0; i < magazineElement.Count; i++)
                {
                    if (magazineElement[i].equal.Count > 0)
                    {
                        if (magazineElement[i].isChoose)
                        {
                            if (magazineElement[i].ability == tower_controller.Bonuses.Damage)
                                towerDmgBonus += magazineElement[i].GetBonus();
                            if (magazineElement[i].ability == tower_controller.Bonuses.Speed)
                                towerSpdBonus += magazineElement[i].GetBonus();
                        }
                    }
                    else
                    {
                        // A bought All node raises damage and speed by the same amount.
                        if (magazineElement[i].GetInfoBuy())
                        {
                            if (magazineElement[i].ability == tower_controller.Bonuses.All)
                            {
                                towerDmgBonus += magazineElement[i].GetBonus();
                                towerSpdBonus += magazineElement[i].GetBonus();
                            }
                        }
                    }
                }

                // Skill totals use keys without idMagazine, so there is one pair of totals
                // whatever the tree index.
                PrefManager.SetPref(PrefManager.BonusSkillDamage, towerDmgBonus);
                PrefManager.SetPref(PrefManager.BonusSkillSpeed, towerSpdBonus);
                break;
        }

        // Redraws the lines: every line is switched off first, then only the lines that should
        // show are switched back on.
        for (int j = 0; j < magazineElement.Count; j++)
        {
            for (int i = 0; i < magazineElement[j].lines.Count; i++)
            {
                magazineElement[j].lines[i].DeActivated();
            }

            // A bought unpaired node lights each line whose target node is chosen.
            if (magazineElement[j].equal.Count == 0)
            {
                if (magazineElement[j].GetInfoBuy())
                {
                    for (int i = 0; i < magazineElement[j].lines.Count; i++)
                    {
                        if (magazineElement[j].lines[i].toTreeElement.isChoose)
                        {
                            magazineElement[j].lines[i].Activated();
                        }
                    }
                }
            }
            else
            {
                // A chosen paired node lights only its first line, so every paired node needs at
                // least one entry in lines.
                if (magazineElement[j].isChoose)
                {
                    magazineElement[j].lines[0].Activated();
                }
            }
        }
    }

    /// <summary>
    /// Hands node i its own bonus, price and experience; each list must have at least one entry per
    /// node, or indexing throws.
    /// </summary>
    private void SetValues(List<int> bonus, List<int> price, List<int> expirience)
    {
        for (int i = 0; i < magazineElement.Count; i++)
        {
            magazineElement[i].SetValues(bonus[i], price[i], expirience[i]);
        }
    }

    /// <summary>
    /// Hides the choose state of every node.
    /// </summary>
    public void CloseChoose()
    {
        for (int i = 0; i < magazineElement.Count; i++)
        {
            magazineElement[i].chooseState.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point for tree data: the lists are kept, pushed into the nodes, then Load groups the
    /// nodes and recomputes the saved totals. The lists must be complete before this call.
    /// </summary>
    public void SetParametrs(List<int> bonus, List<int> price, List<int> expirience)
    {
        this.bonus = bonus;
        this.price = price;
        this.expirience = expirience;
        SetValues(bonus, price, expirience);
        Load();
    }
}
