/*
 * Returns count distinct integers from 0 to max-1 by a partial Fisher–Yates shuffle; count must
 * not exceed max.
 */
using System;
public class RandomHepler
{
    /// <summary>
    /// 获取不重复的随机数字
    /// </summary>
    /// <param name="count">返回的随机数的个数</param>
    /// <param name="max">0～max-1的随机范围</param>
    /// <returns></returns>
    public static int[] getNoRepeateNumList(int count, int max)
    {
        int[] indexSource = new int[max];
        for (int i = 0; i < max; i++)
        {
            indexSource[i] = i;
        }
        System.Random random = new Random();
        int[] indexResult = new int[count];
        int maxValue = max;
        int index;
        for (int i = 0; i < count; i++)
        {
            index = random.Next(0, maxValue);
            indexResult[i] = indexSource[index];
            // Copying the last live entry over the picked slot and shrinking the range stops
            // repeats; with max 4, index 1 yields 1, then slot 1 holds 3.
            indexSource[index] = indexSource[maxValue - 1];
            maxValue--;
        }
        return indexResult;
    }
}
