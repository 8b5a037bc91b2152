/*
 * Reads the shop configuration from the magazine XML resource and hands each section to its tab
 * controller. Start first calls the shop's LoadParametrs, then parses the XML, then loads donate
 * info when a donate controller is assigned. A section is skipped when its controller reference is
 * null. Within a section, each matching node is scanned for attributes numbered from 0 up to
 * maxIdBonus minus 1, and the found entries are appended to parallel lists in scan order. That
 * order is how the receiving controller pairs entries with its own nodes, so it must match the
 * controller's element order.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class SubMagazineXMLLoader : MonoBehaviour
{
    public MagazineController magazine;
    public SubMagazineAbilityBonuses subMagazineAbilityBonus;
    public SubMagazinePlayerAbilityController subMagazinePlayer;
    public List<SubMagazineController> subMagazinesTower;
    public SubMagazineController subMagazinesPlane;
    public SubMagazineController subMagazinesRocket;
    public SubMagazineController subMagazineBonus;
    public List<MagazineChooseButtonController> chooseButton;
    public MagazineDonateController magazineDonate;
    /// <summary>
    /// Exclusive upper bound on the attribute numbers; attributes numbered at or above it are never
    /// read.
    /// </summary>
    public int maxIdBonus;

    public MagazineChooseButtonController chooseButtonSkill;

    /// <summary>
    /// The shop's own LoadParametrs runs before any tab receives XML data; donate info loads last.
    /// </summary>
    private void Start()
    {
        magazine.LoadParametrs();
        LoadSubMagazinesInfo();
        if (magazineDonate != null)
        {
            magazineDonate.LoadXMLdonateInfo();
        }
    }

    public void LoadSubMagazinesInfo()
    {
        // Loaded through Resources, so the asset must be reachable as magazine_info/magazine; if
        // it is missing, xmlFile1 is null and the next line throws.
        TextAsset xmlFile1 = (TextAsset)Resources.Load("magazine_info/magazine", typeof(TextAsset));
        XmlDocument doc = new XmlDocument();
        // A null resolver keeps the parser from fetching external entities or DTDs.
        doc.XmlResolver = null;
        doc.LoadXml(xmlFile1.text);
        if (subMagazineAbilityBonus != null)
        {
            // The ability bonus tab gets only prices; gaps in the numbering are skipped, so the
            // list has no holes.
            foreach (XmlElement node in doc.SelectNodes("magazine/subMagazineBonus"))
            {
                List<int> prices = new List<int>();
                for (int j = 0; j < maxIdBonus; j++)
                {
                    if (node.HasAttribute("bonus_" + j + "_price"))
                    {
                        prices.Add(int.Parse(node.GetAttribute("bonus_" + j + "_price")));
                    }
                }

                subMagazineAbilityBonus.SetParametrs(prices);
            }
        }


        if (subMagazinePlayer != null)
        {
            foreach (XmlElement node in doc.SelectNodes("magazine/subMagazinePlayer"))
            {
                List<MagazineBonusParametrs> parametrs = new List<MagazineBonusParametrs>();
                for (int j = 0; j < maxIdBonus; j++)
                {
                    // bonus_j decides whether an entry exists; its _price and _steps attributes
                    // must also be present and numeric, or int.Parse throws.
                    if (node.HasAttribute("bonus_" + j))
                    {
                        parametrs.Add(new MagazineBonusParametrs(int.Parse(node.GetAttribute("bonus_" + j)),
                            int.Parse(node.GetAttribute("bonus_" + j + "_price")),
                            int.Parse(node.GetAttribute("bonus_" + j + "_steps"))));
                    }
                }

                subMagazinePlayer.SetParametrs(parametrs);
            }
        }

        // k pairs the n-th subMagazineTower node with the n-th tower tab and choose button, so
        // both lists need at least as many entries as there are such nodes.
        int k = 0;
        if (subMagazinesTower != null)
        {
            foreach (XmlElement node in doc.SelectNodes("magazine/subMagazineTower"))
            {
                List<int> prices = new List<int>();
                List<int> typeBonusID = new List<int>();
                List<int> expirience = new List<int>();
                // For each j, entries are appended in the order level, speed, damage. A level
                // entry gets type id 0, which SubMagazineController.Load uses to start a new
                // group; speed and damage take their id from the attribute value. Example:
                // tower_0_price, speed_0, damage_0 and tower_1_price give ids [0, speed_0 value,
                // damage_0 value, 0].
                for (int j = 0; j < maxIdBonus; j++)
                {
                    if (node.HasAttribute("tower_" + j + "_price"))
                    {
                        typeBonusID.Add(0);
                        prices.Add(int.Parse(node.GetAttribute("tower_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("tower_" + j + "_ex")));
                    }

                    if (node.HasAttribute("speed_" + j))
                    {
                        typeBonusID.Add(int.Parse(node.GetAttribute("speed_" + j)));
                        prices.Add(int.Parse(node.GetAttribute("speed_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("speed_" + j + "_ex")));
                    }

                    if (node.HasAttribute("damage_" + j))
                    {
                        typeBonusID.Add(int.Parse(node.GetAttribute("damage_" + j)));
                        prices.Add(int.Parse(node.GetAttribute("damage_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("damage_" + j + "_ex")));
                    }
                }

                subMagazinesTower[k].SetParametrs(typeBonusID, prices, expirience);
                // The button is initialised only after its tab has received its data.
                chooseButton[k].Init();
                k += 1;
            }
        }

        if (subMagazinesPlane != null)
        {
            foreach (XmlElement node in doc.SelectNodes("magazine/subMagazinePlane"))
            {
                List<int> prices = new List<int>();
                List<int> typeBonusID = new List<int>();
                List<int> expirience = new List<int>();
                // Plane nodes follow the tower layout, with plane_ for the id-0 entry and add_ in
                // place of speed_.
                for (int j = 0; j < maxIdBonus; j++)
                {
                    if (node.HasAttribute("plane_" + j + "_price"))
                    {
                        typeBonusID.Add(0);
                        prices.Add(int.Parse(node.GetAttribute("plane_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("plane_" + j + "_ex")));
                    }

                    if (node.HasAttribute("add_" + j))
                    {
                        typeBonusID.Add(int.Parse(node.GetAttribute("add_" + j)));
                        prices.Add(int.Parse(node.GetAttribute("add_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("add_" + j + "_ex")));
                    }

                    if (node.HasAttribute("damage_" + j))
                    {
                        typeBonusID.Add(int.Parse(node.GetAttribute("damage_" + j)));
                        prices.Add(int.Parse(node.GetAttribute("damage_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("damage_" + j + "_ex")));
                    }
                }

                // There is one plane controller, so each matching node is sent to the same
                // controller in turn.
                subMagazinesPlane.SetParametrs(typeBonusID, prices, expirience);
            }
        }

        if (subMagazinesRocket != null)
        {
            foreach (XmlElement node in doc.SelectNodes("magazine/subMagazineRocket"))
            {
                List<int> prices = new List<int>();
                List<int> typeBonusID = new List<int>();
                List<int> expirience = new List<int>();
                // Same layout as the plane section, with the rocket_ prefix.
                for (int j = 0; j < maxIdBonus; j++)
                {
                    if (node.HasAttribute("rocket_" + j + "_price"))
                    {
                        typeBonusID.Add(0);
                        prices.Add(int.Parse(node.GetAttribute("rocket_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("rocket_" + j + "_ex")));
                    }

                    if (node.HasAttribute("add_" + j))
                    {
                        typeBonusID.Add(int.Parse(node.GetAttribute("add_" + j)));
                        prices.Add(int.Parse(node.GetAttribute("add_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("add_" + j + "_ex")));
                    }

                    if (node.HasAttribute("damage_" + j))
                    {
                        typeBonusID.Add(int.Parse(node.GetAttribute("damage_" + j)));
                        prices.Add(int.Parse(node.GetAttribute("damage_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("damage_" + j + "_ex")));
                    }
                }

                subMagazinesRocket.SetParametrs(typeBonusID, prices, expirience);
            }
        }

        if (subMagazineBonus != null)
        {
            foreach (XmlElement node in doc.SelectNodes("magazine/subMagazineSkillBonus"))
            {
                List<int> prices = new List<int>();
                List<int> typeBonusID = new List<int>();
                List<int> expirience = new List<int>();
                // Skill entries per j come in the order all, speed, damage, and none gets the
                // fixed id 0. The speed entry depends on its _price attribute, while the other two
                // depend on the bare name.
                for (int j = 0; j < maxIdBonus; j++)
                {
                    if (node.HasAttribute("all_" + j))
                    {
                        typeBonusID.Add(int.Parse(node.GetAttribute("all_" + j)));
                        prices.Add(int.Parse(node.GetAttribute("all_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("all_" + j + "_ex")));
                    }

                    if (node.HasAttribute("speed_" + j + "_price"))
                    {
                        typeBonusID.Add(int.Parse(node.GetAttribute("speed_" + j)));
                        prices.Add(int.Parse(node.GetAttribute("speed_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("speed_" + j + "_ex")));
                    }

                    if (node.HasAttribute("damage_" + j))
                    {
                        typeBonusID.Add(int.Parse(node.GetAttribute("damage_" + j)));
                        prices.Add(int.Parse(node.GetAttribute("damage_" + j + "_price")));
                        expirience.Add(int.Parse(node.GetAttribute("damage_" + j + "_ex")));
                    }
                }

                // Load groups skill nodes in runs of three whatever these ids are.
                subMagazineBonus.SetParametrs(typeBonusID, prices, expirience);
                // The skill choose button is initialised after each skill node's data has been
                // passed on.
                chooseButtonSkill.Init();
            }
        }
    }
}
