/*
 * Fills a summary panel for the current player with the localized faction name, a flag and
 * special-unit icon chosen by faction, resource values, building counts and per-type troop counts.
 * GetResourcesStats and GetUnitsStats each return a flat int array whose slot order matches the
 * label arrays, so the labels and these slot layouts must stay in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReviewPanel : UI
{
    public UILabel m_factionLabel;
    
    public UISprite m_factionFlagSprite;
    
    /// <summary>
    /// OnOpen writes exactly 3 entries here and 6 into m_buildingsLabel, so both arrays need at
    /// least that many labels.
    /// </summary>
    public UILabel[] m_resourcesLabel;
    
    public UILabel[] m_buildingsLabel;
    
    /// <summary>
    /// Every label here gets one troop slot, so at most 12 labels can be filled.
    /// </summary>
    public UILabel[] m_unitsLabel;
    
    public UISprite m_specialUnitSprite;

    protected override void OnOpen()
    {
        base.OnOpen();

        m_factionLabel.text =
            Localization.Localize("game_label_" + Game.Instance.CurrentPlayer.Faction.ToString());

        string flagSprite = string.Empty;
        string specialUnitSprite = string.Empty;

        // Factions not listed leave both sprite names empty.
        switch (Game.Instance.CurrentPlayer.Faction)
        {
            case Faction.England:
                flagSprite = "flag_england";
                specialUnitSprite = "icon_longbow";
                break;
            case Faction.France:
                flagSprite = "flag_france";
                specialUnitSprite = "icon_knight_special";
                break;
            case Faction.Hapsburgs:
                flagSprite = "flag_germany";
                specialUnitSprite = "icon_pikemen_special";
                break;
            case Faction.Spain:
                flagSprite = "flag_spain";
                specialUnitSprite = "icon_peasant";
                break;
        }

        m_factionFlagSprite.spriteName = flagSprite;
        m_specialUnitSprite.spriteName = specialUnitSprite;
        
        int[] resourcesStats = GetResourcesStats();
        // Slots 0-2 are the resource values; slots 3-8 are the six building counts, three resource
        // buildings and then three attachment buildings.
        int[] resApproximated = new int[] { resourcesStats[0], resourcesStats[1], resourcesStats[2] };
        int[] buildingsApproximated = new int[] { resourcesStats[3], resourcesStats[4], resourcesStats[5], resourcesStats[6], resourcesStats[7], resourcesStats[8] };

        for (int i = 0; i < 3; i++)
        {
            m_resourcesLabel[i].text = resApproximated[i].ToString();
        }

        for (int i = 0; i < 6; i++)
        {
            m_buildingsLabel[i].text = buildingsApproximated[i].ToString();
        }
        
        int[] unitsStats = GetUnitsStats();

        for (int i = 0; i < m_unitsLabel.Length; i++)
        {
            m_unitsLabel[i].text = unitsStats[i].ToString();
        }
    }

    /// <summary>
    /// Buildings are matched by exact name: Gold Mine and Mine Shaft feed slot 0, Saw Mill and
    /// Lumber Camp slot 1, Farm and Field slot 2. Each match adds 1 to that value and to its own
    /// count, and a capital adds a base of 4, 4 and 7. Example: a capital, two Farms and one Field
    /// give a third value of 7 + 2 + 1 = 10. Any other name is ignored.
    /// </summary>
    private int[] GetResourcesStats()
    {
        int[] resourceNumbers    = new int[] { 0, 0, 0 };
        int[] resourceBuildings  = new int[] { 0, 0, 0 };
        int[] attachmentBuildings = new int[] { 0, 0, 0 };

        if(Game.Instance.CurrentPlayer.Capital != null)
        {
            resourceNumbers[0] += 4;
            resourceNumbers[1] += 4;
            resourceNumbers[2] += 7;
        }

        List<Building> resourceBuildingList = Game.Instance.CurrentPlayer.ResourceBuildings;
        List<Building> attachmentBuildingsList;

        if(resourceBuildingList.Count > 0)
        {
            foreach(Building building in resourceBuildingList)
            {
                if(building.Name == "Gold Mine")
                {
                    resourceBuildings[0]++;
                    resourceNumbers[0] += 1;
                }
                else if(building.Name == "Saw Mill")
                {
                    resourceBuildings[1]++;
                    resourceNumbers[1] += 1;
                }
                else if(building.Name == "Farm")
                {
                    resourceBuildings[2]++;
                    resourceNumbers[2] += 1;
                }
            }
        }

        if(Game.Instance.CurrentPlayer.ResourceAttachmentBuildings.Count > 0)
        {
            attachmentBuildingsList = Game.Instance.CurrentPlayer.ResourceAttachmentBuildings;

            foreach(Building building in attachmentBuildingsList)
            {
                if(building.Name == "Mine Shaft")
                {
                    attachmentBuildings[0]++;
                    resourceNumbers[0] += 1;
                }
                else if(building.Name == "Lumber Camp")
                {
                    attachmentBuildings[1]++;
                    resourceNumbers[1] += 1;
                }
                else if(building.Name == "Field")
                {
                    attachmentBuildings[2]++;
                    resourceNumbers[2] += 1;
                }
            }
        }

        // Nine values: three totals, then the three resource-building counts, then the three
        // attachment counts.
        return new int[] {  resourceNumbers[0],
                            resourceNumbers[1],
                            resourceNumbers[2],

                            resourceBuildings[0],
                            resourceBuildings[1],
                            resourceBuildings[2],

                            attachmentBuildings[0],
                            attachmentBuildings[1],
                            attachmentBuildings[2] };
    }

    /// <summary>
    /// Counts troops into 12 slots. Heroes go to slot 0 by type before any name test, named types
    /// go to slots 1-7 and 9-11, and any unmatched name goes to slot 8. Names must match exactly,
    /// including case, e.g. "Covered battering ram".
    /// </summary>
    private int[] GetUnitsStats()
    {
        int[] totalUnits = new int[12];
        List<Troop> troops = Game.Instance.CurrentPlayer.Troops;

        if(troops.Count > 0)
        {
            foreach(Troop troop in troops)
            {
                if(troop.Type == UnitType.Hero)
                {
                    totalUnits[0]++;   
                }
                else if(troop.Name == "Peasant")
                {
                    totalUnits[1]++;   
                }
                else if(troop.Name == "Swordsman")
                {
                    totalUnits[2]++;
                }
                else if(troop.Name == "Pikeman")
                {
                    totalUnits[3]++;
                }
                else if(troop.Name == "Archer")
                {
                    totalUnits[4]++;
                }
                else if(troop.Name == "Knight")
                {
                    totalUnits[5]++;
                }
                else if(troop.Name == "Catapult")
                {
                    totalUnits[6]++;
                }
                else if(troop.Name == "Trebuchet")
                {
                    totalUnits[7]++;
                }
                else if(troop.Name == "Covered battering ram")
                {
                    totalUnits[9]++;
                }
                else if(troop.Name == "Heavy infantry")
                {
                    totalUnits[10]++;
                }
                else if(troop.Name == "Moor archer")
                {
                    totalUnits[11]++;
                }
                else
                {
                    totalUnits[8]++;
                }
            }
        }

        return totalUnits;
    }
}
