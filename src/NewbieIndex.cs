/*
 * Pairs a big guide step number with the NewbieExecuteMethod that belongs to it.
 */
using UnityEngine;

public class NewbieIndex
{
    public int bigIndex;

    public NewbieExecuteMethod executeMethod;

    public NewbieIndex(int bigIndex, NewbieExecuteMethod executeMethod)
    {
        this.bigIndex = bigIndex;
        this.executeMethod = executeMethod;
    }
}
