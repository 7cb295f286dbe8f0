/*
 * Maps a position index from 0 to 4 to a slot in transfomLjList through a fixed permutation; Ins
 * is set in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class MangerPos : MonoBehaviour
{
    const int ljCount = 5;

    private Dictionary<int, int> posKey = new Dictionary<int, int>();

    public static MangerPos Ins;

    public List<Transform> transfomLjList;

    // Use this for initialization
    void Start()
    {
        // For example, index 1 returns transfomLjList[4], and indexes outside 0 to 4 throw.
        posKey.Add(0, 0);
        posKey.Add(1, 4);
        posKey.Add(2, 2);
        posKey.Add(3, 1);
        posKey.Add(4, 3);
        Ins = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public Transform GetLjTransform(int index)
    {
        return transfomLjList[posKey[index]];
    }
}
