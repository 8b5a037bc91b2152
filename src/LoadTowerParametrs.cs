/*
 * Reads the same towers_info resource as the skills loader and fills towerParametrs from
 * info/tower elements, keeping only those at level 0.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Globalization;

public class LoadTowerParametrs : MonoBehaviour
{
    public List<gun_parametrs> towerParametrs;
    
    public void loadTowerInfo()
    {
        XmlDocument xmlDoc = new XmlDocument();

        TextAsset textAsset = (TextAsset)Resources.Load("towers_info/towers_info", typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);

        towerParametrs = new List<gun_parametrs>();
        foreach (XmlElement node in xmlDoc.SelectNodes("info/tower"))
        {
            gun_parametrs gp = new gun_parametrs();
            int type = int.Parse(node.GetAttribute("type"));
            int level = int.Parse(node.GetAttribute("level"));

            // Other levels are skipped before their attributes are parsed, so they may lack these
            // attributes. Example: tower nodes of one type at levels 0, 1 and 2 add a single
            // entry.
            if (level == 0)
            {
                float r = float.Parse(node.GetAttribute("radius"), CultureInfo.InvariantCulture);
                float d = float.Parse(node.GetAttribute("damage"), CultureInfo.InvariantCulture);
                float vF = float.Parse(node.GetAttribute("vFire"), CultureInfo.InvariantCulture);
                float vB = float.Parse(node.GetAttribute("vBullet"), CultureInfo.InvariantCulture);
                int p = int.Parse(node.GetAttribute("price"));
                float xp = float.Parse(node.GetAttribute("expirience"), CultureInfo.InvariantCulture);
                float kS = float.Parse(node.GetAttribute("kShip"), CultureInfo.InvariantCulture);
                // Nine values go to set in this order, with experience parsed as a float.
                gp.set(type, level, r, d, vF, vB, p, xp, kS);
                towerParametrs.Add(gp);
            }
        }
    }
}
