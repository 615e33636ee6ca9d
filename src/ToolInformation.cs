/*
 * Holds the static layout of tools into numbered lists and the material recipe for each tool.
 * Tools are numbered consecutively across the lists in list order, so an AllTools value is the
 * count of tools in all earlier lists plus its position in its own list. GetToolEnumNumber builds
 * that number, and GetToolListNumber and GetNumberInToolList take it apart again. Init must run
 * before those three, because it creates the list sizes they read. The remaining methods map tools
 * and list indexes to recipe lists and to textures held by Art.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    static class ToolInformation
    {
        /// <summary>
        /// Number of lists; the decoding loops stop after this many entries of
        /// NumberOfToolInToolList.
        /// </summary>
        public static int ToolListNumber { get; private set; }
        /// <summary>
        /// Tool count of each list in list order: entry i is the size of list i, and it stays null
        /// until Init runs.
        /// </summary>
        public static List<int> NumberOfToolInToolList { get; private set; }
        public static void Init()
        {
            // With sizes 6, 9 and 1, the lists cover tool numbers 0 to 5, 6 to 14, and 15.
            ToolListNumber = 3;
            NumberOfToolInToolList = new List<int>();
            NumberOfToolInToolList.Add(6);
            NumberOfToolInToolList.Add(9);
            NumberOfToolInToolList.Add(1);
        }
        /// <summary>
        /// Sums the sizes of the lists before toolListIndex and adds toolIndex, so list 1, tool 2
        /// gives 6 + 2 = 8. Neither index is checked against the sizes, so a toolIndex beyond its
        /// list yields a number belonging to a later list.
        /// </summary>
        public static AllTools GetToolEnumNumber(int toolListIndex,int toolIndex)
        {
            int devideNumber = 0;
            for (int i = 0; i < toolListIndex; i++)
            {
                devideNumber += NumberOfToolInToolList[i];
            }
            return (AllTools)(devideNumber + toolIndex);
        }
        /// <summary>
        /// Subtracts list sizes until the remainder fits the current list, then returns that list's
        /// index. Tool 8 is not below 6 and leaves 2; 2 is below 9, so the result is list 1.
        /// Numbers past the last list, 16 or more with these sizes, fall through to 0.
        /// </summary>
        public static int GetToolListNumber(AllTools tool)
        {
            int numberOfTool = (int)tool;
            for (int i = 0; i < ToolListNumber; i++)
            {
                if (numberOfTool < NumberOfToolInToolList[i])
                    return i;
                else
                {
                    numberOfTool -= NumberOfToolInToolList[i];
                }
            }
            return 0;
        }
        /// <summary>
        /// Same walk as GetToolListNumber, but returns the remainder, which is the position within
        /// the list: tool 8 gives 2. Past the last list it also gives 0.
        /// </summary>
        public static int GetNumberInToolList(AllTools tool)
        {
            int numberOfTool = (int)tool;
            for (int i = 0; i < ToolListNumber; i++)
            {
                if (numberOfTool < NumberOfToolInToolList[i])
                    return numberOfTool;
                else
                {
                    numberOfTool -= NumberOfToolInToolList[i];
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns the materials needed to build the tool as a new list on each call, with one
        /// entry per unit, so a material needed twice appears twice. Callers get quantities by
        /// counting duplicates and may change the returned list freely. Tools without a case get an
        /// empty list, just as Core does.
        /// </summary>
        public static List<AllMaterials> GetMaterialsListFromTool(AllTools tool)
        {
            switch (tool)
            {
                
                //不算這個
                case AllTools.Core:
                    return new List<AllMaterials>();
                // Cart needs two Iron and two Wheel.
                case AllTools.Cart:
                    List<AllMaterials> stop1 = new List<AllMaterials>();
                    stop1.Add(AllMaterials.Iron);stop1.Add(AllMaterials.Iron);
                    stop1.Add(AllMaterials.Wheel); stop1.Add(AllMaterials.Wheel);
                    return stop1;
                
                case AllTools.Iron:
                    List<AllMaterials> Iron = new List<AllMaterials>();
                    Iron.Add(AllMaterials.Iron); Iron.Add(AllMaterials.Iron);
                    Iron.Add(AllMaterials.Iron); Iron.Add(AllMaterials.Iron);Iron.Add(AllMaterials.Iron);
                    return Iron;

                case AllTools.Generator:
                    List<AllMaterials> stop2 = new List<AllMaterials>();
                    stop2.Add(AllMaterials.Iron); stop2.Add(AllMaterials.Iron);stop2.Add(AllMaterials.Iron); stop2.Add(AllMaterials.CombustionEngine);
                    return stop2;
                case AllTools.AccelationDevice:
                    List<AllMaterials> stop3 = new List<AllMaterials>();
                    stop3.Add(AllMaterials.Iron);stop3.Add(AllMaterials.Iron);stop3.Add(AllMaterials.Iron); stop3.Add(AllMaterials.CombustionEngine); stop3.Add(AllMaterials.Fuel);
                    return stop3;
                case AllTools.Shield:
                    List<AllMaterials> stop4 = new List<AllMaterials>();
                    stop4.Add(AllMaterials.Iron);stop4.Add(AllMaterials.Iron);stop4.Add(AllMaterials.Iron);stop4.Add(AllMaterials.Iron);stop4.Add(AllMaterials.Iron); stop4.Add(AllMaterials.Aluminum);
                    return stop4;
                case AllTools.MonoBarrel:
                    List<AllMaterials> stop5 = new List<AllMaterials>();
                    stop5.Add(AllMaterials.Iron); stop5.Add(AllMaterials.Iron);  stop5.Add(AllMaterials.Barrel);
                    return stop5;

                case AllTools.Shotgun:
                    List<AllMaterials> stop6 = new List<AllMaterials>();
                    stop6.Add(AllMaterials.Iron); stop6.Add(AllMaterials.Iron);stop6.Add(AllMaterials.Iron); stop6.Add(AllMaterials.Iron); stop6.Add(AllMaterials.Iron); stop6.Add(AllMaterials.Barrel); stop6.Add(AllMaterials.Powder);
                    return stop6;
                case AllTools.DoubleBarrel:
                    List<AllMaterials> stop7 = new List<AllMaterials>();
                    stop7.Add(AllMaterials.Iron); stop7.Add(AllMaterials.Iron);stop7.Add(AllMaterials.Iron); stop7.Add(AllMaterials.Iron); stop7.Add(AllMaterials.Iron); stop7.Add(AllMaterials.Barrel); stop7.Add(AllMaterials.Barrel);
                    return stop7;
                // Mortar needs 8 Iron, one MortalBarrel and 2 Powder.
                case AllTools.Mortar:
                    List<AllMaterials> stop8 = new List<AllMaterials>();
                    stop8.Add(AllMaterials.Iron);stop8.Add(AllMaterials.Iron);stop8.Add(AllMaterials.Iron);stop8.Add(AllMaterials.Iron);stop8.Add(AllMaterials.Iron);
                    stop8.Add(AllMaterials.Iron); stop8.Add(AllMaterials.Iron); stop8.Add(AllMaterials.Iron); stop8.Add(AllMaterials.MortalBarrel);
                    stop8.Add(AllMaterials.Powder); stop8.Add(AllMaterials.Powder);
                    return stop8;
                case AllTools.ShotRopeDevice:
                    List<AllMaterials> stop9 = new List<AllMaterials>();
                    stop9.Add(AllMaterials.Iron);stop9.Add(AllMaterials.Iron); stop9.Add(AllMaterials.Iron); stop9.Add(AllMaterials.Iron); stop9.Add(AllMaterials.Iron);
                    stop9.Add(AllMaterials.Barrel); stop9.Add(AllMaterials.Rope); 
                    return stop9;
                // ChaseMissile needs 15 Iron, 2 Powder and 2 Fuel.
                case AllTools.ChaseMissile:
                    List<AllMaterials> stop10 = new List<AllMaterials>();
                    stop10.Add(AllMaterials.Iron);stop10.Add(AllMaterials.Iron); stop10.Add(AllMaterials.Iron);stop10.Add(AllMaterials.Iron); stop10.Add(AllMaterials.Iron);
                    stop10.Add(AllMaterials.Iron);stop10.Add(AllMaterials.Iron); stop10.Add(AllMaterials.Iron); stop10.Add(AllMaterials.Iron);
                    stop10.Add(AllMaterials.Iron);stop10.Add(AllMaterials.Iron); stop10.Add(AllMaterials.Iron); stop10.Add(AllMaterials.Iron);
                    stop10.Add(AllMaterials.Iron);stop10.Add(AllMaterials.Iron);
                    stop10.Add(AllMaterials.Powder); stop10.Add(AllMaterials.Powder);
                    stop10.Add(AllMaterials.Fuel); stop10.Add(AllMaterials.Fuel);
                    return stop10;
                case AllTools.SniperRifle:
                    List<AllMaterials> stop11 = new List<AllMaterials>();
                    stop11.Add(AllMaterials.Iron); stop11.Add(AllMaterials.Iron); stop11.Add(AllMaterials.Iron); stop11.Add(AllMaterials.Iron); stop11.Add(AllMaterials.Iron);
                    stop11.Add(AllMaterials.Barrel); stop11.Add(AllMaterials.Powder); stop11.Add(AllMaterials.Sinper);
                    return stop11;
                case AllTools.DrillBarrel:
                    List<AllMaterials> stop12 = new List<AllMaterials>();
                    stop12.Add(AllMaterials.Iron);stop12.Add(AllMaterials.Iron);stop12.Add(AllMaterials.Iron);stop12.Add(AllMaterials.Iron);stop12.Add(AllMaterials.Iron);
                    stop12.Add(AllMaterials.Iron); stop12.Add(AllMaterials.Iron); stop12.Add(AllMaterials.Iron); stop12.Add(AllMaterials.Iron); 
                    stop12.Add(AllMaterials.Iron); stop12.Add(AllMaterials.Iron); stop12.Add(AllMaterials.Iron); stop12.Add(AllMaterials.Iron); 
                    stop12.Add(AllMaterials.Iron); stop12.Add(AllMaterials.Iron); 
                    stop12.Add(AllMaterials.Powder); stop12.Add(AllMaterials.Drill);
                    return stop12;
                // Patriot is the largest recipe here: 20 Iron, 2 Powder, 2 Fuel and one
                // MissileBarrel, 25 entries in all.
                case AllTools.Patriot:
                    List<AllMaterials> stop13 = new List<AllMaterials>();
                    stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);
                    stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);
                    stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);
                    stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);stop13.Add(AllMaterials.Iron);
                    stop13.Add(AllMaterials.Powder);
                    stop13.Add(AllMaterials.Powder); stop13.Add(AllMaterials.Fuel);
                    stop13.Add(AllMaterials.Fuel); stop13.Add(AllMaterials.MissileBarrel);
                    return stop13;
                case AllTools.Flamegun:
                    List<AllMaterials> stop14 = new List<AllMaterials>();
                    stop14.Add(AllMaterials.Iron);
                    stop14.Add(AllMaterials.Iron);
                    stop14.Add(AllMaterials.Iron);
                    stop14.Add(AllMaterials.Iron);
                    stop14.Add(AllMaterials.Iron);
                    stop14.Add(AllMaterials.Barrel);
                    stop14.Add(AllMaterials.Powder);
                    stop14.Add(AllMaterials.Fuel);
                    stop14.Add(AllMaterials.Fuel);
                    return stop14;
              
            }
            return new List<AllMaterials>();
        }
        /// <summary>
        /// Six tools have their own skill button texture; every other value, Core included, gets
        /// ChangeButton.
        /// </summary>
        public static Texture2D GetToolSkillButtonIcon(AllTools name)
        {
            if (name == AllTools.SniperRifle)
                return Art.SniperButton;
            else if (name == AllTools.DrillBarrel)
                return Art.DrillButton;
            else if (name == AllTools.Flamegun)
                return Art.FlamegunButton;
            else if (name == AllTools.ShotRopeDevice)
                return Art.ShotRopeButton;
            else if (name == AllTools.AccelationDevice)
                return Art.AccelerationButton;
            else if (name == AllTools.Cart)
                return Art.JumpButton;
            else
                return Art.ChangeButton;

           
        }
        /// <summary>
        /// List indexes 0 to 2 all share one side bar texture; any other index leaves texture null,
        /// and null is returned.
        /// </summary>
        public static Texture2D CreateToolSideBarList(int index)
        {
            Texture2D texture= null;
            switch(index)
            {
                case 0:
                     texture = Art.RS_ToolList;
                     break;
                case 1:
                    texture = Art.RS_ToolList;
                    break;
                case 2:
                    texture = Art.RS_ToolList;
                    break;
                
            }
            return texture;
        }
       
        /// <summary>
        /// Indexes the Art icon collection directly with no range check in this method, so index
        /// must be a valid position in it.
        /// </summary>
        public static Texture2D CreateToolIconList(int index)
        {  
           return Art.RS_ToolListIcon[index];
        }
    }
}
