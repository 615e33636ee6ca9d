/*
 * Converts between a flat AllMaterials value and a (list, position) pair, where the lists hold 4,
 * 7 and 1 materials in that order. Init must run before any lookup because it fills the counts.
 * The class also returns the sidebar and icon textures for a list index.
 */
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Zalvavo
{
    internal static class MaterialInformation
    {
        public static int MaterialListNumber
        {
            get;
            private set;
        }

        public static List<int> NumberOfMaterialInMaterialList { get; private set; }

        static public void Init()
        {
            MaterialListNumber = 3;

            List<int> buffNumberOfMaterialInMaterialList = new List<int>();
            buffNumberOfMaterialInMaterialList.Add(4);
            buffNumberOfMaterialInMaterialList.Add(7);
            buffNumberOfMaterialInMaterialList.Add(1);
            NumberOfMaterialInMaterialList = buffNumberOfMaterialInMaterialList;
        }

        /// <summary>
        /// Adds up the sizes of the lists before this one, then adds the position. Example: list 1,
        /// material 2 gives 4+2=6. The position is not checked against the list size.
        /// </summary>
        static public AllMaterials GetMaterialEnumNumber(int materialListIndex,int materialIndex)
        {
            int num = 0;
            for (int i = 0; i < materialListIndex; ++i)
            {
                num += NumberOfMaterialInMaterialList[i];
            }
            return (AllMaterials)(num+materialIndex);
        }

        /// <summary>
        /// Subtracts each list's size until the remainder fits. Example: 6 is not below 4, so
        /// 6-4=2, which is below 7, giving list 1. Values of 12 or more fall through to 0.
        /// </summary>
        static public int GetMaterialListNumber(AllMaterials material)
        {
            int index = (int)material;
            for (int i = 0; i < MaterialListNumber; ++i)
            {
                if(index < NumberOfMaterialInMaterialList[i])
                {
                    return i;
                }
                index -= NumberOfMaterialInMaterialList[i];
            }
            return 0;
        }

        /// <summary>
        /// Same walk as GetMaterialListNumber, but it returns the remainder: 6 gives 2. An
        /// out-of-range value also returns 0, the same as a first item.
        /// </summary>
        static public int GetNumberInMaterialList(AllMaterials material)
        {
            int index = (int)material;
            for (int i = 0; i < MaterialListNumber; ++i)
            {
                if (index < NumberOfMaterialInMaterialList[i])
                {
                    return index;
                }
                index -= NumberOfMaterialInMaterialList[i];
            }
            return 0;
        }

        static public Microsoft.Xna.Framework.Graphics.Texture2D CreateMaterialSideBarList(int index)
        {
            Texture2D materialSideBarList=null;
            // All three list indexes give the same texture; any other index returns null.
            switch ((int)index)
            {
                //RS
                case 0:
                    materialSideBarList = Art.RS_ToolList;
                    break;
                case 1:
                    materialSideBarList = Art.RS_ToolList;
                    break;
                case 2:
                    materialSideBarList = Art.RS_ToolList;
                    break;
            }
            return materialSideBarList;
        }

        static public Microsoft.Xna.Framework.Graphics.Texture2D CreateMaterialIconList(int index)
        {
            // Indexes the icon list directly, so an out-of-range index throws.
            return Art.CS_MaterialListIcon[index];
        }
    }
}
