/*
 * Picks a random index with odds proportional to each entry of a weight table, using either a
 * shared Random or one the caller passes.
 */
using System;
using System.Linq;

namespace MonsterSandwichStageMaker.Utils
{
    /// <summary>
    /// その場しのぎ感のある関数達
    /// </summary>
    class Util
    {
        private static readonly Random sharedRandom = new Random();

        public Util()
        {
        }

        /// <summary>
        /// 特定の重みづけでランダムインデックスを取得する
        /// 文字どおり・重みづけによって
        /// 一部のインデックスが当たりやすくなったインデックスを取得する
        /// </summary>
        /// <param name="weightTable">取得の確率</param>
        /// <returns>特定の重みづけでランダムに取得したインデックス。重みがないインデックスは取得できない。</returns>
        public static int GetRandomIndex(params int[] weightTable)
        {
            return GetRandomIndex(sharedRandom,weightTable);
        }

        /// <summary>
        /// 特定の重みづけでランダムインデックスを取得する
        /// 文字どおり・重みづけによって
        /// 一部のインデックスが当たりやすくなったインデックスを取得する
        /// </summary>
        /// <param name="random">乱数生成器</param>
        /// <param name="weightTable">取得の確率</param>
        /// <returns>特定の重みづけでランダムに取得したインデックス。重みがないインデックスは取得できない。</returns>
        public static int GetRandomIndex(Random random, params int[] weightTable)
        {
            int totalWeight = weightTable.Sum();
            // Next excludes its upper bound, so the draw runs from 1 to totalWeight inclusive.
            int randomNum = random.Next(1, totalWeight + 1);
            // Stays -1 when no weight covers the draw, as with an empty or all-zero table, where
            // the draw is 1.
            int typeIndex = -1;
            for (int i = 0; i < weightTable.Length; i++)
            {
                // For weights {2,0,3} and a draw of 4: 2<4 leaves 2, then 0<2 leaves 2, then 3>=2
                // picks index 2, so zero weights never win.
                if (weightTable[i] >= randomNum)
                {
                    typeIndex = i;
                    break;
                }
                randomNum -= weightTable[i];
            }
            return typeIndex;
        }
    }
}
