/*
 * Parses the towers_info XML resource into two lists of gun_parametrs: one from info/plane
 * elements and one from info/bombHelp elements. Both read the same seven attributes and pass them
 * to setWN. Each call starts with fresh lists, so calling it again replaces the data rather than
 * appending to it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Globalization;

public class LoadSkillsParametrs : MonoBehaviour
{
    public List<gun_parametrs> planeParametrs;
    public List<gun_parametrs> rocketParametrs;

    public void loadSkillsInfo()
    {
        XmlDocument xmlDoc = new XmlDocument();

        // The path is relative to a Resources folder and has no extension; if the asset is absent,
        // textAsset is null and reading .text throws.
        TextAsset textAsset = (TextAsset)Resources.Load("towers_info/towers_info", typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);

        planeParametrs = new List<gun_parametrs>();
        // A missing or non-numeric attribute makes the matching Parse throw, which stops loading
        // partway with the list only partly filled.
        foreach (XmlElement node in xmlDoc.SelectNodes("info/plane"))
        {
            gun_parametrs gp = new gun_parametrs();
            int type = int.Parse(node.GetAttribute("type")); 
            int num =  int.Parse(node.GetAttribute("num"));
            // Numbers in the XML use '.' decimals whatever the device locale.
            float v = float.Parse(node.GetAttribute("v"), CultureInfo.InvariantCulture);
            float r = float.Parse(node.GetAttribute("radius"), CultureInfo.InvariantCulture);
            float d = float.Parse(node.GetAttribute("damage"), CultureInfo.InvariantCulture);
            float ta = float.Parse(node.GetAttribute("timeAttack"), CultureInfo.InvariantCulture);
            int p = int.Parse(node.GetAttribute("price"));
            gp.setWN(type, num, v, r, d, ta, p);
            planeParametrs.Add(gp);
        }

        rocketParametrs = new List<gun_parametrs>();
        // The bombHelp elements fill rocketParametrs, not a list named after them.
        foreach (XmlElement node in xmlDoc.SelectNodes("info/bombHelp"))
        {
            gun_parametrs gp = new gun_parametrs();
            int type = int.Parse(node.GetAttribute("type"));
            int num = int.Parse(node.GetAttribute("num"));
            float v = float.Parse(node.GetAttribute("v"), CultureInfo.InvariantCulture);
            float r = float.Parse(node.GetAttribute("radius"), CultureInfo.InvariantCulture);
            float d = float.Parse(node.GetAttribute("damage"), CultureInfo.InvariantCulture);
            float ta = float.Parse(node.GetAttribute("timeAttack"), CultureInfo.InvariantCulture);
            int p = int.Parse(node.GetAttribute("price"));
            gp.setWN(type, num, v, r, d, ta, p);
            rocketParametrs.Add(gp);
        }
    }
}
